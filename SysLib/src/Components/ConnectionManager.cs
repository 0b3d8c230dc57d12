using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using SysLib.ORM;
using SysLib.DataAccess;
using SysLib.DataAccess.Common;
using SysLib.DataAccess.Models.Sql;
using SysLib;

namespace SysLib.Components {
	/// <summary>
	/// Connection manager
	/// </summary>
	public class ConnectionManager : ConnectionManagerBase {
		/// <summary>
		/// Created lazily on first use and dropped on disconnect, so it never outlives a
		/// connection.
		/// </summary>
		private PersistanceFactory _persistanceManager = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConnectionManager() {
			
		}

		/// <summary>
		/// Deconstructor
		/// </summary>
		~ConnectionManager() {
            this.Disconnect();
            SysLib.GarbageCollector.FreeGC(this);
		}

		/// <summary>
		/// Gets the ORM manager.
		/// </summary>
		/// <value>The ORM manager.</value>
		internal PersistanceFactory ORMManager {
			get {
				// Stays null while disconnected, because CreatePersistanceFactory only builds it
				// when IsConnected.
				if (_persistanceManager == null) {
					CreatePersistanceFactory();
				}
				return _persistanceManager;
			}
		}

		/// <summary>
		/// Create the ORM manager.
		/// </summary>
		private void CreatePersistanceFactory() {
			if (_persistanceManager == null && this.IsConnected) {
				// The lock covers only the assignment; the null check outside it can let two
				// threads each build a factory.
				lock (this) {
					_persistanceManager = new PersistanceFactory(this);
				}
			}
		}

		/// <summary>
		/// Free the ORM manager.
		/// </summary>
		/// <remarks>
		/// this method will called when this component is disconnecting from the database.
		/// </remarks>
		private void FreePersistanceFactory() {
			// Clearing the reference makes the next access after reconnecting build a new factory
			// bound to the new connection.
			if (_persistanceManager != null) {
				_persistanceManager = null;
			}
		}

		/// <summary>
		/// Handle the disconnecting.
		/// </summary>
		/// <remarks>
		/// This method is <b>Override</b> the parent behavior to Free the PersistanceManager.
		/// </remarks>
		protected override void OnDisconnecting() {
			// Base handling runs first, then the factory is released.
			base.OnDisconnecting();
			FreePersistanceFactory();
		}

		/// <summary>
		/// Create the transaction scope.
		/// </summary>
		/// <returns></returns>
		public TransactionScope CreateTransactionScope() {
			TransactionScope iTxScope = new TransactionScope(this);
            return iTxScope;
		}

        /// <summary>
        /// Create an object instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        /// <param name="autoAssignDefaultValue">if true, all fields will be assigned with default value. If false, no field will be assigned a default value.</param>
		public T Create<T>(bool autoAssignDefaultValue) {
			// When not connected ORMManager is null, and Create returns default(T), which is null
			// for reference types.
			if (ORMManager != null) {
				return ORMManager.Create<T>(autoAssignDefaultValue);
			}
			return default(T);
		}

        /// <summary>
        /// Create an object instance. All fields will be assigned with default value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
		public T Create<T>() {
            return Create<T>(true);
		}

        /// <summary>
        /// Selects this instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ExecuteResult<List<T>> Select<T>() {
            // An empty where clause is passed on to the ORM layer as is.
            return Select<T>(string.Empty, null);
        }

        /// <summary>
        /// Selects this instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ExecuteResult<List<T>> Select<T>(DbTransaction transaction) {
            return Select<T>(string.Empty, transaction);
        }

        /// <summary>
        /// Selects this instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ExecuteResult<List<T>> Select<T>(string whereClause) {
            return Select<T>(whereClause, null);
        }

		/// <summary>
		/// Selects this instance.
		/// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="transaction"></param>
		/// <returns></returns>
        public ExecuteResult<List<T>> Select<T>(string whereClause, DbTransaction transaction) {
			if (ORMManager != null) {
                return ORMManager.Select<T>(whereClause, transaction);
			} 
			// Failures come back as an ExecuteResult carrying an exception instead of being
			// thrown, matching the other operations.
			return new ExecuteResult<List<T>>(new Exception("ORM Manager is null."));
		}

        /// <summary>
        /// Inserts the specified value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public ExecuteResult<bool> Insert<T>(T value) {
            return this.Insert<T>(value, null);
        }

		/// <summary>
		/// Inserts the specified value.
		/// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="transaction"></param>
		/// <returns></returns>
        public ExecuteResult<bool> Insert<T>(T value, DbTransaction transaction) {
			// A null transaction is passed through unchanged for the ORM layer to handle.
			if (ORMManager != null) {
                return ORMManager.Insert<T>(value, transaction);
			}
			return new ExecuteResult<bool>(new Exception("ORM Manager is null."));
		}

        /// <summary>
        /// Updates the specified value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public ExecuteResult<bool> Update<T>(T value) {
            return this.Update<T>(value, null);
        }

		/// <summary>
		/// Updates the specified value.
		/// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="transaction"></param>
		/// <returns></returns>
        public ExecuteResult<bool> Update<T>(T value, DbTransaction transaction) {
			if (ORMManager != null) {
                return ORMManager.Update<T>(value, transaction);
			}
			return new ExecuteResult<bool>(new Exception("ORM Manager is null."));
		}

        /// <summary>
        /// Deletes the specified value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public ExecuteResult<bool> Delete<T>(T value) {
            return this.Delete<T>(value, null);
        }

		/// <summary>
		/// Deletes the specified value.
		/// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="transaction"></param>
		/// <returns></returns>
        public ExecuteResult<bool> Delete<T>(T value, DbTransaction transaction) {
			if (ORMManager != null) {
                return ORMManager.Delete<T>(value, transaction);
			}
			return new ExecuteResult<bool>(new Exception("ORM Manager is null."));
		}

        /// <summary>
        /// Generates the specified DDL.
        /// </summary>
        /// <param name="ddl">The DDL.</param>
        /// <returns></returns>
        public string Generate(SqlDDL ddl) {
            // Missing config or model is logged and yields an empty string, not an exception.
            if (this.Config == null || this.Config.Model == null) {
                this.Info("Generate DDL : No config or no model assigned.", MethodBase.GetCurrentMethod().Name);
                return string.Empty;
            }

            // Provider data types are needed to map the model; with none, the result is also an
            // empty string.
            List<DbProviderDataType> iDataTypes = this.GetProviderDataTypes();
            if (iDataTypes == null || iDataTypes.Count <= 0) {
                this.Info("Generate DDL : No provider types found.", MethodBase.GetCurrentMethod().Name);
                return string.Empty;
            }

            return this.Config.Model.Generate(ddl, iDataTypes);
        }
	}
}
