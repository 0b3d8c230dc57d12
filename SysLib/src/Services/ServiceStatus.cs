/*
 * Service load status numbered 0 to 2: Unloaded, Failed, then Loaded.
 */
namespace SysLib.Services
{
	public enum ServiceStatus
	{
		Unloaded,
		Failed,
		Loaded
	}
}
