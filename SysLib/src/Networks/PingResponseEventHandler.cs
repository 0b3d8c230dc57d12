/*
 * Event signature for ping responses, with the data passed in PingResponseEventArgs.
 */
namespace SysLib.Networks
{
	public delegate void PingResponseEventHandler( object sender, PingResponseEventArgs e );
}
