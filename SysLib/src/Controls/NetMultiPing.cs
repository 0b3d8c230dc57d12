/*
 * User control that shows one list row per host held by a PingManager and fills in each row as
 * ping replies arrive. The manager's HostListChanged event rebuilds the whole list, OnReply
 * updates the row whose text matches the reply's host, and the start and finish events post a
 * timestamped status message. The Add, Remove and Clear buttons only call the manager and never
 * edit rows themselves; rows are rebuilt from the manager's host list in AdjustListView. Start and
 * Stop let the host form run or halt the pinging.
 */
namespace SysLib.Controls
{
    using System.Windows.Forms;
    using SysLib.Networks;

    public partial class NetMultiPing : UserControl
    {
        public NetMultiPing()
        {
            // Double buffering, painting only in WM_PAINT and user painting together cut flicker
            // on redraw; ResizeRedraw repaints the whole control on resize.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            InitializeComponent();
        }

        private void AdjustListView()
        {
            lvHosts.BeginUpdate();

            // Rows are rebuilt from scratch, so replies already shown are lost; each new row gets
            // "-" in three subitems so UpdateListView can write indexes 1 to 3.
            lvHosts.Items.Clear();
            if (this.pingManager != null)
            {
                string[] items = this.pingManager.GetHosts();
                if (items != null && items.Length > 0)
                {
                    foreach (string item in items)
                    {
                        ListViewItem lvwItem = new ListViewItem();
                        lvwItem.UseItemStyleForSubItems = true;
                        lvwItem.Text                    = item;
                        lvwItem.SubItems.Add("-");
                        lvwItem.SubItems.Add("-");
                        lvwItem.SubItems.Add("-");
                        lvHosts.Items.Add(lvwItem);
                    }
                }
            }

            lvHosts.EndUpdate();
        }

        private void UpdateListView(string hostName, System.Net.NetworkInformation.PingReply reply)
        {
            foreach (ListViewItem item in lvHosts.Items)
            {
                // Host names match by exact, case-sensitive text and only the first matching row
                // is updated; a reply for a host with no row is ignored.
                if (item.Text == hostName)
                {
                    string result = "";
                    // A null reply shows "[no response.]" with "-" for both time and address.
                    if (reply == null)
                    {
                        result = "[no response.]";
                    }
                    else
                    {
                        result = reply.Status.ToString();
                    }

                    lvHosts.BeginUpdate();
                    item.SubItems[1].Text = result;
                    // Subitem 2 holds the round-trip time with group separators, so 1234 becomes
                    // "1,234 ms." under an English culture.
                    item.SubItems[2].Text = reply == null ? "-" : reply.RoundtripTime.ToString("n0") + " ms.";
                    item.SubItems[3].Text = (reply == null || reply.Address == null) ? "-" : reply.Address.ToString();
                    lvHosts.EndUpdate();
                    break;
                }
            }
        }

        private void UpdateMessage(string message)
        {
            ApplicationManager.Instance.UpdateMessage(message);
        }

        private void pingManager_HostListChanged(object sender, System.EventArgs e)
        {
            this.AdjustListView();
        }

        private void pingManager_OnReply(object sender, PingResponseEventArgs e)
        {
            this.UpdateListView(e.HostName, e.Reply);
        }

        private void pingManager_PingProcessFinished(object sender, System.EventArgs e)
        {
            // The invariant format gives a day-first date and 24-hour local time whatever the
            // user's culture.
            this.UpdateMessage("Ping finished at " + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }

        private void pingManager_PingProcessStart(object sender, System.EventArgs e)
        {
            this.UpdateMessage("Ping start at " + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }

        private void cmdAddHost_Click(object sender, System.EventArgs e)
        {
            if (this.pingManager != null)
            {
                this.pingManager.Add(txtPingHost.Text);
            }
        }

        private void cmdRemoveHost_Click(object sender, System.EventArgs e)
        {
            // The text of each selected row is sent to the manager for removal; with no manager or
            // no selection nothing happens.
            if (this.pingManager != null && lvHosts.SelectedItems != null && lvHosts.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in lvHosts.SelectedItems)
                {
                    this.pingManager.Remove(item.Text);
                }
            }
        }

        private void cmdClearHost_Click(object sender, System.EventArgs e)
        {
            if (this.pingManager != null)
            {
                this.pingManager.Clear();
            }
        }

        private void NetMultiPing_Load(object sender, System.EventArgs e)
        {
            SysLib.Controls.Utils.GUI.Boost(lvHosts);
        }

        public void Start()
        {
            // Start and Stop do nothing when no ping manager is attached.
            if (this.pingManager != null)
            {
                this.pingManager.Start();
            }
        }

        public void Stop()
        {
            if (this.pingManager != null)
            {
                this.pingManager.Stop();
            }
        }
    }
}
