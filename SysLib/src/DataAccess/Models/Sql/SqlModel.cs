/*
 * Holds the connection config and provider type names for a SQL model and hands out its value and
 * DDL formatters. Subclasses supply these formatters through the two abstract factory methods, and
 * they are built on first access. Generate walks an SqlDDL in two passes: first every table and
 * view script, then every table's constraint script. On the way it copies the DDL's terminator
 * onto each definition and appends it wherever the script built so far does not already end with
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace SysLib.DataAccess.Models.Sql
{
    public abstract class SqlModel : DbObjectAbstractFactory
    {
        private ConnectionConfig _config = null;
        private SqlValueFormatter _formatter = null;
        private SqlDDLFormatter _ddlformatter = null;
        private DbTypeNames _typeNames = null;

        [Browsable(false)]
        public ConnectionConfig Config
        {
            get
            {
                return _config;
            }
        }

        [Browsable(false)]
        public SqlValueFormatter Formatter
        {
            // Built once on first read and then given the model's Config; the lock covers only the
            // creation call.
            get
            {
                if (_formatter == null)
                {
                    lock (this)
                    {
                        _formatter = this.CreateFormatter();
                    }
                    _formatter.SetConnectionConfig(this.Config);
                }
                return _formatter;
            }
        }

        [Browsable(false)]
        public SqlDDLFormatter DDLFormatter
        {
            get
            {
                if (_ddlformatter == null)
                {
                    lock (this)
                    {
                        _ddlformatter = this.CreateDDLFormatter();
                    }
                    _ddlformatter.SetConnectionConfig(this.Config);
                }
                return _ddlformatter;
            }
        }

        [Browsable(false)]
        public DbTypeNames DbTypeNames
        {
            get
            {
                return _typeNames;
            }
        }

        protected abstract SqlValueFormatter CreateFormatter();
        protected abstract SqlDDLFormatter CreateDDLFormatter();

        private SqlModel()
        {
        }

        /// <summary>
        /// Fills DbTypeNames from the config through InitNativeTypes; with a null config no native
        /// types are loaded.
        /// </summary>
        public SqlModel(ConnectionConfig config)
        {
            _config = config;
            _typeNames = new DbTypeNames();
            if (_config != null)
            {
                _config.InitNativeTypes(_typeNames);
            }
        }

        ~SqlModel()
        {
            _formatter = null;
            _ddlformatter = null;
            _config = null;
            _typeNames = null;
            GarbageCollector.FreeGC(this);
        }

        protected override string GetLogTypeName()
        {
            return this.GetType().Name;
        }

        /// <summary>
        /// Logs and returns an empty string when the DDL has no items or no provider types are
        /// given. Items that are neither tables nor views are skipped in both passes.
        /// </summary>
        public string Generate(SqlDDL ddl, List<DbProviderDataType> types)
        {
            string generatedScript = string.Empty;

            if (ddl == null || ddl.Items == null || ddl.Items.Count <= 0
               || types == null || types.Count <= 0)
            {
                base.Info("Cannot generate script : No DDL objects or No Provider Type Assigned.", MethodBase.GetCurrentMethod().Name);
                return generatedScript;
            }

            if (this.DDLFormatter == null)
            {
                base.Info("Cannot generate script : No DDL Formatter.", MethodBase.GetCurrentMethod().Name);
                return generatedScript;
            }

            // The first pass also copies ddl.TerminateString onto each table and view, and the
            // constraint pass below reads it from there.
            foreach (SqlDDLDef d in ddl.Items)
            {
                if (d is SqlDDLTable)
                {
                    (d as SqlDDLTable).TerminateString = ddl.TerminateString;
                    generatedScript += this.DDLFormatter.GenerateTableScript((d as SqlDDLTable), types);
                    // The check looks at the end of the whole script so far, so the terminator is
                    // added only when the formatter did not already write it. For tables the
                    // newline comes only with an added terminator, while for views it is always
                    // written.
                    if (generatedScript.Trim().EndsWith(ddl.TerminateString) == false)
                    {
                        generatedScript += ddl.TerminateString;
                        generatedScript += Environment.NewLine;
                    }
                }
                else if (d is SqlDDLView)
                {
                    (d as SqlDDLView).TerminateString = ddl.TerminateString;
                    generatedScript += this.DDLFormatter.GenerateViewScript((d as SqlDDLView), types);
                    if (generatedScript.Trim().EndsWith(ddl.TerminateString) == false)
                    {
                        generatedScript += ddl.TerminateString;
                    }
                    generatedScript += Environment.NewLine;
                }
            }

            // Constraints are written only after every table script, so a foreign key may refer to
            // a table that appears later in the item list.
            foreach (SqlDDLDef d in ddl.Items)
            {
                if (d is SqlDDLTable)
                {
                    string outputs = string.Empty;
                    outputs = this.DDLFormatter.GenerateTableConstraintScript((d as SqlDDLTable), types);
                    if (outputs.Trim() != string.Empty)
                    {
                        generatedScript += outputs;

                        if (generatedScript.Trim().EndsWith(ddl.TerminateString) == false)
                        {
                            generatedScript += ddl.TerminateString;
                        }
                        generatedScript += Environment.NewLine;
                    }
                }
            }
            return generatedScript;
        }
    }
}
