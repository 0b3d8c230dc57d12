using System;
using System.Drawing;
using System.Windows.Forms;
using TelreTor.Devices;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// Small status window shown while the room password is registered to the room server; it
    /// shows the device manager's NetworkRegisterNotify messages.
    /// </summary>
    public class NetworkNotifyStatusForm : Form
    {
        private Label lblServer;
        private Label lblStatus;

        public NetworkNotifyStatusForm()
        {
            InitializeComponent();
            DeviceManager.Instance.NetworkRegisterNotify += new NetworkNotifyEventHandler(DeviceManager_NetworkRegisterNotify);
        }

        private void InitializeComponent()
        {
            this.lblServer = new Label();
            this.lblStatus = new Label();
            this.SuspendLayout();
            this.lblServer.Dock = DockStyle.Top;
            this.lblServer.Height = 20;
            this.lblStatus.Dock = DockStyle.Fill;
            this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            this.ClientSize = new Size(360, 60);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblServer);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "Room Server";
            this.FormClosed += new FormClosedEventHandler(NetworkNotifyStatusForm_FormClosed);
            this.ResumeLayout(false);
        }

        private void DeviceManager_NetworkRegisterNotify(object sender, NetworkNotifyEventArgs e)
        {
            if (e == null || this.IsDisposed) return;
            lblServer.Text = "Server : " + e.ServerName;
            lblStatus.Text = e.Status;
            lblStatus.ForeColor = e.IsFailed ? Color.Red : SystemColors.ControlText;
            this.Refresh();
        }

        private void NetworkNotifyStatusForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DeviceManager.Instance.NetworkRegisterNotify -= new NetworkNotifyEventHandler(DeviceManager_NetworkRegisterNotify);
        }
    }
}
