// Stand-in for SourceGrid 4's Grid (namespace SourceGrid), written from the calls in OpenedMode's
// OpenedReportView, PiorityMode's PiorityReportView and StandardMode's StandardReportView: an owner-drawn grid of cells
// with row and column spans, fixed (frozen) header rows and columns, AutoSizeCells, scrolling and row
// selection. Only the members those files call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
    /// <summary>How the grid keeps its cells; the report views use ForRows.</summary>
    public enum CellOptimizeMode
    {
        ForRows
    }

    /// <summary>What a click selects; the report views use Row.</summary>
    public enum GridSelectionMode
    {
        Row
    }

    /// <summary>The rows or the columns of a grid: their count and sizes.</summary>
    public class GridLines
    {
        private readonly Grid _grid;
        private readonly List<int> _sizes = new List<int>();
        private readonly int _defaultSize;

        internal GridLines(Grid grid, int defaultSize)
        {
            _grid = grid;
            _defaultSize = defaultSize;
        }

        public int Count
        {
            get { return _sizes.Count; }
        }

        /// <summary>Removes every row (or column) and its cells.</summary>
        public void Clear()
        {
            _sizes.Clear();
            _grid.OnLinesChanged();
        }

        internal void SetCount(int count)
        {
            while (_sizes.Count > count) _sizes.RemoveAt(_sizes.Count - 1);
            while (_sizes.Count < count) _sizes.Add(_defaultSize);
        }

        internal int GetSize(int index)
        {
            return _sizes[index];
        }

        internal void SetSize(int index, int size)
        {
            _sizes[index] = size;
        }

        /// <summary>Sum of the sizes of lines [from, to).</summary>
        internal int Span(int from, int to)
        {
            int total = 0;
            for (int i = Math.Max(0, from); i < Math.Min(to, _sizes.Count); i++) total += _sizes[i];
            return total;
        }
    }

    /// <summary>
    /// Grid of cells. grid[r, c] holds the cell whose top-left corner is at row r, column c; a cell
    /// covers RowSpan rows and ColumnSpan columns. The first FixedRows rows and FixedColumns columns
    /// stay in place when the grid scrolls.
    /// </summary>
    public class Grid : Control
    {
        private Cells.Cell[,] _cells = new Cells.Cell[0, 0];
        private readonly GridLines _rows;
        private readonly GridLines _columns;
        private readonly HScrollBar _hScroll = new HScrollBar();
        private readonly VScrollBar _vScroll = new VScrollBar();
        private int _selectedRow = -1;

        public Grid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            _rows = new GridLines(this, 20);
            _columns = new GridLines(this, 50);
            BackColor = SystemColors.Window;
            _hScroll.Dock = DockStyle.Bottom;
            _vScroll.Dock = DockStyle.Right;
            _hScroll.Visible = _vScroll.Visible = false;
            _hScroll.ValueChanged += delegate { Invalidate(); };
            _vScroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_vScroll);
            Controls.Add(_hScroll);
        }

        #region Properties

        public GridLines Rows
        {
            get { return _rows; }
        }

        public GridLines Columns
        {
            get { return _columns; }
        }

        public int FixedRows { get; set; }
        public int FixedColumns { get; set; }
        public CellOptimizeMode OptimizeMode { get; set; }
        public GridSelectionMode SelectionMode { get; set; }
        public string ToolTipText { get; set; }

        /// <summary>The cell whose top-left corner is at (row, column), or null.</summary>
        public Cells.Cell this[int row, int column]
        {
            get
            {
                CheckPosition(row, column);
                return _cells[row, column];
            }
            set
            {
                CheckPosition(row, column);
                _cells[row, column] = value;
            }
        }

        private void CheckPosition(int row, int column)
        {
            if (row < 0 || row >= _rows.Count || column < 0 || column >= _columns.Count)
                throw new ArgumentOutOfRangeException("row, column", string.Format("Cell ({0},{1}) is outside the {2}x{3} grid.", row, column, _rows.Count, _columns.Count));
        }

        #endregion

        #region Size

        /// <summary>Sets the number of rows and columns, keeping the cells that still fit.</summary>
        public void Redim(int rows, int columns)
        {
            if (rows < 0 || columns < 0) throw new ArgumentOutOfRangeException(rows < 0 ? "rows" : "columns");
            Cells.Cell[,] cells = new Cells.Cell[rows, columns];
            int keepRows = Math.Min(rows, _cells.GetLength(0));
            int keepColumns = Math.Min(columns, _cells.GetLength(1));
            for (int r = 0; r < keepRows; r++)
                for (int c = 0; c < keepColumns; c++)
                    cells[r, c] = _cells[r, c];
            _cells = cells;
            _rows.SetCount(rows);
            _columns.SetCount(columns);
            if (_selectedRow >= rows) _selectedRow = -1;
            UpdateScrollBars();
        }

        internal void OnLinesChanged()
        {
            Redim(_rows.Count, _columns.Count);
            if (FixedRows > _rows.Count) FixedRows = _rows.Count;
            if (FixedColumns > _columns.Count) FixedColumns = _columns.Count;
            Invalidate();
        }

        /// <summary>
        /// Sizes every column to its widest text and every row to its tallest; a cell spanning
        /// several lines widens (or heightens) the last of them if they are too small together.
        /// </summary>
        public void AutoSizeCells()
        {
            int rows = _rows.Count, columns = _columns.Count;
            int[] widths = new int[columns];
            int[] heights = new int[rows];
            for (int c = 0; c < columns; c++) widths[c] = 20;
            for (int r = 0; r < rows; r++) heights[r] = Font.Height + 4;

            List<KeyValuePair<Point, Size>> spanned = new List<KeyValuePair<Point, Size>>();
            using (Graphics g = CreateGraphics())
            {
                for (int r = 0; r < rows; r++)
                    for (int c = 0; c < columns; c++)
                    {
                        Cells.Cell cell = _cells[r, c];
                        if (cell == null) continue;
                        Size size = MeasureCell(g, cell);
                        if (cell.ColumnSpan == 1) widths[c] = Math.Max(widths[c], size.Width);
                        if (cell.RowSpan == 1) heights[r] = Math.Max(heights[r], size.Height);
                        if (cell.ColumnSpan > 1 || cell.RowSpan > 1)
                            spanned.Add(new KeyValuePair<Point, Size>(new Point(c, r), size));
                    }
            }
            foreach (KeyValuePair<Point, Size> item in spanned)
            {
                Cells.Cell cell = _cells[item.Key.Y, item.Key.X];
                int lastColumn = Math.Min(columns, item.Key.X + cell.ColumnSpan) - 1;
                int lastRow = Math.Min(rows, item.Key.Y + cell.RowSpan) - 1;
                int width = 0, height = 0;
                for (int c = item.Key.X; c <= lastColumn; c++) width += widths[c];
                for (int r = item.Key.Y; r <= lastRow; r++) height += heights[r];
                if (width < item.Value.Width) widths[lastColumn] += item.Value.Width - width;
                if (height < item.Value.Height) heights[lastRow] += item.Value.Height - height;
            }
            for (int c = 0; c < columns; c++) _columns.SetSize(c, widths[c]);
            for (int r = 0; r < rows; r++) _rows.SetSize(r, heights[r]);
            UpdateScrollBars();
            Invalidate();
        }

        private Size MeasureCell(Graphics g, Cells.Cell cell)
        {
            Font font = (cell.View != null && cell.View.Font != null) ? cell.View.Font : Font;
            Size text = TextRenderer.MeasureText(g, cell.DisplayText, font);
            return new Size(text.Width + 8, text.Height + 6);
        }

        #endregion

        #region Layout

        private int FixedWidth
        {
            get { return _columns.Span(0, FixedColumns); }
        }

        private int FixedHeight
        {
            get { return _rows.Span(0, FixedRows); }
        }

        private void UpdateScrollBars()
        {
            int totalWidth = _columns.Span(0, _columns.Count);
            int totalHeight = _rows.Span(0, _rows.Count);
            bool h = totalWidth > ClientSize.Width;
            bool v = totalHeight > ClientSize.Height - (h ? _hScroll.Height : 0);
            if (v && !h) h = totalWidth > ClientSize.Width - _vScroll.Width;
            SetScroll(_hScroll, h, FixedColumns, _columns.Count);
            SetScroll(_vScroll, v, FixedRows, _rows.Count);
        }

        private static void SetScroll(ScrollBar bar, bool needed, int firstScrollable, int count)
        {
            bar.Visible = needed;
            if (!needed)
            {
                bar.Value = 0;
                return;
            }
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, count - firstScrollable - 1);
            bar.SmallChange = 1;
            bar.LargeChange = 1;
            if (bar.Value > bar.Maximum) bar.Value = bar.Maximum;
        }

        /// <summary>Left of a column on screen, given the horizontal scroll.</summary>
        private int ColumnLeft(int column)
        {
            if (column < FixedColumns) return _columns.Span(0, column);
            int first = FixedColumns + (_hScroll.Visible ? _hScroll.Value : 0);
            return FixedWidth + (column >= first ? _columns.Span(first, column) : -_columns.Span(column, first));
        }

        /// <summary>Top of a row on screen, given the vertical scroll.</summary>
        private int RowTop(int row)
        {
            if (row < FixedRows) return _rows.Span(0, row);
            int first = FixedRows + (_vScroll.Visible ? _vScroll.Value : 0);
            return FixedHeight + (row >= first ? _rows.Span(first, row) : -_rows.Span(row, first));
        }

        /// <summary>The screen rectangle a cell covers, spans included.</summary>
        private Rectangle CellBounds(int row, int column, Cells.Cell cell)
        {
            int lastRow = Math.Min(_rows.Count, row + cell.RowSpan);
            int lastColumn = Math.Min(_columns.Count, column + cell.ColumnSpan);
            return new Rectangle(ColumnLeft(column), RowTop(row), _columns.Span(column, lastColumn), _rows.Span(row, lastRow));
        }

        /// <summary>The row at a point, or -1.</summary>
        private int RowAt(int y)
        {
            for (int r = 0; r < _rows.Count; r++)
            {
                int top = RowTop(r);
                if (r >= FixedRows && top < FixedHeight) continue;
                if (y >= top && y < top + _rows.GetSize(r)) return r;
            }
            return -1;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int right = ClientSize.Width - (_vScroll.Visible ? _vScroll.Width : 0);
            int bottom = ClientSize.Height - (_hScroll.Visible ? _hScroll.Height : 0);

            // Scrolling cells first, then the fixed rows and columns over them.
            PaintArea(g, new Rectangle(FixedWidth, FixedHeight, right - FixedWidth, bottom - FixedHeight), false, false);
            PaintArea(g, new Rectangle(FixedWidth, 0, right - FixedWidth, FixedHeight), true, false);
            PaintArea(g, new Rectangle(0, FixedHeight, FixedWidth, bottom - FixedHeight), false, true);
            PaintArea(g, new Rectangle(0, 0, FixedWidth, FixedHeight), true, true);
            base.OnPaint(e);
        }

        private void PaintArea(Graphics g, Rectangle clip, bool fixedRows, bool fixedColumns)
        {
            if (clip.Width <= 0 || clip.Height <= 0) return;
            Region saved = g.Clip;
            g.SetClip(clip);
            int rowFrom = fixedRows ? 0 : FixedRows, rowTo = fixedRows ? FixedRows : _rows.Count;
            int colFrom = fixedColumns ? 0 : FixedColumns, colTo = fixedColumns ? FixedColumns : _columns.Count;
            for (int r = 0; r < _rows.Count; r++)
                for (int c = 0; c < _columns.Count; c++)
                {
                    Cells.Cell cell = _cells[r, c];
                    if (cell == null) continue;
                    // A cell spanning into this area is drawn here too, so a header spanning the
                    // fixed and scrolling columns shows whole.
                    bool rowsMeet = r < rowTo && r + cell.RowSpan > rowFrom;
                    bool columnsMeet = c < colTo && c + cell.ColumnSpan > colFrom;
                    if (!rowsMeet || !columnsMeet) continue;
                    Rectangle bounds = CellBounds(r, c, cell);
                    if (!bounds.IntersectsWith(clip)) continue;
                    PaintCell(g, cell, bounds, r == _selectedRow && r >= FixedRows);
                }
            g.Clip = saved;
        }

        private void PaintCell(Graphics g, Cells.Cell cell, Rectangle bounds, bool selected)
        {
            Cells.Views.Cell view = cell.View ?? new Cells.Views.Cell();
            Color back = selected ? SystemColors.Highlight : view.BackColor;
            Color fore = selected ? SystemColors.HighlightText : view.ForeColor;
            using (Brush brush = new SolidBrush(back))
                g.FillRectangle(brush, bounds);
            g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            Font font = view.Font ?? Font;
            TextRenderer.DrawText(g, cell.DisplayText, font, Rectangle.Inflate(bounds, -3, -2), fore,
                ToFlags(view.TextAlignment) | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        private static TextFormatFlags ToFlags(DevAge.Drawing.ContentAlignment alignment)
        {
            int a = (int)alignment;
            TextFormatFlags flags = (a & 0x7) != 0 ? TextFormatFlags.Top : (a & 0x70) != 0 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
            if ((a & 0x222) != 0) flags |= TextFormatFlags.HorizontalCenter;
            else if ((a & 0x444) != 0) flags |= TextFormatFlags.Right;
            return flags;
        }

        #endregion

        #region Selection

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused) Focus();
            int row = RowAt(e.Y);
            if (row >= FixedRows && row != _selectedRow)
            {
                _selectedRow = row;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (_vScroll.Visible)
                _vScroll.Value = Math.Max(0, Math.Min(_vScroll.Maximum, _vScroll.Value - Math.Sign(e.Delta) * 3));
            base.OnMouseWheel(e);
        }

        #endregion
    }
}
