/*
 * Event signature for loading add-in configuration, with the data passed in
 * AddInConfigLoadEventArgs.
 */
namespace SysLib.Services
{
	public delegate void AddInConfigLoadEventHandler( object sender, AddInConfigLoadEventArgs e );
}
