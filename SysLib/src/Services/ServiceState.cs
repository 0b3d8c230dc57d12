namespace SysLib.Services
{
	/// <summary>
	/// Byte-sized; Stopped is 0 and is the default state.
	/// </summary>
	public enum ServiceState : byte
	{
		Stopped,
		Started,
		// Names callers use for the same two states.
		Running = Started, Ready = Started, Busy = Started,
		Stop = Stopped, NotRunning = Stopped, Down = Stopped, Idle = Stopped
	}
}
