/*
 * Maps classes marked with table and column attributes to database tables, and runs select,
 * insert, update and delete for them through a connection manager. FindType reads a class's
 * attributes once and caches the result by full type name. FindTable reads a table's columns from
 * the open connection once and caches them by table name. ResolveReferences then links each mapped
 * property to its column. Each operation builds its parameterized command on first use and keeps
 * it on the cached type entry; later calls only fill values and execute. Both caches are refreshed
 * when the manager raises Disconnecting.
 */
namespace SysLib.ORM
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Reflection;
    
    /// <summary>
    /// Provides functionality relating to the persistance behavior for SysLib.
    /// </summary>
    internal class PersistanceFactory
    {
        /// <summary>
        /// Supplies the connection, configuration, parameter formatter and execution calls. It may
        /// be null, in which case FindTable returns null and no command can be built.
        /// </summary>
        private SysLib.Components.ConnectionManager _manager;

        /// <summary>
        /// Holds ORMDataTable entries keyed by table name, filled lazily by FindTable from the live
        /// schema.
        /// </summary>
        private ORMDataCache _dataCache;
        /// <summary>
        /// Holds ORMObjectType entries keyed by the class's full name, filled lazily by FindType.
        /// These entries also carry the built select, insert, update and delete commands.
        /// </summary>
        private ORMTypeCache _typeCache;

        /// <summary>
        /// Produces the SELECT, INSERT, UPDATE, DELETE and WHERE text that the CRUD methods put
        /// into their commands.
        /// </summary>
        private CommandTextBuilder _commandTextBuilder;

        /// <summary>
        /// Initializes a new instance equivalent to the processes provided for the constructors.
        /// </summary>
        private PersistanceFactory()
        {
            // Each helper receives this factory, so the caches and the builder are bound to this
            // instance and its manager.
            _dataCache = new ORMDataCache(this);
            _typeCache = new ORMTypeCache(this);

            _commandTextBuilder = new CommandTextBuilder(this);
        }

        /// <summary>
        /// Initializes a new instance of the PersistanceFactory class using the specified arguments for mapping to database.
        /// </summary>
        /// <param name="manager">Connection manager to be used to access the database.</param>
        public PersistanceFactory(SysLib.Components.ConnectionManager manager)
            : this()
        {
            // A null manager is accepted. Later operations then find no table and return errors
            // instead of running commands.
            _manager = manager;

            if (_manager != null)
            {
                // Refreshing the caches on disconnect keeps table and type metadata from an
                // earlier connection from being reused.
                _manager.Disconnecting += new EventHandler(_manager_Disconnecting);
            }
        }

        /// <summary>
        /// Destroy the PersistanceFactory instance.
        /// </summary>
        ~PersistanceFactory()
        {
            // Drops the references to the caches and the builder, then detaches from the manager's
            // event.
            _commandTextBuilder = null;

            _typeCache = null;
            _dataCache = null;

            if (_manager != null)
            {
                // Removing with a new delegate works because delegates compare equal when they
                // have the same target and method.
                _manager.Disconnecting -= new EventHandler(_manager_Disconnecting);
            }

            _manager = null;
        }

        /// <summary>
        /// Gets the DataCache for PersistanceFactory, 
        /// which provides table structure information for a database.
        /// </summary>
        internal ORMDataCache DataCache
        {
            get { return _dataCache; }
        }

        /// <summary>
        /// Gets the TypeCache for PersistanceFactory, 
        /// which provides entity structure information for class object.
        /// </summary>
        internal ORMTypeCache TypeCache
        {
            get { return _typeCache; }
        }

        /// <summary>
        /// Exposes the text builder that Select, Insert, Update and Delete use to form their
        /// statements.
        /// </summary>
        internal CommandTextBuilder CommandBuilder
        {
            get { return _commandTextBuilder; }
        }

        /// <summary>
        /// Returns the parameter name used both to create each parameter and to look it up again
        /// when values are filled. Both steps must go through this method so the names match.
        /// </summary>
        internal string FormatParameterName(string name)
        {
            if (_manager == null || _manager.Config == null || _manager.Config.Model == null || _manager.Config.Model.Formatter == null)
            {
                // Falls back to an at-sign prefix when any link in the manager, config, model and
                // formatter chain is null; for example "Id" becomes "@Id".
                return string.Concat("@", name);
            }

            return _manager.Config.Model.Formatter.FormatParameterName(name);
        }

        /// <summary>
        /// Refresh runs on every disconnect, so the next operation after reconnecting reads the
        /// schema and attributes again.
        /// </summary>
        private void _manager_Disconnecting(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Gets a ORMDataTable object with the specified table name relating to a connected database.
        /// </summary>
        /// <param name="tableName">Table name to get.</param>
        /// <param name="transaction">Database transaction that associates to a database transaction.</param>
        /// <returns>
        /// A ORMDataTable class instance.
        /// </returns>
        private ORMDataTable FindTable(string tableName, DbTransaction transaction)
        {
            // Without a connected manager, nothing is read or cached, so a later call can still
            // fill the cache once connected.
            if (_manager == null || !_manager.IsConnected)
            {
                return null;
            }

            // The schema is read only on the first request for a table name; later calls return
            // the cached entry.
            if (!_dataCache.Tables.Contains(tableName))
            {
                ORMDataTable dataTable = new ORMDataTable();
                dataTable.TableName = tableName;

                // Each column's name, size, precision, scale, provider type id and key, identity
                // and auto-increment flags are copied into an ORMDataColumn.
                List<SysLib.DataAccess.DbColumn> columns = _manager.GetTableColumns(tableName, transaction);

                if (columns != null
                    && columns.Count > 0)
                {
                    foreach (SysLib.DataAccess.DbColumn column in columns)
                    {
                        ORMDataColumn dataColumn = new ORMDataColumn();
                        dataColumn.ColumnName = column.ColumnName;
                        dataColumn.Size = column.ColumnSize;
                        // A precision or scale outside 0 to 255 makes Convert.ToByte throw
                        // OverflowException, which propagates to the caller.
                        dataColumn.Precision = Convert.ToByte(column.NumericPrecision);
                        dataColumn.Scale = Convert.ToByte(column.NumericScale);
                        dataColumn.ProviderDataTypeID = column.ProviderTypeID;
                        dataColumn.IsIdentity = column.IsIdentity;
                        dataColumn.IsKey = column.IsKey;
                        dataColumn.IsAutoIncrement = column.IsAutoIncrement;
                        dataTable.Columns.Add(dataColumn);
                    }
                }

                // The table is cached even when no columns came back, so the column read is not
                // repeated until a refresh.
                _dataCache.Tables.Add(dataTable);
            }

            // Property-to-column binding in ResolveReferences indexes this table's Columns by
            // column name.
            return _dataCache.Tables[tableName];
        }

        /// <summary>
        /// Find ORMObjectType based on specified object type.
        /// </summary>
        /// <param name="objectType">The object type that link to ORMObjectType.</param>
        private ORMObjectType FindType(Type objectType)
        {
            // Returns null for a missing type. Callers treat a null result as an unmapped type.
            if (objectType == null)
            {
                return null;
            }

            // The full name is the cache key, so two generic instantiations of a type get separate
            // entries.
            string typeName = objectType.FullName;

            DebugManager.Instance.Info(string.Format("Find Object Type : {0}", typeName),
                    GetType().Name, MethodBase.GetCurrentMethod().Name);

            // The reflection below runs only on a cache miss. When it bails out with null, nothing
            // is cached, so an unmapped type is reflected again on every call.
            if (!_typeCache.Types.Contains(typeName))
            {
                // Inherited attributes count, and only the first TableNameAttribute is used. A
                // class without one is not mapped.
                object[] classTableAttributes = objectType.GetCustomAttributes(typeof(TableNameAttribute), true);

                if (classTableAttributes == null
                    || classTableAttributes.Length <= 0
                    || classTableAttributes[0] == null
                    || !(classTableAttributes[0] is TableNameAttribute))
                {
                    return null;
                }


                ORMObjectType objectTypeInfo = new ORMObjectType();
                objectTypeInfo.TypeName = typeName;
                objectTypeInfo.MapTableName = (classTableAttributes[0] as TableNameAttribute).TableName;
                objectTypeInfo.ReadOnly = (classTableAttributes[0] as TableNameAttribute).ReadOnly;

                Type[] types = new Type[] { typeof(DataRow) };

                // Type.GetMethod with a parameter-type array finds only a public Assign(DataRow).
                // When one exists, Select passes each row to it instead of setting properties one
                // by one.
                MethodInfo methodInfo = objectType.GetMethod("Assign", types);

                if (methodInfo != null)
                {
                    objectTypeInfo.IsImplementAssignFromDataRow = true;
                }
                else
                {
                    objectTypeInfo.IsImplementAssignFromDataRow = false;
                }


                // Marks whether Create and Select build instances through ProxyClassFactory or
                // through DynamicAccess.
                object[] classAutoImplementAttributes = objectType.GetCustomAttributes(typeof(SysLib.Design.AutoImplementAttribute), true);

                if (classAutoImplementAttributes == null || classAutoImplementAttributes.Length <= 0)
                {
                    objectTypeInfo.IsAutoImplement = false;
                }
                else
                {
                    objectTypeInfo.IsAutoImplement = true;
                }


                // Both public and non-public instance properties are scanned. Only those carrying
                // ColumnNameAttribute become mapped properties.
                PropertyInfo[] properties = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                // A class with no instance properties at all yields null and is not cached. A
                // class with properties but no column attributes is cached with an empty property
                // list.
                if (properties == null || properties.Length <= 0)
                {
                    return null;
                }

                foreach (PropertyInfo propertyInfo in properties)
                {
                    // The first ColumnNameAttribute names the column this property maps to.
                    // Properties without it are skipped entirely.
                    object[] propertyColumnAttributes = propertyInfo.GetCustomAttributes(typeof(ColumnNameAttribute), true);

                    if (propertyColumnAttributes != null
                        && propertyColumnAttributes.Length > 0
                        && propertyColumnAttributes[0] != null
                        && propertyColumnAttributes[0] is ColumnNameAttribute)
                    {
                        ColumnNameAttribute columnAttribute = propertyColumnAttributes[0] as ColumnNameAttribute;


                        ORMObjectProperty objectProperty = new ORMObjectProperty();
                        objectProperty.PropertyName = propertyInfo.Name;
                        objectProperty.PropertyType = propertyInfo.PropertyType;
                        objectProperty.MapColumnName = columnAttribute.ColumnName;

                        // A DefaultValueAttribute on any mapped property also flags the whole
                        // type. Create checks that flag before it loops over properties.
                        object[] defaultValueAttributes = propertyInfo.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true);

                        if (defaultValueAttributes != null
                            && defaultValueAttributes.Length > 0
                            && defaultValueAttributes[0] != null
                            && defaultValueAttributes[0] is System.ComponentModel.DefaultValueAttribute)
                        {
                            objectProperty.HasDefaultValue = true;
                            objectProperty.DefaultValue = (defaultValueAttributes[0] as System.ComponentModel.DefaultValueAttribute).Value;
                            objectTypeInfo.HasDefaultValue = true;
                        }
                        else
                        {
                            objectProperty.HasDefaultValue = false;
                        }

                        // Only records the mark. Which columns are left out of an insert depends
                        // on the table's auto-increment flags, not on this mark.
                        object[] autoGenerateAttributes = propertyInfo.GetCustomAttributes(typeof(AutoGenerateAttribute), true);

                        if (autoGenerateAttributes != null
                            && autoGenerateAttributes.Length > 0
                            && autoGenerateAttributes[0] != null
                            && autoGenerateAttributes[0] is AutoGenerateAttribute)
                        {
                            objectProperty.MarkedAsAutoGenerate = true;
                        }
                        else
                        {
                            objectProperty.MarkedAsAutoGenerate = false;
                        }

                        // When present, the generator is initialised with the table and column
                        // names so it can query that column, and Call records when it runs: before
                        // or after an insert or update.
                        object[] generateMethodAttributes = propertyInfo.GetCustomAttributes(typeof(GenerateMethodAttribute), true);

                        if (generateMethodAttributes != null
                            && generateMethodAttributes.Length > 0
                            && generateMethodAttributes[0] != null
                            && generateMethodAttributes[0] is GenerateMethodAttribute
                            && objectProperty.GenerateMethod == null)
                        {
                            GenerateMethodAttribute generateMethodAttribute = generateMethodAttributes[0] as GenerateMethodAttribute;

                            objectProperty.Call = generateMethodAttribute.Call;
                            // The generator receives the table and column names so it can query
                            // that column. The attribute's parameters are passed through
                            // unchanged.
                            objectProperty.InitGenerateMethod(generateMethodAttribute.GenerateMethodName, objectTypeInfo.MapTableName, objectProperty.MapColumnName, generateMethodAttribute.Parameters);
                        }

                        objectTypeInfo.Properties.Add(objectProperty);
                    }
                }

                // Added once per type; every later call to FindType for the same full name returns
                // this entry.
                _typeCache.Types.Add(objectTypeInfo);
            }

            // Reads the entry back from the cache instead of returning the local object, so
            // callers always get the instance held in the cache.
            if (!_typeCache.Types.Contains(typeName))
            {
                return null;
            }

            return _typeCache.Types[typeName];
        }

        /// <summary>
        /// Resolves the DataTable object references for specified ORMObjectType.
        /// </summary>
        /// <param name="objTypeRef">ORMObjectType to resolve its table.</param>
        /// <param name="transaction">Database transaction that associates to a database transaction.</param>
        /// <returns>
        /// True if success to resolve.
        /// </returns>
        private bool ResolveReferences(ORMObjectType objTypeRef, DbTransaction transaction)
        {
            // Returns false only for a null type or an empty table name. A table that cannot be
            // read still returns true, so callers call FindTable again and check for null.
            if (objTypeRef != null)
            {
                // An empty mapped table name would make FindTable query a table with no name, so
                // it is rejected first.
                if (objTypeRef.MapTableName == string.Empty)
                {
                    return false;
                }

                // This may return null when disconnected. Bindings are then left null and can be
                // filled on a later call.
                ORMDataTable table = FindTable(objTypeRef.MapTableName, transaction);

                // An existing table reference is kept, so after a schema refresh this entry still
                // points at the earlier ORMDataTable until the type cache is refreshed too.
                if (objTypeRef.TableRef == null)
                {
                    objTypeRef.TableRef = table;
                }

                // Property binding needs the column list, so it only happens once a table was
                // actually read.
                if (table != null)
                {
                    bool hasPropertySupportGetNextMaxValue = false;

                    foreach (ORMObjectProperty objProperty in objTypeRef.Properties)
                    {
                        // Only unbound properties are bound. A property whose column name is
                        // missing from the table gets whatever the Columns indexer returns for an
                        // unknown name.
                        if (objProperty.ColumnRef == null)
                        {
                            // The bound ORMDataColumn later supplies the name, provider type,
                            // size, precision and scale of each command parameter.
                            objProperty.ColumnRef = table.Columns[objProperty.MapColumnName];

                            if (objProperty.GenerateMethod != null
                                && objProperty.GenerateMethod is SysLib.DataAccess.NextMaxValue)
                            {
                                objProperty.CompoundInfos = null;

                                hasPropertySupportGetNextMaxValue = true;
                            }
                            else
                            {
                                objProperty.CompoundInfos = null;
                            }
                        }
                    }

                    // Compound keys are computed only when a NextMaxValue property was bound in
                    // this call. On a later call where every property is already bound,
                    // CompoundInfos stays as it was.
                    if (hasPropertySupportGetNextMaxValue)
                    {
                        // For a table keyed on (A, B, C) where C uses NextMaxValue, C receives [A,
                        // B]. The generator then takes the next maximum of C within the group that
                        // A and B identify.
                        List<ORMObjectProperty> propertyKeys = objTypeRef.GetKeyColumns();

                        foreach (ORMObjectProperty objProperty in objTypeRef.Properties)
                        {
                            List<ORMObjectProperty> compoundInfos = new List<ORMObjectProperty>();

                            if (objProperty.ColumnRef != null)
                            {
                                if (objProperty.GenerateMethod != null
                                    && objProperty.GenerateMethod is SysLib.DataAccess.NextMaxValue)
                                {
                                    foreach (ORMObjectProperty property in propertyKeys)
                                    {
                                        // Properties are matched by name, so the generated key is
                                        // never part of its own grouping.
                                        if (property.PropertyName != objProperty.PropertyName)
                                        {
                                            compoundInfos.Add(property);
                                        }
                                    }

                                    // Properties without a NextMaxValue generator are cleared to
                                    // null, so the insert and update paths skip the compound step
                                    // for them.
                                    objProperty.CompoundInfos = compoundInfos;
                                }
                                else
                                {
                                    objProperty.CompoundInfos = null;
                                }
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Refresh the DataCache and TypeCache for PersistanceFactory.
        /// </summary>
        public void Refresh()
        {
            // Each cache clears its own contents. Commands stored on type entries go with the type
            // cache, so they are rebuilt on next use.
            if (_dataCache != null)
            {
                _dataCache.Refresh();
            }

            if (_typeCache != null)
            {
                _typeCache.Refresh();
            }
        }

        /// <summary>
        /// Builds a new instance of a mapped type. When asked, it also applies
        /// DefaultValueAttribute values to the mapped properties.
        /// </summary>
        public T Create<T>(bool autoAssignDefaultValue)
        {
            Type objectType = typeof(T);

            ORMObjectType objType = FindType(objectType);

            if (objType == null)
            {
                // An unmapped type gives default(T), which is null for classes.
                return default(T);
            }

            T result = default(T);

            // Auto-implemented types are built as proxy classes, all others through DynamicAccess,
            // matching what Select does for each row.
            if (objType.IsAutoImplement)
            {
                result = (T)SysLib.Reflection.ProxyClassFactory.Create(objectType);
            }
            else
            {
                result = (T)SysLib.Reflection.DynamicAccess.Create(objectType);
            }

            // Default values are applied only when the caller asks for them and FindType saw at
            // least one DefaultValueAttribute on a mapped property.
            if (result != null
                && autoAssignDefaultValue
                && objType.HasDefaultValue)
            {
                foreach (ORMObjectProperty objProperty in objType.Properties)
                {
                    if (objProperty.HasDefaultValue)
                    {
                        try
                        {
                            // The attribute value is converted to the property's type; for example
                            // DefaultValue(0) on a long property becomes 0L. A failed conversion
                            // or set is swallowed and that property keeps its constructed value.
                            SysLib.Reflection.DynamicAccess.Set(result, objProperty.PropertyName, Convert.ChangeType(objProperty.DefaultValue, objProperty.PropertyType));
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Applies default values.
        /// </summary>
        public T Create<T>()
        {
            return Create<T>(true);
        }

        /// <summary>
        /// These overloads pass an empty WHERE clause and/or a null transaction to the full Select.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<List<T>> Select<T>()
        {
            return Select<T>(string.Empty, null);
        }

        public SysLib.DataAccess.ExecuteResult<List<T>> Select<T>(System.Data.Common.DbTransaction transaction)
        {
            return Select<T>(string.Empty, transaction);
        }

        public SysLib.DataAccess.ExecuteResult<List<T>> Select<T>(string whereClause)
        {
            return Select<T>(whereClause, null);
        }

        /// <summary>
        /// Loads every row of the mapped table, optionally filtered, into new instances of T.
        /// Failures come back as an ExecuteResult holding the exception; the shown code does not
        /// throw them.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<List<T>> Select<T>(string whereClause, DbTransaction transaction)
        {
            List<T> result = new List<T>();
            Type objectType = typeof(T);

            if (objectType == null)
            {
                DebugManager.Instance.Info("Select -> cannot find object type.",
                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                return new SysLib.DataAccess.ExecuteResult<List<T>>(new Exception("Select -> cannot find object type."));
            }

            DbCommand command = null;

            // An unmapped type skips everything below and returns success with an empty list.
            ORMObjectType objType = FindType(objectType);

            if (objType != null)
            {
                // The SELECT command is built once per type and kept on the type entry. An empty
                // table name skips the build and leads to the "failed to create command" error
                // below.
                if (objType.SelectCommand.Command == null
                    && objType.MapTableName != string.Empty)
                {
                    // Binds properties to columns before the column list is taken, so the built
                    // SELECT and the later row reads use the same names.
                    if (ResolveReferences(objType, transaction))
                    {
                        ORMDataTable table = FindTable(objType.MapTableName, transaction);

                        if (table != null)
                        {
                            //-- create select command
                            string tableName = objType.MapTableName;
                            // Every mapped column name goes into the select list. The row reads
                            // below index the result by these same names.
                            string[] propertyNames = objType.GetColumnNames().ToArray();
                            string commandText = CommandBuilder.BuildSelect(tableName, propertyNames);

                            // The command is created on the manager's current connection, with the
                            // transaction of the call that first builds it.
                            command = Manager.Config.ConnectionFactory.CreateCommand(Manager.DbConnection, transaction);
                            command.CommandText = commandText;

                            // Stores the command on the type entry so later calls reuse it and
                            // only change its text.
                            objType.SelectCommand.Assign(command);
                        }
                        else
                        {
                            DebugManager.Instance.Info(string.Format("Select -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                            return new SysLib.DataAccess.ExecuteResult<List<T>>(new Exception(string.Format("Select -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                        }
                    }
                    else
                    {
                        DebugManager.Instance.Info(string.Format("Select -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                        return new SysLib.DataAccess.ExecuteResult<List<T>>(new Exception(string.Format("Select -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                    }
                }

                // From here on the cached command is used whether it was just built or already
                // existed.
                command = objType.SelectCommand.Command;

                if (command == null)
                {
                    DebugManager.Instance.Info(string.Format("Select -> failed to create command for ORMObjectType: {0}", objectType.FullName),
                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                    return new SysLib.DataAccess.ExecuteResult<List<T>>(new Exception(string.Format("Select -> failed to create command for ORMObjectType: {0}", objectType.FullName)));
                }

                // The base text is saved so the caller's WHERE clause can be removed again in the
                // finally block or the failure branch.
                string oldCommandText = command.CommandText;

                // The base SELECT never contains a WHERE, so finding one means an earlier filter
                // was not removed; the base text is then rebuilt before the new clause is added.
                int position = oldCommandText.ToLower().IndexOf(" where ");

                if (position >= 0)
                {
                    DebugManager.Instance.Info(string.Format("Select -> Detected base CommandText changed for ORMObjectType: {0}", objectType.FullName),
                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                    DebugManager.Instance.Info(string.Format("The Invalid command text is : {0}", oldCommandText),
                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                    //-- create select command
                    string tableName = objType.MapTableName;
                    string[] propertyNames = objType.GetColumnNames().ToArray();
                    command.CommandText = CommandBuilder.BuildSelect(tableName, propertyNames);

                    oldCommandText = command.CommandText;

                    DebugManager.Instance.Info(string.Format("The fixed command text is : {0}", oldCommandText),
                        GetType().Name, MethodBase.GetCurrentMethod().Name);
                }

                // The filter is added to a copy; the command itself is changed only if the text
                // actually differs.
                string newCommandText = command.CommandText;

                //-- 增加 whereClause
                if (whereClause != string.Empty)
                {
                    // A clause that does not start with "where" (any case) gets " WHERE " in
                    // front. For example "Id = 5" gives "<base> WHERE Id = 5". A clause that
                    // already starts with "where" is appended with no separator added, and a null
                    // clause reaches ToLower and throws outside the try.
                    if (!whereClause.ToLower().StartsWith("where"))
                    {
                        newCommandText = newCommandText + " WHERE ";
                    }

                    newCommandText = newCommandText + whereClause;
                }

                // Skips the assignment when no filter was given, so the command text is left
                // untouched.
                if (string.CompareOrdinal(command.CommandText, newCommandText) != 0)
                {
                    command.CommandText = newCommandText;
                }           

                // A cached command can lose its connection; it is then reattached to the manager's
                // current connection.
                if (command.Connection == null)
                {
                    command.Connection = _manager.DbConnection;
                }

                // Any failure is returned in the result's Exception field rather than thrown. The
                // reading of rows below runs only on a result with no exception.
                SysLib.DataAccess.ExecuteResult<SysLib.DataAccess.Recordset> recordsetResult = Manager.ExecuteDataReader(command, transaction);

                if (recordsetResult != null
                    && recordsetResult.Exception == null
                    && recordsetResult.Result != null)
                {
                    try
                    {
                        SysLib.DataAccess.Recordset recordset = recordsetResult.Result;

                        Type proxyType = null;
                        bool isFirstLoopStage = true;

                        // Rows whose Current is null are skipped, so the list can be shorter than
                        // the row count.
                        while (recordset.Next())
                        {
                            if (recordset.Current != null)
                            {
                                T item;

                                // 判断是否第一次循环, 以决定是否创建和使用 proxyType; 目的是减低 CreateInstance 时反射的性能消耗.
                                if (proxyType == null)
                                {
                                    if (objType.IsAutoImplement)
                                    {
                                        object obj = SysLib.Reflection.ProxyClassFactory.Create(objectType);

                                        proxyType = obj.GetType();
                                        item = (T)obj;
                                    }
                                    else
                                    {
                                        object obj = SysLib.Reflection.DynamicAccess.Create(objectType);

                                        proxyType = obj.GetType();
                                        item = (T)obj;
                                    }
                                }
                                else
                                {
                                    // Later rows try TypeAccess.CreateInstance on the recorded
                                    // type. The first failure switches every remaining row of this
                                    // call to DynamicAccess.Create.
                                    if (isFirstLoopStage)
                                    {
                                        try
                                        {
                                            item = (T)SysLib.Reflection.TypeAccess.CreateInstance(proxyType); // 减低 CreateInstance 时的反射的性能消耗

                                        }
                                        catch
                                        {
                                            DebugManager.Instance.Info(string.Format("Select -> Detected error when create instance via TypeAccess for ORMObjectType: {0}", objectType.FullName),
                                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                                            DebugManager.Instance.Info("Auto switch to CreateInstance with DynamicAccess",
                                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                                            // The switch lasts for the rest of this call only; the
                                            // next Select starts with TypeAccess again.
                                            isFirstLoopStage = false; //修改设定，以后不使用 CreateInstance 同 Proxy Class 的方式

                                            item = (T)SysLib.Reflection.DynamicAccess.Create(proxyType);
                                        }
                                    }
                                    else
                                    {
                                        item = (T)SysLib.Reflection.DynamicAccess.Create(proxyType);
                                    }
                                }

                                // A type with a public Assign(DataRow) fills itself from the row,
                                // and none of the per-property setting below runs.
                                if (objType.IsImplementAssignFromDataRow)
                                {
                                    DataRow row = recordset.CurrentRow;

                                    SysLib.Reflection.DynamicAccess.Call(item, "Assign", row);
                                }
                                else
                                {
                                    //-- 处理 propertyType 中未处理的类型
                                    bool processWithPropertyTypeFirst = true;
                                    bool setValueWithPropertyTypeFirst = true;

                                    foreach (ORMObjectProperty objProperty in objType.Properties)
                                    {
                                        // Indexes the row by the mapped column name, which is the
                                        // same name placed in the select list.
                                        object objValue = recordset.CurrentRow[objProperty.MapColumnName];

                                        // Null and DBNull values are not written, so those
                                        // properties keep whatever value the constructor gave
                                        // them.
                                        if (objValue != null && objValue != DBNull.Value)
                                        {
                                            if (processWithPropertyTypeFirst)
                                            {
                                                try
                                                {
                                                    // Tries the raw column value first, such as an Int32
                                                    // for an int property, with no conversion.
                                                    SysLib.Reflection.PropertyAccess.SetValue(item, objProperty.PropertyName, objValue);
                                                }
                                                catch
                                                {
                                                    DebugManager.Instance.Info(string.Format("Select -> Detected error when set value via PropertyAccess with not used Convert.ChangeType for ORMObjectType: {0}", objectType.FullName),
                                                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                                                    DebugManager.Instance.Info("Auto switch to Convert with Convert.ChangeType",
                                                                GetType().Name, MethodBase.GetCurrentMethod().Name);

                                                    // Turns off the raw attempt for all later values,
                                                    // then retries this one with Convert.ChangeType, for
                                                    // example an Int64 value 5 into an int property.
                                                    processWithPropertyTypeFirst = false;

                                                    try
                                                    {
                                                        SysLib.Reflection.PropertyAccess.SetValue(item, objProperty.PropertyName, Convert.ChangeType(objValue, objProperty.PropertyType));
                                                    }
                                                    catch
                                                    {
                                                        DebugManager.Instance.Info(string.Format("Select -> Detected error when set value via PropertyAccess with Convert.ChangeType for ORMObjectType: {0}", objectType.FullName),
                                                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                                                        DebugManager.Instance.Info("Auto switch to Set Property with DynamicAccess",
                                                                GetType().Name, MethodBase.GetCurrentMethod().Name);

                                                        // Turns off PropertyAccess for all later values. If
                                                        // DynamicAccess.Set also throws, the outer catch
                                                        // discards the whole list and returns the exception.
                                                        setValueWithPropertyTypeFirst = false;

                                                        SysLib.Reflection.DynamicAccess.Set(item, objProperty.PropertyName, Convert.ChangeType(objValue, objProperty.PropertyType));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Runs once the raw attempt has failed for an
                                                // earlier value. It uses converted values through
                                                // PropertyAccess until that fails as well.
                                                if (setValueWithPropertyTypeFirst)
                                                {
                                                    try
                                                    {
                                                        SysLib.Reflection.PropertyAccess.SetValue(item, objProperty.PropertyName, Convert.ChangeType(objValue, objProperty.PropertyType));
                                                    }
                                                    catch
                                                    {
                                                        DebugManager.Instance.Info(string.Format("Select -> Detected error when set value via PropertyAccess with Convert.ChangeType for ORMObjectType: {0}", objectType.FullName),
                                                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                                                        DebugManager.Instance.Info("Auto switch to Set Property with DynamicAccess",
                                                                GetType().Name, MethodBase.GetCurrentMethod().Name);

                                                        setValueWithPropertyTypeFirst = false;

                                                        SysLib.Reflection.DynamicAccess.Set(item, objProperty.PropertyName, Convert.ChangeType(objValue, objProperty.PropertyType));
                                                    }
                                                }
                                                else 
                                                {
                                                    // Both earlier ways have failed for some value, so
                                                    // only DynamicAccess with conversion is used from
                                                    // here on.
                                                    SysLib.Reflection.DynamicAccess.Set(item, objProperty.PropertyName, Convert.ChangeType(objValue, objProperty.PropertyType));
                                                }
                                            }
                                        }
                                    }
                                }

                                // Instances are added in reader order.
                                result.Add(item);
                            }
                        }

                        // The finally block below puts the base command text back before this
                        // result reaches the caller.
                        return new SysLib.DataAccess.ExecuteResult<List<T>>(result);
                    }
                    catch (Exception ex)
                    {
                        // Any exception while building rows is reported with ExceptionMode.Ignore
                        // and returned; the rows built so far are discarded.
                        ExceptionManager.Instance.Report(string.Format("Select -> failed to create result object list for ORMObjectType: {0}", objectType.FullName),
                            ex, ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);

                        return new SysLib.DataAccess.ExecuteResult<List<T>>(ex);
                    }
                    finally
                    {
                        try
                        {
                            // Removes the filter so the cached command holds the base SELECT for
                            // the next call. A failed restore is only reported, and the next call
                            // notices the leftover WHERE and rebuilds the text.
                            if (string.CompareOrdinal(command.CommandText, oldCommandText) != 0)
                            {
                                command.CommandText = oldCommandText;
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionManager.Instance.Report(string.Format("Select -> failed to restore command text for ORMObjectType: {0} when Execute completed.", objectType.FullName),
                                ex, ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // The reader failed, so the filter is removed here because the finally
                        // block above is not reached on this path.
                        if (string.CompareOrdinal(command.CommandText, oldCommandText) != 0)
                        {
                            command.CommandText = oldCommandText;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Instance.Report(string.Format("Select -> failed to restore command text for ORMObjectType: {0} when Exception occur.", objectType.FullName),
                            ex, ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                    // Returns the manager's exception, or a fixed message when no result came back
                    // at all.
                    if (recordsetResult != null)
                    {
                        return new SysLib.DataAccess.ExecuteResult<List<T>>(recordsetResult.Exception);
                    }
                    else
                    {
                        return new SysLib.DataAccess.ExecuteResult<List<T>>(new Exception("ExecuteReader return null."));
                    }
                }
            }

            // Reached only for an unmapped type, which returns success with an empty list.
            return new SysLib.DataAccess.ExecuteResult<List<T>>(result);
        }

        /// <summary>
        /// Uses a null transaction.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<bool> Insert<T>(T value)
        {
            return Insert<T>(value, null);
        }

        /// <summary>
        /// Writes one object as a new row. Generators run before and after the statement as each
        /// property's Call setting asks, and may write values back into the object.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<bool> Insert<T>(T value, DbTransaction transaction)
        {
            bool result = false;

            Type objectType = typeof(T);

            // typeof(T) never yields null, so this early return does not trigger.
            if (objectType == null)
            {
                DebugManager.Instance.Info("Insert -> cannot find object type.",
                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("Insert -> cannot find object type."));
            }

            DbCommand command = null;

            ORMObjectType objType = FindType(objectType);

            if (objType != null)
            {
                // Types whose TableNameAttribute has ReadOnly set are refused before any command
                // is built.
                if (objType.ReadOnly)
                {
                    return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("Insert -> not allow to object that mark attribute as readonly."));
                }

                // The INSERT command and its parameters are built once per type and cached on
                // InsertCommand.
                if (objType.InsertCommand.Command == null
                    && objType.MapTableName != string.Empty)
                {
                    if (ResolveReferences(objType, transaction))
                    {
                        ORMDataTable table = FindTable(objType.MapTableName, transaction);

                        if (table != null)
                        {
                            //-- create insert command
                            string tableName = objType.MapTableName;
                            // Auto-increment columns are left out of the statement and get no
                            // parameter, so the database supplies their values.
                            List<string> propertyNames = objType.GetNonAutoIncrementColumns();

                            string commandText = CommandBuilder.BuildInsert(tableName, propertyNames.ToArray());

                            command = Manager.Config.ConnectionFactory.CreateCommand(Manager.DbConnection, transaction);
                            command.CommandText = commandText;

                            // One parameter is created per mapped property whose column is in the
                            // insert list, with the column's provider type, size, precision and
                            // scale.
                            foreach (ORMObjectProperty objProperty in objType.Properties)
                            {
                                if (objProperty.ColumnRef != null)
                                {
                                    ORMDataColumn column = objProperty.ColumnRef;

                                    // The list holds column names, so it is compared against the
                                    // bound column's name, not the property name.
                                    if (propertyNames.Contains(column.ColumnName))
                                    {
                                        string name = column.ColumnName;
                                        int type = column.ProviderDataTypeID;
                                        int size = column.Size;
                                        byte precision = column.Precision;
                                        byte scale = column.Scale;

                                        // The name comes from FormatParameterName, the same call
                                        // used when values are filled later, so the lookup finds
                                        // this parameter.
                                        DbParameter parameter = Manager.Config.ConnectionFactory.CreateParameter(command, FormatParameterName(name), type, size, precision, scale);

                                        // Two properties mapped to the same column would produce
                                        // the same name, so only the first parameter is added.
                                        if (!command.Parameters.Contains(parameter.ParameterName))
                                        {
                                            command.Parameters.Add(parameter);
                                        }
                                    }
                                }
                            }

                            // Preparation is decided once per cached command. If setting
                            // Preparable throws, the command is marked not preparable and the
                            // error is reported, not thrown.
                            if (!objType.InsertCommand.IsPrepared)
                            {
                                objType.InsertCommand.IsPrepared = true;

                                try
                                {
                                    objType.InsertCommand.Preparable = true;
                                }
                                catch (Exception ex)
                                {
                                    objType.InsertCommand.Preparable = false;

                                    ExceptionManager.Instance.Report(string.Format("Insert -> cannot prepare command for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                        ex, ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            }

                            if (command !=null  && command is DbCommand)
                            {
                                // Stores the command so later inserts skip the build and only fill
                                // values.
                                objType.InsertCommand.Assign(command);
                            }                            
                        }
                        else
                        {
                            DebugManager.Instance.Info(string.Format("Insert -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                            return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Insert -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                        }
                    }
                    else
                    {
                        DebugManager.Instance.Info(string.Format("Insert -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                        return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Insert -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                    }
                }

                // The cached command is shared by every insert of this type, so its parameter
                // values are overwritten on each call.
                command = objType.InsertCommand.Command;

                if (command == null)
                {
                    DebugManager.Instance.Info(string.Format("Insert -> failed to create command for ORMObjectType: {0}", objectType.FullName),
                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                    return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Insert -> failed to create command for ORMObjectType: {0}", objectType.FullName)));
                }

                // Each property is handled in turn: its before-insert generator runs first, then
                // its parameter is filled. A generated value therefore reaches its own parameter,
                // but a compound key read here from a later property has not been generated yet.
                foreach (ORMObjectProperty objProperty in objType.Properties)
                {
                    try
                    {
                        // Only generators with Call set to BeforeInsert run here; AfterInsert ones
                        // run after a successful execute.
                        if (objProperty.Call == MethodCall.BeforeInsert
                            && objProperty.GenerateMethod != null)
                        {
                            SysLib.DataAccess.GenerateMethod generateMethod = objProperty.GenerateMethod;

                            // A NextMaxValue generator with compound keys gets the other key
                            // column names and the object's current values for them, so the
                            // maximum is taken within that key group.
                            if (generateMethod is SysLib.DataAccess.NextMaxValue
                                && objProperty.CompoundInfos != null
                                && objProperty.CompoundInfos.Count > 0)
                            {
                                string[] compoundKeyNames = new string[objProperty.CompoundInfos.Count];
                                string[] columnKeyValues = new string[objProperty.CompoundInfos.Count];

                                for (int i = 0; i < objProperty.CompoundInfos.Count; i++)
                                {
                                    compoundKeyNames[i] = objProperty.CompoundInfos[i].ColumnRef.ColumnName;

                                    object keyValue = SysLib.Reflection.DynamicAccess.Get(value, objProperty.CompoundInfos[i].PropertyName);

                                    // Each key value is turned into SQL literal text by the
                                    // model's formatter. This path needs
                                    // Manager.Config.Model.Formatter to be set, unlike
                                    // FormatParameterName.
                                    columnKeyValues[i] = Manager.Config.Model.Formatter.ToSqlString(keyValue);
                                }

                                (generateMethod as SysLib.DataAccess.NextMaxValue).CompoundKeyNames = compoundKeyNames;
                                (generateMethod as SysLib.DataAccess.NextMaxValue).ColumnKeyValues = columnKeyValues;
                            }

                            // Runs the generator against the database within the caller's
                            // transaction.
                            SysLib.DataAccess.GenerateResult genResult = generateMethod.Generate(Manager, transaction);

                            if (genResult.IsSuccess)
                            {
                                // The generated value is converted to the property type and
                                // written back into the caller's object before its parameter is
                                // read.
                                SysLib.Reflection.DynamicAccess.Set(value, objProperty.PropertyName, Convert.ChangeType(genResult.Value, objProperty.PropertyType));
                            }
                            else
                            {
                                ExceptionManager.Instance.Report("Insert failed to generate method execute failed before execute.", genResult.Exception,
                                    ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);

                                // A failed generator stops the insert before the statement runs.
                                // If it gave no exception, a generic one is returned.
                                return new SysLib.DataAccess.ExecuteResult<bool>(genResult.Exception ?? new Exception("Insert failed to generate method execute failed before execute."));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from key reading, conversion or setting also stop the insert
                        // before execution and are returned.
                        ExceptionManager.Instance.Report("Insert failed to assign value before execute.", ex,
                                    ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);

                        return new SysLib.DataAccess.ExecuteResult<bool>(ex);
                    }

                    // Properties without a bound column, or whose parameter was left out (such as
                    // auto-increment columns), are not sent.
                    if (objProperty.ColumnRef != null)
                    {
                        string parameterName = FormatParameterName(objProperty.ColumnRef.ColumnName);

                        // Looks the parameter up by the same formatted name used when it was
                        // created.
                        if (command.Parameters.Contains(parameterName))
                        {
                            object o = command.Parameters[parameterName];

                            if (o != null && o is DbParameter)
                            {
                                // Reads the property's current value, including any value just
                                // generated for it.
                                object objValue = SysLib.Reflection.DynamicAccess.Get(value, objProperty.PropertyName);

                                // Null becomes DBNull. DateTime.MinValue and DateTime.MaxValue
                                // also become DBNull, so unset dates are stored as NULL.
                                if (objValue == null)
                                {
                                    (o as DbParameter).Value = DBNull.Value;
                                }
                                else
                                {
                                    // check PropertyType for DateTime, and objValue equal to DateTime.MinValue or DateTime.MaxValue, convert to DBNull
                                    if (objProperty.PropertyType == typeof(DateTime)
                                        && ((DateTime)objValue == DateTime.MinValue || (DateTime)objValue == DateTime.MaxValue))
                                    {
                                        (o as DbParameter).Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        (o as DbParameter).Value = objValue;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reattaches a cached command to the manager's current connection when it has
                // none.
                if (command.Connection == null)
                {
                    command.Connection = _manager.DbConnection;
                }

                // The affected row count is not checked; only a missing exception counts as
                // success.
                SysLib.DataAccess.ExecuteResult<int> exeResult = Manager.ExecuteNonQuery(command, transaction);

                if (exeResult != null
                    && exeResult.Exception == null)
                {
                    // After-insert generators run only after a successful execute and can write
                    // values such as database-assigned keys back into the object.
                    foreach (ORMObjectProperty objProperty in objType.Properties)
                    {
                        try
                        {
                            if (objProperty.Call == MethodCall.AfterInsert
                                && objProperty.GenerateMethod != null)
                            {
                                SysLib.DataAccess.GenerateMethod generateMethod = objProperty.GenerateMethod;

                                if (generateMethod is SysLib.DataAccess.NextMaxValue
                                    && objProperty.CompoundInfos != null
                                    && objProperty.CompoundInfos.Count > 0)
                                {
                                    string[] compoundKeyNames = new string[objProperty.CompoundInfos.Count];
                                    string[] columnKeyValues = new string[objProperty.CompoundInfos.Count];

                                    for (int i = 0; i < objProperty.CompoundInfos.Count; i++)
                                    {
                                        compoundKeyNames[i] = objProperty.CompoundInfos[i].ColumnRef.ColumnName;

                                        object keyValue = SysLib.Reflection.DynamicAccess.Get(value, objProperty.CompoundInfos[i].PropertyName);

                                        columnKeyValues[i] = Manager.Config.Model.Formatter.ToSqlString(keyValue);
                                    }

                                    (generateMethod as SysLib.DataAccess.NextMaxValue).CompoundKeyNames = compoundKeyNames;
                                    (generateMethod as SysLib.DataAccess.NextMaxValue).ColumnKeyValues = columnKeyValues;
                                }

                                SysLib.DataAccess.GenerateResult genResult = generateMethod.Generate(Manager, transaction);

                                if (genResult.IsSuccess)
                                {
                                    SysLib.Reflection.DynamicAccess.Set(value, objProperty.PropertyName, Convert.ChangeType(genResult.Value, objProperty.PropertyType));
                                }
                                else
                                {
                                    // Failures here are only reported; the row is already written,
                                    // so the insert still returns true.
                                    ExceptionManager.Instance.Report("Insert failed to generate method execute failed after execute.", genResult.Exception,
                                        ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionManager.Instance.Report("Insert failed to assign value after execute.", ex,
                                    ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }

                    // Set only on the success path, after all after-insert generators have run.
                    result = true;
                }
                else
                {
                    // The statement failed or returned nothing. The exception goes back and no
                    // after-insert generator runs.
                    if (exeResult != null)
                    {
                        return new SysLib.DataAccess.ExecuteResult<bool>(exeResult.Exception);
                    }
                    else
                    {
                        return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("ExecuteReader return null."));
                    }
                }
            }

            // False here means the type was not mapped; success with true means the statement ran
            // without an exception.
            return new SysLib.DataAccess.ExecuteResult<bool>(result);
        }

        /// <summary>
        /// Uses a null transaction.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<bool> Update<T>(T value)
        {
            return Update<T>(value, null);
        }

        /// <summary>
        /// Updates the row identified by the object's key columns with its non-key values, with
        /// before- and after-update generators handled like Insert's.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<bool> Update<T>(T value, DbTransaction transaction)
        {
            bool result = false;

            Type objectType = typeof(T);

            if (objectType == null)
            {
                DebugManager.Instance.Info("Update -> cannot find object type.",
                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("Update -> cannot find object type."));
            }

            DbCommand command = null;

            ORMObjectType objType = FindType(objectType);

            if (objType != null)
            {
                // Read-only types are refused before any command is built.
                if (objType.ReadOnly)
                {
                    return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("Update -> not allow to object that mark attribute as readonly."));
                }

                if (objType.UpdateCommand.Command == null
                    && objType.MapTableName != string.Empty)
                {
                    if (ResolveReferences(objType, transaction))
                    {
                        ORMDataTable table = FindTable(objType.MapTableName, transaction);

                        if (table != null)
                        {
                            //-- create update command
                            string tableName = objType.MapTableName;
                            // Non-key columns form the SET list. Key columns appear only in the
                            // WHERE clause, so key values are never changed by this statement.
                            string[] propertyNames = objType.GetNonKeyColumns().ToArray();

                            // Only key properties bound to a column add to the WHERE clause.
                            List<ORMObjectProperty> keyProperties = objType.GetKeyColumns();
 
                            List<string> whereKeyColumnNames = new List<string>();

                            foreach (ORMObjectProperty objProperty in keyProperties)
                            {
                                if (objProperty.ColumnRef != null)
                                {
                                    whereKeyColumnNames.Add(objProperty.ColumnRef.ColumnName);
                                }
                            }

                            // The WHERE text is appended straight after the UPDATE text, so how
                            // the two join depends on CommandTextBuilder.
                            string commandText = CommandBuilder.BuildUpdate(tableName, propertyNames);
                            string whereClause = CommandBuilder.BuildWhereClause(whereKeyColumnNames.ToArray());

                            // With an empty key list, BuildWhereClause decides what WHERE text, if
                            // any, is added.
                            string cmandText = commandText + whereClause;

                            command = Manager.Config.ConnectionFactory.CreateCommand(Manager.DbConnection, transaction);
                            command.CommandText = cmandText;

                            #region -> for set columns events

                            // SET parameters are created for bound properties whose column is not
                            // a key; key columns are added in the next region.
                            foreach (ORMObjectProperty objProperty in objType.Properties)
                            {
                                if (objProperty.ColumnRef != null
                                    && !whereKeyColumnNames.Contains(objProperty.ColumnRef.ColumnName))
                                {
                                    ORMDataColumn column = objProperty.ColumnRef;

                                    string name = column.ColumnName;
                                    int type = column.ProviderDataTypeID;
                                    int size = column.Size;
                                    byte precision = column.Precision;
                                    byte scale = column.Scale;

                                    DbParameter parameter = Manager.Config.ConnectionFactory.CreateParameter(command, FormatParameterName(name), type, size, precision, scale);

                                    if (!command.Parameters.Contains(parameter.ParameterName))
                                    {
                                        command.Parameters.Add(parameter);
                                    }
                                }
                            }

                            #endregion

                            #region -> for where clause columns

                            // One parameter per bound key property fills the WHERE clause. For
                            // example, with the default formatter, key column Id gets "@Id".
                            foreach (ORMObjectProperty objProperty in keyProperties)
                            {
                                if (objProperty.ColumnRef != null)
                                {
                                    ORMDataColumn column = objProperty.ColumnRef;

                                    string name = column.ColumnName;
                                    int type = column.ProviderDataTypeID;
                                    int size = column.Size;
                                    byte precision = column.Precision;
                                    byte scale = column.Scale;

                                    DbParameter parameter = Manager.Config.ConnectionFactory.CreateParameter(command, FormatParameterName(name), type, size, precision, scale);

                                    if (!command.Parameters.Contains(parameter.ParameterName))
                                    {
                                        command.Parameters.Add(parameter);
                                    }
                                }
                            }

                            #endregion

                            // Same handling as Insert: decided once per cached command, and an
                            // exception from the setter only marks it not preparable.
                            if (!objType.UpdateCommand.IsPrepared)
                            {
                                objType.UpdateCommand.IsPrepared = true;

                                try
                                {
                                    objType.UpdateCommand.Preparable = true;
                                }
                                catch (Exception ex)
                                {
                                    objType.UpdateCommand.Preparable = false;

                                    ExceptionManager.Instance.Report(string.Format("Update -> cannot prepare command for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                        ex, ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            }

                            if (command != null && command is DbCommand)
                            {
                                // Stores the command so later updates reuse it.
                                objType.UpdateCommand.Assign(command);
                            }
                        }
                        else
                        {
                            DebugManager.Instance.Info(string.Format("Update -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                            return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Update -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                        }
                    }
                    else
                    {
                        DebugManager.Instance.Info(string.Format("Update -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                        return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Update -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                    }
                }

                // Shared by all updates of this type; parameter values are overwritten on each
                // call.
                command = objType.UpdateCommand.Command;

                if (command == null)
                {
                    DebugManager.Instance.Info(string.Format("Update -> failed to create command for ORMObjectType: {0}", objectType.FullName),
                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                    return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Update -> failed to create command for ORMObjectType: {0}", objectType.FullName)));
                }

                // Same per-property order as Insert: the BeforeUpdate generator runs, then this
                // property's parameter is filled from the object. This covers SET and WHERE
                // parameters alike.
                foreach (ORMObjectProperty objProperty in objType.Properties)
                {
                    try
                    {
                        // Only BeforeUpdate generators run here. A generator on a key property
                        // changes which row the WHERE clause matches.
                        if (objProperty.Call == MethodCall.BeforeUpdate
                            && objProperty.GenerateMethod != null)
                        {
                            SysLib.DataAccess.GenerateMethod generateMethod = objProperty.GenerateMethod;

                            if (generateMethod is SysLib.DataAccess.NextMaxValue
                                && objProperty.CompoundInfos != null
                                && objProperty.CompoundInfos.Count > 0)
                            {                               
                                // Key column names and the object's current key values are passed
                                // so NextMaxValue works within the same key group.
                                string[] compoundKeyNames = new string[objProperty.CompoundInfos.Count];
                                string[] columnKeyValues = new string[objProperty.CompoundInfos.Count];

                                for (int i=0; i < objProperty.CompoundInfos.Count; i++)
                                {
                                    compoundKeyNames[i] = objProperty.CompoundInfos[i].ColumnRef.ColumnName;

                                    object keyValue = SysLib.Reflection.DynamicAccess.Get(value, objProperty.CompoundInfos[i].PropertyName);

                                    columnKeyValues[i] = Manager.Config.Model.Formatter.ToSqlString(keyValue);
                                }

                                (generateMethod as SysLib.DataAccess.NextMaxValue).CompoundKeyNames = compoundKeyNames;
                                (generateMethod as SysLib.DataAccess.NextMaxValue).ColumnKeyValues = columnKeyValues;
                            }

                            SysLib.DataAccess.GenerateResult genResult = generateMethod.Generate(Manager, transaction);

                            if (genResult.IsSuccess)
                            {
                                // The generated value is converted and written into the object
                                // before its parameter is filled.
                                SysLib.Reflection.DynamicAccess.Set(value, objProperty.PropertyName, Convert.ChangeType(genResult.Value, objProperty.PropertyType));
                            }
                            else
                            {
                                ExceptionManager.Instance.Report("Update failed to generate method execute failed before execute.", genResult.Exception,
                                    ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);

                                // A failed generator stops the update before the statement runs.
                                return new SysLib.DataAccess.ExecuteResult<bool>(genResult.Exception ?? new Exception("Update failed to generate method execute failed before execute."));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Instance.Report("Update failed to assign value before execute.", ex,
                                    ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);

                        return new SysLib.DataAccess.ExecuteResult<bool>(ex);
                    }

                    // Fills SET and WHERE parameters alike, by formatted column name. Null and
                    // MinValue or MaxValue dates become DBNull.
                    if (objProperty.ColumnRef != null)
                    {
                        string parameterName = FormatParameterName(objProperty.ColumnRef.ColumnName);

                        if (command.Parameters.Contains(parameterName))
                        {
                            object o = command.Parameters[parameterName];

                            if (o != null && o is DbParameter)
                            {
                                object objValue = SysLib.Reflection.DynamicAccess.Get(value, objProperty.PropertyName);

                                if (objValue == null)
                                {
                                    (o as DbParameter).Value = DBNull.Value;
                                }
                                else
                                {
                                    // check PropertyType for DateTime, and objValue equal to DateTime.MinValue or DateTime.MaxValue, convert to DBNull
                                    if (objProperty.PropertyType == typeof(DateTime)
                                        && ((DateTime)objValue == DateTime.MinValue || (DateTime)objValue == DateTime.MaxValue))
                                    {
                                        (o as DbParameter).Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        (o as DbParameter).Value = objValue;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reattaches the cached command to the manager's connection when it has none.
                if (command.Connection == null)
                {
                    command.Connection = _manager.DbConnection;
                }

                // Zero affected rows still counts as success; only an exception makes it a
                // failure.
                SysLib.DataAccess.ExecuteResult<int> exeResult = Manager.ExecuteNonQuery(command, transaction);

                if (exeResult != null
                    && exeResult.Exception == null)
                {
                    // AfterUpdate generators run only after a successful execute. Their failures
                    // are reported and do not change the result.
                    foreach (ORMObjectProperty objProperty in objType.Properties)
                    {
                        try
                        {
                            if (objProperty.Call == MethodCall.AfterUpdate
                                && objProperty.GenerateMethod != null)
                            {
                                SysLib.DataAccess.GenerateMethod generateMethod = objProperty.GenerateMethod;

                                if (generateMethod is SysLib.DataAccess.NextMaxValue
                                    && objProperty.CompoundInfos != null
                                    && objProperty.CompoundInfos.Count > 0)
                                {
                                    string[] compoundKeyNames = new string[objProperty.CompoundInfos.Count];
                                    string[] columnKeyValues = new string[objProperty.CompoundInfos.Count];

                                    for (int i = 0; i < objProperty.CompoundInfos.Count; i++)
                                    {
                                        compoundKeyNames[i] = objProperty.CompoundInfos[i].ColumnRef.ColumnName;

                                        object keyValue = SysLib.Reflection.DynamicAccess.Get(value, objProperty.CompoundInfos[i].PropertyName);

                                        columnKeyValues[i] = Manager.Config.Model.Formatter.ToSqlString(keyValue);
                                    }

                                    (generateMethod as SysLib.DataAccess.NextMaxValue).CompoundKeyNames = compoundKeyNames;
                                    (generateMethod as SysLib.DataAccess.NextMaxValue).ColumnKeyValues = columnKeyValues;
                                }

                                SysLib.DataAccess.GenerateResult genResult = generateMethod.Generate(Manager, transaction);

                                if (genResult.IsSuccess)
                                {
                                    SysLib.Reflection.DynamicAccess.Set(value, objProperty.PropertyName, Convert.ChangeType(genResult.Value, objProperty.PropertyType));
                                }
                                else
                                {
                                    ExceptionManager.Instance.Report("Update failed to generate method execute failed before execute.", genResult.Exception,
                                        ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionManager.Instance.Report("Update failed to assign value before execute.", ex,
                                    ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }

                    // True once the statement ran without an exception, whatever the after-update
                    // generators did.
                    result = true;
                }
                else
                {
                    // Returns the manager's exception, or a fixed message when there was no
                    // result.
                    if (exeResult != null)
                    {
                        return new SysLib.DataAccess.ExecuteResult<bool>(exeResult.Exception);
                    }
                    else
                    {
                        return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("ExecuteReader return null."));
                    }
                }
            }

            return new SysLib.DataAccess.ExecuteResult<bool>(result);
        }

        /// <summary>
        /// Uses a null transaction.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<bool> Delete<T>(T value)
        {
            return Delete<T>(value, null);
        }

        /// <summary>
        /// Deletes the row whose key columns match the object's key property values. No generators
        /// run for deletes.
        /// </summary>
        public SysLib.DataAccess.ExecuteResult<bool> Delete<T>(T value, DbTransaction transaction)
        {
            bool result = false;

            Type objectType = typeof(T);

            if (objectType == null)
            {
                DebugManager.Instance.Info("Delete -> cannot find object type.",
                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("Delete -> cannot find object type."));
            }

            DbCommand command = null;

            ORMObjectType objType = FindType(objectType);

            if (objType != null)
            {
                // Read-only types are refused before a command is built.
                if (objType.ReadOnly)
                {
                    return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("Delete -> not allow to object that mark attribute as readonly."));
                }

                if (objType.DeleteCommand.Command == null
                    && objType.MapTableName != string.Empty)
                {
                    if (ResolveReferences(objType, transaction))
                    {
                        ORMDataTable table = FindTable(objType.MapTableName, transaction);

                        if (table != null)
                        {
                            //-- create delete command
                            string tableName = objType.MapTableName;

                            // The key properties define both the WHERE clause and the only
                            // parameters the DELETE command gets.
                            List<ORMObjectProperty> keyProperties = objType.GetKeyColumns();

                            List<string> whereKeyColumnNames = new List<string>();

                            foreach (ORMObjectProperty objProperty in keyProperties)
                            {
                                if (objProperty.ColumnRef != null)
                                {
                                    whereKeyColumnNames.Add(objProperty.ColumnRef.ColumnName);
                                }
                            }

                            // The WHERE text is appended directly to the DELETE text, in the same
                            // way as for Update.
                            string commandText = CommandBuilder.BuildDelete(tableName);
                            string whereClause = CommandBuilder.BuildWhereClause(whereKeyColumnNames.ToArray());

                            string cmandText = commandText + whereClause;

                            command = Manager.Config.ConnectionFactory.CreateCommand(Manager.DbConnection, transaction);
                            command.CommandText = cmandText;

                            #region -> for where clause columns

                            // Only properties whose bound column is a key column get a parameter.
                            foreach (ORMObjectProperty objProperty in objType.Properties)
                            {
                                if (objProperty.ColumnRef != null
                                    && whereKeyColumnNames.Contains(objProperty.ColumnRef.ColumnName))
                                {
                                    ORMDataColumn column = objProperty.ColumnRef;

                                    string name = column.ColumnName;
                                    int type = column.ProviderDataTypeID;
                                    int size = column.Size;
                                    byte precision = column.Precision;
                                    byte scale = column.Scale;

                                    DbParameter parameter = Manager.Config.ConnectionFactory.CreateParameter(command, FormatParameterName(name), type, size, precision, scale);

                                    if (!command.Parameters.Contains(parameter.ParameterName))
                                    {
                                        command.Parameters.Add(parameter);
                                    }
                                }
                            }

                            #endregion

                            // Same one-time prepare handling as Insert and Update.
                            if (!objType.DeleteCommand.IsPrepared)
                            {
                                objType.DeleteCommand.IsPrepared = true;

                                try
                                {
                                    objType.DeleteCommand.Preparable = true;
                                }
                                catch (Exception ex)
                                {
                                    objType.DeleteCommand.Preparable = false;

                                    ExceptionManager.Instance.Report(string.Format("Delete -> cannot prepare command for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                        ex, ExceptionMode.Ignore, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            }

                            if (command != null && command is DbCommand)
                            {
                                objType.DeleteCommand.Assign(command);
                            }
                        }
                        else
                        {
                            DebugManager.Instance.Info(string.Format("Delete -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                            return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Delete -> cannot find ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                        }
                    }
                    else
                    {
                        DebugManager.Instance.Info(string.Format("Delete -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName),
                                    GetType().Name, MethodBase.GetCurrentMethod().Name);

                        return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Delete -> cannot resolve references for ORMDataTable: {0} in {1}", objType.MapTableName, objectType.FullName)));
                    }
                }

                // The cached command is shared by all deletes of this type.
                command = objType.DeleteCommand.Command;

                if (command == null)
                {
                    DebugManager.Instance.Info(string.Format("Delete -> failed to create command for ORMObjectType: {0}", objectType.FullName),
                            GetType().Name, MethodBase.GetCurrentMethod().Name);

                    return new SysLib.DataAccess.ExecuteResult<bool>(new Exception(string.Format("Delete -> failed to create command for ORMObjectType: {0}", objectType.FullName)));
                }

                // Non-key properties find no matching parameter and are skipped. Key values follow
                // the same null and DateTime MinValue/MaxValue to DBNull rule as in Insert and
                // Update.
                foreach (ORMObjectProperty objProperty in objType.Properties)
                {
                    if (objProperty.ColumnRef != null)
                    {
                        string parameterName = FormatParameterName(objProperty.ColumnRef.ColumnName);

                        if (command.Parameters.Contains(parameterName))
                        {
                            object o = command.Parameters[parameterName];

                            if (o != null && o is DbParameter)
                            {
                                object objValue = SysLib.Reflection.DynamicAccess.Get(value, objProperty.PropertyName);

                                if (objValue == null)
                                {
                                    (o as DbParameter).Value = DBNull.Value;
                                }
                                else
                                {
                                    // check PropertyType for DateTime, and objValue equal to DateTime.MinValue or DateTime.MaxValue, convert to DBNull
                                    if (objProperty.PropertyType == typeof(DateTime)
                                        && ((DateTime)objValue == DateTime.MinValue || (DateTime)objValue == DateTime.MaxValue))
                                    {
                                        (o as DbParameter).Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        (o as DbParameter).Value = objValue;
                                    }
                                }
                            }
                        }
                    }
                }

                if (command.Connection == null)
                {
                    command.Connection = _manager.DbConnection;
                }

                // Zero affected rows still returns true; only an exception or a missing result is
                // a failure.
                SysLib.DataAccess.ExecuteResult<int> exeResult = Manager.ExecuteNonQuery(command, transaction);

                if (exeResult != null
                    && exeResult.Exception == null)
                {
                    result = true;
                }
                else
                {
                    if (exeResult != null)
                    {
                        return new SysLib.DataAccess.ExecuteResult<bool>(exeResult.Exception);
                    }
                    else
                    {
                        return new SysLib.DataAccess.ExecuteResult<bool>(new Exception("ExecuteReader return null."));
                    }
                }
            }
            
            // False means the type was not mapped.
            return new SysLib.DataAccess.ExecuteResult<bool>(result);
        }

        /// <summary>
        /// The manager given to the constructor. All commands are created and run through it, and
        /// it is null when none was given.
        /// </summary>
        public SysLib.Components.ConnectionManager Manager
        {
            get { return _manager; }
        }
    }
}
