namespace SysLib.License
{
	/// <summary>
	/// 0 is not a member, so default(LicenseMode) is neither Trial nor Full, and casting any byte
	/// succeeds; use Enum.IsDefined to check a value.
	/// </summary>
	public enum LicenseMode : byte
	{
		Trial	= 0x01,
		Full	= 0x09,
	}
}
