/*
 * Task contract: Execute receives the IOCPThreadPool, alongside an Active flag and a Done call.
 */
namespace SysLib.Threads.IOCP
{
	public interface ITask
	{
		void Execute( IOCPThreadPool tp );
		bool Active { get; set; }
		void Done();
	}
}
