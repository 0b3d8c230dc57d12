/*
 * Completion callback that receives one @async object, passed as objAsync.
 */
namespace SysLib.Threads.IOCP
{
	public delegate void AsyncCodeBlockExecutionCompleteCallback( @async objAsync );
}
