using System.Windows.Forms;

namespace SysLib.Controls
{
	/// <summary>
	/// List view that can be switched to double-buffered painting, so frequent updates do not
	/// flicker.
	/// </summary>
	public class ListViewEx : ListView
	{
		/// <summary>
		/// Turns on double-buffered painting.
		/// </summary>
		public void Boost()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			UpdateStyles();
		}
	}
}
