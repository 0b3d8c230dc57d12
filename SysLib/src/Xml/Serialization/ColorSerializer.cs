/*
 * Holds a System.Drawing.Color as a name plus four byte components that XmlSerializer can write as
 * attributes. ConvertFrom copies a Color into those fields and ConvertTo rebuilds one from them.
 * The base constructor seeds every instance with black through InitDefaultValue.
 */
namespace SysLib.Xml.Serialization
{
    using System.Drawing;
    using System.Xml;
    using System.Xml.Serialization;
    using System.ComponentModel;

    public class ColorSerializer : Serializer
    {
        /// <summary>
        /// These initializers run before the base Serializer constructor, so their empty and zero
        /// values are immediately replaced by black's values from InitDefaultValue.
        /// </summary>
        private string _ColorName = "";

        private byte _R = 0;
        private byte _G = 0;
        private byte _B = 0;
        private byte _A = 0;

        protected override void InitDefaultValue()
        {
            Color color = System.Drawing.Color.Black;
            this.ConvertFrom(color);
        }

        public override void ConvertFrom(object value)
        {
            // Null or non-Color input is ignored, and the previous name and components stay
            // unchanged.
            if (value != null && value is Color)
            {
                Color color = (Color)value;
                this.ColorName = color.Name;
                this.R = color.R;
                this.G = color.G;
                this.B = color.B;
                this.A = color.A;
            }
        }

        public override object ConvertTo()
        {
            Color ret;
            try
            {
                ret = Color.FromName(this.ColorName);
                // The named lookup is kept only when its components match the stored ones. For
                // example, ColorName "Red" with R=200 instead of 255 yields FromArgb(255, 200, 0,
                // 0), and the name is dropped.
                if (ret.A != this.A ||
                    ret.G != this.G ||
                    ret.B != this.B ||
                    ret.R != this.R)
                {
                    ret = Color.FromArgb(this.A, this.R, this.G, this.B);
                }
            }
            catch
            {
                // Any exception from the name lookup falls back to the raw components.
                ret = Color.FromArgb(this.A, this.R, this.G, this.B);
            }
            return ret;
        }

        #region R,G,B,A

        /// <summary>
        /// get/set Red component
        /// </summary>
        [Category("Xml Serialize")]
        [Description("Get/Set R Component")]
        [XmlAttribute]
        public byte R
        {
            // R, G, B and A are each written as an XML attribute, and the byte type limits them to
            // 0–255.
            get
            {
                return this._R;
            }
            set
            {
                this._R = value;
            }
        }
        //--------------------

        /// <summary>
        /// get/set Green component
        /// </summary>
        [Description("Get/Set G Component")]
        [XmlAttribute]
        [Category("Xml Serialize")]
        public byte G
        {
            get
            {
                return this._G;
            }
            set
            {
                this._G = value;
            }
        }
        //---------------------

        /// <summary>
        /// get/set Blue component
        /// </summary>
        [Category("Xml Serialize")]
        [Description("Get/Set B Component")]
        [XmlAttribute]
        public byte B
        {
            get
            {
                return this._B;
            }
            set
            {
                this._B = value;
            }
        }
        //---------------------

        /// <summary>
        /// get/set Alpha Component
        /// </summary>
        [Category("Xml Serialize")]
        [Description("Get/Set Alpha Component")]
        [XmlAttribute]
        public byte A
        {
            get
            {
                return this._A;
            }
            set
            {
                this._A = value;
            }
        }
        //---------------------------------------------
        #endregion

        /// <summary>
        /// get/set color name
        /// </summary>
        [Category("Xml Serialize")]
        [Description("Get/Set Color Name")]
        [XmlAttribute]
        public string ColorName
        {
            // For a color that is not named, Color.Name is a hexadecimal ARGB string, so the
            // component comparison in ConvertTo is what restores such colors correctly.
            get
            {
                return this._ColorName;
            }
            set
            {
                this._ColorName = value;
            }
        }
        //-----------------------------------------
    }
    //-------------------------------
}
