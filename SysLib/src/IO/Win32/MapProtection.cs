/*
 * Page protection values named after Win32 constants; one PAGE_ member ORs with SEC_ bits, so
 * PAGE_READ_WRITE|SEC_COMMIT gives 0x08000004.
 */
using System;


namespace SysLib.IO.Win32
{
	[Flags]
	public enum MapProtection : uint
	{
		PAGE_NONE			=0x00000000,
		PAGE_READ_ONLY		=0x00000002,
		PAGE_READ_WRITE		=0x00000004,
		PAGE_WRITE_COPY		=0x00000008,
		SEC_IMAGE			=0x01000000,
		SEC_RESERVE			=0x04000000,
		SEC_COMMIT			=0x08000000,
		SEC_NO_CACHE		=0x10000000,
	}
}
