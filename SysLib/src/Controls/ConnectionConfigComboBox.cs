/*
 * Shows connection provider names from ConnectionConfig.GetProviderNames in a fill-docked
 * drop-down list and raises its own SelectedIndexChanged only when the user picks an item. The
 * list is loaded lazily, by Load or by the first Current assignment, whichever comes first. Load
 * and the Current setter set the shared _lock flag so their selection changes are ignored by the
 * inner change handler. In design mode the list stays empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace SysLib.Controls
{
    /// <summary>
    /// Drop-down of connection configuration names; reports only picks made by the user, not values
    /// set through Current.
    /// </summary>
    public class ConnectionConfigComboBox : UserControl
    {
        /// <summary>
        /// While true, cbConfigs_SelectedIndexChanged ignores index changes; set around selection
        /// changes made by Load and the Current setter.
        /// </summary>
        private bool _lock;
        /// <summary>
        /// Backing delegate for the public SelectedIndexChanged event; null while nobody has
        /// subscribed.
        /// </summary>
        private EventHandler _selectedIndexChanged;
        private IContainer components;
        private ComboBox cbConfigs;
        /// <summary>
        /// Last picked or assigned name; empty means nothing chosen.
        /// </summary>
        private string _config = string.Empty;

        public ConnectionConfigComboBox()
        {
            InitializeComponent();
        }

        private void ConnectionConfigComboBox_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                cbConfigs.DataSource = null;
                return;
            }

            // The Current setter may already have filled the list before Load runs, so it is not
            // reloaded here.
            if (cbConfigs.DataSource == null)
            {
                _lock = true;
                cbConfigs.DataSource = SysLib.DataAccess.ConnectionConfig.GetProviderNames();
                // Reset so nothing is selected after binding until the user or Current picks a
                // name.
                cbConfigs.SelectedIndex = -1;
                _lock = false;
            }
        }

        private void cbConfigs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            if (_lock)
            {
                return;
            }

            // An index of -1 (list cleared or reset) is neither stored nor reported.
            if (cbConfigs.SelectedIndex > -1)
            {
                // Stored before raising so subscribers read the new name through Current.
                _config = cbConfigs.Items[cbConfigs.SelectedIndex].ToString();
                if (_selectedIndexChanged != null)
                {
                    _selectedIndexChanged(this, EventArgs.Empty);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public string Current
        {
            get
            {
                return _config;
            }
            set
            {
                // Assigning the name already held returns without touching the selection.
                if (_config != value)
                {
                    if (cbConfigs.DataSource == null)
                    {
                        if (DesignMode)
                        {
                            cbConfigs.DataSource = null;
                        }
                        else
                        {
                            cbConfigs.DataSource = SysLib.DataAccess.ConnectionConfig.GetProviderNames();
                        }
                    }

                    // In design mode the list stays empty, so the value is dropped and Current
                    // keeps its old value.
                    if (cbConfigs.DataSource == null)
                    {
                        return;
                    }

                    _config = value;
                    // Suppresses the change handler so setting Current from code raises no
                    // SelectedIndexChanged.
                    _lock = true;
                    // Cleared first so an empty or unlisted value leaves nothing selected.
                    cbConfigs.SelectedIndex = -1;
                    if (_config != string.Empty)
                    {
                        // IndexOf gives -1 for an unlisted name, so with items A and B, Current =
                        // "X" selects nothing while Current still returns "X".
                        cbConfigs.SelectedIndex = cbConfigs.Items.IndexOf(_config);
                        cbConfigs.Text = _config;
                    }
                    _lock = false;
                }
            }
        }

        public event EventHandler SelectedIndexChanged
        {
            add
            {
                _selectedIndexChanged += value;
            }
            remove
            {
                _selectedIndexChanged -= value;
            }
        }

        /// <summary>
        /// Releases the designer container if present, then lets the base class dispose its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DropDownList style limits choices to listed names; both the inner change handler and
        /// Load are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            cbConfigs = new ComboBox();
            SuspendLayout();
            cbConfigs.Dock = DockStyle.Fill;
            cbConfigs.DropDownStyle = ComboBoxStyle.DropDownList;
            cbConfigs.FormattingEnabled = true;
            cbConfigs.IntegralHeight = false;
            cbConfigs.Location = new Point(0, 0);
            cbConfigs.Name = "cbConfigs";
            cbConfigs.Size = new Size(235, 21);
            cbConfigs.TabIndex = 0;
            cbConfigs.SelectedIndexChanged += new EventHandler(cbConfigs_SelectedIndexChanged);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(cbConfigs);
            Name = "ConnectionConfigComboBox";
            Size = new Size(235, 21);
            Load += new EventHandler(ConnectionConfigComboBox_Load);
            ResumeLayout(false);
        }
    }
}
