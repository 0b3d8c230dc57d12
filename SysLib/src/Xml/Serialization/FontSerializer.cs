/*
 * Stores a System.Drawing.Font as family name, unit, size, style and GDI charset, which are all
 * primitive or enum values that XmlSerializer writes as attributes. ConvertFrom reads these from a
 * Font and ConvertTo builds a new Font from them. The base constructor first seeds a 9-point
 * regular generic sans-serif font.
 */
namespace SysLib.Xml.Serialization
{
    using System.Drawing;
    using System.Xml;
    using System.Xml.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// font serializer for xml file serializing
    /// </summary>
    public class FontSerializer : Serializer
    {
        private string			_FontFamily;
        GraphicsUnit			_GraphicsUnit ;
        private float			_Size;
        private FontStyle		_Style;
        private byte			_gdiCharset;

        /// <summary>
        /// initialize default value
        /// </summary>

        protected override void InitDefaultValue()
        {
            // The charset byte 222 is passed through as given, and ConvertFrom resolves
            // GenericSansSerif to its family name.
            Font font = new Font(System.Drawing.FontFamily.GenericSansSerif,9, FontStyle.Regular,GraphicsUnit.Point, (byte)222);
            this.ConvertFrom(font);
        }

        public override void ConvertFrom(object value)
        {
            // Null or non-Font input leaves all stored values unchanged.
            if (value != null && value is Font)
            {
                Font font = (Font)value;
                // Only the family name is kept, so the font is later looked up again by that name.
                this.FontFamily = font.FontFamily.Name;
                this.GraphicsUnit = font.Unit;
                this.Size = font.Size;
                this.Style = font.Style;
                this.GdiCharset = font.GdiCharSet;
            }
        }

        public override object ConvertTo()
        {
            // Each call creates a new Font, which is IDisposable and belongs to the caller. The
            // Font constructor rejects a Size that is zero or negative.
            return new System.Drawing.Font(this.FontFamily, this.Size, this.Style, this.GraphicsUnit, this.GdiCharset);
        }

        /* 원시적인 타입만 xml 직렬화에 사용가능하다.. 포로퍼티만 재대로 만들어주면됨 */

        /* font family name  */
        [Description("Get/Set Font Family")]
        [Category("Xml Serialize")]
        [XmlAttribute]
        public string FontFamily
        {
            get
            {
                return this._FontFamily;
            }
            set
            {
                this._FontFamily = value;
            }
        }

        /* graphics unit */
        [XmlAttribute]
        [Description("Get/Set GraphicsUnit")]
        [Category("Xml Serialize")]
        public GraphicsUnit GraphicsUnit
        {
            // The enum is written as its member name, for example Point.
            get
            {
                return this._GraphicsUnit;
            }
            set
            {
                this._GraphicsUnit = value;
            }
        }
        //---------------------------

        /// <summary>
        /// get/set Font Size
        /// </summary>
        [Category("Xml Serialize")]
        [Description("Get/Set Font Size")]
        [XmlAttribute]
        public float Size
        {
            get
            {
                return this._Size;
            }
            set
            {
                this._Size = value;
            }
        }
        //-------------------------------

        /// <summary>
        /// font style
        /// </summary>
        [Category("Xml Serialize")]
        [XmlAttribute]
        [Description("Get/Set FontStyle")]
        public FontStyle Style
        {
            // FontStyle is a flags enum, so combined styles such as Bold plus Italic are written
            // as space-separated names.
            get
            {
                return this._Style;
            }
            set
            {
                this._Style = value;
            }
        }
        //---------------------------------
        [Category("Xml Serialize")]
        [XmlAttribute]
        [Description("Get/Set Gdi Charset")]
        public byte GdiCharset
        {
            // Passed unchanged as the last Font constructor argument.
            get
            {
                return this._gdiCharset;
            }
            set
            {
                this._gdiCharset = value;
            }
        }
    }
    //--------------------------------------
}
