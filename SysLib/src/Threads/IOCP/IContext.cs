/*
 * A context with an object Id and separate Lock and UnLock calls.
 */
namespace SysLib.Threads.IOCP
{
	public interface IContext
	{
		object Id { get; }

		void Lock();
		void UnLock();
	}
}
