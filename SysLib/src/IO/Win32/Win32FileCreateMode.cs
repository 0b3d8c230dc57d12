namespace SysLib.IO.Win32
{
	/// <summary>
	/// Win32 API에서 파일생성시 모드에 대한 정의
	/// </summary>
	public enum Win32FileCreateMode
	{
		/// <summary>
		/// Not a flags type: the modes exclude each other, and OR-ing them makes a different mode,
		/// e.g. CREATE_NEW | CREATE_ALWAYS = 3 = OPEN_EXISTING.
		/// </summary>
		CREATE_NEW			= 0x00000001,
		CREATE_ALWAYS		= 0x00000002,
		OPEN_EXISTING		= 0x00000003,
		OPEN_ALWAYS			= 0x00000004,
		TRUNCATE_EXISTING	= 0x00000005,
	}
}
