namespace SysLib.DataAccess
{
	/// <summary>
	/// 
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void ExecuteExceptionEventHandler(object sender, ExecuteExceptionEventArgs e);
}
