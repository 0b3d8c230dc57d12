// Stand-in for the ObjectListView library's OLVColumn and OLVListSubItem (namespace
// SysLib.Controls.ObjectListView), written from the calls in TelreTor.Core's PPTShapeView and TelreTor's
// ReceiverRealtimeView, TelreTorRawListView and TelreTorDeviceListView. Only those members.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Controls.ObjectListView
{
    /// <summary>Returns the value a column shows for a row object.</summary>
    public delegate object AspectGetterDelegate(object rowObject);

    /// <summary>Returns the image index (an int) a column shows for a row object.</summary>
    public delegate object ImageGetterDelegate(object rowObject);

    /// <summary>Returns the key of the group a row object belongs to.</summary>
    public delegate object GroupKeyGetterDelegate(object rowObject);

    /// <summary>Turns an aspect value into the text shown.</summary>
    public delegate string AspectToStringConverterDelegate(object value);

    /// <summary>Styles one cell of a row; returns whether it handled the cell.</summary>
    public delegate bool AspectSubItemFormatterDelegate(object rowObject, OLVListSubItem subItem);

    /// <summary>
    /// A cell of a DataListView row: a list view sub item that remembers the row object and the
    /// aspect value it shows.
    /// </summary>
    public class OLVListSubItem : ListViewItem.ListViewSubItem
    {
        public OLVListSubItem()
        {
        }

        /// <summary>The row object the cell belongs to.</summary>
        public object RowObject { get; internal set; }

        /// <summary>The value the column's AspectGetter returned.</summary>
        public object AspectValue { get; internal set; }
    }

    /// <summary>
    /// A column that takes its text, image and style from the row object through delegates.
    /// </summary>
    public class OLVColumn : ColumnHeader
    {
        private int _minimumWidth = -1;
        private int _maximumWidth = -1;

        public OLVColumn()
        {
            IsVisible = true;
        }

        public AspectGetterDelegate AspectGetter { get; set; }
        public ImageGetterDelegate ImageGetter { get; set; }
        public GroupKeyGetterDelegate GroupKeyGetter { get; set; }
        public AspectToStringConverterDelegate AspectToStringConverter { get; set; }
        public AspectSubItemFormatterDelegate AspectSubItemFormatter { get; set; }

        /// <summary>Format string the aspect is put through, e.g. "S/N : {0}".</summary>
        public string AspectToStringFormat { get; set; }

        /// <summary>A column that is not visible is not shown even when added to the list.</summary>
        public bool IsVisible { get; set; }

        public bool IsTileViewColumn { get; set; }
        public bool UseInitialLetterForGroup { get; set; }

        /// <summary>The column takes the width left over by the other columns.</summary>
        public bool FillsFreeSpace { get; set; }

        /// <summary>Narrowest width the column may take, or -1 for no limit.</summary>
        public int MinimumWidth
        {
            get { return _minimumWidth; }
            set
            {
                _minimumWidth = value;
                if (value >= 0 && Width < value) Width = value;
            }
        }

        /// <summary>Widest width the column may take, or -1 for no limit.</summary>
        public int MaximumWidth
        {
            get { return _maximumWidth; }
            set
            {
                _maximumWidth = value;
                if (value >= 0 && Width > value) Width = value;
            }
        }

        /// <summary>The value this column shows for the row object.</summary>
        public object GetValue(object rowObject)
        {
            return AspectGetter == null ? null : AspectGetter(rowObject);
        }

        /// <summary>The text this column shows for an aspect value.</summary>
        public string ValueToString(object value)
        {
            if (AspectToStringConverter != null)
                return AspectToStringConverter(value) ?? string.Empty;
            if (!string.IsNullOrEmpty(AspectToStringFormat))
                return string.Format(AspectToStringFormat, value);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>The image index this column shows for the row object, or -1.</summary>
        public int GetImage(object rowObject)
        {
            if (ImageGetter == null) return -1;
            object image = ImageGetter(rowObject);
            return image is int ? (int)image : -1;
        }

        /// <summary>Keeps a width within MinimumWidth and MaximumWidth.</summary>
        internal int ClampWidth(int width)
        {
            if (_minimumWidth >= 0 && width < _minimumWidth) width = _minimumWidth;
            if (_maximumWidth >= 0 && width > _maximumWidth) width = _maximumWidth;
            return width;
        }
    }
}
