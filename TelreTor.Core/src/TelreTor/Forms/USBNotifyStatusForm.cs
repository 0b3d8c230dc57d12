using System;
using System.Drawing;
using System.Windows.Forms;
using TelreTor.Devices;
using TelreTor.Services;

namespace TelreTor.Forms
{
    /// <summary>
    /// Small status window shown while the room password is set on the USB receivers; it shows
    /// the device manager's GeneratePasswordNofify messages.
    /// </summary>
    public class USBNotifyStatusForm : Form
    {
        private Label lblStatus;

        public USBNotifyStatusForm()
        {
            InitializeComponent();
            DeviceManager.Instance.GeneratePasswordNofify += new USBNotifyEventHandler(DeviceManager_GeneratePasswordNofify);
        }

        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.SuspendLayout();
            this.lblStatus.Dock = DockStyle.Fill;
            this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            this.ClientSize = new Size(320, 48);
            this.Controls.Add(this.lblStatus);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "TelreTor Receiver";
            this.FormClosed += new FormClosedEventHandler(USBNotifyStatusForm_FormClosed);
            this.ResumeLayout(false);
        }

        private void DeviceManager_GeneratePasswordNofify(object sender, USBNotifyEventArgs e)
        {
            if (e == null || this.IsDisposed) return;
            lblStatus.Text = (e.SerialNumber != string.Empty) ? string.Format("[{0}] {1}", e.SerialNumber, e.Status) : e.Status;
            lblStatus.ForeColor = e.IsFailed ? Color.Red : SystemColors.ControlText;
            lblStatus.Refresh();
        }

        private void USBNotifyStatusForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DeviceManager.Instance.GeneratePasswordNofify -= new USBNotifyEventHandler(DeviceManager_GeneratePasswordNofify);
        }
    }
}
