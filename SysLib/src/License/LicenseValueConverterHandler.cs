/*
 * Callback that turns one licence value string into an object of any type.
 */
namespace SysLib.License
{
	public delegate object LicenseValueConverterHandler( string value );
}
