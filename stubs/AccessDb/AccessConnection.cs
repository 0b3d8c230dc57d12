// Stands in for an OLE DB connection to a Microsoft Access database (Microsoft.Jet.OLEDB.4.0),
// which Mono does not have. The Access file named by "Data Source" is kept as a SQLite database
// through Mono.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace AccessDb
{
	/// <summary>
	/// Connection to one Access database file, given by an OLE DB style connection string
	/// ("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=file.mdb;...").
	/// </summary>
	public class AccessConnection : DbConnection
	{
		private string _connectionString = string.Empty;
		private SqliteConnection _inner;

		public AccessConnection()
		{
		}

		public AccessConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// The SQLite connection that holds the file.
		/// </summary>
		internal SqliteConnection Inner
		{
			get { return _inner; }
		}

		public override string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value ?? string.Empty; }
		}

		/// <summary>
		/// The file named by "Data Source", with Windows separators turned into this system's.
		/// </summary>
		public override string DataSource
		{
			get
			{
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
				builder.ConnectionString = _connectionString;
				object value;
				if (!builder.TryGetValue("Data Source", out value) || value == null)
				{
					return string.Empty;
				}
				return value.ToString().Replace('\\', Path.DirectorySeparatorChar);
			}
		}

		public override string Database
		{
			get { return DataSource; }
		}

		public override string ServerVersion
		{
			get { return "04.00.0000"; }
		}

		public override ConnectionState State
		{
			get { return _inner == null ? ConnectionState.Closed : _inner.State; }
		}

		/// <summary>
		/// Opens the database file. Like Jet, a file that does not exist is not created.
		/// </summary>
		public override void Open()
		{
			if (State == ConnectionState.Open)
			{
				throw new InvalidOperationException("The connection is already open.");
			}
			string fileName = DataSource;
			if (fileName.Length == 0)
			{
				throw new ArgumentException("The connection string names no Data Source.");
			}
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException("Could not find file '" + fileName + "'.", fileName);
			}
			_inner = new SqliteConnection("Data Source=" + fileName + ";Version=3;");
			_inner.Open();
		}

		public override void Close()
		{
			if (_inner != null)
			{
				_inner.Close();
				_inner.Dispose();
				_inner = null;
			}
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException("An Access connection holds one database file.");
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			if (_inner == null)
			{
				throw new InvalidOperationException("The connection is not open.");
			}
			return new AccessTransaction(this, _inner.BeginTransaction());
		}

		protected override DbCommand CreateDbCommand()
		{
			AccessCommand command = new AccessCommand();
			command.Connection = this;
			return command;
		}

		public override DataTable GetSchema()
		{
			return GetSchema("MetaDataCollections");
		}

		public override DataTable GetSchema(string collectionName)
		{
			return GetSchema(collectionName, new string[0]);
		}

		public override DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			if (_inner == null)
			{
				throw new InvalidOperationException("The connection is not open.");
			}
			return _inner.GetSchema(collectionName, restrictionValues);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Close();
			}
			base.Dispose(disposing);
		}
	}
}
