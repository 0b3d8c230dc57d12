using System;
using System.Windows.Forms;

namespace TelreTor.Forms {
    /// <summary>
    /// The statistic parameters dialog of an open ended question: class interval of the frequency
    /// table, decimal places kept from each answer, and the lowest and highest answer accepted.
    /// The caller reads the four values back after OK.
    /// </summary>
    public class SetStatParametersForm : Form {
        public SetStatParametersForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the question's current parameters. Values outside a field's range are brought to
        /// its nearest end.
        /// </summary>
        public void Setup(decimal classInterval, byte decimalPlaces, decimal minAnswer, decimal maxAnswer) {
            SetValue(nudInterval, classInterval);
            SetValue(nudDecimals, decimalPlaces);
            SetValue(nudMin, minAnswer);
            SetValue(nudMax, maxAnswer);
        }

        private static void SetValue(NumericUpDown nud, decimal value) {
            nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, value));
        }

        public decimal ClassInterval {
            get { return nudInterval.Value; }
        }

        public byte DecimalPlaces {
            get { return Convert.ToByte(nudDecimals.Value); }
        }

        public decimal MinAnswer {
            get { return nudMin.Value; }
        }

        public decimal MaxAnswer {
            get { return nudMax.Value; }
        }

        #region Designer

        private Label lbInterval;
        private NumericUpDown nudInterval;
        private Label lbDecimals;
        private NumericUpDown nudDecimals;
        private Label lbMin;
        private NumericUpDown nudMin;
        private Label lbMax;
        private NumericUpDown nudMax;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent() {
            this.lbInterval = new Label();
            this.nudInterval = new NumericUpDown();
            this.lbDecimals = new Label();
            this.nudDecimals = new NumericUpDown();
            this.lbMin = new Label();
            this.nudMin = new NumericUpDown();
            this.lbMax = new Label();
            this.nudMax = new NumericUpDown();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).BeginInit();
            this.SuspendLayout();
            // 
            // lbInterval
            // 
            this.lbInterval.AutoSize = true;
            this.lbInterval.Location = new System.Drawing.Point(12, 15);
            this.lbInterval.Name = "lbInterval";
            this.lbInterval.Text = "Class interval:";
            // 
            // nudInterval
            // 
            this.nudInterval.DecimalPlaces = 4;
            this.nudInterval.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudInterval.Location = new System.Drawing.Point(130, 12);
            this.nudInterval.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.nudInterval.Minimum = new decimal(new int[] { 1, 0, 0, 262144 });
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Size = new System.Drawing.Size(130, 20);
            this.nudInterval.TabIndex = 0;
            this.nudInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbDecimals
            // 
            this.lbDecimals.AutoSize = true;
            this.lbDecimals.Location = new System.Drawing.Point(12, 45);
            this.lbDecimals.Name = "lbDecimals";
            this.lbDecimals.Text = "Decimal places:";
            // 
            // nudDecimals
            // 
            this.nudDecimals.Location = new System.Drawing.Point(130, 42);
            this.nudDecimals.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            this.nudDecimals.Name = "nudDecimals";
            this.nudDecimals.Size = new System.Drawing.Size(130, 20);
            this.nudDecimals.TabIndex = 1;
            // 
            // lbMin
            // 
            this.lbMin.AutoSize = true;
            this.lbMin.Location = new System.Drawing.Point(12, 75);
            this.lbMin.Name = "lbMin";
            this.lbMin.Text = "Min. answer:";
            // 
            // nudMin
            // 
            this.nudMin.DecimalPlaces = 4;
            this.nudMin.Location = new System.Drawing.Point(130, 72);
            this.nudMin.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.nudMin.Minimum = new decimal(new int[] { 999999, 0, 0, -2147483648 });
            this.nudMin.Name = "nudMin";
            this.nudMin.Size = new System.Drawing.Size(130, 20);
            this.nudMin.TabIndex = 2;
            // 
            // lbMax
            // 
            this.lbMax.AutoSize = true;
            this.lbMax.Location = new System.Drawing.Point(12, 105);
            this.lbMax.Name = "lbMax";
            this.lbMax.Text = "Max. answer:";
            // 
            // nudMax
            // 
            this.nudMax.DecimalPlaces = 4;
            this.nudMax.Location = new System.Drawing.Point(130, 102);
            this.nudMax.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.nudMax.Minimum = new decimal(new int[] { 999999, 0, 0, -2147483648 });
            this.nudMax.Name = "nudMax";
            this.nudMax.Size = new System.Drawing.Size(130, 20);
            this.nudMax.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(104, 138);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(185, 138);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // SetStatParametersForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 173);
            this.Controls.Add(this.lbInterval);
            this.Controls.Add(this.nudInterval);
            this.Controls.Add(this.lbDecimals);
            this.Controls.Add(this.nudDecimals);
            this.Controls.Add(this.lbMin);
            this.Controls.Add(this.nudMin);
            this.Controls.Add(this.lbMax);
            this.Controls.Add(this.nudMax);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetStatParametersForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Set Statistic Parameters";
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
