using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Controls.Tabs
{
	/// <summary>
	/// A tool strip of TabStripButtons of which one is selected; clicking a tab selects it and
	/// raises SelectedTabChanged.
	/// </summary>
	public class TabStrip : ToolStrip
	{
		private TabStripButton _selectedTab;

		/// <summary>
		/// Raised when another tab is selected.
		/// </summary>
		public event EventHandler<SelectedTabChangedEventArgs> SelectedTabChanged;

		/// <summary>
		/// Right-to-left order of the tabs.
		/// </summary>
		public bool FlipButtons
		{
			get { return RightToLeft == RightToLeft.Yes; }
			set { RightToLeft = value ? RightToLeft.Yes : RightToLeft.No; }
		}

		/// <summary>
		/// Draws the strip with the system's visual styles rather than the professional look.
		/// </summary>
		public bool UseVisualStyles
		{
			get { return RenderMode == ToolStripRenderMode.System; }
			set { RenderMode = value ? ToolStripRenderMode.System : ToolStripRenderMode.Professional; }
		}

		/// <summary>
		/// How the strip is drawn.
		/// </summary>
		public ToolStripRenderMode RenderStyle
		{
			get { return RenderMode; }
			set { RenderMode = value; }
		}

		/// <summary>
		/// The selected tab; setting it marks only that tab selected.
		/// </summary>
		[DefaultValue(null)]
		public TabStripButton SelectedTab
		{
			get { return _selectedTab; }
			set
			{
				if (value == _selectedTab) return;
				_selectedTab = value;
				foreach (ToolStripItem item in Items)
				{
					TabStripButton tab = item as TabStripButton;
					if (tab != null) tab.IsSelected = (tab == value);
				}
				OnSelectedTabChanged(new SelectedTabChangedEventArgs(value));
			}
		}

		protected virtual void OnSelectedTabChanged(SelectedTabChangedEventArgs e)
		{
			EventHandler<SelectedTabChangedEventArgs> handler = SelectedTabChanged;
			if (handler != null) handler(this, e);
		}
	}
}
