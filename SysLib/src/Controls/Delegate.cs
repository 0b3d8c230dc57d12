using System;

namespace SysLib.Controls
{
	/// <summary>
	/// Format item
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public delegate string ObjectToSting(object value);

	/// <summary>
	/// Format subitem on listview item
	/// </summary>
	/// <param name="item">list view item</param>
	/// <param name="subItem">list view subitem</param>
	/// <param name="colIndex">column index</param>
	public delegate void FormatSubItem(System.Windows.Forms.ListViewItem item, System.Windows.Forms.ListViewItem.ListViewSubItem subItem, int colIndex);

	/// <summary>
	/// Format tooltip string
	/// </summary>
	/// <param name="item">list view item</param>
	/// <param name="subItem">list view subitem</param>
	/// <param name="colIndex">column index</param>
	/// <returns>tooltip</returns>
	public delegate string FormatToolTip(System.Windows.Forms.ListViewItem item, System.Windows.Forms.ListViewItem.ListViewSubItem subItem, int colIndex);

	/// <summary>
	/// 
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="item"></param>
	public delegate void ReportListViewDoubleClick(object sender, System.Windows.Forms.ListViewItem item);
	/// <summary>
	/// 
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="item"></param>
	public delegate void ReportListViewSelectionChange(object sender, System.Windows.Forms.ListViewItem item);

	/// <summary>
	/// 
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void TabExItemChangedEventHandler(object sender, TabExItemChangedEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void TabExItemClosingEventHandler(object sender, TabExItemClosingEventArgs e);

	/// <summary>
	/// Custome UI Event handler.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	/// <returns></returns>
	public delegate object UICustomEventHandler(object sender, EventArgs e);
}
