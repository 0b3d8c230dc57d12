using System;
using System.Runtime.InteropServices;

namespace SysLib.Components
{
	/// <summary>
	/// Declarations for spooler calls used to send raw bytes to a printer: open, start a document
	/// and a page, write, then end the page and document and close, in that order. Each returns a
	/// Win32 BOOL, a 32-bit int that is nonzero on success.
	/// </summary>
	internal class PrintDirect
	{
		#region <<< Printer Support >>>

		/// <summary>
		/// pcWritten receives the number of bytes the spooler actually accepted, which can be fewer
		/// than buflen.
		/// </summary>
		[DllImport("winspool.drv", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern int WritePrinter(IntPtr hPrinter, Byte[] data, Int32 buflen, ref Int32 pcWritten);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern int OpenPrinter(string pPrinterName, ref IntPtr phPrinter, Int32 pDefault);

		/// <summary>
		/// Level selects which structure layout pDocInfo is read as. DOCINFO must match that level.
		/// </summary>
		[DllImport("winspool.drv", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern int StartDocPrinter(IntPtr hPrinter, Int32 Level, ref DOCINFO pDocInfo);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern int StartPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern int EndPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern int EndDocPrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		public static extern int ClosePrinter(IntPtr hPrinter);

		#endregion
	}
}
