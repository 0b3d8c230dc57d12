using System;

namespace SysLib.Controls.Tabs
{
	/// <summary>
	/// Tells which tab a TabStrip selected; made in the form of its twin
	/// SysLib.Controls.SelectedTabBarButtonChangedEventArgs.
	/// </summary>
	public class SelectedTabChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the tab passed at construction; it may be null.
		/// </summary>
		TabStripButton _selectedTab;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedTabChangedEventArgs"/> class.
		/// </summary>
		/// <param name="tab">the tab now selected</param>
		public SelectedTabChangedEventArgs(TabStripButton tab)
		{
			_selectedTab = tab;
		}

		/// <summary>
		/// The tab now selected.
		/// </summary>
		public TabStripButton SelectedTab
		{
			get
			{
				return _selectedTab;
			}
		}
	}
}
