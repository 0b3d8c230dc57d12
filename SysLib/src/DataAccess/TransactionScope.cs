using System;
using System.Data;
using System.Data.Common;
using SysLib.Components;

namespace SysLib.DataAccess
{
	/// <summary>
	/// A transaction on a connection manager's connection. It is rolled back on Dispose unless it
	/// was committed.
	/// </summary>
	public class TransactionScope : IDisposable
	{
		private ConnectionManager _manager;
		private DbTransaction _transaction;
		private bool _completed = false;

		/// <summary>
		/// Begins a transaction on the manager's connection.
		/// </summary>
		/// <param name="manager">Connected manager.</param>
		public TransactionScope(ConnectionManager manager)
		{
			if (manager == null || !manager.IsConnected || manager.DbConnection == null)
			{
				throw new DataAccessException("No connection assigned or connection is not connected.");
			}
			_manager = manager;
			if (_manager.DbConnection.State != ConnectionState.Open)
			{
				_manager.DbConnection.Open();
			}
			_transaction = _manager.DbConnection.BeginTransaction();
		}

		~TransactionScope()
		{
			Dispose(false);
		}

		/// <summary>
		/// The manager the transaction runs on.
		/// </summary>
		public ConnectionManager Manager
		{
			get { return _manager; }
		}

		/// <summary>
		/// The transaction, to pass to the manager's methods.
		/// </summary>
		public DbTransaction Transaction
		{
			get { return _transaction; }
		}

		/// <summary>
		/// Commits the transaction.
		/// </summary>
		public void Commit()
		{
			_transaction.Commit();
			_completed = true;
		}

		/// <summary>
		/// Rolls the transaction back.
		/// </summary>
		public void Rollback()
		{
			_transaction.Rollback();
			_completed = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && _transaction != null)
			{
				if (!_completed)
				{
					try
					{
						_transaction.Rollback();
					}
					catch
					{
					}
				}
				_transaction.Dispose();
			}
			_transaction = null;
			_manager = null;
		}
	}
}
