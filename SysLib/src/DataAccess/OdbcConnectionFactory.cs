using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Runtime.InteropServices;
using System.Text;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Connection factory over System.Data.Odbc.
	/// </summary>
	public class OdbcConnectionFactory : ConnectionFactory<OdbcConnection,
														OdbcTransaction,
														OdbcCommand,
														OdbcParameter,
														OdbcDataAdapter,
														OdbcCommandBuilder>
	{
		public OdbcConnectionFactory(ConnectionConfig config) : base(config)
		{
		}

		/// <summary>
		/// providerDbTypeID is an OdbcType value, as the ODBC schema reports it.
		/// </summary>
		protected override void SetProviderDbTypeID(OdbcParameter parameter, int providerDbTypeID)
		{
			parameter.OdbcType = (OdbcType)providerDbTypeID;
		}

		/// <summary>
		/// ODBC binds parameters by position ("?").
		/// </summary>
		public override string GetParameterPrefix() { return "?"; }

		/// <summary>
		/// The driver's data types. Mono's System.Data lacks the ODBC metadata that GetSchema
		/// needs (ArgumentNullException "xmlStream"); then they are read from the driver itself
		/// with SQLGetTypeInfo, into the columns GetSchema("DataTypes") has.
		/// </summary>
		public override DataTable GetDataTypes(DbConnection connection)
		{
			try
			{
				return base.GetDataTypes(connection);
			}
			catch (ArgumentNullException)
			{
				return ReadTypeInfo(Config.GetConnectionString());
			}
		}

		/// <summary>
		/// The tables. Where GetSchema lacks the ODBC metadata (as for the data types), they are
		/// read from the driver with SQLTables, the connection's tables and views: 3 TABLE_NAME, 4 TABLE_TYPE.
		/// </summary>
		public override List<DbTable> GetTables(DbConnection connection, string owner)
		{
			try
			{
				return base.GetTables(connection, owner);
			}
			catch (ArgumentNullException)
			{
				List<DbTable> tables = new List<DbTable>();
				Read(Config.GetConnectionString(), stmt => SQLTables(stmt, connection.Database, SQL_NTS, null, 0, null, 0, "TABLE,VIEW", SQL_NTS),
					stmt => tables.Add(new DbTable { TableName = GetText(stmt, 3), ProviderTableType = GetText(stmt, 4) }));
				return tables;
			}
		}

		#region SQLGetTypeInfo
		// The environment calls are DataSourceUtils' declarations.
		private const short SQL_HANDLE_DBC = 2, SQL_HANDLE_STMT = 3;
		private const short SQL_C_CHAR = 1, SQL_ALL_TYPES = 0, SQL_NO_DATA = 100, SQL_NTS = -3;

		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		private static extern short SQLDriverConnect(IntPtr connection, IntPtr window, string inConnectionString, short inLength, StringBuilder outConnectionString, short outMax, out short outLength, ushort completion);
		[DllImport("odbc32.dll")]
		private static extern short SQLGetTypeInfo(IntPtr statement, short dataType);
		[DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
		private static extern short SQLTables(IntPtr statement, string catalog, short catalogLength, string schema, short schemaLength, string table, short tableLength, string tableType, short tableTypeLength);
		[DllImport("odbc32.dll")]
		private static extern short SQLFetch(IntPtr statement);
		[DllImport("odbc32.dll")]
		private static extern short SQLGetData(IntPtr statement, ushort column, short targetType, byte[] value, IntPtr bufferLength, out IntPtr lengthOrIndicator);
		[DllImport("odbc32.dll")]
		private static extern short SQLDisconnect(IntPtr connection);

		private static bool Succeeded(short ret)
		{
			return ret == 0 || ret == 1;
		}

		/// <summary>
		/// A column of the current row as text; null for SQL NULL.
		/// </summary>
		private static string GetText(IntPtr statement, ushort column)
		{
			byte[] buffer = new byte[1024];
			IntPtr length;
			if (!Succeeded(SQLGetData(statement, column, SQL_C_CHAR, buffer, (IntPtr)buffer.Length, out length)) || (long)length < 0)
			{
				return null;
			}
			return Encoding.UTF8.GetString(buffer, 0, (int)Math.Min((long)length, buffer.Length - 1));
		}

		private static DataTable ReadTypeInfo(string connectionString)
		{
			DataTable table = new DataTable("DataTypes");
			table.Columns.Add("TypeName", typeof(string));
			table.Columns.Add("ColumnSize", typeof(long));
			table.Columns.Add("CreateParameters", typeof(string));
			table.Columns.Add("IsNullable", typeof(bool));
			table.Columns.Add("IsAutoIncrementable", typeof(bool));
			Read(connectionString, stmt => SQLGetTypeInfo(stmt, SQL_ALL_TYPES), stmt =>
			{
				// Result columns of SQLGetTypeInfo: 1 TYPE_NAME, 3 COLUMN_SIZE, 6 CREATE_PARAMS,
				// 7 NULLABLE (0 no, 1 yes, 2 unknown), 12 AUTO_UNIQUE_VALUE.
				DataRow row = table.NewRow();
				row["TypeName"] = GetText(stmt, 1);
				string size = GetText(stmt, 3);
				row["ColumnSize"] = size == null ? (object)DBNull.Value : long.Parse(size);
				row["CreateParameters"] = GetText(stmt, 6) ?? string.Empty;
				string nullable = GetText(stmt, 7);
				row["IsNullable"] = nullable == "1" ? (object)true : nullable == "0" ? (object)false : DBNull.Value;
				row["IsAutoIncrementable"] = GetText(stmt, 12) == "1";
				table.Rows.Add(row);
			});
			return table;
		}

		/// <summary>
		/// Connects with the connection string, runs the catalog call on a statement and reads each
		/// row of its result.
		/// </summary>
		private static void Read(string connectionString, Func<IntPtr, short> call, Action<IntPtr> readRow)
		{
			IntPtr env = IntPtr.Zero, dbc = IntPtr.Zero, stmt = IntPtr.Zero;
			try
			{
				if (!Succeeded(DataSourceUtils.SQLAllocHandle(DataSourceUtils.SQL_HANDLE_ENV, IntPtr.Zero, out env))
					|| !Succeeded(DataSourceUtils.SQLSetEnvAttr(env, DataSourceUtils.SQL_ATTR_ODBC_VERSION, (IntPtr)3, 0))
					|| !Succeeded(DataSourceUtils.SQLAllocHandle(SQL_HANDLE_DBC, env, out dbc)))
				{
					throw new DataAccessException("Cannot allocate ODBC handles.");
				}
				short outLength;
				if (!Succeeded(SQLDriverConnect(dbc, IntPtr.Zero, connectionString, (short)connectionString.Length, new StringBuilder(1024), 1024, out outLength, 0)))
				{
					throw new DataAccessException("Cannot connect to read the ODBC catalog.");
				}
				if (!Succeeded(DataSourceUtils.SQLAllocHandle(SQL_HANDLE_STMT, dbc, out stmt)) || !Succeeded(call(stmt)))
				{
					throw new DataAccessException("Cannot read the ODBC catalog.");
				}
				short ret;
				while ((ret = SQLFetch(stmt)) != SQL_NO_DATA && Succeeded(ret))
				{
					readRow(stmt);
				}
			}
			finally
			{
				FreeHandle(SQL_HANDLE_STMT, stmt);
				if (dbc != IntPtr.Zero)
				{
					SQLDisconnect(dbc);
				}
				FreeHandle(SQL_HANDLE_DBC, dbc);
				FreeHandle(DataSourceUtils.SQL_HANDLE_ENV, env);
			}
		}

		private static void FreeHandle(short handleType, IntPtr handle)
		{
			if (handle != IntPtr.Zero)
			{
				DataSourceUtils.SQLFreeHandle(handleType, handle);
			}
		}
		#endregion
	}
}
