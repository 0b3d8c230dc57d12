using System;
using System.ComponentModel;
using System.Xml.Serialization;

using AccessDb;
using SysLib.Design;
using SysLib.DataAccess.Models.Sql;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Connection to a Microsoft Access database file.
	/// </summary>
	/// <remarks>
	/// Mono has no OLE DB, so connections go through the AccessDb provider (stubs/AccessDb), which
	/// keeps the Access file as SQLite and runs the Access SQL sent to it.
	/// </remarks>
	[Serializable]
	public class MsAccessConfig : OleDbConfig
	{
		private string _fileName = string.Empty;

		public MsAccessConfig()
			: base()
		{
		}

		public MsAccessConfig(string fileName)
			: this()
		{
			FileName = fileName;
		}

		~MsAccessConfig()
		{
		}

		protected override string GetUniqueName()
		{
			return _fileName;
		}

		public override string GetConnectionString()
		{
			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + _fileName + ";";
			if (Password.Length > 0)
			{
				connectionString += "Jet OLEDB:Database Password=" + Password + ";";
			}
			if (ExtendConnectionString.Length > 0)
			{
				connectionString += ExtendConnectionString;
			}
			return connectionString;
		}

		protected override ConnectionFactory CreateConnectionFactory()
		{
			return new MsAccessConnectionFactory(this);
		}

		protected override SqlModel CreateModel()
		{
			return new MsAccessSqlModel(this);
		}

		/// <summary>
		/// Access database file (.mdb).
		/// </summary>
		[Browsable(true)]
		[Description("Get/Set Access database file name")]
		[Category("Connection")]
		[PropertyOrder(1)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string FileName
		{
			get { return _fileName; }
			set
			{
				if (_fileName != value)
				{
					_fileName = value;
					OnConnectionConfigChanged();
				}
			}
		}

		public static string ConnectionProviderName { get { return "Microsoft Access"; } }
		public static ConnectionConfig Create() { return new MsAccessConfig(); }
	}

	/// <summary>
	/// Connection factory of Access files, over the AccessDb provider.
	/// </summary>
	public class MsAccessConnectionFactory : ConnectionFactory<AccessConnection,
																AccessTransaction,
																AccessCommand,
																AccessParameter,
																AccessDataAdapter,
																AccessCommandBuilder>
	{
		public MsAccessConnectionFactory(ConnectionConfig config) : base(config)
		{
		}
	}
}
