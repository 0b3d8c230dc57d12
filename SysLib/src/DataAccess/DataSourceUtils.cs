using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace SysLib.DataAccess
{
	/// <summary>
	/// The ODBC drivers and data source names registered on this machine, as the ODBC driver
	/// manager lists them (odbc32.dll; unixODBC's libodbc under Mono); file DSNs from the registry.
	/// </summary>
	public static class DataSourceUtils
	{
		private const string FileDsnKey = @"SOFTWARE\ODBC\ODBC.INI\ODBC File DSN";

		internal const short SQL_HANDLE_ENV = 1;
		internal const int SQL_ATTR_ODBC_VERSION = 200;
		private const ushort SQL_FETCH_NEXT = 1, SQL_FETCH_FIRST = 2, SQL_FETCH_FIRST_USER = 31, SQL_FETCH_FIRST_SYSTEM = 32;

		[DllImport("odbc32.dll")]
		internal static extern short SQLAllocHandle(short handleType, IntPtr inputHandle, out IntPtr outputHandle);
		[DllImport("odbc32.dll")]
		internal static extern short SQLSetEnvAttr(IntPtr environment, int attribute, IntPtr value, int length);
		[DllImport("odbc32.dll")]
		internal static extern short SQLFreeHandle(short handleType, IntPtr handle);
		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		private static extern short SQLDrivers(IntPtr environment, ushort direction, StringBuilder description, short descriptionMax, out short descriptionLength, StringBuilder attributes, short attributesMax, out short attributesLength);
		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		private static extern short SQLDataSources(IntPtr environment, ushort direction, StringBuilder serverName, short serverNameMax, out short serverNameLength, StringBuilder description, short descriptionMax, out short descriptionLength);

		/// <summary>
		/// The first column of each entry the driver manager lists, from the first-fetch
		/// direction on; empty when there is no driver manager.
		/// </summary>
		private static string[] List(bool drivers, ushort first)
		{
			List<string> names = new List<string>();
			IntPtr env = IntPtr.Zero;
			try
			{
				if (SQLAllocHandle(SQL_HANDLE_ENV, IntPtr.Zero, out env) != 0
					|| SQLSetEnvAttr(env, SQL_ATTR_ODBC_VERSION, (IntPtr)3, 0) != 0)
				{
					return names.ToArray();
				}
				StringBuilder name = new StringBuilder(1024), other = new StringBuilder(4096);
				short nameLength, otherLength;
				for (ushort direction = first; ; direction = SQL_FETCH_NEXT)
				{
					short ret = drivers
						? SQLDrivers(env, direction, name, (short)name.Capacity, out nameLength, other, (short)other.Capacity, out otherLength)
						: SQLDataSources(env, direction, name, (short)name.Capacity, out nameLength, other, (short)other.Capacity, out otherLength);
					if (ret != 0 && ret != 1)
					{
						break;
					}
					names.Add(name.ToString());
				}
			}
			catch (DllNotFoundException)
			{
			}
			finally
			{
				if (env != IntPtr.Zero)
				{
					SQLFreeHandle(SQL_HANDLE_ENV, env);
				}
			}
			return names.ToArray();
		}

		/// <summary>
		/// Names of the installed ODBC drivers.
		/// </summary>
		public static string[] GetDrivers()
		{
			return List(true, SQL_FETCH_FIRST);
		}

		/// <summary>
		/// Names of the system data sources.
		/// </summary>
		public static string[] GetSystemDSNs()
		{
			return List(false, SQL_FETCH_FIRST_SYSTEM);
		}

		/// <summary>
		/// Names of the current user's data sources.
		/// </summary>
		public static string[] GetUserDSNs()
		{
			return List(false, SQL_FETCH_FIRST_USER);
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
