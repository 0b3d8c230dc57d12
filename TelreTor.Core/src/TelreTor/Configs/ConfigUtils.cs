/*
 * Converts colors, fonts and choice-value lists to and from the semicolon-separated strings used
 * for stored settings. Each to-string method appends a ';' after every item, and each matching
 * parser splits on ';' with empty entries removed, so the trailing separator adds no item. Bad
 * entries mostly fall back instead of throwing: a color becomes black, a font field takes a fixed
 * default, and a choice value is either dropped or set to zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using SysLib;
using SysLib.IO;
using SysLib.Utils;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	public sealed class ConfigUtils
	{
		#region Color Utilities
		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ColorToString( Color value ) {
			// An empty Color is written as black, e.g. "-16777216", so parsing it back yields a
			// real color.
			if ( value.IsEmpty ) {
				return Color.Black.ToArgb().ToString();
			}
			return value.ToArgb().ToString();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ColorToString( KnownColor value ) {
			// A known color resolves to its ARGB value; any exception from the lookup yields
			// black's value instead.
			try {
				Color vColor = Color.FromKnownColor( value );
				return vColor.ToArgb().ToString();
			} catch {
				Color vColor = Color.Black;
				return vColor.ToArgb().ToString();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static Color StringToColor( string value ) {
			// Every ';' is removed, not just a trailing one, and the result is trimmed, so " 255
			// ;" is read as 255.
			string vNewValue = value.Contains( ";" ) ? value.Replace( ";", "" ).Trim() : value.Trim();

			Color vColor = Color.Black;
			// Empty text or text that fails the integer check stays black; a numeric string too
			// large for Int32 is caught and also gives black.
			if ( !string.IsNullOrEmpty( vNewValue ) && StringUtils.IsInteger( vNewValue ) ) {
				try {
					vColor = Color.FromArgb( Convert.ToInt32( vNewValue ) );
				} catch {
					vColor = Color.Black;
				}
			}

			return vColor;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static string ColorArrayToString( Color[] values ) {
			if ( values == null || values.Length == 0 ) {
				return string.Empty;
			}

			string vString = string.Empty;
			foreach ( Color lColor in values ) {
				// Each entry ends with ';', e.g. black then white gives "-16777216;-1;".
				vString += ColorToString( lColor ) + ";";
			}
			return vString;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static string ColorArrayToString( KnownColor[] values ) {
			if ( values == null || values.Length == 0 ) {
				return string.Empty;
			}

			string vString = string.Empty;
			foreach ( KnownColor lColor in values ) {
				vString += ColorToString( lColor ) + ";";
			}
			return vString;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static Color[] StringToColorArray( string values ) {
			List<Color> vList = new List<Color>();

			if ( !string.IsNullOrEmpty( values ) ) {
				// RemoveEmptyEntries drops the trailing separator and any doubled ones, so
				// "-1;;-1;" yields two colors.
				string[] vStrs = values.Split( new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries );
				if ( vStrs != null && vStrs.Length != 0 ) {
					foreach ( string lColor in vStrs ) {
						Color vColor = StringToColor( lColor );
						if ( !vColor.IsEmpty ) {
							vList.Add( vColor );
						}
					}
				}
			}

			return vList.ToArray();
		}
		#endregion

		#region Font Utilities
		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string FontToString( Font value ) {
			string vString = string.Empty;
			Font vFont = value != null ? value : ConfigConsts.DEFAULT_FONT;

			// A null font gives an empty string, which StringToFont maps back to
			// ConfigConsts.DEFAULT_FONT.
			if ( value != null ) {
				string vName = value.FontFamily.Name;
				string vSize = value.Size.ToString( CultureInfo.InvariantCulture );
				bool vItalic = value.Italic;
				bool vBold = value.Bold;
				GraphicsUnit vUnit = value.Unit;
				string vCharSet = value.GdiCharSet.ToString();

				// Format is "name,size,italic,bold,unit,charset;". Size uses the invariant
				// culture, so a culture with a comma decimal separator adds no extra comma field.
				vString = string.Format( "{0},{1},{2},{3},{4},{5};", vName, vSize, vItalic, vBold, vUnit, vCharSet );
			}

			return vString;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static Font StringToFont( string value ) {
			Font vFont = null;

			// Null or empty input returns the shared default font object itself, not a new font.
			if ( string.IsNullOrEmpty( value ) ) {
				return ConfigConsts.DEFAULT_FONT;
			}

			try {
				string[] vVals = value.Split( new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries );
				if ( vVals == null || vVals.Length == 0 ) {
					vFont = ConfigConsts.DEFAULT_FONT;
				} else {
					// Only the first ';'-separated entry is read; any further entries are ignored.
					string vFontStr = vVals[0];
					string[] vFonts = vFontStr.Split( new string[] { "," }, StringSplitOptions.RemoveEmptyEntries );
					// Fewer than six comma fields does not match the
					// "name,size,italic,bold,unit,charset" layout that FontToString writes, so the
					// default font is used.
					if ( vFonts == null || vFonts.Length < 6 ) {
						vFont = ConfigConsts.DEFAULT_FONT;
					} else {
						string vName = vFonts[0];
						// Each field falls back on its own: size 8, not italic, not bold, unit
						// Pixel, charset 222. E.g. "Arial,12,False,True,Point,0;" gives 12-point
						// bold Arial with charset 0, while "Arial,abc,False,True,Point,0;" gives
						// the same font at size 8.
						float vSize = 8f;
						try {
							// Size is parsed with the invariant culture to match how FontToString
							// writes it.
							vSize = Convert.ToSingle( vFonts[1], CultureInfo.InvariantCulture );
						} catch {
							vSize = 8f;
						}
						bool vItalic = false;
						try {
							vItalic = Convert.ToBoolean( vFonts[2] );
						} catch {
							vItalic = false;
						}
						bool vBold = false;
						try {
							vBold = Convert.ToBoolean( vFonts[3] );
						} catch {
							vBold = false;
						}
						GraphicsUnit vUnit = GraphicsUnit.Pixel;
						try {
							vUnit = ( GraphicsUnit ) Enum.Parse( typeof( GraphicsUnit ), vFonts[4] );
						} catch {
							vUnit = GraphicsUnit.Pixel;
						}
						byte vCharSet = 222;
						try {
							vCharSet = Convert.ToByte( vFonts[5] );
						} catch {
							vCharSet = 222;
						}
						// Italic and bold are added as flags on Regular, so both true gives Bold |
						// Italic.
						FontStyle vFStyle = FontStyle.Regular;
						if ( vItalic ) {
							vFStyle = vFStyle | FontStyle.Italic;
						}
						if ( vBold ) {
							vFStyle = vFStyle | FontStyle.Bold;
						}
						vFont = new Font( vName, vSize, vFStyle, vUnit, vCharSet );
					}
				}
			} catch {
				// Any other failure, including one from the Font constructor, returns the default
				// font.
				vFont = ConfigConsts.DEFAULT_FONT;
			}

			return vFont;
		}
		#endregion

		#region Choice Values Utilities
		/// <summary>
		/// 
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static string ChoiceValuesToString( decimal[] values ) {
			string vString = string.Empty;

			if ( values != null && values.Length != 0 ) {
				foreach ( decimal lDec in values ) {
					// Each value is truncated toward zero to an int before writing, so 2.7 is
					// stored as "2" and -1.5 as "-1"; fractions do not survive a round trip.
					int vIntValue = ( int ) lDec;
					vString += vIntValue.ToString() + ";";
				}
			}

			return vString;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static decimal[] StringToChoiceValues( string value ) {
			List<decimal> vDecs = new List<decimal>();

			if ( !string.IsNullOrEmpty( value ) ) {
				string[] vVals = value.Split( new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries );
				if ( vVals != null && vVals.Length != 0 ) {
					foreach ( string lVal in vVals ) {
						// Entries that fail StringUtils.IsNumber are skipped, which shortens the
						// array, while an entry that passes but cannot be converted is kept as
						// zero; Convert.ToDecimal uses the current culture.
						if ( StringUtils.IsNumber( lVal ) ) {
							try {
								decimal vDecimal = Convert.ToDecimal( lVal );
								vDecs.Add( vDecimal );
							} catch {
								vDecs.Add( decimal.Zero );
							}
						}
					}
				}
			}

			return vDecs.ToArray();
		}

		#endregion
	}
}
