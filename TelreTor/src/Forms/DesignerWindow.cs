using System;
using System.Windows.Forms;

using TelreTor.Controls;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// The Designer window: hosts ProjectView, where projects, decks and questions are edited.
    /// Closing it hides it; the program ends from the tray's Exit.
    /// </summary>
    public class DesignerWindow : TelreTorBaseForm
    {
        private ProjectView projectView;

        public DesignerWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.projectView = new ProjectView();
            this.SuspendLayout();
            this.projectView.Dock = DockStyle.Fill;
            this.projectView.Name = "projectView";
            this.projectView.RequiredFocus += new EventHandler(this.projectView_RequiredFocus);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.projectView);
            this.Name = "DesignerWindow";
            this.Text = Configs.AppInfo.ManagerName;
            this.Load += new EventHandler(this.DesignerWindow_Load);
            this.FormClosing += new FormClosingEventHandler(this.DesignerWindow_FormClosing);
            this.ResumeLayout(false);
        }

        private void DesignerWindow_Load(object sender, EventArgs e)
        {
            projectView.Init();
        }

        private void DesignerWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (SysLib.ApplicationManager.Instance.IsExit || this.NeedClosed)
            {
                projectView.Release();
            }
            else
            {
                e.Cancel = true;
                WindowService.Instance.HideWindow(WindowType.Designer);
            }
        }

        private void projectView_RequiredFocus(object sender, EventArgs e)
        {
            this.Activate();
        }
    }
}
