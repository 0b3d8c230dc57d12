// Stand-in for the TreeViewAdv library's columns and node controls (TreeColumn, NodeTextBox,
// NodeIntegerTextBox, NodeIcon, NodeStateIcon, ImageScaleMode; namespace
// SysLib.Controls.AdvanceTreeView), written from the designer code of TelreTor.Core's QASummaryView,
// OpenedMode's OpenedDesigner and PiorityMode's QATree/PiorityDesigner. Only the members those files set.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SysLib.Controls.AdvanceTreeView
{
    /// <summary>How a NodeIcon fits its image into the row.</summary>
    public enum ImageScaleMode
    {
        /// <summary>Drawn at its own size, cut at the row's edges.</summary>
        Clip,
        /// <summary>Shrunk to the row when larger, never enlarged.</summary>
        ShrinkOnly
    }

    /// <summary>A column of a TreeViewAdv with UseColumns on.</summary>
    public class TreeColumn
    {
        private int _width = 50;

        public TreeColumn()
        {
            Header = string.Empty;
            SortOrder = SortOrder.None;
            TextAlign = HorizontalAlignment.Left;
        }

        internal TreeViewAdv Owner { get; set; }

        public string Header { get; set; }
        public SortOrder SortOrder { get; set; }
        public HorizontalAlignment TextAlign { get; set; }
        public string TooltipText { get; set; }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = Math.Max(0, value);
                if (Owner != null) Owner.Invalidate();
            }
        }
    }

    /// <summary>Draws one part of a row (an image or a text) inside its ParentColumn.</summary>
    public abstract class NodeControl
    {
        public TreeColumn ParentColumn { get; set; }
        public int LeftMargin { get; set; }

        /// <summary>Width the control takes in a row, given the room left.</summary>
        internal abstract int MeasureWidth(Graphics g, TreeNodeAdv node, Font font, int room, int rowHeight);

        internal abstract void Draw(Graphics g, TreeNodeAdv node, Rectangle bounds, Font font, Color foreColor);
    }

    /// <summary>A node control that reads its value from the node's property named DataPropertyName.</summary>
    public abstract class BindableControl : NodeControl
    {
        public string DataPropertyName { get; set; }

        internal object GetValue(TreeNodeAdv node)
        {
            object item = (node == null) ? null : node.Tag;
            if (item == null || string.IsNullOrEmpty(DataPropertyName)) return null;
            PropertyInfo property = item.GetType().GetProperty(DataPropertyName);
            return (property == null) ? null : property.GetValue(item, null);
        }
    }

    /// <summary>Shows the node's text property.</summary>
    public class NodeTextBox : BindableControl
    {
        public NodeTextBox()
        {
            TextAlign = HorizontalAlignment.Left;
            Trimming = StringTrimming.None;
        }

        public HorizontalAlignment TextAlign { get; set; }
        public StringTrimming Trimming { get; set; }
        public bool IncrementalSearchEnabled { get; set; }

        internal string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value == null ? string.Empty : value.ToString();
        }

        internal override int MeasureWidth(Graphics g, TreeNodeAdv node, Font font, int room, int rowHeight)
        {
            // A text takes the rest of its column.
            return Math.Max(0, room);
        }

        internal override void Draw(Graphics g, TreeNodeAdv node, Rectangle bounds, Font font, Color foreColor)
        {
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush brush = new SolidBrush(foreColor))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = Trimming;
                format.Alignment = (TextAlign == HorizontalAlignment.Right) ? StringAlignment.Far
                    : (TextAlign == HorizontalAlignment.Center) ? StringAlignment.Center : StringAlignment.Near;
                g.DrawString(GetText(node), font, brush, bounds, format);
            }
        }
    }

    /// <summary>Shows a node's text property that holds a whole number.</summary>
    public class NodeIntegerTextBox : NodeTextBox
    {
    }

    /// <summary>Shows the node's image property.</summary>
    public class NodeIcon : BindableControl
    {
        public NodeIcon()
        {
            ScaleMode = ImageScaleMode.Clip;
        }

        public ImageScaleMode ScaleMode { get; set; }

        internal Image GetImage(TreeNodeAdv node)
        {
            return GetValue(node) as Image;
        }

        /// <summary>The size the image is drawn at in a row of the given height.</summary>
        internal Size GetDrawSize(Image image, int rowHeight)
        {
            if (image == null) return Size.Empty;
            if (ScaleMode == ImageScaleMode.ShrinkOnly && image.Height > rowHeight && image.Height > 0)
                return new Size(image.Width * rowHeight / image.Height, rowHeight);
            return image.Size;
        }

        internal override int MeasureWidth(Graphics g, TreeNodeAdv node, Font font, int room, int rowHeight)
        {
            return Math.Min(room, GetDrawSize(GetImage(node), rowHeight).Width);
        }

        internal override void Draw(Graphics g, TreeNodeAdv node, Rectangle bounds, Font font, Color foreColor)
        {
            Image image = GetImage(node);
            if (image == null) return;
            Size size = GetDrawSize(image, bounds.Height);
            Rectangle target = new Rectangle(bounds.X, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);
            Region clip = g.Clip;
            g.SetClip(bounds, System.Drawing.Drawing2D.CombineMode.Intersect);
            g.DrawImage(image, target);
            g.Clip = clip;
        }
    }

    /// <summary>Shows the node's state image property.</summary>
    public class NodeStateIcon : NodeIcon
    {
    }
}
