/*
 * Hands out context ids as objects through GetNextContextId, and offers a Reset call.
 */
namespace SysLib.Threads.IOCP
{
	public interface IContextIdGenerator
	{
		object GetNextContextId();
		void Reset();
	}
}
