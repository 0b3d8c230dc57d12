/*
 * Bit flags named after Win32 FILE_FLAG_* options. Each member but FILE_FLAG_NONE sets its own
 * single bit, so they OR together without clashes; WRITE_THROUGH|RANDOM_ACCESS gives 0x90000000.
 */
using System;

namespace SysLib.IO.Win32
{
	/// <summary>
	/// Win32 API중 파일 속성에 대한 정의
	/// </summary>
	[Flags]
	public enum Win32FileFlags : uint
	{
		FILE_FLAG_NONE						= 0x00000000,
		FILE_FLAG_WRITE_THROUGH				= 0x80000000,
		FILE_FLAG_OVERLAPPED				= 0x40000000,
		FILE_FLAG_NO_BUFFERING				= 0x20000000,
		FILE_FLAG_RANDOM_ACCESS				= 0x10000000,
		FILE_FLAG_SEQUENTIAL_SCAN			= 0x08000000,
		FILE_FLAG_DELETE_ON					= 0x04000000,
		FILE_FLAG_POSIX_SEMANTICS			= 0x01000000,
		FILE_FLAG_OPEN_REPARSE_POINT		= 0x00200000,
		FILE_FLAG_OPEN_NO_CALL				= 0x00100000,
	}
}
