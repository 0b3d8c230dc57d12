using System;
using System.Data.Odbc;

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
	}
}
