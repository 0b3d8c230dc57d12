/*
 * Bit flags named after the Win32 FILE_MAP_* rights; FILE_MAP_ALL_ACCESS, 0x1F, covers the COPY,
 * WRITE and READ bits.
 */
using System;


namespace SysLib.IO.Win32
{
	[Flags]
	public enum MapAccess : uint
	{
		FILE_MAP_COPY		=0x0001,
		FILE_MAP_WRITE		=0x0002,
		FILE_MAP_READ		=0x0004,
		FILE_MAP_ALL_ACCESS	=0x001F,
		FILE_MAP_EXECUTE	=0x0020,
	}
}
