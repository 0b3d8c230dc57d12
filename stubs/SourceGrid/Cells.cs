// Stand-in for SourceGrid 4's cells and views (SourceGrid.Cells.Cell, ColumnHeader,
// SourceGrid.Cells.Views.Cell, ColumnHeader) and DevAge.Drawing.ContentAlignment, written from the
// calls in OpenedMode's OpenedReportView, PiorityMode's PiorityReportView and StandardMode's StandardReportView. Only those members.
using System.Drawing;

namespace DevAge.Drawing
{
    /// <summary>Where a cell's text sits; the values are those of System.Drawing.ContentAlignment.</summary>
    public enum ContentAlignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024
    }
}

namespace SourceGrid.Cells.Views
{
    /// <summary>How a cell is drawn: colours, font and text alignment.</summary>
    public class Cell
    {
        public Cell()
        {
            BackColor = Color.White;
            ForeColor = Color.Black;
            TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
        }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }

        /// <summary>The font, or null for the grid's font.</summary>
        public Font Font { get; set; }

        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; }
    }

    /// <summary>How a header cell is drawn: on the control colour.</summary>
    public class ColumnHeader : Cell
    {
        public ColumnHeader()
        {
            BackColor = SystemColors.Control;
            ForeColor = SystemColors.ControlText;
        }
    }
}

namespace SourceGrid.Cells
{
    /// <summary>
    /// A cell holding a value, spanning ColumnSpan columns and RowSpan rows from its position.
    /// Each cell has its own View, so styling one cell leaves the others alone.
    /// </summary>
    public class Cell
    {
        private int _columnSpan = 1;
        private int _rowSpan = 1;

        public Cell(object value)
        {
            Value = value;
            View = new Views.Cell();
        }

        public object Value { get; set; }
        public Views.Cell View { get; set; }

        public int ColumnSpan
        {
            get { return _columnSpan; }
            set { _columnSpan = (value < 1) ? 1 : value; }
        }

        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = (value < 1) ? 1 : value; }
        }

        /// <summary>The text shown.</summary>
        public virtual string DisplayText
        {
            get { return Value == null ? string.Empty : Value.ToString(); }
        }
    }

    /// <summary>A header cell.</summary>
    public class ColumnHeader : Cell
    {
        public ColumnHeader(object value)
            : base(value)
        {
            View = new Views.ColumnHeader();
        }

        /// <summary>
        /// Whether a click on the header sorts the rows. The report views all turn it off, and this
        /// stand-in does not sort.
        /// </summary>
        public bool AutomaticSortEnabled { get; set; }
    }
}
