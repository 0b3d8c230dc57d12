/*
 * Shows caller data as rows in a grouped WinForms list view. Each row is found by a group object
 * and a key object. UpdateItem is the entry point: it adds column headers until the values fit,
 * then finds or creates the ListViewGroup through _cache. Next it finds or creates the row in that
 * group's ReportGroup dictionary and writes the values into the row's subitems, widening columns
 * that are measured with a cached Graphics. Clear and Clear(group) remove rows from both the list
 * view and these dictionaries. Hovering shows a tooltip for the cell under the pointer, at most
 * one check per 500 ms, and selection and double-click raise events carrying the first selected
 * item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using SysLib.Controls.Utils;

namespace SysLib.Controls
{
    /// <summary>
    /// ReportListView control.
    /// </summary>
    public class ReportListView : UserControl
    {
        /// <summary>
        /// Created on first use by AutoAdjustColumnWidth from the list view and reused for every
        /// later text measurement; the finalizer disposes it.
        /// </summary>
        private Graphics canvas;

        /// <summary>
        /// Optional converter for group header text used by GetGroupText; when it is null the group
        /// object's ToString is used.
        /// </summary>
        [Browsable(false)]
        public ObjectToSting GroupToString;

        /// <summary>
        /// Optional converter for the first-column text of a new row; when it is null the key's
        /// ToString is used.
        /// </summary>
        [Browsable(false)]
        public ObjectToSting KeyToString;

        /// <summary>
        /// Called on hover with the row, the cell and its column index; a null or empty result
        /// falls back to the cell's own text.
        /// </summary>
        [Browsable(false)]
        public FormatToolTip SubItemToToolTip;

        /// <summary>
        /// Called after each value is written in UpdateSubItems; the font this leaves on the cell
        /// is the one used to measure the column width.
        /// </summary>
        public FormatSubItem FormatSubItem;

        /// <summary>
        /// ReportGroup class.
        /// </summary>
        public class ReportGroup
        {
            /// <summary>
            /// The list view group this object tracks; set once by the public constructor.
            /// </summary>
            private ListViewGroup _group;
            /// <summary>
            /// Rows of this group keyed by the caller's key object using its Equals and
            /// GetHashCode; GetItem fills it, and only Clear empties it.
            /// </summary>
            private Dictionary<object, ListViewItem> _items = new Dictionary<object, ListViewItem>();

            private ReportGroup() { }

            public ReportGroup(ListViewGroup group)
            {
                _group = group;
            }

            ~ReportGroup()
            {
                // No Clear here: it works the list view, which this finalizer thread must not.
                _group = null;
            }

            /// <summary>
            /// Removes every tracked row from the group and from the owning list view in one
            /// BeginUpdate/EndUpdate pair, then empties the dictionary. The ListViewGroup itself
            /// stays in the list view and in _cache, so later updates for the same group reuse its
            /// header.
            /// </summary>
            public void Clear()
            {
                if (_group != null && _items != null)
                {
                    // A group that has no owning list view gives null here; then the rows are only
                    // taken out of the group.
                    ListView lv = _group.ListView;
                    if (lv != null)
                        lv.BeginUpdate();
                    try
                    {
                        foreach (ListViewItem item in _items.Values)
                        {
                            if (item != null)
                            {
                                _group.Items.Remove(item);
                                if (lv != null)
                                    lv.Items.Remove(item);
                            }
                        }
                    }
                    finally
                    {
                        if (lv != null)
                            lv.EndUpdate();
                    }
                    // Emptied after the loop, because removing entries while enumerating Values
                    // would break the foreach.
                    _items.Clear();
                }
            }

            [Browsable(false)]
            public ListViewGroup Group { get { return _group; } }
            [Browsable(false)]
            public Dictionary<object, ListViewItem> Items { get { return _items; } }

        }

        #region Properties.
        /// <summary>
        /// Gets or sets a value indicating whether items are displayed in groups.
        /// </summary>
        [Category("View")]
        [Description("Gets or sets a value indicating whether items are displayed in groups.")]
        public bool ShowGroups
        {
            get
            {
                return lvInfo.ShowGroups;
            }
            set
            {
                lvInfo.ShowGroups = value;
            }
        }

        /// <summary>
        /// Column header style.
        /// </summary>
        [Category("View")]
        [Description("Gets or sets column header style.")]
        public ColumnHeaderStyle HeaderStyle
        {
            get
            {
                return lvInfo.HeaderStyle;
            }
            set
            {
                lvInfo.HeaderStyle = value;
            }
        }

        /// <summary>
        /// inner raw ListView
        /// </summary>
        [Browsable(false)]
        public ListView ListView
        {
            // The raw list view; rows added or removed through it directly are not reflected in
            // Caches.
            get
            {
                return lvInfo;
            }
        }
        /// <summary>
        /// Grouped caches.
        /// </summary>
        [Browsable(false)]
        public Dictionary<object, ReportGroup> Caches
        {
            get
            {
                // Returns the live dictionary itself, so changes made by the caller affect
                // GetGroup lookups.
                return _cache;
            }
        }
        /// <summary>
        /// Gets the first selected item.
        /// </summary>
        [Browsable(false)]
        public ListViewItem SelectedItem
        {
            get
            {
                // Gives null when nothing is selected; SetupListView turns MultiSelect off, so at
                // most one item is selected.
                if (lvInfo == null || lvInfo.SelectedItems == null || lvInfo.SelectedItems.Count <= 0)
                    return null;
                return lvInfo.SelectedItems[0];
            }
        }
        #endregion

        #region Event defines.
        /// <summary>
        /// OnItemDoubleClick delegate.
        /// </summary>
        [Category("View")]
        [Description("OnItemDoubleClick event.")]
        public event ReportListViewDoubleClick OnItemDoubleClick;

        /// <summary>
        /// ReportListViewSelectionChange delegate.
        /// </summary>
        [Category("View")]
        [Description("ReportListViewSelectionChange event.")]
        public event ReportListViewSelectionChange OnItemSelected;
        #endregion

        #region Constructor / Destructor.
        public ReportListView()
        {
            InitializeComponent();
            lvInfo.ShowGroups = true;
            lvInfo.HeaderStyle = ColumnHeaderStyle.None;
        }

        /// <summary>
        /// Releases the measuring Graphics; any exception from Dispose is swallowed.
        /// </summary>
        ~ReportListView()
        {
            if (canvas != null)
            {
                try
                {
                    canvas.Dispose();
                }
                catch { }
            }
            canvas = null;
        }
        #endregion

        #region ListView helper methods.
        /// <summary>
        /// Runs from the Load handler and fixes the details view with full-row, single-item
        /// selection.
        /// </summary>
        private void SetupListView(ListView lv)
        {
            if (lv == null) return;
            lv.HideSelection = false;
            lv.View = View.Details;
            // ShowGroups and HeaderStyle defaults are set in the constructor, so values set
            // before Load are kept.
            lv.FullRowSelect = true;
            lv.MultiSelect = false;
            GUI.Boost(lv);
        }

        /// <summary>
        /// Makes sure there are numberOfColumn + 1 columns: column 0 for the key text plus one per
        /// value. Example: 3 values with 1 existing column gives space = 3 - 1 + 1 = 3, so three
        /// 50-pixel headers are added for a total of 4.
        /// </summary>
        private void CheckHeaders(ListView lv, int numberOfColumn)
        {
            if (lv == null) return;
            if (lv.Columns.Count < (numberOfColumn + 1))
            {
                lv.BeginUpdate();
                try
                {
                    int space = numberOfColumn - lvInfo.Columns.Count + 1;
                    for (int i = 0; i < space; i++)
                    {
                        ColumnHeader header = new ColumnHeader();
                        header.Text = string.Empty;
                        header.Width = 50;
                        lvInfo.Columns.Add(header);
                    }
                }
                finally
                {
                    lv.EndUpdate();
                }
            }
        }

        private string GetGroupText(object group)
        {
            // GetGroup returns early on a null group, so this fallback text is only reached by
            // other callers.
            if (group == null)
                return "Group [Untitle]";
            if (this.GroupToString != null)
                return this.GroupToString(group);
            return group.ToString();
        }

        /// <summary>
        /// Finds or creates the group for a group object and returns null for a null list view or
        /// group. Lookup uses object equality, so two unequal objects with the same display text
        /// get two separate headers.
        /// </summary>
        private ReportGroup GetGroup(ListView lv, object group)
        {
            ReportGroup retValue = null;
            if (lv == null || group == null) return retValue;
            if (!_cache.ContainsKey(group))
            {
                string text = GetGroupText(group);
                ListViewGroup grp = new ListViewGroup(text);
                grp.Header = text;
                lv.BeginUpdate();
                try
                {
                    lv.Groups.Add(grp);
                }
                catch
                { }
                finally
                { 
                    lv.EndUpdate();
                }
                _cache.Add(group, new ReportGroup(grp));
            }
            retValue = _cache[group];
            return retValue;
        }

        private string GetItemKeyText(object key)
        {
            if (key == null)
                return string.Empty;
            if (this.KeyToString != null)
                return this.KeyToString(key);
            return key.ToString();
        }

        /// <summary>
        /// Finds or creates the row for a key inside a group. A new row gets the key text in column
        /// 0, and that column is widened first. UseItemStyleForSubItems is false so that per-cell
        /// fonts and colours set by FormatSubItem show.
        /// </summary>
        private ListViewItem GetItem(ListView lv, ReportGroup rptGrp, object key)
        {
            ListViewItem retValue = null;
            if (lv == null || key == null || rptGrp == null) return retValue;
            if (!rptGrp.Items.ContainsKey(key))
            {
                retValue = new ListViewItem();
                retValue.UseItemStyleForSubItems = false;
                string itemText = GetItemKeyText(key);
                // A new item starts with empty text, so this holds unless the key text is also
                // empty; in that case no width is measured.
                if (retValue.Text != itemText)
                {
                    AutoAdjustColumnWidth(lv, lv.Font, 0, itemText);
                    retValue.Text = itemText;
                }
                lv.BeginUpdate();
                try
                {
                    // The row is put both into the group and into the list view's item collection.
                    rptGrp.Group.Items.Add(retValue);
                    lv.Items.Add(retValue);
                }
                catch
                { }
                finally
                { 
                    lv.EndUpdate();
                }
                // The key is recorded even if the adds above threw, so the same key always maps to
                // this row afterwards.
                rptGrp.Items.Add(key, retValue);
            }
            retValue = rptGrp.Items[key];
            return retValue;
        }

        /// <summary>
        /// Pads the row to numberOfColumn + 1 subitems, where subitem 0 is the item's own text.
        /// Example: a new row has 1 subitem; with 2 values, space = 2 - 1 + 1 = 2, giving 3.
        /// </summary>
        private void CheckSubItems(ListView lv, ListViewItem item, int numberOfColumn)
        {
            if (item == null) return;
            if (item.SubItems.Count < (numberOfColumn + 1))
            {
                int space = numberOfColumn - item.SubItems.Count + 1;
                lv.BeginUpdate();
                try
                {
                    for (int i = 0; i < space; i++)
                    {
                        item.SubItems.Add(string.Empty);
                    }                    
                }
                catch
                {}
                finally
                {
                    lv.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Only ever widens a column, to the measured text width plus 10 pixels, and returns the
        /// width it had before. Example: a measured width of 73.6 rounds to 74, so the column
        /// becomes 84 if it was narrower. The column must already exist, which CheckHeaders ensures
        /// before any call.
        /// </summary>
        private int AutoAdjustColumnWidth(ListView lv, Font font, int colIndex, string text)
        {
            int oldWidth = lv.Columns[colIndex].Width;

            if (canvas == null)
            {
                try
                {
                    // Failure here leaves canvas null, and the column width is left as it is.
                    canvas = lv.CreateGraphics();
                }
                catch
                {}
            }
            if (canvas != null)
            {
                try
                {
                    SizeF size = Size.Empty;
                    if (font != null)
                        size = canvas.MeasureString(text, font);
                    else
                        size = canvas.MeasureString(text, lv.Font);
                    int newWidth = Convert.ToInt32(size.Width) + 10;
                    if (oldWidth < newWidth)
                        lv.Columns[colIndex].Width = newWidth;
                }
                catch
                { }
            }

            return oldWidth;
        }

        /// <summary>
        /// Writes value i into subitem i + 1. Text is only replaced, and a width only adjusted,
        /// when it differs from the current text, while FormatSubItem runs for every value. An
        /// exception part way through is swallowed, and the remaining values are left unwritten.
        /// </summary>
        private void UpdateSubItems(ListView lv, ListViewItem item, bool autoResize, params object[] values)
        {
            if (item == null || values == null || values.Length <= 0) return;
            int count = values.Length;
            CheckSubItems(lv, item, count);
            lv.BeginUpdate();
            try
            {
                for (int i = 0; i < values.Length; i++)
                {
                    object val = values[i];
                    string itemText = GetValueText(val);
                    // Offset by one because subitem 0 holds the key text.
                    bool changed = item.SubItems[i + 1].Text != itemText;
                    if (changed)
                        item.SubItems[i + 1].Text = itemText;
                    Font font = null;
                    if (this.FormatSubItem != null)
                    {
                        this.FormatSubItem(item, item.SubItems[i + 1], i);
                        font = item.SubItems[i + 1].Font;
                    }
                    // Falls back to the list view font when there is no callback or the callback
                    // left no font.
                    if (font == null) 
                        font = lv.Font;
                    if (changed)
                    {
                        if (autoResize)
                            AutoAdjustColumnWidth(lv, font, i + 1, itemText);
                    }
                }
            }
            catch
            { }
            finally
            {
                lv.EndUpdate();
            }
        }

        /// <summary>
        /// Null values show as empty cells.
        /// </summary>
        private string GetValueText(object value)
        {
            if (value == null)
                return string.Empty;
            return value.ToString();
        }
        #endregion

        #region Internal variables.
        private Dictionary<object, ReportGroup> _cache = new Dictionary<object, ReportGroup>();
        /// <summary>
        /// Client position of the last hover check; an unchanged position skips the work.
        /// </summary>
        private Point lastPt = Point.Empty;
        /// <summary>
        /// Time of the last hover check, used to skip mouse moves that come within 500 ms of it.
        /// </summary>
        private DateTime _lastCheckHover = DateTime.Now;
        #endregion

        #region Events
        private void ReportListView_Load(object sender, EventArgs e)
        {
            SetupListView(lvInfo);
        }

        private void lvInfo_MouseLeave(object sender, EventArgs e)
        {
            try { itemTip.Hide(lvInfo); }
            catch { }
        }

        /// <summary>
        /// Hover tooltip. It reads the pointer from Cursor.Position, converted to client
        /// coordinates. It then finds the column by adding widths from the left until the running
        /// total reaches the X offset. Example: widths 100, 50 and 80 with X = 130 give 100, then
        /// 150, stopping at column 1. A point past the right edge is clamped to the last column.
        /// </summary>
        private void lvInfo_MouseMove(object sender, MouseEventArgs e)
        {
            if (lvInfo == null) return;
            TimeSpan span = DateTime.Now - _lastCheckHover;
            if (span.TotalMilliseconds < 500)
            {
                return;
            }
            _lastCheckHover = DateTime.Now;
            Point lvPoint = lvInfo.PointToClient(Cursor.Position);
            //check position before trigger event.
            if (lastPt.Equals(lvPoint))
                return;
            lastPt = lvPoint;
            ListViewItem lvitem = lvInfo.GetItemAt(lvPoint.X, lvPoint.Y);
            if (lvitem != null)
            {
                // The half-cursor offset is used both for the column test and as the tooltip
                // position.
                lvPoint.X += Convert.ToInt32(Cursor.Current.Size.Width / 2);
                lvPoint.Y += Convert.ToInt32(Cursor.Current.Size.Height / 2);
                //determine if mouse pointer point at subitem.
                bool breakWhile = false;
                int colIndex = 0;
                int range = 0;
                try
                {
                    range = lvInfo.Columns[colIndex].Width;
                    while (lvPoint.X > range && colIndex < lvInfo.Columns.Count)
                    {
                        colIndex++;
                        if (colIndex >= lvInfo.Columns.Count) break;
                        range += lvInfo.Columns[colIndex].Width;
                    }
                    if (colIndex >= lvInfo.Columns.Count)
                        colIndex = lvInfo.Columns.Count - 1;
                }
                catch
                {
                    breakWhile = true;
                }
                // Subitem index equals column index; a row with fewer cells than columns hides the
                // tip instead.
                if (!breakWhile && (colIndex < lvitem.SubItems.Count) && lvitem.SubItems[colIndex] != null)
                {
                    string toolTip = string.Empty;
                    try
                    {
                        if (SubItemToToolTip != null)
                        {
                            string tmpTip = SubItemToToolTip(lvitem, lvitem.SubItems[colIndex], colIndex);
                            if (string.IsNullOrEmpty(tmpTip))
                                toolTip = lvitem.SubItems[colIndex].Text;
                            else
                                toolTip = tmpTip;
                        }
                        else
                            toolTip = lvitem.SubItems[colIndex].Text;
                    }
                    catch
                    {
                        toolTip = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(toolTip))
                    {
                        // The tip stays visible for 2000 ms unless a later move or MouseLeave
                        // hides it first.
                        try { itemTip.Show(toolTip, lvInfo, lvPoint, 2000); }
                        catch { }
                    }
                }
                else
                {
                    try { itemTip.Hide(lvInfo); }
                    catch { }
                }
            }
            else
            {
                //hide tip if not here.
                try { itemTip.Hide(lvInfo); }
                catch { }
            }
        }

        /// <summary>
        /// Raises OnItemDoubleClick through DelegateInvoker with this control and the first
        /// selected row; a double-click with no selection raises nothing.
        /// </summary>
        private void lvInfo_DoubleClick(object sender, EventArgs e)
        {
            if (lvInfo.SelectedItems == null || lvInfo.SelectedItems.Count <= 0)
                return;
            if (OnItemDoubleClick != null)
                SysLib.Reflection.DelegateInvoker.Invoke(OnItemDoubleClick, new object[] { this, lvInfo.SelectedItems[0] });
        }

        /// <summary>
        /// Deselection also fires SelectedIndexChanged, but with no selection it returns early, so
        /// OnItemSelected only carries a selected row.
        /// </summary>
        private void lvInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvInfo.SelectedItems == null || lvInfo.SelectedItems.Count <= 0)
                return;
            if (OnItemSelected != null)
                SysLib.Reflection.DelegateInvoker.Invoke(OnItemSelected, new object[] { this, lvInfo.SelectedItems[0] });
        }
        #endregion

        #region Actions.
        /// <summary>
        /// Update or add item.
        /// </summary>
        /// <param name="group">Group object string Result to find SubItems.</param>
        /// <param name="key">Key object string Result to find SubItems.</param>
        public void UpdateItem(object group, object key, params object[] values)
        {
            // Uses no tag and always resizes columns.
            UpdateItem(group, key, null, true, values);
        }

        /// <summary>
        /// Update or add item.
        /// </summary>
        public void UpdateItem(object group, object key, bool autoResize, params object[] values)
        {
            UpdateItem(group, key, null, autoResize, values);
        }

        /// <summary>
        /// Update or add item.
        /// </summary>
        public void UpdateItem(object group, object key, object tag, bool autoResize, params object[] values)
        {
            // A null group or key, or no values, changes nothing. The steps run in order because
            // each one needs the last: headers must exist before widths are set, and the group
            // must exist before the row. The tag is only replaced when a non-null, different
            // reference is given.
            if (group == null || key == null || values == null || values.Length <= 0) return;
            CheckHeaders(lvInfo, values.Length);
            ReportGroup grp = GetGroup(lvInfo, group);
            ListViewItem item = GetItem(lvInfo, grp, key);
            if (tag != null && item.Tag != tag)
                item.Tag = tag;
            UpdateSubItems(lvInfo, item, autoResize, values);
        }

        /// <summary>
        /// Clear all items.
        /// </summary>
        public void Clear()
        {
            // Also removes every column and group header, so the next UpdateItem rebuilds the
            // headers at 50 pixels. Exceptions are swallowed.
            if (lvInfo == null || lvInfo.IsDisposed || lvInfo.Disposing)
                return;
            try
            {
                lock (this)
                {
                    if (_cache != null)
                        _cache.Clear();
                    lvInfo.Groups.Clear();
                    lvInfo.Items.Clear();
                    lvInfo.Columns.Clear();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Clear items with same group object.
        /// </summary>
        /// <param name="group">Object of groupp.</param>
        public void Clear(object group)
        {
            // GetGroup creates an empty group header when this group object was never seen, then
            // clears its rows.
            if (group == null) return;
            ReportGroup rptGrp = GetGroup(lvInfo, group);
            if (rptGrp != null)
                rptGrp.Clear();
        }
        #endregion

        #region form designing.
        private System.ComponentModel.IContainer components;
        private ListView lvInfo;
        private ToolTip itemTip;

        /// <summary>
        /// The components container owns itemTip, which was created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvInfo = new System.Windows.Forms.ListView();
            this.itemTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lvInfo
            // 
            this.lvInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvInfo.Location = new System.Drawing.Point(0, 0);
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.Size = new System.Drawing.Size(455, 357);
            this.lvInfo.TabIndex = 13;
            this.lvInfo.UseCompatibleStateImageBehavior = false;
            this.lvInfo.SelectedIndexChanged += new System.EventHandler(this.lvInfo_SelectedIndexChanged);
            this.lvInfo.DoubleClick += new System.EventHandler(this.lvInfo_DoubleClick);
            this.lvInfo.MouseLeave += new System.EventHandler(this.lvInfo_MouseLeave);
            this.lvInfo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvInfo_MouseMove);
            // 
            // ReportListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvInfo);
            this.Name = "ReportListView";
            this.Size = new System.Drawing.Size(455, 357);
            this.Load += new System.EventHandler(this.ReportListView_Load);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
