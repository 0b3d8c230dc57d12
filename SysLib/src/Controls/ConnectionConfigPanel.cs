/*
 * Lets the user pick a DBMS connection provider in cbConfig, edit the resulting ConnectionConfig
 * in a PropertyGrid, and save it to or load it from an XML file. Current is where a config gets
 * installed: it updates the combo box and the grid, then raises CurrentChanged. A combo selection
 * builds a fresh config with ConnectionConfig.Create, routes it through Current, and only then
 * raises SelectedIndexChanged, so listeners see CurrentChanged first. The _lock flag stops the
 * combo's own change event from re-entering while Current updates it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using SysLib.Drawing;
using SysLib.IO;
using SysLib.DataAccess;

namespace SysLib.Controls
{
    /// <summary>
    /// DBMS Connection 정보에 대한 설정 화면을 구성한다.
    /// </summary>
    public partial class ConnectionConfigPanel : UserControl
    {
        /// <summary>
        /// True while Current writes a provider name into cbConfig, so
        /// cbConfig_SelectedIndexChanged ignores that change instead of replacing the config that
        /// was just assigned.
        /// </summary>
        private bool _lock = false;
        private SysLib.DataAccess.ConnectionConfig _config = null;
        
        /// <summary>
        /// Initialize
        /// </summary>
        public ConnectionConfigPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Get/Set Toolbar visible.
        /// </summary>
        [Category("Option")]
        [Description("Get/Set Toolbar visible.")]
        public bool ShowToolbar {
            get { return toolStrip1.Visible; }
            set { toolStrip1.Visible = value; }
        }

        /// <summary>
        /// Get/Set Current ConnectionConfig
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SysLib.DataAccess.ConnectionConfig Current {
            get { return _config; }
            set {
                // Assigning the same reference again does nothing: no event fires and the grid is
                // not reset.
                if (_config == value)
                {
                    return;
                }
                
                _config = value;
                _lock = true;
                if (_config == null)
                {
                    // A null config clears the combo's text and leaves the grid with no selected
                    // object.
                    cbConfig.Current = string.Empty;
                }
                else
                {
                    cbConfig.Current = _config.ProviderName;
                }
                this.propGrid.SelectedObject = _config;
                _lock = false;
                if (CurrentChanged != null)
                {
                    CurrentChanged(this, EventArgs.Empty);
                }
            }
        }

        private void cbConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_lock) return;
            
            string name = cbConfig.Current;
            // Each selection creates a new config for that provider name, and the grid then shows
            // the new object in place of the previous one.
            Current = SysLib.DataAccess.ConnectionConfig.Create(name);
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// CurrentChanged가 발생 후 SelectedIndexChanged가 발생하게 된다.
        /// </summary>
        public event EventHandler SelectedIndexChanged;
        public event EventHandler CurrentChanged;

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (this.Current == null) return;
            FileTypes.FileType[] fileTypes = new FileTypes.FileType[] {
                FileTypes.Text.Xml
            };

            string filename = FileTypes.SaveFile(
                DialogOptions.Create("Save configuration file As"), fileTypes);
            // An empty name ends the save without writing anything.
            if (filename == string.Empty) return;
            this.Current.SaveToFile(filename);
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            FileTypes.FileType[] fileTypes = new FileTypes.FileType[] {
                FileTypes.Text.Xml
            };
            string filename = FileTypes.OpenFile(
                DialogOptions.Create("Open configuration file"), fileTypes);
            if (filename == string.Empty) return;
            // Loading goes through Current, so the combo and grid follow the loaded config and
            // CurrentChanged fires. SelectedIndexChanged does not fire, because _lock makes the
            // combo handler return early.
            this.Current = ConnectionConfig.LoadFromFile(filename);
        }
    }
}
