using System;

namespace SysLib.IO.Win32
{
	/// <summary>
	/// Win32 API중 파일 접근모드에 대한 상수값
	/// </summary>
	[Flags]
	public enum Win32FileAccess : uint
	{
		/// <summary>
		/// 읽기 전용
		/// </summary>
		GENERIC_READ		= 0x80000000,
		/// <summary>
		/// 쓰기 전용
		/// </summary>
		GENERIC_WRITE		= 0x40000000,
		/// <summary>
		/// 읽기/쓰기
		/// </summary>
		GENERIC_READ_WRITE	= 0xC0000000,
	}
}
