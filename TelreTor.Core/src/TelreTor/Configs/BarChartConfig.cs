using System;
using System.Drawing;
using System.ComponentModel;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class BarChartConfig
	{
		#region Members
		/// <summary>
		/// Fields start from the shared defaults, so a config built with the empty constructor is
		/// already usable.
		/// </summary>
		private Font _font = ConfigConsts.DEFAULT_BAR_CHART_FONT;
		private Color _foreColor = ConfigConsts.DEFAULT_FORECOLOR;
		private Color _backColor = ConfigConsts.DEFAULT_BACKCOLOR;

		/// <summary>
		/// 
		/// </summary>
		public static readonly BarChartConfig Default = new BarChartConfig( ConfigConsts.DEFAULT_BAR_CHART_FONT, ConfigConsts.DEFAULT_FORECOLOR, ConfigConsts.DEFAULT_BACKCOLOR );
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public BarChartConfig() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="font"></param>
		/// <param name="foreColor"></param>
		/// <param name="backcolor"></param>
		public BarChartConfig( Font font, Color foreColor, Color backcolor )
			: this() {
			Assign( font, foreColor, backcolor );
		}

		~BarChartConfig() {
			// The font is not disposed: it may be the shared default or a font the caller, a
			// control or another config still uses.
			_font = null;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="font"></param>
		/// <param name="foreColor"></param>
		/// <param name="backcolor"></param>
		public void Assign( Font font, Color foreColor, Color backcolor ) {
			// A null font falls back to the shared default; colors are stored as given, including
			// empty.
			_font = font != null ? font : ConfigConsts.DEFAULT_BAR_CHART_FONT;
			_foreColor = foreColor;
			_backColor = backcolor;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[Category( "Bar Charts" )]
		[Description( "Get/Set Font." )]
		public Font Font {
			get {
				return _font;
			}
			set {
				// Unlike Assign, this setter accepts null.
				_font = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Bar Charts" )]
		[Description( "Get/Set Fore Color." )]
		public Color ForeColor {
			get {
				return _foreColor;
			}
			set {
				_foreColor = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Bar Charts" )]
		[Description( "Get/Set Back Color." )]
		public Color BackColor {
			get {
				return _backColor;
			}
			set {
				_backColor = value;
			}
		}
		#endregion
	}
}
