/*
 * Licence holder kinds, each stored as one byte, 0x1A or 0x2A.
 */
namespace SysLib.License
{
	public enum LicenseType : byte
	{
		Personal	= 0x1A,
		Corporate	= 0x2A,
	}
}
