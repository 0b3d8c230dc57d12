namespace SysLib.Controls.Tabs
{
	/// <summary>
	/// 
	/// </summary>
	/// <param name="index"></param>
	/// <param name="value"></param>
	public delegate void CollectionChange(int index, object value);

	/// <summary>
	/// 
	/// </summary>
	public delegate void CollectionClear();
}
