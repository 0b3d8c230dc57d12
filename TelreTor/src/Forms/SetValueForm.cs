using System;
using System.Windows.Forms;

namespace TelreTor.Forms {
    /// <summary>
    /// The choice value dialog the designers open from "Set Choice Value" or a double-click on a
    /// choice: a whole number, read back through ChoiceValue after OK.
    /// </summary>
    public class SetValueForm : Form {
        public SetValueForm() {
            InitializeComponent();
        }

        /// <summary>
        /// A value outside the field's range is brought to its nearest end when set.
        /// </summary>
        public int ChoiceValue {
            get { return Convert.ToInt32(nudValue.Value); }
            set { nudValue.Value = Math.Max(nudValue.Minimum, Math.Min(nudValue.Maximum, value)); }
        }

        #region Designer

        private Label lbValue;
        private NumericUpDown nudValue;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent() {
            this.lbValue = new Label();
            this.nudValue = new NumericUpDown();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
            this.SuspendLayout();
            // 
            // lbValue
            // 
            this.lbValue.AutoSize = true;
            this.lbValue.Location = new System.Drawing.Point(12, 15);
            this.lbValue.Name = "lbValue";
            this.lbValue.Text = "Choice value:";
            // 
            // nudValue
            // 
            this.nudValue.Location = new System.Drawing.Point(110, 12);
            this.nudValue.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.nudValue.Minimum = new decimal(new int[] { 99999, 0, 0, -2147483648 });
            this.nudValue.Name = "nudValue";
            this.nudValue.Size = new System.Drawing.Size(150, 20);
            this.nudValue.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(104, 48);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(185, 48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // SetValueForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 83);
            this.Controls.Add(this.lbValue);
            this.Controls.Add(this.nudValue);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetValueForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Set Choice Value";
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
