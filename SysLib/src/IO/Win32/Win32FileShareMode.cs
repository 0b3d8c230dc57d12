using System;

namespace SysLib.IO.Win32
{
	/// <summary>
	/// Win32 API중 파일 공유모드에 대한 정의
	/// </summary>
	[Flags]
	public enum Win32FileShareMode : uint
	{
		/// <summary>
		/// Zero means no sharing, and HasFlag(FILE_SHARE_NONE) is true for every value.
		/// </summary>
		FILE_SHARE_NONE			= 0x00000000,
		FILE_SHARE_READ			= 0x00000001,
		FILE_SHARE_WRITE		= 0x00000002,
		FILE_SHARE_DELETE		= 0x00000004,
		/// <summary>
		/// Equals FILE_SHARE_READ | FILE_SHARE_WRITE (1 | 2 = 3); DELETE is not included.
		/// </summary>
		FILE_SHARE_READ_WRITE	= 0x00000003,
	}
}
