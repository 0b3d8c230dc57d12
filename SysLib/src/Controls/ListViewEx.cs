using System.Windows.Forms;
using SysLib.Controls.Utils;

namespace SysLib.Controls
{
	/// <summary>
	/// List view that can be switched to double-buffered painting, so frequent updates do not
	/// flicker.
	/// </summary>
	public class ListViewEx : ListView
	{
		/// <summary>
		/// Turns on double-buffered painting, as GUI.Boost does for any list.
		/// </summary>
		public void Boost()
		{
			GUI.Boost(this);
		}
	}
}
