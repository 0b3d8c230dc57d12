namespace SysLib.Threads.IOCP
{
	//비동기 콜백 호출에 필요한 delegate 선언
	public delegate void AsyncDelegate();
	/// <summary>
	/// Both delegates take no arguments and return nothing.
	/// </summary>
	public delegate void AsyncTaskCompleted();
}
