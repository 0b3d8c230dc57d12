/*
 * Holds the font, text color and ordered list of slice background colors for pie charts, editable
 * as an expandable property. A new instance starts from the ConfigConsts pie defaults, with the
 * color list copied into a list of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class PieChartConfig
	{
		#region Members
		private Font _font = ConfigConsts.DEFAULT_PIE_CHART_FONT;
		private Color _foreColor = ConfigConsts.DEFAULT_FORECOLOR;
		/// <summary>
		/// Copying the shared array means edits made through BackColors leave
		/// ConfigConsts.DEFAULT_BACKCOLORS unchanged; the default list holds 25 colors, and its
		/// last eight repeat the first eight.
		/// </summary>
		private List<Color> _backcolors = new List<Color>( ConfigConsts.DEFAULT_BACKCOLORS );

		/// <summary>
		/// 
		/// </summary>
		public static readonly PieChartConfig Default = new PieChartConfig( ConfigConsts.DEFAULT_PIE_CHART_FONT, ConfigConsts.DEFAULT_FORECOLOR, ConfigConsts.DEFAULT_BACKCOLORS );
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public PieChartConfig() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="font"></param>
		/// <param name="foreColor"></param>
		/// <param name="backcolors"></param>
		public PieChartConfig( Font font, Color foreColor, Color[] backcolors )
			: this() {
			Assign( font, foreColor, backcolors );
		}

		~PieChartConfig() {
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
		/// <param name="backcolors"></param>
		public void Assign( Font font, Color foreColor, Color[] backcolors ) {
			// A null font falls back to the pie default here, unlike the Font setter, which stores
			// null as given.
			_font = font != null ? font : ConfigConsts.DEFAULT_PIE_CHART_FONT;
			_foreColor = foreColor;

			if ( _backcolors == null ) {
				lock ( this ) {
					_backcolors = new List<Color>(); 
				}
			} else {
				// The existing list object is cleared and refilled rather than replaced, so a list
				// obtained earlier from BackColors sees the new colors.
				_backcolors.Clear();
			}

			// Null or empty input restores the default colors, so after Assign the list is never
			// empty.
			if ( backcolors == null || backcolors.Length == 0 ) {
				_backcolors.AddRange( ConfigConsts.DEFAULT_BACKCOLORS );
			} else {
				_backcolors.AddRange( backcolors );
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[Category( "Pie Charts" )]
		[Description( "Get/Set Font for legned of pie chart." )]
		public Font Font {
			get {
				return _font;
			}
			set {
				_font = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Pie Charts" )]
		[Description( "Get/Set Fore Color for legned of pie chart." )]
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
		[Category( "Pie Charts" )]
		[Description( "Get/Set Back Color list." )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public List<Color> BackColors {
			get {
				if ( _backcolors == null ) {
					lock ( this ) {
						// Recreated with the defaults if the field is null, so the getter always
						// returns a list.
						_backcolors = new List<Color>( ConfigConsts.DEFAULT_BACKCOLORS ); 
					}
				}
				return _backcolors;
			}
		}
		#endregion
	}
}
