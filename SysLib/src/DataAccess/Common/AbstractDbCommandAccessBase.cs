using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Threading;
using SysLib.DataAccess;
using SysLib.Reflection;

namespace SysLib.DataAccess.Common {
    /// <summary>
    /// DB command execution base: holds the connection made from a connection config, runs
    /// commands on it and reports what happens to it through events.
    /// </summary>
    /// <remarks>
    /// Every Execute method returns an ExecuteResult; an exception is stored in the result and
    /// raised through OnException instead of being thrown.
    /// </remarks>
    public abstract class AbstractDbCommandAccessBase : DbObjectAbstractFactory {
        private ConnectionConfig _config = null;
        private DbConnection _connection = null;
        private bool _isConnected = false;
        private bool _shareConnection = true;
        private bool _isBroken = false;
        private Timer _detectTimer = null;
        private List<DbProviderDataType> _providerDataTypes = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public AbstractDbCommandAccessBase() {
        }

        /// <summary>
        /// Deconstructor.
        /// </summary>
        ~AbstractDbCommandAccessBase() {
            this.Disconnect();
            SysLib.GarbageCollector.FreeGC(this);
        }

        #region Events
        /// <summary>
        /// Raised after the connection is made.
        /// </summary>
        public event EventHandler Connected;
        /// <summary>
        /// Raised after the connection is closed.
        /// </summary>
        public event EventHandler Disconnected;
        /// <summary>
        /// Raised before the connection is closed.
        /// </summary>
        public event EventHandler Disconnecting;
        /// <summary>
        /// Raised when the broken-connection check finds the connection gone.
        /// </summary>
        public event EventHandler ConnectionBroken;
        /// <summary>
        /// Raised when the broken-connection check finds the connection back.
        /// </summary>
        public event EventHandler ConnectionAlive;
        /// <summary>
        /// Raised when Connect fails.
        /// </summary>
        public event EventHandler ConnectFailed;
        /// <summary>
        /// Raised when a command fails.
        /// </summary>
        public event ExecuteExceptionEventHandler OnException;

        private void RaiseEvent(Delegate del, params object[] args) {
            if (del == null) return;
            DelegateInvoker.Invoke(del, args);
        }

        /// <summary>
        /// Reports an exception through OnException.
        /// </summary>
        protected void RaiseException(Exception ex) {
            this.Info(ex.Message, MethodBase.GetCurrentMethod().Name);
            this.RaiseEvent(this.OnException, this, new ExecuteExceptionEventArgs(ex));
        }

        /// <summary>
        /// Called before the connection is closed; raises Disconnecting.
        /// </summary>
        protected virtual void OnDisconnecting() {
            this.RaiseEvent(this.Disconnecting, this, EventArgs.Empty);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The connection config. Setting another config while connected disconnects first.
        /// </summary>
        public ConnectionConfig Config {
            get { return _config; }
            set {
                if (_config != value) {
                    if (this.IsConnected) {
                        this.Disconnect();
                    }
                    _config = value;
                }
            }
        }

        /// <summary>
        /// True: the connection stays open between commands. False: it is opened for each command
        /// and closed after it.
        /// </summary>
        public bool ShareConnection {
            get { return _shareConnection; }
            set { _shareConnection = value; }
        }

        /// <summary>
        /// The connection; null while not connected.
        /// </summary>
        public DbConnection DbConnection {
            get { return _connection; }
        }

        /// <summary>
        /// Whether Connect succeeded and Disconnect has not been called since.
        /// </summary>
        public bool IsConnected {
            get { return _isConnected && _connection != null; }
        }
        #endregion

        #region Connect / Disconnect
        /// <summary>
        /// Connects with the config; an existing connection is closed first.
        /// </summary>
        /// <returns>true when connected.</returns>
        public virtual bool Connect() {
            if (this.IsConnected) {
                this.Disconnect();
            }
            try {
                if (_config == null) {
                    throw new DataAccessException("No connection config assigned.");
                }
                _connection = _config.ConnectionFactory.CreateConnection();
                _connection.Open();
                _isConnected = true;
                _isBroken = false;
                _config.DoConnected(_connection, null);
                if (!_shareConnection) {
                    _connection.Close();
                }
            } catch (Exception ex) {
                if (_connection != null) {
                    try { _connection.Dispose(); } catch { }
                }
                _connection = null;
                _isConnected = false;
                this.RaiseException(ex);
                this.RaiseEvent(this.ConnectFailed, this, EventArgs.Empty);
                return false;
            }

            if (_config.AutoDetectBroken && _config.AutoDetectInterval > 0) {
                int interval = _config.AutoDetectInterval * 1000;
                _detectTimer = new Timer(new TimerCallback(DetectBroken), null, interval, interval);
            }
            this.RaiseEvent(this.Connected, this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Closes the connection. Does nothing when not connected.
        /// </summary>
        public virtual void Disconnect() {
            if (_connection == null) {
                _isConnected = false;
                return;
            }
            try {
                this.OnDisconnecting();
            } catch (Exception ex) {
                this.RaiseException(ex);
            }
            if (_detectTimer != null) {
                _detectTimer.Dispose();
                _detectTimer = null;
            }
            try {
                _connection.Close();
                _connection.Dispose();
            } catch (Exception ex) {
                this.RaiseException(ex);
            }
            _connection = null;
            _isConnected = false;
            _providerDataTypes = null;
            this.RaiseEvent(this.Disconnected, this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the config's test query; on failure raises ConnectionBroken once, and on the next
        /// success after reopening raises ConnectionAlive.
        /// </summary>
        private void DetectBroken(object state) {
            DbConnection connection = _connection;
            if (connection == null || _config == null) {
                return;
            }
            bool alive;
            lock (this) {
                try {
                    if (_isBroken || (_shareConnection && connection.State != ConnectionState.Open)) {
                        connection.Close();
                        if (_shareConnection) {
                            connection.Open();
                        }
                    }
                    bool opened = OpenForCommand(null);
                    try {
                        using (DbCommand cmd = _config.ConnectionFactory.CreateCommand(connection, null)) {
                            cmd.CommandText = _config.TestQuery;
                            cmd.ExecuteScalar();
                        }
                    } finally {
                        CloseAfterCommand(opened);
                    }
                    alive = true;
                } catch {
                    alive = false;
                }
            }
            if (!alive && !_isBroken) {
                _isBroken = true;
                this.RaiseEvent(this.ConnectionBroken, this, EventArgs.Empty);
            } else if (alive && _isBroken) {
                _isBroken = false;
                this.RaiseEvent(this.ConnectionAlive, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens the connection for one command when it is not shared; true when it was opened here.
        /// </summary>
        private bool OpenForCommand(DbTransaction transaction) {
            if (!this.IsConnected) {
                throw new DataAccessException("No connection assigned or connection is not connected.");
            }
            if (transaction == null && _connection.State != ConnectionState.Open) {
                _connection.Open();
                return true;
            }
            return false;
        }

        private void CloseAfterCommand(bool opened) {
            if (opened && !_shareConnection && _connection != null) {
                _connection.Close();
            }
        }

        private DbCommand CreateCommand(string sql, DbTransaction transaction) {
            DbCommand cmd = _config.ConnectionFactory.CreateCommand(_connection, transaction);
            cmd.CommandText = sql;
            return cmd;
        }

        private static void Assign(DbCommand cmd, DbConnection connection, DbTransaction transaction) {
            if (transaction != null) {
                cmd.Connection = transaction.Connection;
                cmd.Transaction = transaction;
            } else if (cmd.Connection == null) {
                cmd.Connection = connection;
            }
        }
        #endregion

        #region Execute
        /// <summary>
        /// Runs a statement; the result is the number of rows affected.
        /// </summary>
        public ExecuteResult<int> ExecuteNonQuery(string sql) {
            return this.ExecuteNonQuery(sql, null);
        }

        /// <summary>
        /// Runs a statement in a transaction; the result is the number of rows affected.
        /// </summary>
        public ExecuteResult<int> ExecuteNonQuery(string sql, DbTransaction transaction) {
            if (!this.IsConnected) {
                return new ExecuteResult<int>(new DataAccessException("No connection assigned or connection is not connected."));
            }
            using (DbCommand cmd = this.CreateCommand(sql, transaction)) {
                return this.ExecuteNonQuery(cmd, transaction);
            }
        }

        /// <summary>
        /// Runs a command; the result is the number of rows affected.
        /// </summary>
        public ExecuteResult<int> ExecuteNonQuery(DbCommand command) {
            return this.ExecuteNonQuery(command, null);
        }

        /// <summary>
        /// Runs a command in a transaction; the result is the number of rows affected.
        /// </summary>
        public ExecuteResult<int> ExecuteNonQuery(DbCommand command, DbTransaction transaction) {
            try {
                lock (this) {
                    bool opened = this.OpenForCommand(transaction);
                    try {
                        Assign(command, _connection, transaction);
                        return new ExecuteResult<int>(command.ExecuteNonQuery());
                    } finally {
                        this.CloseAfterCommand(opened);
                    }
                }
            } catch (Exception ex) {
                this.RaiseException(ex);
                return new ExecuteResult<int>(ex);
            }
        }

        /// <summary>
        /// Runs a query; the result is the first column of the first row.
        /// </summary>
        public ExecuteResult<object> ExecuteScalar(string sql) {
            return this.ExecuteScalar(sql, null);
        }

        /// <summary>
        /// Runs a query in a transaction; the result is the first column of the first row.
        /// </summary>
        public ExecuteResult<object> ExecuteScalar(string sql, DbTransaction transaction) {
            if (!this.IsConnected) {
                return new ExecuteResult<object>(new DataAccessException("No connection assigned or connection is not connected."));
            }
            using (DbCommand cmd = this.CreateCommand(sql, transaction)) {
                return this.ExecuteScalar(cmd, transaction);
            }
        }

        /// <summary>
        /// Runs a command in a transaction; the result is the first column of the first row.
        /// </summary>
        public ExecuteResult<object> ExecuteScalar(DbCommand command, DbTransaction transaction) {
            try {
                lock (this) {
                    bool opened = this.OpenForCommand(transaction);
                    try {
                        Assign(command, _connection, transaction);
                        return new ExecuteResult<object>(command.ExecuteScalar());
                    } finally {
                        this.CloseAfterCommand(opened);
                    }
                }
            } catch (Exception ex) {
                this.RaiseException(ex);
                return new ExecuteResult<object>(ex);
            }
        }

        /// <summary>
        /// Runs a query; the result is its rows.
        /// </summary>
        public ExecuteResult<DataTable> Query(string sql) {
            return this.Query(sql, null);
        }

        /// <summary>
        /// Runs a query in a transaction; the result is its rows.
        /// </summary>
        public ExecuteResult<DataTable> Query(string sql, DbTransaction transaction) {
            if (!this.IsConnected) {
                return new ExecuteResult<DataTable>(new DataAccessException("No connection assigned or connection is not connected."));
            }
            using (DbCommand cmd = this.CreateCommand(sql, transaction)) {
                return this.Query(cmd, transaction);
            }
        }

        /// <summary>
        /// Runs a query command in a transaction; the result is its rows.
        /// </summary>
        public ExecuteResult<DataTable> Query(DbCommand command, DbTransaction transaction) {
            try {
                lock (this) {
                    bool opened = this.OpenForCommand(transaction);
                    try {
                        Assign(command, _connection, transaction);
                        DataTable table = new DataTable();
                        using (DbDataAdapter adapter = _config.ConnectionFactory.CreateDataAdapter(command)) {
                            adapter.Fill(table);
                        }
                        return new ExecuteResult<DataTable>(table);
                    } finally {
                        this.CloseAfterCommand(opened);
                    }
                }
            } catch (Exception ex) {
                this.RaiseException(ex);
                return new ExecuteResult<DataTable>(ex);
            }
        }

        /// <summary>
        /// Runs a query; the result is a recordset over the open reader, to read with Next().
        /// </summary>
        public ExecuteResult<Recordset> ExecuteDataReader(string sql) {
            if (!this.IsConnected) {
                return new ExecuteResult<Recordset>(new DataAccessException("No connection assigned or connection is not connected."));
            }
            return this.ExecuteDataReader(this.CreateCommand(sql, null), null);
        }

        /// <summary>
        /// Runs a query command in a transaction; the result is a recordset over the open reader.
        /// When the connection is not shared, it closes with the reader.
        /// </summary>
        public ExecuteResult<Recordset> ExecuteDataReader(DbCommand command, DbTransaction transaction) {
            try {
                lock (this) {
                    bool opened = this.OpenForCommand(transaction);
                    try {
                        Assign(command, _connection, transaction);
                        CommandBehavior behavior = opened ? CommandBehavior.CloseConnection : CommandBehavior.Default;
                        return new ExecuteResult<Recordset>(new Recordset(command, command.ExecuteReader(behavior)));
                    } catch {
                        this.CloseAfterCommand(opened);
                        throw;
                    }
                }
            } catch (Exception ex) {
                this.RaiseException(ex);
                return new ExecuteResult<Recordset>(ex);
            }
        }
        #endregion

        #region Schema
        /// <summary>
        /// The tables of the owner; null on failure.
        /// </summary>
        public List<DbTable> GetTables(string owner) {
            try {
                lock (this) {
                    bool opened = this.OpenForCommand(null);
                    try {
                        return _config.ConnectionFactory.GetTables(_connection, owner);
                    } finally {
                        this.CloseAfterCommand(opened);
                    }
                }
            } catch (Exception ex) {
                this.RaiseException(ex);
                return null;
            }
        }

        /// <summary>
        /// The columns of a table; null on failure.
        /// </summary>
        public List<DbColumn> GetTableColumns(string tableName) {
            return this.GetTableColumns(tableName, null);
        }

        /// <summary>
        /// The columns of a table, with their key and auto-number flags, read in a transaction;
        /// null on failure.
        /// </summary>
        public List<DbColumn> GetTableColumns(string tableName, DbTransaction transaction) {
            try {
                lock (this) {
                    bool opened = this.OpenForCommand(transaction);
                    try {
                        string table = tableName;
                        if (_config.Model != null && _config.Model.Formatter != null) {
                            table = _config.Model.Formatter.FormatTableName(tableName);
                        }
                        DataTable schema;
                        using (DbCommand cmd = this.CreateCommand("SELECT * FROM " + table, transaction)) {
                            using (DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo)) {
                                schema = reader.GetSchemaTable();
                            }
                        }
                        List<DbColumn> columns = new List<DbColumn>();
                        foreach (DataRow row in schema.Rows) {
                            DbColumn column = new DbColumn();
                            column.ColumnName = ToString(row, "ColumnName");
                            column.ColumnSize = ToInt(row, "ColumnSize");
                            column.NumericPrecision = ToInt(row, "NumericPrecision");
                            column.NumericScale = ToInt(row, "NumericScale");
                            column.ProviderTypeID = ToInt(row, "ProviderType");
                            column.DataType = schema.Columns.Contains("DataType") ? row["DataType"] as Type : null;
                            column.AllowDBNull = ToBool(row, "AllowDBNull");
                            column.IsKey = ToBool(row, "IsKey");
                            column.IsAutoIncrement = ToBool(row, "IsAutoIncrement");
                            column.IsIdentity = ToBool(row, "IsIdentity") || column.IsAutoIncrement;
                            columns.Add(column);
                        }
                        return columns;
                    } finally {
                        this.CloseAfterCommand(opened);
                    }
                }
            } catch (Exception ex) {
                this.RaiseException(ex);
                return null;
            }
        }

        private static string ToString(DataRow row, string column) {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value) return string.Empty;
            return row[column].ToString();
        }

        private static int ToInt(DataRow row, string column) {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value) return 0;
            long value = Convert.ToInt64(row[column]);
            if (value > int.MaxValue) return int.MaxValue;
            if (value < int.MinValue) return int.MinValue;
            return (int)value;
        }

        private static bool ToBool(DataRow row, string column) {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value) return false;
            return Convert.ToBoolean(row[column]);
        }

        /// <summary>
        /// The data types of the provider (from its DataTypes schema); null on failure.
        /// </summary>
        public List<DbProviderDataType> GetProviderDataTypes() {
            if (_providerDataTypes != null) {
                return _providerDataTypes;
            }
            try {
                lock (this) {
                    bool opened = this.OpenForCommand(null);
                    try {
                        DataTable schema = _config.ConnectionFactory.GetDataTypes(_connection);
                        List<DbProviderDataType> types = new List<DbProviderDataType>();
                        foreach (DataRow row in schema.Rows) {
                            DbProviderDataType type = new DbProviderDataType();
                            type.TypeName = ToString(row, "TypeName");
                            type.ProviderDbType = ToInt(row, "ProviderDbType");
                            type.ColumnSize = schema.Columns.Contains("ColumnSize") && row["ColumnSize"] != DBNull.Value ? Convert.ToInt64(row["ColumnSize"]) : 0;
                            type.CreateFormat = ToString(row, "CreateFormat");
                            type.CreateParameters = ToString(row, "CreateParameters");
                            type.DataType = ToString(row, "DataType");
                            type.IsAutoIncrementable = ToBool(row, "IsAutoIncrementable");
                            if (!schema.Columns.Contains("IsNullable") || row["IsNullable"] == DBNull.Value) {
                                type.Nullable = DbProviderDataTypeNullable.Unknown;
                            } else {
                                type.Nullable = Convert.ToBoolean(row["IsNullable"]) ? DbProviderDataTypeNullable.AllowNull : DbProviderDataTypeNullable.NotAllowed;
                            }
                            types.Add(type);
                        }
                        _providerDataTypes = types;
                        return types;
                    } finally {
                        this.CloseAfterCommand(opened);
                    }
                }
            } catch (Exception ex) {
                this.RaiseException(ex);
                return null;
            }
        }

        /// <summary>
        /// The database's current date and time.
        /// </summary>
        public DateTime GetSystemDateTime() {
            return this.GetSystemDateTime(null);
        }

        /// <summary>
        /// The database's current date and time, read in a transaction.
        /// </summary>
        public DateTime GetSystemDateTime(DbTransaction transaction) {
            lock (this) {
                bool opened = this.OpenForCommand(transaction);
                try {
                    return _config.GetSystemDate(_connection, transaction);
                } finally {
                    this.CloseAfterCommand(opened);
                }
            }
        }
        #endregion
    }
}
