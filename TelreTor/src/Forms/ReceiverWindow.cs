/*
 * Hosts a ReceiverView: the view is started on load and the model is refreshed once the window is
 * shown. Closing hides the window, unless the application is exiting or NeedClosed is set, in
 * which case the view is stopped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Controls;
using TelreTor.Resources;
using TelreTor.Services;

namespace TelreTor.Forms {
    public partial class ReceiverWindow : TelreTorBaseForm {
        public ReceiverWindow() {
            InitializeComponent();
        }
        private void ReceiverWindow_Load(object sender, EventArgs e) {
            this.Text = "Receiver";
            this.Icon = DeviceImages.Receiver;
            receiverView.Start();
        }
        private void ReceiverWindow_FormClosing(object sender, FormClosingEventArgs e) {
            if (SysLib.ApplicationManager.Instance.IsExit || this.NeedClosed) {
                receiverView.Stop();
            } else {
                e.Cancel = true;
                WindowService.Instance.HideWindow(WindowType.Receiver);
            }
        }
        private void ReceiverWindow_Shown(object sender, EventArgs e) {
            DataBroker.Instance.RefreshModel();
        }
        /// <summary>
        /// Forces the view to repaint at once after a resize.
        /// </summary>
        private void ReceiverWindow_SizeChanged(object sender, EventArgs e) {
            if (receiverView != null) {
                receiverView.Refresh();
            }
        }
    }
}
