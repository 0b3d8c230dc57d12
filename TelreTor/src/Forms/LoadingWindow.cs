using System;
using System.Drawing;
using System.Windows.Forms;

using SysLib;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// The first window: lists the loading steps as the services report them, then hands over to
    /// the Designer window.
    /// </summary>
    public class LoadingWindow : Form
    {
        private ListBox lstSteps;

        public LoadingWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstSteps = new ListBox();
            this.SuspendLayout();
            this.lstSteps.Dock = DockStyle.Fill;
            this.lstSteps.IntegralHeight = false;
            this.lstSteps.Name = "lstSteps";
            this.ClientSize = new Size(360, 220);
            this.Controls.Add(this.lstSteps);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "LoadingWindow";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Configs.AppInfo.ManagerName + " - Loading";
            this.Shown += new EventHandler(this.LoadingWindow_Shown);
            this.ResumeLayout(false);
        }

        private void Instance_MessageUpdated(object sender, MessageSenderEventArgs e)
        {
            string state = (e.State != null && e.State.IsError) ? "[failed] " : "";
            lstSteps.Items.Add(state + e.Message);
            lstSteps.TopIndex = lstSteps.Items.Count - 1;
            lstSteps.Refresh();
        }

        private void LoadingWindow_Shown(object sender, EventArgs e)
        {
            MessageSenders.Instance.MessageUpdated += new MessageSenderEventHandler(Instance_MessageUpdated);
            Application.DoEvents();
            Startup.Start();
            MessageSenders.Instance.MessageUpdated -= new MessageSenderEventHandler(Instance_MessageUpdated);

            if (DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp)
            {
                using (LicenseForm form = new LicenseForm())
                    form.ShowDialog(this);
            }

            // Shown through WindowService first, so the window counts as shown and keeps its layout.
            DesignerWindow designer = WindowService.Instance[WindowType.Designer] as DesignerWindow;
            WindowService.Instance.ShowWindow(WindowType.Designer);
            ApplicationManager.Instance.SwitchForm(designer);
            WindowService.Instance.ShowWindow(WindowType.CommandBar);
        }
    }
}
