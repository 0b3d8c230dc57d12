using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace SysLib.Controls {
    /// <summary>
    /// Scrollable hex dump. The bytes from Load are laid out in rows of _maxCol cells under a
    /// column header row, with an offset gutter on the left. Calculate rebuilds the layout whenever
    /// the data or the font changes.
    /// </summary>
    public class HexView : ScrollableControl {
        private List<byte> _buffers = new List<byte>();
        private List<RowInfo> _rows = new List<RowInfo>();
        private int offsetColWd = 0;
        private int offsetRowHt = 0;
        private int _cellWd = 0;
        private int _cellHt = 0;
        private int _sbarWd = 0;
        private int _sbarHt = 0;
        private System.ComponentModel.IContainer components;
        private Color _headerBackColor = Color.Gainsboro;
        private Color _headerForeColor = Color.Black;
        /// <summary>
        /// Cells per row. RowInfo's indexer stores at most 16 cells per row regardless of this
        /// value.
        /// </summary>
        private static int _maxCol = 16;
        private class CellInfo {
            private byte _data;
            private Rectangle _cellRectangle = Rectangle.Empty;
            public CellInfo() {
            }
            public CellInfo(byte data, Rectangle cellRectangle)
                : this() {
                _data = data;
                _cellRectangle = cellRectangle;
            }
            public byte Data {
                get {
                    return _data;
                }
                set {
                    if (_data != value) {
                        _data = value;
                    }
                }
            }
            public Rectangle CellRectangle {
                get {
                    return _cellRectangle;
                }
                set {
                    if (_cellRectangle != value) {
                        _cellRectangle = value;
                    }
                }
            }
        }
        private class RowInfo {
            private uint _rowId;
            private List<CellInfo> _data = new List<CellInfo>();
            private Rectangle _offsetRect = Rectangle.Empty;
            public RowInfo() {
            }
            public uint RowIndex {
                get {
                    return _rowId;
                }
                set {
                    if (_rowId != value) {
                        _rowId = value;
                    }
                }
            }
            /// <summary>
            /// Reading outside the stored cells returns null. Writing ignores indices outside
            /// 0..15, and any index at or past CellCount appends. Cells must therefore be written
            /// in column order for index and position to match.
            /// </summary>
            public CellInfo this[int index] {
                get {
                    if (index < 0 || index >= _data.Count) {
                        return null;
                    }
                    return _data[index];
                }
                set {
                    if (index < 0 || index >= 16) {
                        return;
                    }
                    if (index >= _data.Count) {
                        _data.Add(value);
                    }
                    else {
                        _data[index] = value;
                    }
                }
            }
            public Rectangle OffsetRectangle {
                get {
                    return _offsetRect;
                }
                set {
                    if (_offsetRect != value) {
                        _offsetRect = value;
                    }
                }
            }
            public int CellCount {
                get {
                    return _data.Count;
                }
            }
        }
        public HexView() {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
            this.Font = new Font("Tahoma", 11.25f, FontStyle.Regular);
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// Measures scroll bar thickness with throwaway controls and keeps a third of each
        /// preferred size as extra padding for the scroll area. This runs from OnHandleCreated, so
        /// both values stay 0 until then.
        /// </summary>
        private void CheckScrollBarPreferSizes() {
            VScrollBar controlV = new VScrollBar();
            controlV.CreateControl();
            this._sbarWd = System.Convert.ToInt32(controlV.PreferredSize.Width / 3);
            controlV.Dispose();
            controlV = null;
            HScrollBar controlH = new HScrollBar();
            controlH.CreateControl();
            this._sbarHt = System.Convert.ToInt32(controlH.PreferredSize.Height / 3);
            controlH.Dispose();
            controlH = null;
        }
        private void UpdateScrollInfo() {
            var cr = ClientSize;
            // Header row plus padding. Width example: gutter 80, cell 30 and padding 5 give 80 +
            // 16 * 30 + 5 = 565.
            var maxHeight = offsetRowHt + this._sbarHt;
            var maxWidth = offsetColWd + HexView._maxCol * this._cellWd + this._sbarWd;
            // Before cells are measured, or with no data, the scroll area covers only the headers.
            if (this._cellHt == 0 || this._cellWd == 0 || this._rows == null || this._rows.Count <= 0) {
                this.AutoScrollMinSize = new Size(maxWidth, maxHeight);
                return;
            }
            this.AutoScrollMinSize = new Size(maxWidth, maxHeight + this._rows.Count * this._cellHt);
        }
        private void Calculate() {
            var g = this.CreateGraphics();
            // Two wide glyphs, so any two-digit hex value fits in a cell. The gutter gets room for
            // eight characters to match the X8 offset text.
            this._cellWd = System.Convert.ToInt32(g.MeasureString("WX", this.Font).Width);
            this._cellHt = System.Convert.ToInt32(g.MeasureString("g", this.Font).Height);
            this.offsetColWd = System.Convert.ToInt32(g.MeasureString("XXXXXXXX", this.Font).Width);
            this.offsetRowHt = this._cellHt;
            if (this._rows != null) {
                this._rows.Clear();
            }
            else {
                this._rows = new List<RowInfo>();
            }
            // Rounds up to whole rows: 40 bytes gives 2 full rows plus 8 left over, so 3 rows, the
            // last holding 8 cells.
            int remain = this._buffers.Count % HexView._maxCol;
            int rowCount = System.Convert.ToInt32(this._buffers.Count / HexView._maxCol);
            if (remain > 0) {
                rowCount += 1;
            }
            int dataIndex = 0;
            int dataX = this.offsetColWd;
            // Data starts one header row down. All rectangles are in unscrolled content
            // coordinates, and OnPaint applies the scroll offset.
            int dataY = this.offsetRowHt;
            for (uint i = 0; i < rowCount; i++) {
                RowInfo row = new RowInfo();
                // The gutter prints this row number, not a byte offset.
                row.RowIndex = i;
                row.OffsetRectangle = new Rectangle(0, dataY, this.offsetColWd, this._cellHt);
                for (int j = 0; j < HexView._maxCol; j++) {
                    // Past the end of the buffer no cell is created, so the last row may have
                    // fewer than 16 cells. dataX and dataIndex still advance.
                    if (dataIndex < this._buffers.Count) {
                        CellInfo cell = new CellInfo();
                        cell.Data = this._buffers[dataIndex];
                        cell.CellRectangle = new Rectangle(dataX, dataY, this._cellWd, this._cellHt);
                        row[j] = cell;
                    }
                    dataX += this._cellWd;
                    dataIndex++;
                }
                this._rows.Add(row);
                dataX = this.offsetColWd;
                dataY += this._cellHt;
            }
            g.Dispose();
            g = null;
            // Must follow the row rebuild, since the scroll height depends on the row count.
            this.UpdateScrollInfo();
            this.Invalidate();
        }
        private void FillBackground(Graphics canvas) {
            if (canvas == null) {
                return;
            }
            using (SolidBrush bkgbrush = new SolidBrush(this.BackColor)) {
                canvas.FillRectangle(bkgbrush, this.ClientRectangle);
            }
        }
        private void DrawColumnHeaders(Graphics canvas) {
            if (canvas == null) {
                return;
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            using (SolidBrush headertextbrush = new SolidBrush(this._headerForeColor)) {
                using (SolidBrush headerbkgbrush = new SolidBrush(this._headerBackColor)) {
                    Rectangle rectFirst = new Rectangle(0, 0, this.offsetColWd, this._cellHt);
                    canvas.FillRectangle(headerbkgbrush, rectFirst);
                    ControlPaint.DrawBorder3D(canvas, rectFirst);
                    Rectangle rect = Rectangle.Empty;
                    int dataX = this.offsetColWd;
                    for (int i = 0; i < HexView._maxCol; i++) {
                        rect = new Rectangle(dataX, 0, this._cellWd, this._cellHt);
                        canvas.FillRectangle(headerbkgbrush, rect);
                        canvas.DrawString(string.Format("{0:X2}", i), this.Font, headertextbrush, rect, format);
                        ControlPaint.DrawBorder3D(canvas, rect);
                        dataX += this._cellWd;
                    }
                }
            }
            try {
                format.Dispose();
            }
            catch { }
            format = null;
        }
        private void DrawLines(Graphics canvas, Rectangle clipRect) {
            if (canvas == null) {
                return;
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            using (Pen boxPen = new Pen(this.ForeColor)) {
                using (SolidBrush textbrush = new SolidBrush(this.ForeColor)) {
                    foreach (var row in this._rows) {
                        this.DrawLine(canvas, row, textbrush, boxPen, format);
                    }
                }
            }
            try {
                format.Dispose();
            }
            catch { }
            format = null;
        }
        private void DrawLine(Graphics canvas, RowInfo row, Brush textBrush, Pen pen, StringFormat format) {
            if (canvas == null) {
                return;
            }
            using (Pen gray75Pen = new Pen(Color.Gainsboro)) {
                for (int i = 0; i < row.CellCount; i++) {
                    CellInfo cell = row[i];
                    canvas.DrawString(string.Format("{0:X2}", cell.Data), this.Font, textBrush, cell.CellRectangle, format);
                    // Shrinking the box by 2 pixels leaves a gap between neighbouring cells.
                    canvas.DrawRectangle(gray75Pen, new Rectangle(cell.CellRectangle.Left, cell.CellRectangle.Top, cell.CellRectangle.Width - 2, cell.CellRectangle.Height - 2));
                }
            }
            this.DrawLineGutter(canvas, row);
        }
        private void DrawLineGutter(Graphics canvas, RowInfo row) {
            if (canvas == null) {
                return;
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            using (SolidBrush headertextbrush = new SolidBrush(this._headerForeColor)) {
                using (SolidBrush headerbkgbrush = new SolidBrush(this._headerBackColor)) {
                    canvas.FillRectangle(headerbkgbrush, row.OffsetRectangle);
                    canvas.DrawString(string.Format("{0:X8}", row.RowIndex), this.Font, headertextbrush, row.OffsetRectangle, format);
                    ControlPaint.DrawBorder3D(canvas, row.OffsetRectangle);
                }
            }
            try {
                format.Dispose();
            }
            catch { }
            format = null;
        }
        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            this.CheckScrollBarPreferSizes();
        }
        protected override void OnPaint(PaintEventArgs e) {
            var g = e.Graphics;
            var clipRect = e.ClipRectangle;
            // The container, paired with EndContainer below, restores the caller's graphics state
            // after the transform and clip changes.
            var c = g.BeginContainer();
            var originalTransform = g.Transform;
            Matrix headerTransform = new Matrix();
            // The header moves only horizontally, so it stays pinned to the top while scrolling
            // vertically. AutoScrollPosition is zero or negative, so translating by it shifts
            // content up and left.
            headerTransform.Translate(this.AutoScrollPosition.X, 0);
            g.Transform = headerTransform;
            this.DrawColumnHeaders(g);
            g.Transform = originalTransform;
            headerTransform.Dispose();
            headerTransform = null;
            // Excludes the header row, so scrolled rows never paint over it.
            g.SetClip(new Rectangle(0, this._cellHt, clipRect.Width, clipRect.Height - this._cellHt));
            Matrix offsetTransform = new Matrix();
            offsetTransform.Translate(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
            g.Transform = offsetTransform;
            this.FillBackground(g);
            this.DrawLines(g, e.ClipRectangle);
            g.Transform = originalTransform;
            offsetTransform.Dispose();
            offsetTransform = null;
            g.ResetClip();
            g.EndContainer(c);
            c = null;
            g = null;
        }
        /// <summary>
        /// Always Tahoma: only the size and bold flag of the assigned font are kept. Setting a null
        /// font throws. Every set rebuilds the layout.
        /// </summary>
        public override Font Font {
            get {
                return base.Font;
            }
            set {
                FontStyle fs = FontStyle.Regular;
                if (value.Bold) {
                    fs = fs | FontStyle.Bold;
                }
                base.Font = new Font("Tahoma", value.Size, fs);
                this.Calculate();
            }
        }
        protected override void OnScroll(ScrollEventArgs se) {
            base.OnScroll(se);
            // Scrolling moves both the header and the rows, so the whole control is repainted.
            this.Invalidate();
        }
        public void Load(byte[] buffer) {
            // Null or empty input shows headers only. The bytes are copied, so later changes to
            // the caller's array are not shown until Load is called again.
            if (buffer == null || buffer.Length <= 0) {
                this._buffers = new List<byte>();
            }
            else {
                this._buffers = new List<byte>(buffer);
            }
            this.Calculate();
        }
        [Category("HexView"), Description("Gets or sets Header Back Color.")]
        public System.Drawing.Color HeaderBackColor {
            get {
                return this._headerBackColor;
            }
            set {
                // Repaints only on an actual change. The header colours also paint the offset
                // gutter.
                if (this._headerBackColor != value) {
                    this._headerBackColor = value;
                    this.Invalidate();
                }
            }
        }
        [Category("HexView"), Description("Gets or sets Header Fore Color.")]
        public System.Drawing.Color HeaderForeColor {
            get {
                return this._headerForeColor;
            }
            set {
                if (this._headerForeColor != value) {
                    this._headerForeColor = value;
                    this.Invalidate();
                }
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
