using System;

namespace SysLib.Networks
{
	/// <summary>
	/// Low values are kinds, not bits: Disk is 0 and IPC (3) equals Printer|Device, so mask off
	/// Special before comparing instead of using HasFlag.
	/// </summary>
	[Flags]
	public enum ShareType : int
	{
		/// <summary>
		/// Disk drive
		/// </summary>
		Disk		= 0x00,
		/// <summary>
		/// Printer queue
		/// </summary>
		Printer		= 0x01,
		/// <summary>
		/// Communication device
		/// </summary>
		Device		= 0x02,
		/// <summary>
		/// IPC
		/// </summary>
		IPC			= 0x03,
		/// <summary>
		/// Special share reserved for IPC or remote administration of this server
		/// </summary>
		Special		= unchecked((int)0x80000000)
	}
}
