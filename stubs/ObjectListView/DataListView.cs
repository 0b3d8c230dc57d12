// Stand-in for the ObjectListView library's DataListView (namespace SysLib.Controls.ObjectListView),
// written from the calls in TelreTor.Core's PPTShapeView and TelreTor's ReceiverRealtimeView, TelreTorRawListView and
// TelreTorDeviceListView: a Windows Forms ListView that shows one row per object of its data source,
// one cell per OLVColumn, and follows the source's list changes. Only the members those files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Controls.ObjectListView
{
    /// <summary>
    /// A row of a DataListView; it remembers the object it shows.
    /// </summary>
    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; private set; }
    }

    /// <summary>
    /// List view bound to a data source (a BindingSource or any IList). Each object of the source
    /// is a row; each OLVColumn in Columns gives a cell through its AspectGetter.
    /// </summary>
    public class DataListView : ListView, ISupportInitialize
    {
        private object _dataSource;
        private IBindingList _boundList;
        private readonly List<OLVColumn> _allColumns = new List<OLVColumn>();
        private bool _initializing;

        public DataListView()
        {
            PrimarySortOrder = SortOrder.None;
            AlwaysGroupBySortOrder = SortOrder.None;
        }

        #region Properties

        /// <summary>Every column the list knows, shown or not.</summary>
        public List<OLVColumn> AllColumns
        {
            get { return _allColumns; }
        }

        /// <summary>
        /// The objects shown: a BindingSource, an IListSource or an IList. Setting it rebuilds the
        /// rows; list changes of an IBindingList source rebuild them again. Setting null only
        /// unbinds: the rows and their selection stay until a source is set again.
        /// </summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_boundList != null)
                    _boundList.ListChanged -= new ListChangedEventHandler(OnSourceListChanged);
                _dataSource = value;
                _boundList = value as IBindingList;
                if (_boundList == null && value is IListSource)
                    _boundList = ((IListSource)value).GetList() as IBindingList;
                if (_boundList != null)
                    _boundList.ListChanged += new ListChangedEventHandler(OnSourceListChanged);
                if (value != null)
                    BuildList();
            }
        }

        /// <summary>The column the rows are sorted on.</summary>
        public OLVColumn PrimarySortColumn { get; set; }

        /// <summary>The direction of the sort on PrimarySortColumn.</summary>
        public SortOrder PrimarySortOrder { get; set; }

        public SortOrder AlwaysGroupBySortOrder { get; set; }
        public bool SortGroupItemsByPrimaryColumn { get; set; }
        public bool ShowSortIndicators { get; set; }
        public bool UseOverlays { get; set; }
        public bool UseExplorerTheme { get; set; }
        public bool ShowCommandMenuOnRightClick { get; set; }
        public bool SelectColumnsOnRightClick { get; set; }
        public bool SelectColumnsMenuStaysOpen { get; set; }
        public bool ShowHeaderInAllViews { get; set; }

        #endregion

        #region Objects

        /// <summary>The objects of the data source, in source order.</summary>
        private List<object> GetSourceObjects()
        {
            List<object> objects = new List<object>();
            IList list = _dataSource as IList;
            if (list == null && _dataSource is IListSource)
                list = ((IListSource)_dataSource).GetList();
            if (list == null && _dataSource is IEnumerable)
            {
                foreach (object o in (IEnumerable)_dataSource) objects.Add(o);
                return objects;
            }
            if (list != null)
            {
                foreach (object o in list) objects.Add(o);
            }
            return objects;
        }

        /// <summary>The row objects of the selected rows.</summary>
        public ArrayList GetSelectedObjects()
        {
            ArrayList result = new ArrayList();
            foreach (ListViewItem item in SelectedItems)
            {
                OLVListItem row = item as OLVListItem;
                if (row != null) result.Add(row.RowObject);
            }
            return result;
        }

        /// <summary>Selects exactly the rows that show the given objects.</summary>
        public void SelectObjects(IList objects)
        {
            foreach (ListViewItem item in Items)
            {
                OLVListItem row = item as OLVListItem;
                bool selected = (objects != null && row != null && objects.Contains(row.RowObject));
                if (item.Selected != selected) item.Selected = selected;
            }
        }

        /// <summary>Selects every row.</summary>
        public void SelectAll()
        {
            foreach (ListViewItem item in Items)
                item.Selected = true;
        }

        #endregion

        #region Building rows

        private void OnSourceListChanged(object sender, ListChangedEventArgs e)
        {
            if (IsDisposed) return;
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BuildList));
                return;
            }
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0)
            {
                RefreshRows();
                return;
            }
            BuildList();
        }

        /// <summary>The shown columns, in column order.</summary>
        private List<OLVColumn> ShownColumns()
        {
            List<OLVColumn> columns = new List<OLVColumn>();
            foreach (ColumnHeader header in Columns)
            {
                OLVColumn column = header as OLVColumn;
                if (column != null) columns.Add(column);
            }
            return columns;
        }

        /// <summary>
        /// Rebuilds every row from the data source, sorted on PrimarySortColumn, and keeps the
        /// selection of the objects still there.
        /// </summary>
        public void BuildList()
        {
            if (_initializing) return;
            ArrayList selection = GetSelectedObjects();
            List<object> objects = GetSourceObjects();
            SortObjects(objects);

            List<OLVColumn> columns = ShownColumns();
            BeginUpdate();
            try
            {
                Items.Clear();
                foreach (object o in objects)
                {
                    OLVListItem row = new OLVListItem(o);
                    FillRow(row, columns);
                    Items.Add(row);
                }
                SelectObjects(selection);
            }
            finally
            {
                EndUpdate();
            }
            ResizeFreeSpaceFillingColumns();
        }

        /// <summary>Puts the texts, image and styles of the row object into a row.</summary>
        private void FillRow(OLVListItem row, List<OLVColumn> columns)
        {
            row.UseItemStyleForSubItems = false;
            while (row.SubItems.Count < Math.Max(1, columns.Count))
                row.SubItems.Add(string.Empty);
            for (int i = 0; i < columns.Count; i++)
            {
                OLVColumn column = columns[i];
                object value = column.GetValue(row.RowObject);
                OLVListSubItem cell = row.SubItems[i] as OLVListSubItem;
                if (cell == null)
                {
                    cell = new OLVListSubItem();
                    row.SubItems[i] = cell;
                }
                cell.RowObject = row.RowObject;
                cell.AspectValue = value;
                cell.Text = column.ValueToString(value);
                cell.ForeColor = ForeColor;
                cell.BackColor = BackColor;
                cell.Font = Font;
                if (i == 0)
                    row.ImageIndex = column.GetImage(row.RowObject);
                if (column.AspectSubItemFormatter != null)
                    column.AspectSubItemFormatter(row.RowObject, cell);
            }
        }

        /// <summary>Re-reads the texts of every row from its object.</summary>
        private void RefreshRows()
        {
            List<OLVColumn> columns = ShownColumns();
            BeginUpdate();
            try
            {
                foreach (ListViewItem item in Items)
                {
                    OLVListItem row = item as OLVListItem;
                    if (row != null) FillRow(row, columns);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Orders objects on the aspect of PrimarySortColumn.</summary>
        private void SortObjects(List<object> objects)
        {
            OLVColumn column = PrimarySortColumn;
            if (column == null || PrimarySortOrder == SortOrder.None) return;
            int direction = (PrimarySortOrder == SortOrder.Descending) ? -1 : 1;
            // A stable sort: equal keys keep the source order.
            List<KeyValuePair<int, object>> indexed = new List<KeyValuePair<int, object>>();
            for (int i = 0; i < objects.Count; i++)
                indexed.Add(new KeyValuePair<int, object>(i, objects[i]));
            indexed.Sort(delegate(KeyValuePair<int, object> a, KeyValuePair<int, object> b)
            {
                int result = CompareValues(column.GetValue(a.Value), column.GetValue(b.Value)) * direction;
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            objects.Clear();
            foreach (KeyValuePair<int, object> pair in indexed) objects.Add(pair.Value);
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null && b == null) return 0;
            if (a == null) return -1;
            if (b == null) return 1;
            if (a.GetType() == b.GetType() && a is IComparable)
                return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>Sorts the rows again on PrimarySortColumn.</summary>
        public new void Sort()
        {
            BuildList();
        }

        /// <summary>Re-reads the rows from their objects, then repaints.</summary>
        public override void Refresh()
        {
            RefreshRows();
            base.Refresh();
        }

        #endregion

        #region Layout

        /// <summary>Gives the columns that fill free space the width the others leave.</summary>
        private void ResizeFreeSpaceFillingColumns()
        {
            if (View != View.Details) return;
            List<OLVColumn> fillers = new List<OLVColumn>();
            int used = 0;
            foreach (ColumnHeader header in Columns)
            {
                OLVColumn column = header as OLVColumn;
                if (column != null && column.FillsFreeSpace) fillers.Add(column);
                else used += header.Width;
            }
            if (fillers.Count == 0) return;
            int free = ClientSize.Width - used;
            foreach (OLVColumn column in fillers)
            {
                int width = column.ClampWidth(Math.Max(0, free / fillers.Count));
                if (column.Width != width) column.Width = width;
            }
        }

        /// <summary>Sizes the tiles to the image and the lines of the tile view columns.</summary>
        public void CalculateReasonableTileSize()
        {
            if (Columns.Count == 0) return;
            int lines = 0;
            foreach (ColumnHeader header in Columns)
            {
                OLVColumn column = header as OLVColumn;
                if (column == null || column.IsTileViewColumn) lines++;
            }
            int imageHeight = (LargeImageList == null) ? 0 : LargeImageList.ImageSize.Height;
            int imageWidth = (LargeImageList == null) ? 0 : LargeImageList.ImageSize.Width;
            int height = Math.Max(imageHeight + 4, lines * (Font.Height + 1) + 4);
            int width = Math.Max(TileSize.Width, imageWidth + 16 * Font.Height / 2);
            TileSize = new Size(width, height);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeFreeSpaceFillingColumns();
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            OLVColumn column = (e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count) ? Columns[e.ColumnIndex] as OLVColumn : null;
            if (column != null)
            {
                int width = column.ClampWidth(column.Width);
                if (width != column.Width) column.Width = width;
            }
        }

        #endregion

        #region ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            BuildList();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && _boundList != null)
            {
                _boundList.ListChanged -= new ListChangedEventHandler(OnSourceListChanged);
                _boundList = null;
            }
            base.Dispose(disposing);
        }
    }
}
