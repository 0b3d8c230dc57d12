using System;
using System.ComponentModel;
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
    /// Provides TelreTor user control based on RawView
    /// </summary>
    public partial class TelreTorRawListView : UserControl
    {
        #region Definitions

        #region Private Fields

        /// <summary>
        /// List for all packages arrived
        /// </summary>
        private BindingList<AckEventArgs> allPackages = new BindingList<AckEventArgs>();

        #endregion // Private Fields

        #endregion // Definitions
        #region Construction

        /// <summary>
        /// Default user control 
        /// </summary>
        public TelreTorRawListView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Destructor that release resources
        /// </summary>
        ~TelreTorRawListView()
        {
            Shutdown();
        }

        #endregion // Construction

        #region Private Methods

        /// <summary>
        /// Setup BindingList with binding source
        /// </summary>
        private void SetupBindingSource()
        {
            // allPackages is bound once; AddPackage changes this same list, so the view follows it
            // without rebinding.
            rawDataSource.DataSource = allPackages;
        }

        /// <summary>
        /// Setup list view
        /// </summary>
        private void PrepareRawListView()
        {
            // Boost set the SetStyle function do customize the control's behavior
            // to improve list's speed inside the application
            GUI.Boost(lvRawView);
            // Keep the selection highlight visible, even when the list
            // doesn't have the focus
            lvRawView.HideSelection = false;
            // if true, header will show in all list view
            lvRawView.ShowHeaderInAllViews = true;
            // Sets the view to use when the control is in View.Details. 
            lvRawView.View = View.Details;
            // if true, entire row is selected, at all other times only
            // the primary column will be selection. Rows is row selectable style
            lvRawView.FullRowSelect = true;
            // The only sensible default.
            lvRawView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            // Clears the columns
            lvRawView.Columns.Clear();
            // Don't display group info
            lvRawView.ShowGroups = false;
            
            // We need some pretty small columns for just a bit of info.
            // So we are creatting on handmade one cloumn for one kind info left
            OLVColumn col1;
            col1 = new OLVColumn();
            col1.Text = "Data Arrived";
            col1.MinimumWidth = 150;
            col1.AspectGetter = delegate(object record) {
                // Every getter returns an empty value for a null record so a blank row cannot
                // throw here.
                if (record == null) return string.Empty;
                AckEventArgs packet = record as AckEventArgs;
                return packet.ArrivedDateTime;
            };
            lvRawView.Columns.Add(col1);

            col1 = new OLVColumn();
            col1.Text = "Type";
            col1.MinimumWidth = 45;
            col1.Width = 60;
            col1.AspectGetter = delegate(object record)
            {
                if (record == null) return string.Empty;
                AckEventArgs args = record as AckEventArgs;
                // Any type not matched by these checks shows as UNK, whatever event delivered it.
                if (args is GroupAckEventArgs) return "GRP";
                else if (args is RegisterAckEventArgs) return "REG";
                else if (args is AnswerAckEventArgs) return "ANS";
                else return "UNK";
            };
            lvRawView.Columns.Add(col1);

            col1 = new OLVColumn();
            col1.Text = "S/N";
            col1.MinimumWidth = 85;
            col1.Width = 80;
            col1.AspectGetter = delegate(object record)
            {
                if (record == null) return string.Empty;
                AckEventArgs packet = record as AckEventArgs;
                return packet.DeviceSerialNumber;
            };
            lvRawView.Columns.Add(col1);

            col1 = new OLVColumn();
            col1.Text = "Data";
            col1.AspectGetter = delegate(object record)
            {
                if (record == null) return string.Empty;
                AckEventArgs args = record as AckEventArgs;
                return args.DisplayText;
            };
            col1.FillsFreeSpace = true;
            lvRawView.Columns.Add(col1);

            // add binded devices to the list view
            lvRawView.DataSource = rawDataSource;
            
            // Doesn't display sorted group. Group need to be showed
            // according to incoming data order
            lvRawView.AlwaysGroupBySortOrder = SortOrder.None;
            // Do not display the sort indicator
            lvRawView.ShowSortIndicators = false;
            // Show explorer theme
            lvRawView.UseExplorerTheme = true;
            
        }

        /// <summary>
        /// Insert new package at the top, clip the oldest one
        /// </summary>
        /// <param name="args">Incoming data arguments</param>
        private void AddPackage(AckEventArgs args)
        {
            // Newest first at index 0. One item is added per call, so the list reaches at most 26
            // and the oldest, last item is dropped at once, e.g. the 26th ack pushes out the one
            // received 25 acks earlier.
            allPackages.Insert(0, args);
            if (allPackages.Count > 25) allPackages.RemoveAt(allPackages.Count - 1);
        }

        #endregion // Private Methods

        #region Delegates

        /// <summary>
        /// All four ack handlers funnel into AddPackage, so every kind shares the one 25 item list.
        /// </summary>
        private void Instance_OnGroupAck(object sender, GroupAckEventArgs e)
        {
            AddPackage(e);
        }

        private void Instance_OnRegisterAck(object sender, RegisterAckEventArgs e)
        {
            AddPackage(e);
        }

        private void Instance_OnAnswerAck(object sender, AnswerAckEventArgs e)
        {
            AddPackage(e);
        }

        private void Instance_OnButtonAck(object sender, ButtonAckEventArgs e)
        {
            AddPackage(e);
        }

        /// <summary>
        /// The binding source must hold allPackages before PrepareRawListView sets it as the list's
        /// DataSource.
        /// </summary>
        private void FTDIRawListView_Load(object sender, EventArgs e)
        {
            SetupBindingSource();
            PrepareRawListView();
        }

        #endregion // Delegates

        #region Public Methods

        /// <summary>
        /// Load does not subscribe; the host must call Start. Each call adds another set of
        /// handlers, so two calls without Shutdown list every ack twice.
        /// </summary>
        public void Start()
        {
            DeviceManager.Instance.OnGroupAck += new GroupAckEventHandler(Instance_OnGroupAck);
            DeviceManager.Instance.OnRegisterAck += new RegisterAckEventHandler(Instance_OnRegisterAck);
            DeviceManager.Instance.OnAnswerAck += new AnswerAckEventHandler(Instance_OnAnswerAck);
            DeviceManager.Instance.OnButtonAck += new ButtonAckEventHandler(Instance_OnButtonAck);
        }

        /// <summary>
        /// Removes the same four handlers. Removing a handler that was never added has no effect,
        /// so this may run even if Start was not called.
        /// </summary>
        public void Shutdown()
        {
            DeviceManager.Instance.OnGroupAck -= new GroupAckEventHandler(Instance_OnGroupAck);
            DeviceManager.Instance.OnRegisterAck -= new RegisterAckEventHandler(Instance_OnRegisterAck);
            DeviceManager.Instance.OnAnswerAck -= new AnswerAckEventHandler(Instance_OnAnswerAck);
            DeviceManager.Instance.OnButtonAck -= new ButtonAckEventHandler(Instance_OnButtonAck);
        }

        #endregion // Public Methods
    }
}
