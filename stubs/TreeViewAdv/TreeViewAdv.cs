// Stand-in for the TreeViewAdv library's tree control (TreeViewAdv, TreeNodeAdv, DropPosition;
// namespace SysLib.Controls.AdvanceTreeView), written from the calls in TelreTor.Core's QASummaryView,
// OpenedMode's OpenedDesigner and PiorityMode's QATree: an owner-drawn tree with columns that shows the nodes of its
// TreeModel, keeps a (multi) selection, expands and collapses, and raises ItemDrag and the
// drag-and-drop events with the node under the mouse in DropPosition. Only those members.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Controls.AdvanceTreeView
{
    /// <summary>A node as the tree shows it; Tag is the model's Node.</summary>
    public class TreeNodeAdv
    {
        private readonly List<TreeNodeAdv> _children = new List<TreeNodeAdv>();

        internal TreeNodeAdv(TreeNodeAdv parent, Node tag)
        {
            Parent = parent;
            Tag = tag;
            Level = (parent == null) ? -1 : parent.Level + 1;
        }

        /// <summary>The model's Node this tree node shows.</summary>
        public object Tag { get; private set; }

        public TreeNodeAdv Parent { get; private set; }
        public int Level { get; private set; }
        public bool IsExpanded { get; set; }
        public bool IsSelected { get; internal set; }

        internal List<TreeNodeAdv> ChildList
        {
            get { return _children; }
        }

        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get { return _children.AsReadOnly(); }
        }
    }

    /// <summary>Where a drag is over the tree: the node under the mouse, or null.</summary>
    public struct DropPosition
    {
        public DropPosition(TreeNodeAdv node)
            : this()
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    /// <summary>
    /// Owner-drawn tree. Rows are the expanded nodes of Model in order; with UseColumns a header
    /// shows the Columns and each NodeControl draws in its ParentColumn.
    /// </summary>
    public class TreeViewAdv : Control
    {
        private const int Indent = 16;

        private TreeModel _model;
        private TreeNodeAdv _root = new TreeNodeAdv(null, null);
        private readonly List<TreeNodeAdv> _rows = new List<TreeNodeAdv>();
        private readonly List<TreeNodeAdv> _selection = new List<TreeNodeAdv>();
        private readonly ColumnCollection _columns;
        private readonly Collection<NodeControl> _nodeControls = new Collection<NodeControl>();
        private readonly VScrollBar _scrollBar = new VScrollBar();
        private int _updateCount;
        private bool _rebuildPending;
        private int _rowHeight = 16;
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;
        private TreeNodeAdv _anchor;
        private Point _mouseDownPoint;
        private bool _mouseDown;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            _columns = new ColumnCollection(this);
            BackColor = SystemColors.Window;
            _scrollBar.Dock = DockStyle.Right;
            _scrollBar.Visible = false;
            _scrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_scrollBar);
            ShowPlusMinus = true;
            ShowLines = true;
            LineColor = SystemColors.ControlDark;
            DragDropMarkColor = Color.Black;
        }

        #region Properties

        /// <summary>The nodes shown. Changes in the model redraw the tree.</summary>
        [DefaultValue(null)]
        public TreeModel Model
        {
            get { return _model; }
            set
            {
                if (_model == value) return;
                if (_model != null) _model.Changed -= new EventHandler(OnModelChanged);
                _model = value;
                if (_model != null) _model.Changed += new EventHandler(OnModelChanged);
                _selection.Clear();
                _root = new TreeNodeAdv(null, null);
                RebuildTree();
            }
        }

        public Collection<TreeColumn> Columns
        {
            get { return _columns; }
        }

        public Collection<NodeControl> NodeControls
        {
            get { return _nodeControls; }
        }

        /// <summary>The first selected node; setting it selects only that node.</summary>
        [DefaultValue(null)]
        public TreeNodeAdv SelectedNode
        {
            get { return _selection.Count > 0 ? _selection[0] : null; }
            set
            {
                ClearSelection();
                if (value != null) AddToSelection(value);
                _anchor = value;
                OnSelectionChanged();
            }
        }

        /// <summary>The selected nodes, in the order they were selected.</summary>
        public ReadOnlyCollection<TreeNodeAdv> SelectedNodes
        {
            get { return _selection.AsReadOnly(); }
        }

        /// <summary>The node under the mouse during a drag.</summary>
        public DropPosition DropPosition { get; private set; }

        public int RowHeight
        {
            get { return _rowHeight; }
            set { _rowHeight = Math.Max(1, value); Invalidate(); }
        }

        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; Invalidate(); }
        }

        public bool AutoRowHeight { get; set; }
        public object DefaultToolTipProvider { get; set; }
        public bool DisplayDraggingNodes { get; set; }
        public Color DragDropMarkColor { get; set; }
        public bool FullRowSelect { get; set; }
        public Color LineColor { get; set; }
        public bool ShowLines { get; set; }
        public bool ShowPlusMinus { get; set; }
        public bool UseColumns { get; set; }

        /// <summary>Raised when the user starts dragging the selected nodes.</summary>
        public event ItemDragEventHandler ItemDrag;

        /// <summary>Raised when the selection changes.</summary>
        public event EventHandler SelectionChanged;

        #endregion

        #region Building rows

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0) _updateCount--;
            if (_updateCount == 0 && _rebuildPending) RebuildTree();
        }

        private void OnModelChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RebuildTree));
                return;
            }
            RebuildTree();
        }

        /// <summary>
        /// Makes a tree node for every model node, keeping the expanded state and selection of
        /// nodes that stay, then lists the rows again.
        /// </summary>
        private void RebuildTree()
        {
            if (_updateCount > 0)
            {
                _rebuildPending = true;
                return;
            }
            _rebuildPending = false;

            Dictionary<Node, TreeNodeAdv> old = new Dictionary<Node, TreeNodeAdv>();
            Collect(_root, old);
            List<Node> selected = new List<Node>();
            foreach (TreeNodeAdv n in _selection) selected.Add((Node)n.Tag);

            _root = new TreeNodeAdv(null, null);
            _root.IsExpanded = true;
            if (_model != null) AddChildren(_root, _model.Root, old);

            Dictionary<Node, TreeNodeAdv> current = new Dictionary<Node, TreeNodeAdv>();
            Collect(_root, current);
            _selection.Clear();
            foreach (Node node in selected)
            {
                TreeNodeAdv n;
                if (current.TryGetValue(node, out n)) AddToSelection(n);
            }
            BuildRows();
        }

        private static void Collect(TreeNodeAdv parent, Dictionary<Node, TreeNodeAdv> map)
        {
            foreach (TreeNodeAdv child in parent.ChildList)
            {
                Node node = child.Tag as Node;
                if (node != null && !map.ContainsKey(node)) map.Add(node, child);
                Collect(child, map);
            }
        }

        private static void AddChildren(TreeNodeAdv parent, Node node, Dictionary<Node, TreeNodeAdv> old)
        {
            foreach (Node childNode in node.Nodes)
            {
                TreeNodeAdv child = new TreeNodeAdv(parent, childNode);
                TreeNodeAdv previous;
                if (old.TryGetValue(childNode, out previous)) child.IsExpanded = previous.IsExpanded;
                parent.ChildList.Add(child);
                AddChildren(child, childNode, old);
            }
        }

        /// <summary>Lists the nodes whose parents are all expanded, top to bottom.</summary>
        private void BuildRows()
        {
            _rows.Clear();
            AddRows(_root);
            UpdateScrollBar();
            Invalidate();
        }

        private void AddRows(TreeNodeAdv parent)
        {
            foreach (TreeNodeAdv child in parent.ChildList)
            {
                _rows.Add(child);
                if (child.IsExpanded) AddRows(child);
            }
        }

        /// <summary>The number of rows shown (expanded nodes).</summary>
        public int RowCount
        {
            get { return _rows.Count; }
        }

        /// <summary>Expands every node.</summary>
        public void ExpandAll()
        {
            SetExpanded(_root, true);
            BuildRows();
        }

        private static void SetExpanded(TreeNodeAdv parent, bool expanded)
        {
            foreach (TreeNodeAdv child in parent.ChildList)
            {
                child.IsExpanded = expanded;
                SetExpanded(child, expanded);
            }
        }

        #endregion

        #region Selection

        private void ClearSelection()
        {
            foreach (TreeNodeAdv n in _selection) n.IsSelected = false;
            _selection.Clear();
        }

        private void AddToSelection(TreeNodeAdv node)
        {
            if (_selection.Contains(node)) return;
            node.IsSelected = true;
            _selection.Add(node);
        }

        protected virtual void OnSelectionChanged()
        {
            Invalidate();
            EventHandler handler = SelectionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region Layout and hit testing

        private int HeaderHeight
        {
            get { return UseColumns ? _rowHeight + 4 : 0; }
        }

        private int FirstRow
        {
            get { return _scrollBar.Visible ? _scrollBar.Value : 0; }
        }

        private int VisibleRowCount
        {
            get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / _rowHeight); }
        }

        private void UpdateScrollBar()
        {
            int visible = VisibleRowCount;
            bool needed = _rows.Count > visible;
            _scrollBar.Visible = needed;
            if (needed)
            {
                _scrollBar.Minimum = 0;
                _scrollBar.LargeChange = visible;
                _scrollBar.SmallChange = 1;
                _scrollBar.Maximum = _rows.Count - 1;
                if (_scrollBar.Value > _rows.Count - visible) _scrollBar.Value = Math.Max(0, _rows.Count - visible);
            }
        }

        /// <summary>The node of the row at a point in client coordinates, or null.</summary>
        public TreeNodeAdv GetNodeAt(Point point)
        {
            if (point.Y < HeaderHeight) return null;
            int index = FirstRow + (point.Y - HeaderHeight) / _rowHeight;
            return (index >= 0 && index < _rows.Count) ? _rows[index] : null;
        }

        /// <summary>The column spans: (column, left, width); one span over the width without columns.</summary>
        private List<KeyValuePair<TreeColumn, Rectangle>> ColumnSpans(int top, int height)
        {
            List<KeyValuePair<TreeColumn, Rectangle>> spans = new List<KeyValuePair<TreeColumn, Rectangle>>();
            int width = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);
            if (!UseColumns || _columns.Count == 0)
            {
                spans.Add(new KeyValuePair<TreeColumn, Rectangle>(null, new Rectangle(0, top, width, height)));
                return spans;
            }
            int x = 0;
            foreach (TreeColumn column in _columns)
            {
                spans.Add(new KeyValuePair<TreeColumn, Rectangle>(column, new Rectangle(x, top, column.Width, height)));
                x += column.Width;
            }
            return spans;
        }

        private int PlusMinusLeft(TreeNodeAdv node)
        {
            return node.Level * Indent;
        }

        private int ContentLeft(TreeNodeAdv node)
        {
            return PlusMinusLeft(node) + (ShowPlusMinus ? Indent : 4);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int width = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);

            if (UseColumns)
            {
                foreach (KeyValuePair<TreeColumn, Rectangle> span in ColumnSpans(0, HeaderHeight))
                {
                    Rectangle r = span.Value;
                    g.FillRectangle(SystemBrushes.Control, r);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    if (span.Key != null)
                        TextRenderer.DrawText(g, span.Key.Header, Font, Rectangle.Inflate(r, -3, 0), SystemColors.ControlText,
                            TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | AlignFlags(span.Key.TextAlign));
                }
            }

            int y = HeaderHeight;
            for (int i = FirstRow; i < _rows.Count && y < ClientSize.Height; i++, y += _rowHeight)
            {
                TreeNodeAdv node = _rows[i];
                Color fore = ForeColor;
                if (node.IsSelected)
                {
                    Rectangle selection = FullRowSelect ? new Rectangle(0, y, width, _rowHeight)
                        : new Rectangle(ContentLeft(node), y, width - ContentLeft(node), _rowHeight);
                    g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.ControlDark, selection);
                    fore = SystemColors.HighlightText;
                }
                DrawRow(g, node, y, fore);
            }

            if (_borderStyle != BorderStyle.None)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark,
                    _borderStyle == BorderStyle.Fixed3D ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        private static TextFormatFlags AlignFlags(HorizontalAlignment align)
        {
            return align == HorizontalAlignment.Right ? TextFormatFlags.Right
                : align == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
        }

        private void DrawRow(Graphics g, TreeNodeAdv node, int y, Color fore)
        {
            bool first = true;
            foreach (KeyValuePair<TreeColumn, Rectangle> span in ColumnSpans(y, _rowHeight))
            {
                Rectangle cell = span.Value;
                int x = cell.X;
                if (first)
                {
                    if (ShowPlusMinus && node.ChildList.Count > 0)
                        DrawPlusMinus(g, node, new Rectangle(cell.X + PlusMinusLeft(node), y, Indent, _rowHeight));
                    x = cell.X + ContentLeft(node);
                    first = false;
                }
                foreach (NodeControl control in _nodeControls)
                {
                    if (span.Key != null && control.ParentColumn != span.Key) continue;
                    x += control.LeftMargin;
                    int room = cell.Right - x;
                    if (room <= 0) break;
                    int w = control.MeasureWidth(g, node, Font, room, _rowHeight);
                    control.Draw(g, node, new Rectangle(x, y, w, _rowHeight), Font, fore);
                    x += w;
                }
            }
        }

        private void DrawPlusMinus(Graphics g, TreeNodeAdv node, Rectangle area)
        {
            int size = 8;
            Rectangle box = new Rectangle(area.X + (area.Width - size) / 2, area.Y + (area.Height - size) / 2, size, size);
            using (Pen pen = new Pen(LineColor))
            {
                g.FillRectangle(Brushes.White, box);
                g.DrawRectangle(pen, box);
                int mid = box.Y + size / 2;
                g.DrawLine(Pens.Black, box.X + 2, mid, box.Right - 2, mid);
                if (!node.IsExpanded)
                {
                    int center = box.X + size / 2;
                    g.DrawLine(Pens.Black, center, box.Y + 2, center, box.Bottom - 2);
                }
            }
        }

        #endregion

        #region Mouse and drag

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused) Focus();
            TreeNodeAdv node = GetNodeAt(e.Location);
            if (node != null && e.Button == MouseButtons.Left && ShowPlusMinus && node.ChildList.Count > 0)
            {
                int left = PlusMinusLeft(node);
                if (e.X >= left && e.X < left + Indent)
                {
                    node.IsExpanded = !node.IsExpanded;
                    BuildRows();
                    base.OnMouseDown(e);
                    return;
                }
            }
            if (node != null)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (node.IsSelected)
                    {
                        node.IsSelected = false;
                        _selection.Remove(node);
                    }
                    else AddToSelection(node);
                    _anchor = node;
                }
                else if ((ModifierKeys & Keys.Shift) == Keys.Shift && _anchor != null && _rows.Contains(_anchor))
                {
                    ClearSelection();
                    int a = _rows.IndexOf(_anchor), b = _rows.IndexOf(node);
                    for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++) AddToSelection(_rows[i]);
                }
                else if (!node.IsSelected || e.Button == MouseButtons.Left && _selection.Count <= 1)
                {
                    ClearSelection();
                    AddToSelection(node);
                    _anchor = node;
                }
                OnSelectionChanged();
            }
            _mouseDown = (e.Button == MouseButtons.Left && node != null);
            _mouseDownPoint = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_mouseDown && e.Button == MouseButtons.Left && _selection.Count > 0)
            {
                Size drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - _mouseDownPoint.X) > drag.Width / 2 || Math.Abs(e.Y - _mouseDownPoint.Y) > drag.Height / 2)
                {
                    _mouseDown = false;
                    OnItemDrag(new ItemDragEventArgs(MouseButtons.Left, SelectedNodes));
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseDown = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (_scrollBar.Visible)
            {
                int value = _scrollBar.Value - Math.Sign(e.Delta) * 3;
                int max = Math.Max(0, _rows.Count - VisibleRowCount);
                _scrollBar.Value = Math.Max(0, Math.Min(max, value));
            }
            base.OnMouseWheel(e);
        }

        protected virtual void OnItemDrag(ItemDragEventArgs e)
        {
            ItemDragEventHandler handler = ItemDrag;
            if (handler != null) handler(this, e);
        }

        private void SetDropPosition(DragEventArgs e)
        {
            Point client = PointToClient(new Point(e.X, e.Y));
            DropPosition = new DropPosition(GetNodeAt(client));
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            SetDropPosition(e);
            base.OnDragOver(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            SetDropPosition(e);
            base.OnDragDrop(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && _model != null)
            {
                _model.Changed -= new EventHandler(OnModelChanged);
                _model = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>The column list; a column added redraws the tree.</summary>
        private class ColumnCollection : Collection<TreeColumn>
        {
            private readonly TreeViewAdv _owner;

            public ColumnCollection(TreeViewAdv owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, TreeColumn item)
            {
                item.Owner = _owner;
                base.InsertItem(index, item);
                _owner.Invalidate();
            }

            protected override void RemoveItem(int index)
            {
                this[index].Owner = null;
                base.RemoveItem(index);
                _owner.Invalidate();
            }
        }
    }
}
