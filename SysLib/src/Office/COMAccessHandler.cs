/*
 * Callback that takes one COMAccessArgs value and no sender argument.
 */
namespace SysLib.Office
{
	public delegate void COMAccessHandler( COMAccessArgs e );
}
