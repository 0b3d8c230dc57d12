/*
 * Event signature for XML exceptions, with the data passed in XmlExceptionEventArgs.
 */
namespace SysLib.Xml
{
	public delegate void XmlExceptionEventHandler( object sender, XmlExceptionEventArgs e );
}
