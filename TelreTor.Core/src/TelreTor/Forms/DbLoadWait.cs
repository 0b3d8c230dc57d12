using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// Small wait window shown while a project database is created, opened, converted or saved
    /// under another name (ProjectService); it shows the message set with SetMessage.
    /// </summary>
    public class DbLoadWait : Form
    {
        private Label lblMessage;

        public DbLoadWait()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.SuspendLayout();
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.ClientSize = new Size(320, 48);
            this.Controls.Add(this.lblMessage);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "TelreTor Manager";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the message at once, also while the caller keeps the thread busy.
        /// </summary>
        public void SetMessage(string message)
        {
            lblMessage.Text = message;
            lblMessage.Refresh();
        }
    }
}
