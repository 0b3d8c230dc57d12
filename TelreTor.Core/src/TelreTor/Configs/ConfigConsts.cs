using System.Drawing;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	public sealed class ConfigConsts
	{
		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public ConfigConsts() {
		}
		#endregion

		#region Public Static Members
		/// <summary>
		/// 
		/// </summary>
		public static readonly Color DEFAULT_FORECOLOR = Color.Black;

		/// <summary>
		/// 
		/// </summary>
		public static readonly Color DEFAULT_BACKCOLOR = Color.CornflowerBlue;

		/// <summary>
		/// 
		/// </summary>
		public static readonly Color[] DEFAULT_BACKCOLORS = new Color[] {
			Color.Beige,
			Color.CornflowerBlue,
			Color.Crimson,
			Color.DarkGreen,
			Color.MidnightBlue,
			Color.Lime,
			Color.Khaki,
			Color.HotPink,
			Color.Green,
			Color.Goldenrod,
			Color.LightPink,
			Color.GreenYellow,
			Color.DeepSkyBlue,
			Color.LightSalmon,
			Color.Olive,
			Color.PaleGoldenrod,
			Color.SandyBrown,
			Color.Beige,
			Color.CornflowerBlue,
			Color.Crimson,
			Color.DarkGreen,
			Color.MidnightBlue,
			Color.Lime,
			Color.Khaki,
			Color.HotPink
		};

		/// <summary>
		/// 
		/// </summary>
		public static readonly Font DEFAULT_FONT = new Font( "Microsoft Sans Serif", ( float ) 14.25, FontStyle.Bold, GraphicsUnit.Point, ( ( byte ) ( 222 ) ) );

		/// <summary>
		/// 
		/// </summary>
		public static readonly Font DEFAULT_BAR_CHART_FONT = new Font( "Microsoft Sans Serif", ( float ) 14.25, FontStyle.Bold, GraphicsUnit.Point, ( ( byte ) ( 222 ) ) );

		/// <summary>
		/// 
		/// </summary>
		public static readonly Font DEFAULT_PIE_CHART_FONT = new Font( "Microsoft Sans Serif", ( float ) 11.25, FontStyle.Bold, GraphicsUnit.Point, ( ( byte ) ( 222 ) ) );

		/// <summary>
		/// 
		/// </summary>
		public static readonly decimal[] DEFAULT_CHOICE_VALUES = new decimal[] {
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero,
			decimal.Zero
		};

		/// <summary>
		/// 
		/// </summary>
		public static readonly string DEFAULT_ROOMSERVER = "room-server.example";
		#endregion
	}
}
