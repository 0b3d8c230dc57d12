using System;
using System.ComponentModel;

namespace SysLib.Office.PowerPoint {
	/// <summary>
	/// This class for handling shape text's each line item
	/// </summary>
	public class PPTShapeItem:COMObject {
		/// <summary>
		/// PPT shape
		/// </summary>
		private PPTShape _shape;
		/// <summary>
		/// shape order on slide
		/// </summary>
		private int _shapeOrder = 0;
		/// <summary>
		/// Shape bullet type
		/// </summary>
		private PPTBulletType _bulletType;
		/// <summary>
		/// is shape's bullet type is numbered.
		/// </summary>
		private bool _isNumbered = false;
		/// <summary>
		/// has shape line break or not
		/// </summary>
		private bool _hasLineBreak = false;
		/// <summary>
		/// shape text's line index that shows to user.
		/// </summary>
		private int _displayLineIndex = -1;
		/// <summary>
		/// Actual Paragraph line index
		/// </summary>
		private int _lineIndex = -1;
		/// <summary>
		/// Actual line text
		/// </summary>
		private string _text = string.Empty;
		/// <summary>
		/// First bullet's line number
		/// </summary>
		private int _startLineNo = 1;
		/// <summary>
		/// bullet number if it's numbered
		/// </summary>
		private int _number = 1;
		/// <summary>
		/// line's text that shows to user.
		/// </summary>
		private string _displayText = string.Empty;
		#region "Construct And Destruct"
		public PPTShapeItem() : base() {
		}
		/// <summary>
		/// Calls Dispose when the item is collected.
		/// </summary>
		~PPTShapeItem() {
			this.Dispose();
		}
		#endregion
		#region "Methods"
		/// <summary>
		/// Identity is file name, slide name, shape name and line index joined with underscores, so
		/// edits to text or bullets never change the hash.
		/// </summary>
		public override int GetHashCode() {
			string hash = string.Format("{0}_{1}_{2}_{3}",
				this.FileName, this.SlideName, this.ShapeName, this.LineIndex);
			return hash.GetHashCode();
		}
		/// <summary>
		/// Two objects count as equal when their hash codes match. Text and bullet settings are not
		/// compared here; PropertiesEquals compares those.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null) return false;
			return (this.GetHashCode() == obj.GetHashCode());
		}
		/// <summary>
		/// clone PPT Shape line item
		/// </summary>
		/// <param name="source"> PPT Shape line item </param>
		public void Clone(PPTShapeItem source) {
			if (source != null) {
				// This item must already have a Shape, otherwise this call throws.
				this.Shape.Clone(source.Shape);
				this.LineIndex = source.LineIndex;
				this.Text = source.Text;
				this.DisplayLineIndex = source.DisplayLineIndex;
				this.BulletType = source.BulletType;
				this.StartLineNo = source.StartLineNo;
				this.IsNumbered = source.IsNumbered;
				this.Number = source.Number;
				this.HasLineBreak = source.HasLineBreak;
				// This runs last so DisplayText is built from the fully copied fields, because the
				// setters above only raise change notices.
				this.Update();
			}
		}
		/// <summary>
		/// compare current shape line item's properties
		/// </summary>
		/// <param name="source"> PPT Shape line item </param>
		/// <returns> boolean </returns>
		public bool PropertiesEquals(PPTShapeItem source) {
			if (source == null) {
				return false;
			} else {
				// Every check runs and counts a difference, and any nonzero count means not equal.
				// Visible comes from the shape, so it is compared even though Clone does not set
				// it directly.
				int fdFlag = 0;
				if (this.Shape.PropertiesEquals(source.Shape) == false) {
					fdFlag++;
				}
				if (this.LineIndex != source.LineIndex) {
					fdFlag++;
				}
				if (this.Text != source.Text) {
					fdFlag++;
				}
				if (this.Visible != source.Visible) {
					fdFlag++;
				}
				if (this.DisplayLineIndex != source.DisplayLineIndex) {
					fdFlag++;
				}
				if (this.BulletType != source.BulletType) {
					fdFlag++;
				}
				if (this.StartLineNo != source.StartLineNo) {
					fdFlag++;
				}
				if (this.IsNumbered != source.IsNumbered) {
					fdFlag++;
				}
				if (this.Number != source.Number) {
					fdFlag++;
				}
				if (this.HasLineBreak != source.HasLineBreak) {
					fdFlag++;
				}
				if (fdFlag > 0) {
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Update this object.
		/// </summary>
		public void Update() {
			// Without a shape nothing is recomputed, and DisplayText keeps its previous value.
			if (this._shape == null) return;
			this._shape.Update();
			if (!string.IsNullOrEmpty(this._text)) {
				string displayText = string.Empty;
				// With no formatter registered, the raw line text is shown unchanged.
				if (PPTFormatter.Instance.Formatter != null) {
					displayText = PPTFormatter.Instance.Formatter.FormatDisplayText(this._shape.PlaceHolderType, this._text);
				} else {
					displayText = this._text;
				}

				// Numbered lines use Number, not the line position: Number 3 with text "Intro"
				// gives "3. Intro".
				if (this._bulletType == PPTBulletType.ppBulletNumbered) {
					string ln = this._number.ToString();
					this._displayText = string.Format("{0}. {1}", ln, displayText);
				} else if (this._bulletType == PPTBulletType.ppBulletUnnumbered || this._bulletType == PPTBulletType.ppBulletPicture) {
					// Emptiness is tested after formatting, so a formatter that returns an empty
					// string makes the line show as a break marker.
					if (displayText == string.Empty) {
						this._displayText = "[line break]";
					} else {
						// Bulleted and picture lines are prefixed with the 1-based display
						// position: DisplayLineIndex 0 with "Intro" gives "1. Intro".
						string ln = string.Format("{0}.", (this._displayLineIndex + 1)).Trim();
						this._displayText = string.Format("{0} {1}", ln, displayText);
					}
				} else {
					if (displayText == string.Empty) {
						this._displayText = "[line break]";
					} else {
						this._displayText = displayText;
					}
				}

			} else if (this._hasLineBreak == true) {
				this._displayText = "[line break]";
			} else {
				this._displayText = string.Empty;
			}

		}
		#endregion
		#region "Properties"
		/// <summary>
		/// Gets PPT Shape.
		/// </summary>
		[Browsable(false)]
		public PPTShape Shape {
			get { return this._shape; }
			protected internal set {
				if (this._shape != value) {
					this._shape = value;
				}
			}
		}
		/// <summary>
		/// Gets shape's presentation file name.
		/// </summary>
		[Category("Shapes")]
		[Description("Gets Presentation File Name.")]
		[Browsable(false)]
		public string FileName {
			get {
				if (this.Shape == null) return string.Empty;
				return this.Shape.FileName;
			}
		}
		/// <summary>
		/// Gets shape's slide name.
		/// </summary>
		[Category("Shapes")]
		[Description("Gets slide name.")]
		[Browsable(false)]
		public string SlideName {
			get {
				if (this.Shape == null) return string.Empty;
				return this.Shape.SlideName;
			}
		}
		/// <summary>
		/// Gets shape's actual name
		/// </summary>
		[Category("Shapes")]
		[Description("Gets actual Shape Name.")]
		[Browsable(false)]
		public string ActualShapeName {
			get {
				if (this.Shape == null) return string.Empty;
				return this.Shape.ActualShapeName;
			}
		}
		/// <summary>
		/// Gets shape's name
		/// </summary>
		[Category("Shapes")]
		[Description("Gets Unique Shape Name.")]
		[Browsable(false)]
		public string ShapeName {
			get {
				if (this.Shape == null) return string.Empty;
				return this.Shape.ShapeName;
			}
		}
		/// <summary>
		/// Gets shape's id
		/// </summary>
		[Category("Shapes")]
		[Description("Gets shape id.")]
		[Browsable(false)]
		public long ShapeId {
			get {
				// -1 means no shape is attached.
				if (this.Shape == null) return -1;
				return this.Shape.ShapeId;
			}
		}
		/// <summary>
		/// Gets shape visible state
		/// </summary>
		[Browsable(false)]
		public bool Visible {
			get {
				if (this.Shape == null) return false;
				return this.Shape.Visible;
			}
		}
		/// <summary>
		/// Gets shape type
		/// </summary>
		[Category("Shapes")]
		[Description("Gets shape type.")]
		[Browsable(false)]
		public PPTShapeType ShapeType {
			get {
				if (this._shape == null) return PPTShapeType.msoNone;
				return this._shape.ShapeType;
			}
		}
		/// <summary>
		/// Gets shape's place holder type
		/// </summary>
		[Category("Shapes")]
		[Description("Gets the place holder's type.")]
		[Browsable(false)]
		public PPTPlaceholderType PlaceHolderType {
			get {
				if (this._shape == null) return PPTPlaceholderType.ppPlaceholderNone;
				return this._shape.PlaceHolderType;
			}
		}
		/// <summary>
		/// Gets shape's actual paragraph line index
		/// </summary>
		[Category("Shapes")]
		[Description("Gets display paragraph actual line index.")]
		[Browsable(true)]
		public int LineIndex {
			get { return this._lineIndex; }
			// LineIndex is -1 until assigned. It is part of the identity used by GetHashCode and
			// Equals, so changing it changes equality.
			protected internal set {
				if (this._lineIndex != value) {
					this._lineIndex = value;
					this.RaisePropertyChanged("LineIndex");
				}
			}
		}
		/// <summary>
		/// Gets shape's visible line index that shows to users
		/// </summary>
		[Category("Shapes")]
		[Description("Gets display paragraph line index that shows to users.")]
		[Browsable(false)]
		public int DisplayLineIndex {
			get { return this._displayLineIndex; }
			protected internal set {
				if (this._displayLineIndex != value) {
					this._displayLineIndex = value;
					this.RaisePropertyChanged("DisplayLineIndex");
				}
			}
		}
		/// <summary>
		/// Gets shape's text
		/// </summary>
		[Category("Shapes")]
		[Description("Gets or sets actual shape line text.")]
		[Browsable(true)]
		public string Text {
			get { return this._text; }
			set {
				if (this._text != value) {
					this._text = value;
					this.RaisePropertyChanged("Text");
					// DisplayText is only rebuilt by Update, so a listener reading it on this
					// notice sees the old value until Update runs.
					this.RaisePropertyChanged("DisplayText");
				}
			}
		}
		/// <summary>
		/// Gets shape's display text
		/// </summary>
		[Browsable(false)]
		public string DisplayText {
			get { return this._displayText; }
		}
		/// <summary>
		/// Gets shape's order
		/// </summary>
		[Category("Shapes")]
		[Description("Gets shape sort order.")]
		[Browsable(false)]
		public int ShapeOrder {
			get { return this._shapeOrder; }
			protected internal set {
				if (this._shapeOrder != value) {
					this._shapeOrder = value;
				}
			}
		}
		/// <summary>
		/// Gets shape's bullet type
		/// </summary>
		[Category("Shapes")]
		[Description("Gets shape bullet type.")]
		[Browsable(true)]
		public PPTBulletType BulletType {
			get { return this._bulletType; }
			protected internal set {
				if (this._bulletType != value) {
					this._bulletType = value;
					this.RaisePropertyChanged("BulletType");
				}
			}
		}
		/// <summary>
		/// Gets shape's start line number
		/// </summary>
		[Category("Shapes")]
		[Description("Gets shape start line number.")]
		[Browsable(true)]
		public int StartLineNo {
			get {
				return this._startLineNo;
			}
			protected internal set {
				if (this._startLineNo != value) {
					this._startLineNo = value;
					this.RaisePropertyChanged("StartLineNo");
				}
			}
		}
		/// <summary>
		/// Gets shape is numbered or not
		/// </summary>
		[Category("Shapes")]
		[Description("Gets is shape is numbered.")]
		[Browsable(false)]
		public bool IsNumbered {
			get { return this._isNumbered; }
			protected internal set {
				if (this._isNumbered != value) {
					this._isNumbered = value;
					this.RaisePropertyChanged("IsNumbered");
				}
			}
		}
		/// <summary>
		/// Gets shape's number indent value/sort order
		/// </summary>
		[Category("Shapes")]
		[Description("Gets or sets is shape number value.")]
		[Browsable(true)]
		public int Number {
			get { return this._number; }
			protected internal set {
				if (this._number != value) {
					this._number = value;
					this.RaisePropertyChanged("Number");
				}
			}
		}
		/// <summary>
		/// Gets whether the line has a line break at end of text
		/// </summary>
		[Category("Shapes")]
		[Description("Gets Has line break at end of text.")]
		[Browsable(false)]
		public bool HasLineBreak {
			get { return this._hasLineBreak; }
			protected internal set {
				if (this._hasLineBreak != value) {
					this._hasLineBreak = value;
					this.RaisePropertyChanged("HasLineBreak");
				}
			}
		}
		#endregion
	}
}
