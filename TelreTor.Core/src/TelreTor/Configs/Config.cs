/*
 * Holds one form's saved window settings, keyed by a form-type string, in a shape XmlSerializer
 * can write and read. FormConfig carries a FormPosition and a FormAttribute, and their property
 * getters and setters clamp values out of range.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace TelreTor.Configs
{
    [Serializable]
    public class FormConfig
    {
        //以 Fromtype 对应配置

        string _formType = string.Empty;
        /// <summary>
        /// Both parts start as fresh defaults, so a new or deserialized config whose XML omits them
        /// still has a usable position and attribute set.
        /// </summary>
        FormPosition _position = new FormPosition();
        FormAttribute _attribute = new FormAttribute();

        public FormConfig()
        { }

        ~FormConfig()
        { }

        [XmlAttribute]
        public string FormType
        {
            set
            {
                _formType = value;
            }

            get
            {
                return _formType;
            }
        }

        /// <summary>
        /// With no XmlAttribute marker, Position and Attribute are written as nested child
        /// elements, while their own scalar properties become attributes.
        /// </summary>
        public FormPosition Position
        {
            set
            {
                _position = value;
            }

            get
            {
                return _position;
            }
        }

        public FormAttribute Attribute
        {
            set
            {
                _attribute = value;

            }

            get
            {
                return _attribute;
            }

        }
    }

    [Serializable]
    public class FormPosition
    {
        int _left;
        int _top;
        /// <summary>
        /// A new position defaults to 100 by 100 at the origin.
        /// </summary>
        int _width = 100;
        int _height = 100;

        public FormPosition()
        { }
        ~FormPosition()
        { }

        [XmlAttribute]
        public int Left
        {
            set { _left = value; }
            get
            {
                // The getter clamps and stores the result, so a stored Left of -5 reads as 0 and
                // is written back to XML as 0.
                if (_left < 0)
                    _left = 0;
                return _left;

            }
        }

        [XmlAttribute]
        public int Top
        {
            set { _top = value; }
            get
            {
                if (_top < 0)
                    _top = 0;
                return _top;
            }
        }

        [XmlAttribute]
        public int Width
        {
            set { _width = value; }
            get
            {
                // Sizes have a floor of 1, so a Width of 0 or -20 reads as 1.
                if (_width < 1)
                    _width = 1;
                return _width;
            }
        }

        [XmlAttribute]
        public int Height
        {
            set { _height = value; }
            get
            {
                if (_height < 1)
                    _height = 1;
                return _height;
            }
        }
    }

    [Serializable]
    public class FormAttribute
    {
        bool _onTop = false;
        double _opacity = 1.0;

        public FormAttribute()
        { }
        ~FormAttribute()
        { }

        [XmlAttribute]
        public bool AlwayOnTop
        {
            set { _onTop = value; }
            get { return _onTop; }
        }

        [XmlAttribute]
        public double Opacity
        {
            set
            {
                _opacity = value;
                // Assigned values below 0.1 are raised to 0.1, so setting 0.05 stores 0.1.
                if (_opacity < 0.1)
                    _opacity = 0.1;
            }
            get
            {
                // A stored value below 0.1 reads as fully opaque 1.0.
                if (_opacity < 0.1)
                    _opacity = 1.0;
                return _opacity;
            }
        }
    }
}
