/*
 * Event signature for process progress reports, with the data passed in ProcessProgressEventArgs.
 */
namespace SysLib.Threads
{
	public delegate void ProcessProgressEventHandler( object sender, ProcessProgressEventArgs e );
}
