using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace SysLib.DataAccess
{
	/// <summary>
	/// The ODBC drivers and data source names registered on this machine (from the registry, as
	/// the ODBC administrator keeps them).
	/// </summary>
	public static class DataSourceUtils
	{
		private const string DriversKey = @"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers";
		private const string DataSourcesKey = @"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources";
		private const string FileDsnKey = @"SOFTWARE\ODBC\ODBC.INI\ODBC File DSN";

		private static string[] GetValueNames(RegistryKey root, string path)
		{
			try
			{
				using (RegistryKey key = root.OpenSubKey(path))
				{
					return key == null ? new string[0] : key.GetValueNames();
				}
			}
			catch
			{
				return new string[0];
			}
		}

		/// <summary>
		/// Names of the installed ODBC drivers.
		/// </summary>
		public static string[] GetDrivers()
		{
			return GetValueNames(Registry.LocalMachine, DriversKey);
		}

		/// <summary>
		/// Names of the system data sources.
		/// </summary>
		public static string[] GetSystemDSNs()
		{
			return GetValueNames(Registry.LocalMachine, DataSourcesKey);
		}

		/// <summary>
		/// Names of the current user's data sources.
		/// </summary>
		public static string[] GetUserDSNs()
		{
			return GetValueNames(Registry.CurrentUser, DataSourcesKey);
		}

		/// <summary>
		/// Paths of the file data sources (*.dsn) in the default file DSN folder.
		/// </summary>
		public static string[] GetFileDSNs()
		{
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(FileDsnKey))
				{
					string dir = key == null ? null : key.GetValue("DefaultDSNDir") as string;
					if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
					{
						return new string[0];
					}
					return Directory.GetFiles(dir, "*.dsn");
				}
			}
			catch
			{
				return new string[0];
			}
		}
	}
}
