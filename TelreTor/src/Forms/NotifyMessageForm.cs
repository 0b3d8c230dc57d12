using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// A small top-most notice that shows a message without blocking the caller and closes itself
    /// after a few seconds (or on a click).
    /// </summary>
    public class NotifyMessageForm : Form
    {
        private Label lblMessage;
        private Timer closeTimer;

        public NotifyMessageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the message in a new notice.
        /// </summary>
        public static void ShowMessage(string message)
        {
            NotifyMessageForm form = new NotifyMessageForm();
            form.lblMessage.Text = message;
            form.Show();
            form.closeTimer.Start();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.closeTimer = new Timer();
            this.SuspendLayout();

            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblMessage.Click += new EventHandler(this.Notice_Click);

            this.closeTimer.Interval = 4000;
            this.closeTimer.Tick += new EventHandler(this.closeTimer_Tick);

            this.ClientSize = new Size(320, 72);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "TelreTor Manager";
            this.ResumeLayout(false);
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Notice_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            closeTimer.Stop();
            closeTimer.Dispose();
            base.OnFormClosed(e);
            this.Dispose();
        }
    }
}
