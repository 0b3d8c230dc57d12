/*
 * Bit flags named after Win32 file attributes; they OR together, so HIDDEN|READONLY gives 0x3, and
 * FILE_ATTRIBUTE_NONE adds nothing to any mix.
 */
using System;

namespace SysLib.IO.Win32
{
	/// <summary>
	/// Win32 API중 파일 속성에 대한 정의
	/// </summary>
	[Flags]
	public enum Win32FileAttributes : uint
	{
		FILE_ATTRIBUTE_NONE			= 0,
		FILE_ATTRIBUTES_ARCHIVE		= 0x20,
		FILE_ATTRIBUTE_HIDDEN		= 0x00000002,
		FILE_ATTRIBUTE_NORMAL		= 0x00000080,
		FILE_ATTRIBUTE_OFFLINE		= 0x00001000,
		FILE_ATTRIBUTE_READONLY		= 0x00000001,
		FILE_ATTRIBUTE_SYSTEM		= 0x00000004,
		FILE_ATTRIBUTE_TEMPORARY	= 0x00000100
	}
}
