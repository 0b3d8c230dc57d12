// Stands in for an OLE DB transaction on a Microsoft Access database; it is a SQLite transaction
// on the file that holds the database.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace AccessDb
{
	/// <summary>
	/// Transaction on an <see cref="AccessConnection"/>.
	/// </summary>
	public class AccessTransaction : DbTransaction
	{
		private AccessConnection _connection;
		private SqliteTransaction _inner;

		internal AccessTransaction(AccessConnection connection, SqliteTransaction inner)
		{
			_connection = connection;
			_inner = inner;
		}

		internal SqliteTransaction Inner
		{
			get { return _inner; }
		}

		protected override DbConnection DbConnection
		{
			get { return _connection; }
		}

		public override IsolationLevel IsolationLevel
		{
			get { return _inner.IsolationLevel; }
		}

		public override void Commit()
		{
			_inner.Commit();
		}

		public override void Rollback()
		{
			_inner.Rollback();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _inner != null)
			{
				_inner.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
