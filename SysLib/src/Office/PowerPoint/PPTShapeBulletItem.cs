using System.ComponentModel;

namespace SysLib.Office.PowerPoint {
	/// <summary>
	/// This class for handling bullet info of a shape text's line
	/// </summary>
	public class PPTShapeBulletItem {
		/// <summary>
		/// Shape bullet type
		/// </summary>
		private PPTBulletType _bulletType;
		/// <summary>
		/// Actual Paragraph line index
		/// </summary>
		private int _lineIndex = -1;
		/// <summary>
		/// First bullet's line number
		/// </summary>
		private int _startLineNo = 1;
		/// <summary>
		/// bullet number if it's numbered
		/// </summary>
		private int _number = 1;
		#region "Construct And Destruct"
		public PPTShapeBulletItem()
			: base() {
		}
		~PPTShapeBulletItem() {
		}
		#endregion
		#region "Methods"
		public override int GetHashCode() {
			string hash = string.Format("{0}", this.LineIndex);
			return hash.GetHashCode();
		}
		/// <summary>
		/// This compares hash codes only. PropertiesEquals compares the bullet settings too.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj == null) return false;
			return (this.GetHashCode() == obj.GetHashCode());
		}
		/// <summary>
		/// clone PPT Shape bullet item
		/// </summary>
		/// <param name="source"> PPT Shape bullet item </param>
		public void Clone(PPTShapeBulletItem source) {
			// A null source leaves this item unchanged.
			if (source != null) {
				this.LineIndex = source.LineIndex;
				this.BulletType = source.BulletType;
				this.StartLineNo = source.StartLineNo;
				this.Number = source.Number;
			}
		}
		/// <summary>
		/// compare current bullet item's properties
		/// </summary>
		/// <param name="source"> PPT Shape bullet item </param>
		/// <returns> boolean </returns>
		public bool PropertiesEquals(PPTShapeBulletItem source) {
			if (source == null) {
				return false;
			} else {
				// All four fields are checked, and any difference makes the result false.
				int fdFlag = 0;
				if (this.LineIndex != source.LineIndex) {
					fdFlag++;
				}
				if (this.BulletType != source.BulletType) {
					fdFlag++;
				}
				if (this.StartLineNo != source.StartLineNo) {
					fdFlag++;
				}
				if (this.Number != source.Number) {
					fdFlag++;
				}
				if (fdFlag > 0) {
					return false;
				}
				return true;
			}
		}
		#endregion
		#region "Properties"
		/// <summary>
		/// Gets or sets actual paragraph line index
		/// </summary>
		[Category("Shapes")]
		[Description("Gets or sets display paragraph actual line index.")]
		[Browsable(true)]
		public int LineIndex {
			get { return this._lineIndex; }
			// Changing the line index changes the hash and equality. None of these setters raises
			// a change notice.
			set {
				if (this._lineIndex != value) {
					this._lineIndex = value;
				}
			}
		}
		/// <summary>
		/// Gets shape's bullet type
		/// </summary>
		[Category("Shapes")]
		[Description("Gets or sets shape bullet type.")]
		[Browsable(true)]
		public PPTBulletType BulletType {
			get { return this._bulletType; }
			set {
				if (this._bulletType != value) {
					this._bulletType = value;
				}
			}
		}
		/// <summary>
		/// Gets shape's start line number
		/// </summary>
		[Category("Shapes")]
		[Description("Gets or sets shape start line number.")]
		[Browsable(true)]
		public int StartLineNo {
			get {
				return this._startLineNo;
			}
			set {
				if (this._startLineNo != value) {
					this._startLineNo = value;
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
			set {
				if (this._number != value) {
					this._number = value;
				}
			}
		}
		#endregion
	}
}
