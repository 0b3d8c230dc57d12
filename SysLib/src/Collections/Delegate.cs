namespace SysLib.Collections
{
	/// <summary>
	/// Dynamic property event handler.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void DynamicPropertyEventHandler(object sender, DynamicPropertyEventArgs e);
}
