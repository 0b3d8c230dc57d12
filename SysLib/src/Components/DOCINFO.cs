using System;
using System.Runtime.InteropServices;

namespace SysLib.Components
{
	/// <summary>
	/// The spooler's DOC_INFO_1 (level 1 of StartDocPrinter): document name, output file (null
	/// prints to the printer) and data type ("RAW" passes the bytes unchanged).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct DOCINFO
	{
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pDocName;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pOutputFile;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pDataType;
	}
}
