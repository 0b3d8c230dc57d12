/*
 * Turns method calls on the type T into database commands. Create wraps a connection, an optional
 * transaction and a connection factory in a RealProxy and returns its transparent proxy, and each
 * call made on that proxy arrives in Invoke. Invoke fetches the cached command text, command type
 * and prototype parameters for the called method from SqlParameterCache. It binds the call's
 * arguments to the command parameters by position and name, executes the command, and returns
 * output parameter values as out/ref results. The method's declared return type chooses between
 * filling a DataSet, DataTable or SingleRow from the reader, returning a return parameter,
 * returning the affected-row count, or returning nothing.
 */
using System;
using System.Runtime.Remoting.Proxies;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Data.Common;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;

using SysLib.Components;

namespace SysLib.DataAccess {
    /// <summary>
    /// The class constraint lets Create hand back the proxy with as T, which yields null when the
    /// proxy cannot be cast to T.
    /// </summary>
    public sealed class SqlExecutor<T> : RealProxy where T : class {

        private ConnectionFactory factory;

        private readonly DbConnection connection;
        private readonly DbTransaction transaction;
        /// <summary>
        /// Invoke opens the connection before executing and closes it afterwards only when this is
        /// true; the constructor sets it false, so the caller controls the connection state.
        /// </summary>
        private readonly bool closeConnection;

        #region Constructor with connection, transaction, commandBase, config

        /// <summary>
        /// Reached only through the Create methods; a null transaction is accepted and is assigned
        /// to each command as is.
        /// </summary>
        private SqlExecutor(DbConnection conn, DbTransaction tran, ConnectionFactory fac )
            : base(typeof(T)) {

            if (conn == null) {
                throw new ArgumentException("Connection is null.");
            }

            if (fac == null) {
                throw new ArgumentException("Connection Factory is null.");
            }

            this.connection = conn;
            this.transaction = tran;
            this.factory = fac;
            this.closeConnection = false;
        }

        #endregion

        #region Synchronouse Proxy Message Implementation

        /// <summary>
        /// 실제 DB 명령을 실행하는 루틴
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override IMessage Invoke(IMessage msg) {
            // The remoting layer delivers every proxied call as a message, and only method-call
            // messages can be handled.
            IMethodCallMessage mcm = msg as IMethodCallMessage;

            if (mcm == null) {
                throw new ArgumentException("Failed to cast IMessage to IMethodCallMessage");
            }

            // Arguments are matched to parameters one by one by index, so methods with varargs are
            // rejected.
            if (mcm.HasVarArgs) {
                throw new ArgumentException("Variable arguments are not supprted by SQL Server");
            }

            MethodInfo info = (MethodInfo)mcm.MethodBase;

            Type returnType = info.ReturnType;
            // Full names are compared to detect a void return, which later selects the branch that
            // returns null.
            bool returnVoid = (returnType == null || returnType.FullName == typeof(void).FullName);

            // Built once per MethodInfo and reused; it holds the command text and type, the
            // prototype parameters, and whether the method returns rows or a value.
            SqlParameterCacheEntry entry = SqlParameterCache.GetEntry(factory, info);

            using (DbCommand cmd = connection.CreateCommand()) {
                cmd.Transaction = transaction;
                cmd.CommandType = entry.CommandType;
                cmd.CommandText = entry.CommandText;

                #region Parameter Mapping

                // For a stored procedure the factory fills cmd.Parameters from the database, and
                // the cached parameters are then used only to find those derived parameters by
                // name; for other commands the cached parameters are added directly.
                bool IsStoredProcedure = cmd.CommandType == CommandType.StoredProcedure;
                if (IsStoredProcedure) {
                    factory.DerivedParameters(cmd);
                }

                DbParameter[] parameters = entry.GetParameters();

                // Advanced once for each parameter that consumes an argument, so it must end at
                // argCount - 1; for example, two arguments and a cached list of a skipped return
                // parameter plus two inputs end at 1.
                int index = -1;
                // Holds the ExecuteNonQuery row count and stays -1 when a record set is read.
                int retVal = -1;
                int argCount = mcm.ArgCount;

                object retObj = null;

                // Names are tried both as they stand and with this prefix put in front, so cached
                // and argument names match whether or not they carry the prefix.
                String parameterPrefix = factory.GetParameterPrefix();

                foreach (DbParameter tmp in parameters) {

                    DbParameter discoveredParam = null;

                    if (!IsStoredProcedure) {
                        discoveredParam = tmp;
                        cmd.Parameters.Add(discoveredParam);
                    } else {
                        // The exact name is tried first, then the prefixed name; a cached
                        // parameter with no derived counterpart aborts the call before anything
                        // runs.
                        if (cmd.Parameters.Contains(tmp.ParameterName)) {
                            discoveredParam = cmd.Parameters[tmp.ParameterName];
                        } else if (cmd.Parameters.Contains(parameterPrefix + tmp.ParameterName)) {
                            discoveredParam = cmd.Parameters[parameterPrefix + tmp.ParameterName];
                        } else {
                            discoveredParam = null;
                            throw new ArgumentException(String.Format("Parameter Name : {0} not exits in {1}", tmp.ParameterName, cmd.CommandText));
                        }
                    }

                    if (discoveredParam != null) {
                        // When ReturnsValue is set, the return parameter, the only cached name that starts
                        // with "@" or ":", is skipped and consumes no argument.
                        if (!(entry.ReturnsValue && tmp.ParameterName.StartsWith("@"))) {
                            if (!(entry.ReturnsValue && tmp.ParameterName.StartsWith(":"))) {
                                // The pre-increment claims the next argument; having more
                                // consuming parameters than arguments means the method signature
                                // and the command disagree.
                                if (++index >= argCount) {
                                    throw new ArgumentException("Too many parameters passed");
                                }

                                // Parameters must appear in the same order as the method's
                                // arguments: the name at this position, with or without the prefix
                                // and ignoring case, must match the argument's name.
                                if (!discoveredParam.ParameterName.Equals(mcm.GetArgName(index), StringComparison.InvariantCultureIgnoreCase)
                                    && !(discoveredParam.ParameterName.Equals(parameterPrefix + mcm.GetArgName(index), StringComparison.InvariantCultureIgnoreCase))) {
                                    throw new ArgumentException("Parameter name '" + discoveredParam.ParameterName + "' does not match defined name", mcm.GetArgName(index));
                                }

                                // Output and return-value parameters still use up an argument slot
                                // but get no input value; their values are collected after
                                // execution.
                                if (discoveredParam.Direction != ParameterDirection.ReturnValue
                                    && discoveredParam.Direction != ParameterDirection.Output)//return일경우는 아에 무시해준다.
                                {
                                    object arg = mcm.Args[index];

                                    // An argument that is itself a DbParameter contributes only
                                    // its Value, and null becomes DBNull.Value so the provider
                                    // sends SQL NULL.
                                    if (arg is DbParameter) {
                                        DbParameter que = (DbParameter)mcm.Args[index];
                                        discoveredParam.Value = que.Value != null ? que.Value : DBNull.Value;
                                    } else {
                                        discoveredParam.Value = arg != null ? arg : DBNull.Value;
                                    }
                                } 
                            }
                        }
                    }
                }

                // Together with the check above, this means each argument is bound to exactly one
                // parameter.
                if (index < argCount - 1) {
                    throw new ArgumentException("Not enough parameters passed");
                }

                #endregion

                // Gets one entry per method argument, in argument order, which becomes the
                // out-argument array of the ReturnMessage.
                List<Object> outPutParameters = new List<object>(mcm.ArgCount);

                try {
                    if (closeConnection) {
                        connection.Open();
                    }

                    // Recordset mode comes from the cached entry; the concrete return type then
                    // picks the reader behavior.
                    if (entry.ReturnsRecordset) {

                        bool RetSingleRow = false;
                        CommandBehavior behavior = CommandBehavior.Default;

                        // A DataSet collects every result set, a DataTable asks for a single
                        // result, and a SingleRow asks for a single result and a single row.
                        if (returnType == typeof(DataSet)) {
                            retObj = new DataSet();
                        } else if (returnType == typeof(DataTable)) {
                            behavior = CommandBehavior.SingleResult;
                        } else if (returnType == typeof(SingleRow)) {
                            behavior = CommandBehavior.SingleResult | CommandBehavior.SingleRow;
                            RetSingleRow = true;
                        } else {
                            throw new ArgumentException("DataSet, DataTable or SingleRow must be returned", "Return value");
                        }

                        using (DbDataReader reader = cmd.ExecuteReader(behavior)) {

                            // Single Row 가 아닌경우 DataTable 들을 모두 가져온다.
                            if (!RetSingleRow) {
                                do {

                                    // Columns take the reader's reported names and field types for
                                    // the current result set.
                                    DataColumn[] cols = GetColumnInfo(reader);

                                    // One buffer is reused for every row, since Rows.Add copies
                                    // the values into the new row.
                                    object[] values = new object[cols.Length];

                                    DataTable table = new DataTable();
                                    // Notifications and constraint checks are suspended while rows
                                    // load and are resumed by EndLoadData.
                                    table.BeginLoadData();
                                    table.Columns.AddRange(cols);

                                    while (reader.Read()) {
                                        reader.GetValues(values);
                                        table.Rows.Add(values);
                                    }

                                    table.EndLoadData();
                                    // Marks the loaded rows Unchanged so the table does not report
                                    // them as new additions.
                                    table.AcceptChanges();

                                    // For a DataSet each table is appended and the loop moves on
                                    // with NextResult; otherwise the first table is the result and
                                    // the loop stops.
                                    if (retObj != null && retObj is DataSet) {
                                        ((DataSet)retObj).Tables.Add(table);
                                    } else
                                    {
                                        retObj = table;
                                        break;
                                    }
                                } while (reader.NextResult());
                            } else {
                                DataColumn[] cols = GetColumnInfo(reader);

                                object[] values = new object[cols.Length];

                                SingleRow tb = new SingleRow();
                                tb.BeginLoadData();
                                tb.Columns.AddRange(cols);

                                // Only the first row is read; with no rows the SingleRow keeps its
                                // columns but has no rows.
                                if (reader.Read()) {
                                    reader.GetValues(values);
                                    tb.Rows.Add(values);
                                }
                                tb.EndLoadData();
                                tb.AcceptChanges();

                                retObj = tb;
                            }

                            // The reader is closed before output parameters are read below,
                            // because ADO.NET providers expose output values only after the reader
                            // is closed.
                            reader.Close();
                            GarbageCollector.FreeGC(reader);
                        }

                    } else {
                        // The affected-row count becomes the method result when the method returns
                        // int.
                        retVal = cmd.ExecuteNonQuery();
                    }

                    // 출력 파라메터에 대한 부분 처리
                    for (int i = 0; i < mcm.ArgCount; i++) {

                        // For each argument the command parameter is found with or without the
                        // prefix; Input parameters and DB nulls give null, and the others give the
                        // value the database set, which fills out and ref arguments.
                        DbParameter discoveredParam = null;
                        if (cmd.Parameters.Contains(mcm.GetArgName(i))) {
                            discoveredParam = cmd.Parameters[mcm.GetArgName(i)];
                        }
                        else if (cmd.Parameters.Contains(parameterPrefix + mcm.GetArgName(i))) {
                            discoveredParam = cmd.Parameters[parameterPrefix + mcm.GetArgName(i)];
                        }

                        if (discoveredParam != null) {
                            outPutParameters.Add(discoveredParam.Direction != ParameterDirection.Input && discoveredParam.Value != DBNull.Value ? discoveredParam.Value : null);
                        } else {
                            // An argument with no matching command parameter fails here even
                            // though the command has already run.
                            throw new ArgumentException("Parameter name '" + mcm.GetArgName(i) + "' does not match defined name", mcm.GetArgName(i));
                        }
                    }

                } finally {
                    if (closeConnection) {
                        connection.Close();
                    }
                }

                #region return processing

                // Checked in this order: recordset, then a return parameter value, then void, then
                // int; any other return type throws after execution.
                if (entry.ReturnsRecordset) {
                    GarbageCollector.FreeGC(cmd);
                    return new ReturnMessage(retObj, outPutParameters.ToArray(), outPutParameters.Count, mcm.LogicalCallContext, mcm);

                } else if (entry.ReturnsValue) {
                    
                    // Reads the parameter named by the entry's ReturnParameter, which is either
                    // the return-value parameter or the named output; DBNull becomes null so that
                    // reference and Nullable returns get null.
                    var retValue = ((IDataParameter)cmd.Parameters[entry.ReturnParameter]).Value;
                    if (retValue == DBNull.Value) {
                        retValue = null;
                    }

                    GarbageCollector.FreeGC(cmd);
                    return new ReturnMessage(retValue, outPutParameters.ToArray(), outPutParameters.Count, mcm.LogicalCallContext, mcm);

                } else if (returnVoid) {
                    GarbageCollector.FreeGC(cmd);
                    return new ReturnMessage(null, outPutParameters.ToArray(), outPutParameters.Count, mcm.LogicalCallContext, mcm);

                } else if (returnType == typeof(int))
                {
                    GarbageCollector.FreeGC(cmd);
                    return new ReturnMessage(retVal, outPutParameters.ToArray(), outPutParameters.Count, mcm.LogicalCallContext, mcm);
                } else {
                    GarbageCollector.FreeGC(cmd);
                    throw new ArgumentException("Method must return SqlReturn-marked value, DataSet, DataTable, SingleRow, Int or Void", "Return value");
                }
                #endregion
            }
        }

        /// <summary>
        /// 반환 데이터셋 정보를 가져온다.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private static DataColumn[] GetColumnInfo(DbDataReader reader) {
            // Builds one column per field, in reader order; duplicate column names from the query
            // make AddRange throw.
            List<DataColumn> cols = new List<DataColumn>(reader.FieldCount);

            for (int i = 0; i < reader.FieldCount; i++) {
                string name = reader.GetName(i);
                Type type = reader.GetFieldType(i);
                cols.Add(new DataColumn(name, type));
            }

            return cols.ToArray();
        }

        #endregion

        #region Create Methods

        /// <summary>
        /// SqlExecutor를 Create 한다.
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public static T Create(ConnectionManager manager) {
            // Uses the manager's current connection and the factory from its configuration, with
            // no transaction.
            var config = manager.Config;
            return new SqlExecutor<T>(manager.DbConnection, null, config.ConnectionFactory).GetTransparentProxy() as T;
        }
        public static T Create(ConnectionManager manager, DbTransaction transaction) {
            var config = manager.Config;
            return new SqlExecutor<T>(manager.DbConnection, transaction, config.ConnectionFactory).GetTransparentProxy() as T;
        }
        
        /// <summary>
        /// The caller supplies both the connection and the factory, and commands run without a
        /// transaction.
        /// </summary>
        public static T Create(DbConnection connection, ConnectionFactory factory) {
            return new SqlExecutor<T>(connection, null, factory).GetTransparentProxy() as T;
        }
        public static T Create(DbTransaction transaction, ConnectionFactory factory) {
            // A null transaction gives a null proxy rather than an exception; otherwise commands
            // run on the transaction's own connection.
            if (transaction == null) {
                return null;
            }
            return new SqlExecutor<T>(transaction.Connection, transaction, factory).GetTransparentProxy() as T;
        }
        #endregion
    }
}
