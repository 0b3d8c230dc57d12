using System;
using System.Windows.Forms;

using TelreTor.Controls;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// A window that hosts one broker view (the waiting list or the contest board) and keeps it
    /// running while the window lives.
    /// </summary>
    public class BrokerControlWindow : TelreTorBaseForm
    {
        private readonly WindowType _windowType;
        private readonly BaseBrokerControl _view;

        public BrokerControlWindow(WindowType windowType, string title, BaseBrokerControl view)
        {
            _windowType = windowType;
            _view = view;
            this.SuspendLayout();
            _view.Dock = DockStyle.Fill;
            this.Controls.Add(_view);
            this.Name = windowType + "Window";
            this.Text = title;
            this.Load += new EventHandler(this.BrokerControlWindow_Load);
            this.FormClosing += new FormClosingEventHandler(this.BrokerControlWindow_FormClosing);
            this.ResumeLayout(false);
        }

        private void BrokerControlWindow_Load(object sender, EventArgs e)
        {
            _view.Start();
        }

        private void BrokerControlWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (SysLib.ApplicationManager.Instance.IsExit || this.NeedClosed)
            {
                _view.Stop();
            }
            else
            {
                e.Cancel = true;
                WindowService.Instance.HideWindow(_windowType);
            }
        }

        protected override void OnRefreshWindow()
        {
            _view.RefreshScreen();
        }
    }
}
