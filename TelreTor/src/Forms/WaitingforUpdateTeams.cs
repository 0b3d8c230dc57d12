using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    /// <summary>
    /// Shown while the selected participants' team is written to the project.
    /// </summary>
    public class WaitingforUpdateTeams : Form
    {
        private Label lblMessage;

        public WaitingforUpdateTeams()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.SuspendLayout();
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblMessage.Text = "Updating teams, please wait...";
            this.ClientSize = new Size(260, 48);
            this.Controls.Add(this.lblMessage);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Text = "Teams";
            this.ResumeLayout(false);
        }
    }
}
