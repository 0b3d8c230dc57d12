namespace SysLib.License
{
	/// <summary>
	/// 0 is not a member, so default(LicenseMode) is neither Trial nor Full, and casting any byte
	/// succeeds; use Enum.IsDefined to check a value.
	/// </summary>
	public enum LicenseMode : byte
	{
		Trial	= 0x01,
		/// <summary>
		/// What a module reads as before any licence mode is stored for it. Only Full lifts the
		/// time limit, so a module in this mode still ends when its LimitTime has passed.
		/// </summary>
		NoExpire	= 0x05,
		Full	= 0x09,
	}
}
