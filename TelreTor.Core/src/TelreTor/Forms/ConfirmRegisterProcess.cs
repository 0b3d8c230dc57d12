using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// Asks the user to confirm an operation on the registers/answers (Yes/No), with an
    /// "always ask me" check box the caller reads back through AlwerAskMe.
    /// </summary>
    public class ConfirmRegisterProcess : Form
    {
        private Label lblMessage;
        private CheckBox chkAlwaysAsk;
        private Button btnYes;
        private Button btnNo;

        public ConfirmRegisterProcess()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.chkAlwaysAsk = new CheckBox();
            this.btnYes = new Button();
            this.btnNo = new Button();
            this.SuspendLayout();

            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(316, 48);

            this.chkAlwaysAsk.Location = new Point(12, 66);
            this.chkAlwaysAsk.Size = new Size(200, 20);
            this.chkAlwaysAsk.Text = "Always ask me";

            this.btnYes.Location = new Point(172, 96);
            this.btnYes.Size = new Size(75, 25);
            this.btnYes.Text = "&Yes";
            this.btnYes.DialogResult = DialogResult.Yes;

            this.btnNo.Location = new Point(253, 96);
            this.btnNo.Size = new Size(75, 25);
            this.btnNo.Text = "&No";
            this.btnNo.DialogResult = DialogResult.No;

            this.AcceptButton = this.btnYes;
            this.CancelButton = this.btnNo;
            this.ClientSize = new Size(340, 132);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.chkAlwaysAsk);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Confirm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets the question for the operation and the initial state of "always ask me".
        /// </summary>
        public void Setup(ConfirmOperation operation, bool alwaysAskMe)
        {
            string what;
            switch (operation)
            {
                case ConfirmOperation.ResetSender: what = "reset the selected sender(s)"; break;
                case ConfirmOperation.DeleteSender: what = "delete the selected sender(s)"; break;
                case ConfirmOperation.ResetAnswer: what = "reset the answers of the selected sender(s)"; break;
                case ConfirmOperation.ClearAnswers: what = "clear the answers"; break;
                case ConfirmOperation.ClearSenders: what = "clear all senders"; break;
                default: what = "continue"; break;
            }
            lblMessage.Text = string.Format("Are you sure you want to {0}?", what);
            chkAlwaysAsk.Checked = alwaysAskMe;
        }

        /// <summary>
        /// True when the user wants to be asked again next time.
        /// </summary>
        public bool AlwerAskMe
        {
            get { return chkAlwaysAsk.Checked; }
        }
    }
}
