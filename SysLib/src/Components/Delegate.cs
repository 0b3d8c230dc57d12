namespace SysLib.Components
{
	/// <summary>
	/// 
	/// </summary>
	public delegate void FinishScanningEventHandler(object sender, FinishScanningEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	public delegate void ProcessReceivedEventHandler(object sender, ProcessReceivedEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	public delegate void ProcessVerifyEventHandler(object sender, ProcessVerifyEventArgs e);
}
