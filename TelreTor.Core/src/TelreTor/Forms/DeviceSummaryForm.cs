using System;
using System.Drawing;
using System.Windows.Forms;
using TelreTor.Devices;

namespace TelreTor.Forms
{
    /// <summary>
    /// Shows the result of the last room/password setting: one line per receiver and one for the
    /// network server.
    /// </summary>
    public class DeviceSummaryForm : Form
    {
        private ListView lvSummary;
        private ColumnHeader colSerialNumber;
        private ColumnHeader colGroup;
        private ColumnHeader colPhase;
        private ColumnHeader colStatus;
        private Button btnClose;

        public DeviceSummaryForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lvSummary = new ListView();
            this.colSerialNumber = new ColumnHeader();
            this.colGroup = new ColumnHeader();
            this.colPhase = new ColumnHeader();
            this.colStatus = new ColumnHeader();
            this.btnClose = new Button();
            this.SuspendLayout();

            this.colSerialNumber.Text = "Serial Number";
            this.colSerialNumber.Width = 110;
            this.colGroup.Text = "Group";
            this.colGroup.Width = 50;
            this.colPhase.Text = "Phase";
            this.colPhase.Width = 50;
            this.colStatus.Text = "Status";
            this.colStatus.Width = 250;

            this.lvSummary.Columns.AddRange(new ColumnHeader[] { this.colSerialNumber, this.colGroup, this.colPhase, this.colStatus });
            this.lvSummary.Dock = DockStyle.Fill;
            this.lvSummary.FullRowSelect = true;
            this.lvSummary.View = View.Details;

            this.btnClose.Text = "Close";
            this.btnClose.Dock = DockStyle.Bottom;
            this.btnClose.Click += new EventHandler(btnClose_Click);

            this.ClientSize = new Size(480, 200);
            this.Controls.Add(this.lvSummary);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Device Summary";
            this.FormClosing += new FormClosingEventHandler(DeviceSummaryForm_FormClosing);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fills the list with the given results; null clears it.
        /// </summary>
        public void Setup(DeviceSummaryStatus[] summaries)
        {
            lvSummary.BeginUpdate();
            lvSummary.Items.Clear();
            if (summaries != null)
            {
                foreach (DeviceSummaryStatus summary in summaries)
                {
                    if (summary == null) continue;
                    ListViewItem item = new ListViewItem(summary.SerialNumber);
                    item.SubItems.Add(summary.GroupName);
                    item.SubItems.Add(summary.Phase);
                    item.SubItems.Add(summary.Status);
                    item.ForeColor = summary.Success ? SystemColors.WindowText : Color.Red;
                    lvSummary.Items.Add(item);
                }
            }
            lvSummary.EndUpdate();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void DeviceSummaryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The device manager keeps this form for the next summary; closing by the user only
            // hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
