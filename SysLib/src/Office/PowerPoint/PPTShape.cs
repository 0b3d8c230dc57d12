using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SysLib.Office.PowerPoint {
    /// <summary>
    /// Object containing information specified for PowerPoint slide shape.
    /// </summary>
    public class PPTShape : COMObject {
        /// <summary>
        /// Gets unique shape name with shape info added to the name.
        /// </summary>
        public static String GetUniqueShapeName(String shapeName,long shapeId) {
            String str = String.Empty;
            // A zero or negative id returns the name alone. E.g. ("Title 1", 5) gives "Title 1:5",
            // and ("Title 1", 0) gives "Title 1".
            if(shapeId <= 0) {
                str = shapeName;
            }
            else {
                str = shapeName + ":" + shapeId.ToString();
            }
            return str;
        }

        /// <summary> PowerPoint presentation file-name. </summary>
        private String _fileName = String.Empty;

        /// <summary> Slide Name in this presentation. </summary>

        private String _slideName = String.Empty;

        /// <summary> Actual shape name. </summary>
        private String _actualShapeName = String.Empty;

        /// <summary> Shape full text with control characters. </summary>

        private String _text = String.Empty;

        /// <summary> Indicates whether this shape is visible or not. </summary>

        private bool _visible = true;

        /// <summary> Shape name used for displaying purposes. </summary>

        private String _shapeName = String.Empty;

        /// <summary> PowerPoint slide shape placeholder type. </summary>

        private PPTPlaceholderType _placeHolderType = PPTPlaceholderType.ppPlaceholderNone;

        /// <summary> Used for UI bindings in text property of TextBlock. </summary>

        private String _netText = String.Empty;

        /// <summary> Used for displaying shape text with replaced control-characters. </summary>
        /// <remarks> Used for UI bindings in DataGrid or ListBox. </remarks>
        private String _displayText = String.Empty;

        /// <summary> Sub-shape items with bullet information. </summary>
        private List<PPTShapeItem> _shapeItems = new List<PPTShapeItem>();

        /// <summary> Shape type. </summary>

        private PPTShapeType _shapeType = PPTShapeType.msoNone;

        /// <summary> Shape sort-order in presentation slide. </summary>

        private long _shapeId = 0;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>

        public PPTShape() : base() {
        }

        /// <summary>
        /// Destructs this class instance.
        /// </summary>

        ~PPTShape() {
            Dispose();
        }

        public override int GetHashCode() {
            // Identity is file, slide, actual shape name and id. Text, visibility and types do not
            // affect the hash.
            String str = String.Format("{0}_{1}_{2}_{3}",FileName,SlideName,ActualShapeName,ShapeId);
            return str.GetHashCode();
        }

        public override bool Equals(object obj) {
            PPTShape other = obj as PPTShape;
            if(other == null) return false;
            // Equality compares the identity fields, so equal identity fields make two shapes equal
            // even if their text differs.
            return FileName == other.FileName && SlideName == other.SlideName &&
                ActualShapeName == other.ActualShapeName && ShapeId == other.ShapeId;
        }

        /// <summary>
        /// Clone shape properties.
        /// </summary>
        public void Clone(PPTShape source) {
            if(source != null) {
                // ShapeItems are not copied. Assigning Text also rebuilds NETText and DisplayText.
                ActualShapeName = source.ActualShapeName;

                ShapeId = source.ShapeId;
                Text = source.Text;
                FileName = source.FileName;
                SlideName = source.SlideName;
                Visible = source.Visible;
                ShapeType = source.ShapeType;
                PlaceHolderType = source.PlaceHolderType;
                // Must run after ActualShapeName and ShapeId are copied, because ShapeName is
                // derived from them.
                Update();
            }
            return;
        }

        /// <summary>
        /// Compare two exported shapes properties...
        /// </summary>
        public bool PropertiesEquals(PPTShape source) {
            if (source != null) {
                // ShapeName is derived and shape items are not compared. A null source gives
                // false.
                int i = 0;
                if (ActualShapeName != source.ActualShapeName) i++;
                if (ShapeId != source.ShapeId) i++;
                if (Text != source.Text) i++;
                if (FileName != source.FileName) i++;
                if (SlideName != source.SlideName) i++;
                if (Visible != source.Visible) i++;
                if (ShapeType != source.ShapeType) i++;
                if (PlaceHolderType != source.PlaceHolderType) i++;
                return i == 0;
            }
            return false;
        }

        /// <summary>
        /// Both strings are rebuilt from _text on every call; the argument only decides whether to
        /// build at all. DisplayText shows control characters as escapes. NETText keeps the text
        /// but turns CR and VT into Environment.NewLine and drops LF. E.g. "A\r\nB" gives
        /// DisplayText "A\r\nB" with the escapes visible, and NETText "A" + NewLine + "B".
        /// </summary>
        private void UpdateTexts(String text) {
            _displayText = String.Empty;
            _netText = String.Empty;

            if(text != null) {
                foreach(char ch in _text) {
                    if (char.IsControl(ch)) {
                        // Every char passing char.IsControl (U+0000-U+001F, U+007F-U+009F) fits in
                        // a byte, so the cast does not make distinct characters collide.
                        switch((byte)ch) {
                        case 0x9:
                                _displayText += "\\t";
                                _netText += ch;
                            break;
                        // LF adds nothing to NETText, so a CR LF pair produces a single newline
                        // from the CR.
                        case 0xA:
                                _displayText += "\\n";
                            break;
                        // Vertical tab becomes a newline in NETText.
                        case 0xB:
                                _displayText += "\\v";
                                _netText += Environment.NewLine;
                            break;
                        case 0xC:
                                _displayText += "\\f";
                                _netText += ch;
                            break;
                        case 0xD:
                            _displayText += "\\r";
                                _netText += Environment.NewLine;
                            break;
                        default:
                            // Other control characters show as their decimal code in braces, e.g.
                            // U+0007 gives "{7}" and U+0085 gives "{133}".
                            _displayText += String.Format("{{{0}}}", (byte)ch);
                                _netText += ch;
                            break;
                        }
                    }
                    else {
                        _displayText += String.Format("{0}", ch);
                            _netText += ch;
                    }
                }
            }
        }
        /// <summary>
        /// Updates shape name based on slide, actual shape name and shape-id.
        /// </summary>
        public void Update() {
            String str = PPTShape.GetUniqueShapeName(this.ActualShapeName,this.ShapeId);
            // Assigns only on change, so an unchanged name raises no ShapeName notification.
            if(_shapeName != str) {
                ShapeName = str;
            }
        }

        /// <summary>
        /// Returns bullet items in slide sequential order.
        /// </summary>
        public List<PPTShapeBulletItem> GetBulletItems() {
            List<PPTShapeBulletItem> items = new List<PPTShapeBulletItem>();
            if(_shapeItems != null) {
                PPTShapeItem[] shpItems = null;
                // Items are copied under a lock on this object and enumerated from that copy. This
                // only guards against writers that lock the same object.
                lock(this) shpItems = _shapeItems.ToArray();
                foreach(PPTShapeItem item in shpItems) {
                    PPTShapeBulletItem bullet = new PPTShapeBulletItem();
                    bullet.LineIndex = item.LineIndex;
                    bullet.Number = item.Number;
                    bullet.StartLineNo = item.StartLineNo;
                    bullet.BulletType = item.BulletType;
                    items.Add(bullet);
                }
            }
            return items;
        }

        /// <summary>
        /// Gets or sets presentation file-name.
        /// </summary>
        [Browsable(false)]
        public String FileName {
            get {
                return _fileName;
            }
            protected internal set {
                if (_fileName != value) {
                    _fileName = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }

        /// <summary>
        /// Gets or sets slide name.
        /// </summary>
        [Browsable(false)]
        public String SlideName {
            get {
                return _slideName;
            }
            protected internal set {
                if (_slideName != value) {
                    _slideName = value;
                    RaisePropertyChanged("SlideName");
                }
            }
        }

        /// <summary>
        /// Gets or sets actual shape-name.
        /// </summary>

        [Browsable(false)]
        public String ActualShapeName {
            get {
                return _actualShapeName;
            }
            protected internal set {
                if (_actualShapeName != value) {
                    _actualShapeName = value;
                    RaisePropertyChanged("ActualShapeName");
                }
            }
        }


        /// <summary>
        /// Gets or sets shape title.
        /// </summary>
        [Browsable(false)]
        public String ShapeName {
            get {
                return _shapeName;
            }
            protected internal set {
                if (_shapeName != value) {
                    _shapeName = value;
                    RaisePropertyChanged("ShapeName");
                }
            }
        }

        /// <summary>
        /// Gets sort-order (id) of this shape in slide shapes.
        /// </summary>

        [Browsable(true)]
        [Category("Shapes")]
        [Description("Gets shape sort order.")]
        public long ShapeId {
            get {
                return _shapeId;
            }
            protected internal set {
                if (_shapeId != value) {
                    _shapeId = value;
                    RaisePropertyChanged("ShapeId");
                }
            }
        }

        /// <summary>
        /// Gets or sets shape full text with control characters.
        /// </summary>

        [Description("Gets or sets shape full text with control characters.")]
        [Category("Shapes")]
        [Browsable(true)]
        public String Text {
            get {
                return _text;
            }
            set {
                if(_text != value) {
                    _text = value;
                    // Derived texts are rebuilt before the notification, so Text subscribers see
                    // current NETText and DisplayText. Those two properties raise no notification
                    // of their own.
                    UpdateTexts(_text);
                    RaisePropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Returns shape text with control characters displayed in text.
        /// </summary>

        [Browsable(false)]
        public String NETText {
            get {
                return _netText;
            }
        }

        /// <summary>
        /// Returns shape text readable format with readable control characters.
        /// </summary>

        public String DisplayText {
            get {
                return _displayText;
            }
        }

        /// <summary>
        /// Returns <b> true </b> if shape is visible, otherwise <b> false </b>.
        /// </summary>
        [Browsable(false)]
        public bool Visible {
            get {
                return _visible;
            }
            protected internal set {
                if (_visible != value) {
                    _visible = value;
                    RaisePropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Gets or sets PowerPoint shape-type.
        /// </summary>
        [Browsable(false)]
        public PPTShapeType ShapeType {
            get {
                return _shapeType;
            }
            protected internal set {
                if (_shapeType != value) {
                    _shapeType = value;
                    RaisePropertyChanged("ShapeType");
                }
            }
        }

        /// <summary>
        /// Gets placeholder type for this shape.
        /// </summary>
        [Browsable(false)]
        public PPTPlaceholderType PlaceHolderType {
            get {
                return _placeHolderType;
            }
            protected internal set {
                if (_placeHolderType != value) {
                    _placeHolderType = value;
                    RaisePropertyChanged("PlaceHolderType");
                }
            }
        }

        /// <summary>
        /// Gets a list of text items inside this shape.
        /// </summary>
        [Browsable(false)]
        public List<PPTShapeItem> ShapeItems {
            get {
                // Returns the live list, not a copy, without taking the lock GetBulletItems uses.
                return _shapeItems;
            }
        }
    }
}
