// Stands in for the OLE DB data adapter and command builder used with a Microsoft Access database.
using System;
using System.Data;
using System.Data.Common;

namespace AccessDb
{
	/// <summary>
	/// Fills data sets from an <see cref="AccessCommand"/>.
	/// </summary>
	public class AccessDataAdapter : DbDataAdapter
	{
		public AccessDataAdapter()
		{
		}

		public AccessDataAdapter(AccessCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}
	}

	/// <summary>
	/// Builds insert, update and delete commands for an <see cref="AccessDataAdapter"/>.
	/// </summary>
	public class AccessCommandBuilder : DbCommandBuilder
	{
		public AccessCommandBuilder()
		{
			QuotePrefix = "[";
			QuoteSuffix = "]";
		}

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
		{
		}

		protected override string GetParameterName(int parameterOrdinal)
		{
			return "@p" + parameterOrdinal;
		}

		protected override string GetParameterName(string parameterName)
		{
			return "@" + parameterName;
		}

		protected override string GetParameterPlaceholder(int parameterOrdinal)
		{
			return "@p" + parameterOrdinal;
		}

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
		}
	}
}
