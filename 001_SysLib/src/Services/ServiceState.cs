namespace SysLib.Services
{
	/// <summary>
	/// Byte-sized; Stopped is 0 and is the default state.
	/// </summary>
	public enum ServiceState : byte
	{
		Stopped,
		Started
	}
}
