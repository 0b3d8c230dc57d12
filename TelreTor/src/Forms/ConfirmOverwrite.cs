using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// Asks, without blocking, whether to play again a slide that already has answers. The caller
    /// shows it and polls SelectionResult, which stays None until Yes or No is pressed.
    /// </summary>
    public class ConfirmOverwrite : Form
    {
        private Label lblMessage;
        private Button btnYes;
        private Button btnNo;
        private DialogResult _selectionResult = DialogResult.None;

        public ConfirmOverwrite()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Yes or No once answered; None before, and also when the window is closed without an
        /// answer.
        /// </summary>
        public DialogResult SelectionResult
        {
            get { return _selectionResult; }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnYes = new Button();
            this.btnNo = new Button();
            this.SuspendLayout();

            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(316, 48);
            this.lblMessage.Text = "This question already has answers." + Environment.NewLine
                + "Do you want to play it again and overwrite them?";

            this.btnYes.Location = new Point(172, 70);
            this.btnYes.Size = new Size(75, 25);
            this.btnYes.Text = "&Yes";
            this.btnYes.Click += new EventHandler(this.btnYes_Click);

            this.btnNo.Location = new Point(253, 70);
            this.btnNo.Size = new Size(75, 25);
            this.btnNo.Text = "&No";
            this.btnNo.Click += new EventHandler(this.btnNo_Click);

            this.AcceptButton = this.btnYes;
            this.CancelButton = this.btnNo;
            this.ClientSize = new Size(340, 106);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "Confirm";
            this.ResumeLayout(false);
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            _selectionResult = DialogResult.Yes;
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            _selectionResult = DialogResult.No;
        }
    }
}
