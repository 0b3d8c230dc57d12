using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// The play options shared by the command bar and the timer window: mute the tick sound, hide
    /// the timer and hide the ids while a question plays. One instance is shared through Instance;
    /// Free releases it.
    /// </summary>
    public class SettingForm : Form
    {
        private static SettingForm _instance = null;

        private CheckBox chkMute;
        private CheckBox chkHideTime;
        private CheckBox chkHideID;
        private Button btnClose;

        public SettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The shared instance, created on first use (again after Free).
        /// </summary>
        public static SettingForm Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                    _instance = new SettingForm();
                return _instance;
            }
        }

        /// <summary>
        /// Disposes the shared instance.
        /// </summary>
        public static void Free()
        {
            if (_instance != null)
            {
                SettingForm form = _instance;
                _instance = null;
                if (!form.IsDisposed)
                    form.Dispose();
            }
        }

        /// <summary>
        /// No tick or finish sound in the timer window.
        /// </summary>
        public bool Mute
        {
            get { return chkMute.Checked; }
            set { chkMute.Checked = value; }
        }

        /// <summary>
        /// Passed to QAService.Play: the timer is not shown while the question plays.
        /// </summary>
        public bool Hide_Time
        {
            get { return chkHideTime.Checked; }
            set { chkHideTime.Checked = value; }
        }

        /// <summary>
        /// Passed to QAService.Play: the participants' ids are not shown while the question plays.
        /// </summary>
        public bool Hide_ID
        {
            get { return chkHideID.Checked; }
            set { chkHideID.Checked = value; }
        }

        private void InitializeComponent()
        {
            this.chkMute = new CheckBox();
            this.chkHideTime = new CheckBox();
            this.chkHideID = new CheckBox();
            this.btnClose = new Button();
            this.SuspendLayout();

            this.chkMute.Location = new Point(12, 12);
            this.chkMute.Size = new Size(200, 20);
            this.chkMute.Text = "Mute timer sound";

            this.chkHideTime.Location = new Point(12, 36);
            this.chkHideTime.Size = new Size(200, 20);
            this.chkHideTime.Text = "Hide timer";

            this.chkHideID.Location = new Point(12, 60);
            this.chkHideID.Size = new Size(200, 20);
            this.chkHideID.Text = "Hide IDs";

            this.btnClose.Location = new Point(137, 90);
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);

            this.AcceptButton = this.btnClose;
            this.ClientSize = new Size(224, 126);
            this.Controls.Add(this.chkMute);
            this.Controls.Add(this.chkHideTime);
            this.Controls.Add(this.chkHideID);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Play Options";
            this.FormClosing += new FormClosingEventHandler(this.SettingForm_FormClosing);
            this.ResumeLayout(false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Closing by the user only hides the options, so the shared instance keeps its values.
        /// </summary>
        private void SettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
