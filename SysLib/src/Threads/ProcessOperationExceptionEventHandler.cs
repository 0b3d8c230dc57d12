/*
 * Event signature for process operation exceptions, with the data passed in
 * ProcessOperationExceptionEventArgs.
 */
namespace SysLib.Threads
{
	public delegate void ProcessOperationExceptionEventHandler( object sender, ProcessOperationExceptionEventArgs e );
}
