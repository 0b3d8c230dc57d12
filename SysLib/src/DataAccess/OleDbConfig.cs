using System;
using System.Data.Common;
using System.Data.OleDb;

using SysLib.DataAccess.Models.Sql;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Base of the configs that connect through OLE DB (Jet: Access files, dBASE directories, UDL files).
	/// </summary>
	[Serializable]
	public abstract class OleDbConfig : ConnectionConfig
	{
		public OleDbConfig()
			: base()
		{
		}

		~OleDbConfig()
		{
		}

		protected override ConnectionFactory CreateConnectionFactory()
		{
			return new OleDbConnectionFactory(this);
		}

		public override DateTime GetSystemDate(DbConnection connection, DbTransaction transaction)
		{
			// Jet runs in this process on a local file, so the database clock is this machine's.
			return DateTime.Now;
		}

		protected override string GetTestQuery()
		{
			return "SELECT 1";
		}

		public override void InitNativeTypes(DbTypeNames type)
		{
			if (type == null)
				return;

			type.Boolean = "BIT";
			type.DateTime = "DATETIME";
			type.Byte = "BYTE";
			type.Short = "SHORT";
			type.Int = "LONG";
			type.Long = "LONG";
			type.Money = "CURRENCY";
			type.Numeric = "NUMERIC";
			type.Decimal = "DECIMAL";
			type.Double = "DOUBLE";
			type.Real = "SINGLE";
			type.Float = "FLOAT";
			type.Char = "CHAR";
			type.NChar = "CHAR";
			type.VarChar = "VARCHAR";
			type.NVarChar = "VARCHAR";
			type.Text = "MEMO";
			type.NText = "MEMO";
			type.Guid = "GUID";
			type.Image = "LONGBINARY";
			type.Binary = "BINARY";
			type.VarBinary = "VARBINARY";
		}
	}

	/// <summary>
	/// Connection factory over System.Data.OleDb.
	/// </summary>
	public class OleDbConnectionFactory : ConnectionFactory<OleDbConnection,
															OleDbTransaction,
															OleDbCommand,
															OleDbParameter,
															OleDbDataAdapter,
															OleDbCommandBuilder>
	{
		public OleDbConnectionFactory(ConnectionConfig config) : base(config)
		{
		}

		/// <summary>
		/// providerDbTypeID is an OleDbType value, as the OLE DB schema reports it.
		/// </summary>
		protected override void SetProviderDbTypeID(OleDbParameter parameter, int providerDbTypeID)
		{
			parameter.OleDbType = (OleDbType)providerDbTypeID;
		}
	}
}
