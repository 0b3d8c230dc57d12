// Stands in for an OLE DB command against a Microsoft Access database. The Access SQL is run as
// written on the SQLite file that holds the database; AccessSql translates only what SQLite lacks.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace AccessDb
{
	/// <summary>
	/// A command in Access SQL.
	/// </summary>
	public class AccessCommand : DbCommand
	{
		private AccessConnection _connection;
		private AccessTransaction _transaction;
		private readonly AccessParameterCollection _parameters = new AccessParameterCollection();

		public AccessCommand()
		{
			CommandText = string.Empty;
			CommandTimeout = 30;
			CommandType = CommandType.Text;
			UpdatedRowSource = UpdateRowSource.None;
			DesignTimeVisible = true;
		}

		public AccessCommand(string commandText, AccessConnection connection)
			: this()
		{
			CommandText = commandText;
			_connection = connection;
		}

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }

		protected override DbConnection DbConnection
		{
			get { return _connection; }
			set { _connection = (AccessConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return _parameters; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return _transaction; }
			set { _transaction = (AccessTransaction)value; }
		}

		public override void Cancel()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new AccessParameter();
		}

		public override void Prepare()
		{
		}

		/// <summary>
		/// Builds the SQLite command for one run: the translated text and the current parameter values.
		/// </summary>
		private SqliteCommand CreateInner()
		{
			if (_connection == null || _connection.Inner == null || _connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
			}
			if (CommandType != CommandType.Text)
			{
				throw new NotSupportedException("Only text commands are supported.");
			}
			SqliteCommand inner = _connection.Inner.CreateCommand();
			inner.CommandText = AccessSql.Translate(CommandText);
			inner.CommandTimeout = CommandTimeout;
			if (_transaction != null)
			{
				inner.Transaction = _transaction.Inner;
			}
			foreach (AccessParameter p in _parameters.Items)
			{
				SqliteParameter sp = new SqliteParameter();
				sp.ParameterName = p.ParameterName;
				if (p.IsDbTypeSet)
				{
					sp.DbType = p.DbType;
				}
				sp.Value = p.Value ?? DBNull.Value;
				inner.Parameters.Add(sp);
			}
			return inner;
		}

		public override int ExecuteNonQuery()
		{
			using (SqliteCommand inner = CreateInner())
			{
				return inner.ExecuteNonQuery();
			}
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.SingleResult))
			{
				return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			SqliteCommand inner = CreateInner();
			return new AccessDataReader(inner.ExecuteReader(behavior));
		}
	}
}
