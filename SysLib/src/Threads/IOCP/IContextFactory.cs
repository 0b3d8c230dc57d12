/*
 * Factory contract that produces IContext instances through CreateContext.
 */
namespace SysLib.Threads.IOCP
{
	public interface IContextFactory
	{
		IContext CreateContext();
	}
}
