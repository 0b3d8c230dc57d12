using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SysLib;
using SysLib.Controls;
using SysLib.Controls.ObjectListView;
using SysLib.Controls.Utils;
using TelreTor.Devices;
using TelreTor.Services;

namespace TelreTor.Controls
{

    /// <summary>
    /// Provides TelreTor Devices user control based on TileView 
    /// </summary>
    public partial class TelreTorDeviceListView : UserControl
    {
        #region Declarations

        #region Private Fields

        /// <summary>
        /// List of all devices 
        /// </summary>
        private BindingList<TelreTorDevice> allDevices = new BindingList<TelreTorDevice>();

        #endregion // Private Fields

        #endregion // Declarations

        #region Construction

        /// <summary>
        /// Default user control
        /// </summary>
        public TelreTorDeviceListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Destructor that release resources
        /// </summary>
        ~TelreTorDeviceListView()
        {
            Shutdown();
        }

        #endregion // Construction

        #region Private Methods

        /// <summary>
        /// Load TelreTor Device images into ImageList
        /// </summary>
        private void LoadImages()
        {
            // Insertion order fixes the indexes that the Group column's ImageGetter returns. A new
            // image must go after Disconnect to keep 0 to 3 unchanged.
            imgDevices.Images.Add(global::TelreTor.Resources.DeviceImages.Play);
            imgDevices.Images.Add(global::TelreTor.Resources.DeviceImages.Pause);
            imgDevices.Images.Add(global::TelreTor.Resources.DeviceImages.Error);
            imgDevices.Images.Add(global::TelreTor.Resources.DeviceImages.Disconnect);
        }

        /// <summary>
        /// Setup BindingList with binding source
        /// </summary>
        private void SetupBindingSource()
        {
            // allDevices is bound once here. UpdateDeviceListView changes this same list in place,
            // so the binding stays valid.
            deviceDataSource.DataSource = allDevices;
        }

        /// <summary>
        /// Prepares the tiles view for TelreTor Devices to be shown as TileView
        /// </summary>
        private void PrepareDeviceListView()
        {
            // Boost set the SetStyle function do customize the control's behavior
            // to improve list's speed inside the application
            GUI.Boost(lvDevices);
            // Keep the selection highlight visible, even when the list
            // doesn't have the focus
            lvDevices.HideSelection = false;
            // Don't show header in any view
            lvDevices.ShowHeaderInAllViews = false;
            // if true, entire row is selected, at all other times only
            // the primary column will be selection. Rows is row selectable style
            lvDevices.FullRowSelect = true;
            // Sets the view to use when the control is in View.Tile. 
            lvDevices.View = View.Tile;
            // Setting all needed tile with more space
            // for tile's blank space to avoid blank space at bottom line
            lvDevices.TileSize = new Size(180, 80);
            // No header
            lvDevices.HeaderStyle = ColumnHeaderStyle.None;
            // Clears the columns
            lvDevices.Columns.Clear();
            // Don't display group info
            lvDevices.ShowGroups = false;
            // Sets the imagelist to the tile images
            lvDevices.LargeImageList = imgDevices;

            // We need some pretty small columns for just a bit of info.
            // So we are creatting on handmade one cloumn for every group 
            // info we want to show
            OLVColumn col1 = new OLVColumn();
            col1.Text = "Group";
            col1.IsTileViewColumn = true;
            col1.ImageGetter = delegate(object record) {
                // Image indexes follow LoadImages: Play, Pause, Error, Disconnect
                if (record == null) return 3;
                TelreTorDevice item = record as TelreTorDevice;
                // Errors outrank mode: a device with errors in PlayMode still shows the Error
                // image. Any mode other than Play or Pause shows Disconnect.
                if (item.HasErrors)
                    return 2;
                else if (item.Mode == EnableMode.All)
                    return 0;
                else if (item.Mode == EnableMode.Register)
                    return 1;
                else return 3;
            };
            col1.AspectGetter = delegate(object record)
            {
                if (record == null) return string.Empty;
                TelreTorDevice item = record as TelreTorDevice;
                return item.Group;
            };
            col1.AspectToStringFormat = "{0}";
            col1.UseInitialLetterForGroup = true;
            lvDevices.Columns.Add(col1);

            col1 = new OLVColumn();
            col1.Text = "Model";
            col1.IsTileViewColumn = true;
            col1.AspectGetter = delegate(object record)
            {
                if (record == null) return string.Empty;
                TelreTorDevice item = record as TelreTorDevice;
                return item.Model;
            };
            col1.AspectToStringFormat = "Version : {0}";
            lvDevices.Columns.Add(col1);

            col1 = new OLVColumn();
            col1.Text = "S/N";
            col1.IsTileViewColumn = true;
            col1.AspectGetter = delegate(object record)
            {
                if (record == null) return string.Empty;
                TelreTorDevice item = record as TelreTorDevice;
                return item.DeviceSerialNumber;
            };
            col1.AspectToStringFormat = "S/N : {0}";
            lvDevices.Columns.Add(col1);

            col1 = new OLVColumn();
            col1.Text = "Last Scan";
            col1.IsTileViewColumn = true;
            col1.AspectGetter = delegate(object record)
            {
                // A null last scan time reaches the converter as null and prints only the "Updated
                // : " prefix.
                if (record == null) return null;
                TelreTorDevice item = record as TelreTorDevice;
                return item.LastScanTime;
            };
            col1.AspectToStringConverter = delegate(object record)
            {
                if(record == null) return ("Updated : ");
                DateTime item = (DateTime)record;
                // Time of day to the millisecond, e.g. 14:05:09.250 shows as "Updated :
                // 14:05:09.250".
                return ("Updated : " + item.ToString("HH:mm:ss.fff"));
            };
            col1.FillsFreeSpace = true;
            lvDevices.Columns.Add(col1);

            col1 = new OLVColumn();
            col1.Text = "Counter";
            col1.IsTileViewColumn = true;
            col1.AspectGetter = delegate(object record)
            {
                if (record == null) return null;
                TelreTorDevice item = record as TelreTorDevice;
                // Formatted with group separators in the current culture, e.g. 12345 calls and
                // 12000 acks give "Counter : 12,345/12,000" after AspectToStringFormat.
                return string.Format("{0:n0}/{1:n0}", item.CallCounter, item.AckCounter);
            };
            col1.AspectToStringFormat = "Counter : {0}";
            col1.FillsFreeSpace = true;
            lvDevices.Columns.Add(col1);

            // Add binded devices to the list view
            lvDevices.DataSource = deviceDataSource;
            
            // Display groups ascendingly
            lvDevices.AlwaysGroupBySortOrder = SortOrder.Ascending;
            // Do not display the sort indicator
            lvDevices.ShowSortIndicators = false;
            // Show explorer theme
            lvDevices.UseExplorerTheme = true;
        }

        /// <summary>
        /// Updates all available devices showing on tileview
        /// </summary>
        private void UpdateDeviceListView()
        {
            // The delegate copies a device's properties into the bound item only when they differ,
            // and returns whether it copied, so unchanged devices are left alone.
            GenericSynchronizer.Sync<TelreTorDevice>(DeviceManager.Instance.Devices, allDevices, delegate(TelreTorDevice source, TelreTorDevice target)
                {
                    if (!target.PropertiesEquals(source))
                    {
                        target.Clone(source);
                        return true;
                    }
                    return false;
                });
            
            // Is there any need to calculate tile size
            lvDevices.CalculateReasonableTileSize();
            // Are there any devices
            if (allDevices.Count != 0)
            {
                // Refresh is skipped while the list is empty.
                lvDevices.Refresh();
            }
        }

        #endregion

        #region Events

        #region DeviceList Events
        
        private void Instance_FinishedScanning(object sender, EventArgs e)
        {
            UpdateDeviceListView();
        }

        #endregion // DeviceList Events

        #region User Control Events

        /// <summary>
        /// Order matters: images must exist before the columns refer to their indexes, and the
        /// binding source must hold allDevices before it is set as the list's DataSource.
        /// </summary>
        private void FTDIDeviceListView_Load(object sender, EventArgs e)
        {
            LoadImages();
            SetupBindingSource();
            PrepareDeviceListView();
        }

        #endregion User Control Events

        #endregion Events

        #region Public Methods

        /// <summary>
        /// Load does not subscribe; the host must call Start. Every call adds one more handler, so
        /// two calls without Shutdown update the view twice per scan.
        /// </summary>
        public void Start()
        {
            DeviceManager.Instance.FinishedScanning += new EventHandler(Instance_FinishedScanning);
        }

        public void Shutdown()
        {
            DeviceManager.Instance.FinishedScanning -= new EventHandler(Instance_FinishedScanning);
        }

        #endregion // Public Methods
    }
}
