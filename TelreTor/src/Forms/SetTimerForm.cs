using System;
using System.Windows.Forms;

namespace TelreTor.Forms {
    /// <summary>
    /// The question timer dialog the designers open from "Set Timer": the kind of timer and its
    /// time in seconds. The caller reads TimerType and TimeInSecond after OK.
    /// </summary>
    public class SetTimerForm : Form {
        public SetTimerForm() {
            InitializeComponent();
            cbTimerType.Items.Clear();
            foreach (TimerType tt in Enum.GetValues(typeof(TimerType))) {
                cbTimerType.Items.Add(tt);
            }
            cbTimerType.SelectedItem = TimerType.Normal;
        }

        /// <summary>
        /// Shows the slide's current setting. A time outside the field's range is brought to its
        /// nearest end.
        /// </summary>
        public void Setup(TimerType timerType, int timeInSecond) {
            cbTimerType.SelectedItem = timerType;
            if (cbTimerType.SelectedIndex < 0) cbTimerType.SelectedItem = TimerType.Normal;
            nudTime.Value = Math.Max(nudTime.Minimum, Math.Min(nudTime.Maximum, timeInSecond));
        }

        public TimerType TimerType {
            get { return cbTimerType.SelectedItem is TimerType ? (TimerType)cbTimerType.SelectedItem : TimerType.Normal; }
        }

        public int TimeInSecond {
            get { return Convert.ToInt32(nudTime.Value); }
        }

        #region Designer

        private Label lbTimerType;
        private ComboBox cbTimerType;
        private Label lbTime;
        private NumericUpDown nudTime;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent() {
            this.lbTimerType = new Label();
            this.cbTimerType = new ComboBox();
            this.lbTime = new Label();
            this.nudTime = new NumericUpDown();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudTime)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTimerType
            // 
            this.lbTimerType.AutoSize = true;
            this.lbTimerType.Location = new System.Drawing.Point(12, 15);
            this.lbTimerType.Name = "lbTimerType";
            this.lbTimerType.Text = "Timer type:";
            // 
            // cbTimerType
            // 
            this.cbTimerType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTimerType.Location = new System.Drawing.Point(110, 12);
            this.cbTimerType.Name = "cbTimerType";
            this.cbTimerType.Size = new System.Drawing.Size(150, 21);
            this.cbTimerType.TabIndex = 0;
            // 
            // lbTime
            // 
            this.lbTime.AutoSize = true;
            this.lbTime.Location = new System.Drawing.Point(12, 45);
            this.lbTime.Name = "lbTime";
            this.lbTime.Text = "Time (seconds):";
            // 
            // nudTime
            // 
            this.nudTime.Location = new System.Drawing.Point(110, 42);
            this.nudTime.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.nudTime.Name = "nudTime";
            this.nudTime.Size = new System.Drawing.Size(150, 20);
            this.nudTime.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(104, 78);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(185, 78);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // SetTimerForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 113);
            this.Controls.Add(this.lbTimerType);
            this.Controls.Add(this.cbTimerType);
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.nudTime);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetTimerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Set Timer";
            ((System.ComponentModel.ISupportInitialize)(this.nudTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
