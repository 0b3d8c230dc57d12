using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace SysLib.Hardwares
{
	/// <summary>
	/// The printers installed on this machine, with their paper sizes and sources, as
	/// System.Drawing.Printing reports them. Sizes are in hundredths of an inch.
	/// </summary>
	public static class SystemPrinters
	{
		private static PrinterSettings GetSettings(string printerName)
		{
			PrinterSettings settings = new PrinterSettings();
			settings.PrinterName = printerName;
			return settings;
		}

		/// <summary>
		/// Name of the default printer; empty when there is none.
		/// </summary>
		public static string DefaultPrinter
		{
			get
			{
				string name = new PrinterSettings().PrinterName;
				return name == null ? string.Empty : name;
			}
		}

		/// <summary>
		/// Names of all installed printers.
		/// </summary>
		public static string[] PrinterNames
		{
			get
			{
				List<string> names = new List<string>();
				foreach (string name in PrinterSettings.InstalledPrinters)
					names.Add(name);
				return names.ToArray();
			}
		}

		public static bool IsPrinterNameExists(string printerName)
		{
			return Array.IndexOf(PrinterNames, printerName) >= 0;
		}

		public static string[] GetPaperSizeNames(string printerName)
		{
			List<string> names = new List<string>();
			foreach (PaperSize size in GetSettings(printerName).PaperSizes)
				names.Add(size.PaperName);
			return names.ToArray();
		}

		/// <summary>
		/// The printer's paper size of that name; null when it has none.
		/// </summary>
		public static PaperSize GetPaperSize(string printerName, string paperSizeName)
		{
			foreach (PaperSize size in GetSettings(printerName).PaperSizes)
			{
				if (size.PaperName == paperSizeName)
					return size;
			}
			return null;
		}

		public static bool IsPaperSizeExists(string printerName, string paperSizeName)
		{
			return GetPaperSize(printerName, paperSizeName) != null;
		}

		public static PaperSize GetDefaultPaperSize(string printerName)
		{
			return GetSettings(printerName).DefaultPageSettings.PaperSize;
		}

		public static string[] GetPaperSourceNames(string printerName)
		{
			List<string> names = new List<string>();
			foreach (PaperSource source in GetSettings(printerName).PaperSources)
				names.Add(source.SourceName);
			return names.ToArray();
		}

		/// <summary>
		/// The printer's paper source of that name; null when it has none.
		/// </summary>
		public static PaperSource GetPaperSource(string printerName, string paperSourceName)
		{
			foreach (PaperSource source in GetSettings(printerName).PaperSources)
			{
				if (source.SourceName == paperSourceName)
					return source;
			}
			return null;
		}

		public static bool IsPaperSourceExists(string printerName, string paperSourceName)
		{
			return GetPaperSource(printerName, paperSourceName) != null;
		}

		public static PaperSource GetDefaultPaperSource(string printerName)
		{
			return GetSettings(printerName).DefaultPageSettings.PaperSource;
		}

		/// <summary>
		/// Page settings of the printer with the named paper size (the default size when the
		/// printer has no such size).
		/// </summary>
		private static PageSettings GetPageSettings(string printerName, string paperSizeName)
		{
			PageSettings page = new PageSettings(GetSettings(printerName));
			PaperSize size = GetPaperSize(printerName, paperSizeName);
			if (size != null)
				page.PaperSize = size;
			return page;
		}

		public static Rectangle DefaultPageBounds(string printerName, string paperSizeName)
		{
			return GetPageSettings(printerName, paperSizeName).Bounds;
		}

		public static Margins DefaultPageMargins(string printerName, string paperSizeName)
		{
			return GetPageSettings(printerName, paperSizeName).Margins;
		}
	}
}
