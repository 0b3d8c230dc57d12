/*
 * Unpacks a packed Access database embedded in the assembly into the user's local application data
 * folder and answers cascading lookups from its pwd table: buildings, then the floors of a
 * building, then class numbers or rooms on a floor, then short password tokens. The single
 * instance extracts the database once, in its constructor, on first access to Instance. Each query
 * method connects on demand through the shared ConnectionManager. It returns null when no
 * connection could be made or no rows came back, and it disposes the DataTable it read. Disconnect
 * drops the manager and config, so the next query builds them again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using SysLib;
using SysLib.Compressions;
using SysLib.DataAccess;
using SysLib.DataAccess.Common;
using SysLib.IO;



namespace TelreTor.Services
{
	public class PasswordManager
	{
		private static PasswordManager _instance;
		/// <summary>
		/// Recomputed on every read; Connect and CreatePasswordDatabase both use it, so the file
		/// that is extracted and the file that is opened share one path.
		/// </summary>
		private string FileName { get { return Paths.Apps.LocalApplicationDataDirectory + @"\" + Paths.Assemblies.ApplicationFileName + "\\Configurations" + @"\" + "classes.mdb"; } }

		/// <summary>
		/// Manifest resource name of the packed database; CreateResource writes its bytes to
		/// FileName plus ".7z".
		/// </summary>
		const string PasswordDatabase = @"TelreTor.Resources.Databases.classes" + ".7z";

		private MsAccessConfig accessConfig;
		private SysLib.Components.ConnectionManager manager;
		/// <summary>
		/// Created on first read, and creating it runs CreatePasswordDatabase, so the first caller
		/// waits for the extraction.
		/// </summary>
		public static PasswordManager Instance
		{
			get
			{
				if (null == _instance)
				{
					lock (typeof(PasswordManager))
					{
						_instance = new PasswordManager();
					}
				}
				return _instance;
			}
		}

		private PasswordManager()
		{
			CreatePasswordDatabase();
		}

		~PasswordManager()
		{
			Disconnect();
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null passes through as null.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Copies the embedded resource to FullFileName + ".7z" and reports whether that packed
		/// file now exists. An unpacked file already at FullFileName is deleted first, or an
		/// exception is thrown when AutoOverwrite is false.
		/// </summary>
		private bool CreateResource(string resourceName, string FullFileName, bool AutoOverwrite)
		{
			if (File.Exists(FullFileName) == true)
			{
				if (AutoOverwrite == false)
				{
					throw (new Exception("File " + FullFileName + " is Exist"));
				}
				File.Delete(FullFileName);
			}
			string dirPath = Path.GetDirectoryName(FullFileName);
			if (!Directory.Exists(dirPath))
			{
				Directory.CreateDirectory(dirPath);
			}
			// A .7z already on disk is reused as it is, and the resource is copied only when it is
			// absent, so FileMode.CreateNew does not meet an existing file.
			if (!File.Exists(FullFileName + ".7z"))
			{
				Assembly thisCompiledAssembly = Assembly.GetAssembly(typeof(PasswordManager));
				Stream myStream = thisCompiledAssembly.GetManifestResourceStream(resourceName);
				if (myStream == null)
				{
					return false;
				}
				FileStream FS = new FileStream(FullFileName + ".7z", FileMode.CreateNew);
				// Copies one byte per iteration for Length bytes, so the resource stream must
				// report its Length.
				for (int i = 0; i < myStream.Length; i++)
				{
					FS.WriteByte((byte)(myStream.ReadByte()));
				}
				FS.Flush();
				FS.Close(); FS = null;

				myStream.Close(); myStream = null;
			}
			return File.Exists(FullFileName + ".7z");
		}

		private bool CreatePasswordDatabase()
		{
			// Overwrite is forced, so every construction replaces any database already extracted
			// at FileName.
			bool isAutoOverwriteIfFileExists = true;
			string fileName = FileName;
			if (fileName.Length <= 0) return false;

			if (!Directory.Exists(Path.GetDirectoryName(fileName)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			}
			// Decompression runs only after a successful copy; the database ends up at FileName
			// only if a file named excel97.xls then exists in the same directory and is moved onto
			// it.
			if (CreateResource(PasswordDatabase, fileName, isAutoOverwriteIfFileExists))
			{
				// 7Z 압축 파일 푸는 코드
				SevenZipManager.Decompress(fileName + ".7z");
				string destFileName = Path.GetDirectoryName(fileName) + "\\" + "excel97.xls";
				if (File.Exists(destFileName))
				{
					File.Move(destFileName, fileName);
				}
			}
			// The packed copy is removed whether or not extraction worked, and the method returns
			// true in every case except an empty path.
			if (File.Exists(fileName + ".7z")) File.Delete(fileName + ".7z");
			return true;
		}

		/// <summary>
		/// Returns the distinct non-empty building values. Rows holding DBNull or empty text are
		/// skipped, so a table of only blank rows yields an empty list rather than null.
		/// </summary>
		public List<string> GetBuildings()
		{
			List<string> results = null;
			if (!IsConnected)
				Connect();
			if (!IsConnected)
			{
				return results;
			}

			string cmdString = "select distinct building from pwd";
			if (manager != null)
			{
				System.Data.DataTable dt = (System.Data.DataTable)manager.Query(cmdString);
				if (dt != null)
				{
					if (dt.Rows != null && dt.Rows.Count > 0)
					{
						results = new List<string>();
						for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
						{
							string val = (dt.Rows[rowIndex] != null && dt.Rows[rowIndex]["building"] != System.DBNull.Value ? dt.Rows[rowIndex]["building"].ToString() : string.Empty);
							if (val != string.Empty)
							{
								results.Add(val);
							}
						}

					}
					// Each query method ends the same way: dispose the table, pass it to FreeGC,
					// then drop the reference.
					dt.Dispose(); GarbageCollector.FreeGC(dt);
				}
				dt = null;
			}
			return results;
		}
		public List<string> GetFloors(string buildingName)
		{
			List<string> results = null;
			if (!IsConnected)
				Connect();
			if (!IsConnected)
			{
				return results;
			}

			// buildingName is trimmed before it is escaped, so a null value throws here; in the
			// methods below, floorName and className are escaped but not trimmed.
			string cmdString = "select distinct floor from pwd where building = '" + EscapeSql(buildingName.Trim()) + "'";
			if (manager != null)
			{
				System.Data.DataTable dt = (System.Data.DataTable)manager.Query(cmdString);
				if (dt != null)
				{
					if (dt.Rows != null && dt.Rows.Count > 0)
					{
						results = new List<string>();
						for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
						{
							string val = (dt.Rows[rowIndex] != null && dt.Rows[rowIndex]["floor"] != System.DBNull.Value ? dt.Rows[rowIndex]["floor"].ToString() : string.Empty);
							if (val != string.Empty)
							{
								results.Add(val);
							}
						}

					}
					dt.Dispose(); GarbageCollector.FreeGC(dt);
				}
				dt = null;
			}
			return results;
		}
		public List<string> GetClassess(string buildingName, string floorName)
		{
			List<string> results = null;
			if (!IsConnected)
				Connect();
			if (!IsConnected)
			{
				return results;
			}

			string cmdString = "select distinct classnumber from pwd where building = '" + EscapeSql(buildingName.Trim()) + "' and floor = '" + EscapeSql(floorName) + "'";
			if (manager != null)
			{
				System.Data.DataTable dt = (System.Data.DataTable)manager.Query(cmdString);
				if (dt != null)
				{
					if (dt.Rows != null && dt.Rows.Count > 0)
					{
						results = new List<string>();
						for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
						{
							string val = (dt.Rows[rowIndex] != null && dt.Rows[rowIndex]["classnumber"] != System.DBNull.Value ? dt.Rows[rowIndex]["classnumber"].ToString() : string.Empty);
							if (val != string.Empty)
							{
								results.Add(val);
							}
						}

					}
					dt.Dispose(); GarbageCollector.FreeGC(dt);
				}
				dt = null;
			}
			return results;
		}


		public List<string> GetRoom(string buildingName, string floorName)
		{
			List<string> results = null;
			if (!IsConnected)
				Connect();
			if (!IsConnected)
			{
				return results;
			}

			// Uses the same filter as GetClassess but reads the room column.
			string cmdString = "select distinct room from pwd where building = '" + EscapeSql(buildingName.Trim()) + "' and floor = '" + EscapeSql(floorName) + "'";
			if (manager != null)
			{
				System.Data.DataTable dt = (System.Data.DataTable)manager.Query(cmdString);
				if (dt != null)
				{
					if (dt.Rows != null && dt.Rows.Count > 0)
					{
						results = new List<string>();
						for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
						{
							string val = (dt.Rows[rowIndex] != null && dt.Rows[rowIndex]["room"] != System.DBNull.Value ? dt.Rows[rowIndex]["room"].ToString() : string.Empty);
							if (val != string.Empty)
							{
								results.Add(val);
							}
						}

					}
					dt.Dispose(); GarbageCollector.FreeGC(dt);
				}
				dt = null;
			}
			return results;
		}
		/// <summary>
		/// Flattens every short token from the passwords of matching rows into one list; distinct
		/// applies to whole column values, so the same token can appear twice.
		/// </summary>
		public List<string> GetPasswords(string buildingName, string floorName, string className)
		{
			List<string> results = null;
			if (!IsConnected)
				Connect();
			if (!IsConnected)
			{
				return results;
			}

			string cmdString = "select distinct passwords from pwd where building = '" + EscapeSql(buildingName.Trim()) + "' and floor = '" + EscapeSql(floorName) + "' and classnumber = '" + EscapeSql(className) + "'";
			if (manager != null)
			{
				System.Data.DataTable dt = (System.Data.DataTable)manager.Query(cmdString);
				if (dt != null)
				{
					if (dt.Rows != null && dt.Rows.Count > 0)
					{
						results = new List<string>();
						for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
						{
							string val = (dt.Rows[rowIndex] != null && dt.Rows[rowIndex]["passwords"] != System.DBNull.Value ? dt.Rows[rowIndex]["passwords"].ToString() : string.Empty);
							if (val != string.Empty)
							{
								// Splits on space, pipe, comma and period and drops empty pieces:
								// "12|345, 6789" gives 12, 345 and 6789.
								string[] arrValues = val.Split(new string[] { " ", "|", ",", "." }, StringSplitOptions.RemoveEmptyEntries);
								if (arrValues != null && arrValues.Length > 0)
								{
									foreach (string str in arrValues)
									{
										// Keeps only tokens of at most three characters, so in the
										// example above 6789 is dropped.
										if (str.Length <= 3 && str.Length >= 0)
										{
											results.Add(str);
										}
									}
								}
							}
						}

					}
					dt.Dispose(); GarbageCollector.FreeGC(dt);
				}
				dt = null;
			}
			return results;
		}

		/// <summary>
		/// Reuses the existing config and manager when present, but reapplies FileName and calls
		/// Connect every time.
		/// </summary>
		public void Connect()
		{

			if (accessConfig == null) accessConfig = new MsAccessConfig();
			accessConfig.AutoDetectBroken = false;
			accessConfig.FileName = FileName;

			if (manager == null) manager = new SysLib.Components.ConnectionManager();
			manager.Config = accessConfig;
			manager.Connect();
		}
		/// <summary>
		/// Nulling both fields makes IsConnected false and makes Connect rebuild them; the
		/// finalizer also calls this.
		/// </summary>
		public void Disconnect()
		{

			if (manager != null) manager.Disconnect();
			manager = null;
			accessConfig = null;
		}
		public bool IsConnected
		{
			get
			{
				return (manager != null && manager.IsConnected);
			}
		}

	}
}
