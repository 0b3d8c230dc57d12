using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Xml.Serialization;

using SysLib.Design;
using SysLib.DataAccess.Design;
using SysLib.DataAccess.Models.Sql;

namespace SysLib.DataAccess
{
	/// <summary>
	/// How a SqlServerConfig logs in.
	/// </summary>
	public enum SqlServerAuthenticationMode
	{
		/// <summary>
		/// Windows account of the process (Integrated Security).
		/// </summary>
		Windows,
		/// <summary>
		/// SQL Server login: UserName and Password.
		/// </summary>
		SqlServer
	}

	/// <summary>
	/// Connection to a Microsoft SQL Server database through System.Data.SqlClient.
	/// </summary>
	[TypeConverter(typeof(SqlServerConfigTypeConverter))]
	[Serializable]
	public class SqlServerConfig : NativeConfig
	{
		private string _serverName = "(local)";
		private string _databaseName = string.Empty;
		private SqlServerAuthenticationMode _authenticationMode = SqlServerAuthenticationMode.SqlServer;

		public SqlServerConfig() : base()
		{
		}

		~SqlServerConfig()
		{
		}

		protected override string GetUniqueName()
		{
			return _serverName + "." + _databaseName;
		}

		public override string GetConnectionString()
		{
			string conn = "Data Source=" + _serverName + ";";
			if (_databaseName.Length > 0)
			{
				conn += "Initial Catalog=" + _databaseName + ";";
			}
			if (_authenticationMode == SqlServerAuthenticationMode.Windows)
			{
				conn += "Integrated Security=SSPI;";
			}
			else
			{
				conn += "User ID=" + UserName + ";Password=" + Password + ";";
			}
			conn += "Connect Timeout=" + TimeOut + ";";
			if (ExtendConnectionString.Length > 0)
			{
				conn += ExtendConnectionString;
			}
			return conn;
		}

		protected override ConnectionFactory CreateConnectionFactory()
		{
			return new SqlServerConnectionFactory(this);
		}

		protected override SqlModel CreateModel()
		{
			return new SqlServerSqlModel(this);
		}

		/// <summary>
		/// The server's clock.
		/// </summary>
		public override DateTime GetSystemDate(DbConnection connection, DbTransaction transaction)
		{
			using (DbCommand cmd = this.ConnectionFactory.CreateCommand(connection, transaction))
			{
				cmd.CommandText = "SELECT GETDATE()";
				return Convert.ToDateTime(cmd.ExecuteScalar());
			}
		}

		protected override string GetTestQuery()
		{
			return "SELECT 1";
		}

		public override void InitNativeTypes(DbTypeNames type)
		{
			if (type == null)
				return;

			type.Boolean = "bit";
			type.DateTime = "datetime";
			type.Byte = "tinyint";
			type.Short = "smallint";
			type.Int = "int";
			type.Long = "bigint";
			type.Money = "money";
			type.Numeric = "numeric";
			type.Decimal = "decimal";
			type.Double = "float";
			type.Real = "real";
			type.Float = "float";
			type.Char = "char";
			type.NChar = "nchar";
			type.VarChar = "varchar";
			type.NVarChar = "nvarchar";
			type.Text = "text";
			type.NText = "ntext";
			type.Guid = "uniqueidentifier";
			type.Image = "image";
			type.Binary = "binary";
			type.VarBinary = "varbinary";
		}

		/// <summary>
		/// The SQL Server tasks: attach, detach and set the recovery model of a database.
		/// </summary>
		public override DbTask[] GetTasks()
		{
			return new DbTask[] { new SqlServerAttachDatabaseTask(), new SqlServerDetachDatabaseTask(), new SqlServerSetRecoveryModeTask() };
		}

		[Browsable(true)]
		[Category("Connection")]
		[Description("Get/Set Server Name")]
		[PropertyOrder(1)]
		[Editor(typeof(NetworkConputerNameEditor), typeof(UITypeEditor))]
		[XmlAttribute]
		[DefaultValue("(local)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string ServerName
		{
			get { return _serverName; }
			set
			{
				if (_serverName != value)
				{
					_serverName = value;
					OnConnectionConfigChanged();
				}
			}
		}

		[Browsable(true)]
		[Category("Connection")]
		[Description("Get/Set Database Name")]
		[PropertyOrder(2)]
		[Editor(typeof(SqlServerDatabaseNameEditor), typeof(UITypeEditor))]
		[XmlAttribute]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string DatabaseName
		{
			get { return _databaseName; }
			set
			{
				if (_databaseName != value)
				{
					_databaseName = value;
					OnConnectionConfigChanged();
				}
			}
		}

		[Browsable(true)]
		[Category("Security")]
		[Description("Get/Set Authentication Mode")]
		[PropertyOrder(3)]
		[XmlAttribute]
		[DefaultValue(SqlServerAuthenticationMode.SqlServer)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public SqlServerAuthenticationMode AuthenticationMode
		{
			get { return _authenticationMode; }
			set
			{
				if (_authenticationMode != value)
				{
					_authenticationMode = value;
					OnConnectionConfigChanged();
				}
			}
		}

		public static string ConnectionProviderName { get { return "Microsoft SQL Server"; } }
		public static ConnectionConfig Create() { return new SqlServerConfig(); }
	}

	/// <summary>
	/// Connection factory over System.Data.SqlClient.
	/// </summary>
	public class SqlServerConnectionFactory : ConnectionFactory<SqlConnection,
																SqlTransaction,
																SqlCommand,
																SqlParameter,
																SqlDataAdapter,
																SqlCommandBuilder>
	{
		public SqlServerConnectionFactory(ConnectionConfig config) : base(config)
		{
		}

		/// <summary>
		/// providerDbTypeID is a SqlDbType value, as SQL Server's schema reports it.
		/// </summary>
		protected override void SetProviderDbTypeID(SqlParameter parameter, int providerDbTypeID)
		{
			parameter.SqlDbType = (SqlDbType)providerDbTypeID;
		}
	}
}
