/*
 * Plugs text-file specific formatters into the OleDb SQL model through two factory overrides. The
 * value formatter only forwards to its OleDb base, so quoting and dates match OleDb output, while
 * the DDL formatter builds its own CREATE, ALTER and DROP text for tables, columns, key
 * constraints and views. GenerateTableScript calls GenerateTableColumnScript for each column and
 * reshapes its output, and the constraint builder is a separate pass over the same table
 * definition. Every builder writes names through Config.Model.Formatter when that chain is present
 * and uses the raw names otherwise. Bad input is reported through Info and yields an empty string
 * instead of an exception.
 */
using System;
using System.Collections.Generic;

namespace SysLib.DataAccess.Models.Sql
{
    /// <summary>
    /// TextFile SqlModel implement for TextFile connection
    /// </summary>
    public class TextFileSqlModel : OleDbSqlModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="config">Database config</param>
        public TextFileSqlModel(ConnectionConfig config)
            : base(config)
        {
        }


        /// <summary>
        /// Create sql value formatter
        /// <para>ex. table_name, column_name</para>
        /// </summary>
        /// <returns>Sql value formatter</returns>
        protected override SqlValueFormatter CreateFormatter()
        {
            // A new formatter is returned on each call, and each of its overrides below only calls
            // the OleDb base, so value formatting for text files is the same as for OleDb.
            return new TextFileValueFormatter();
        }

        /// <summary>
        /// Create sql ddl formatter
        /// <para>ex. CREATE TABLE, ALTER TABLE, CREATE PROCEDURE</para>
        /// </summary>
        /// <returns>Sql ddl formatter</returns>
        protected override SqlDDLFormatter CreateDDLFormatter()
        {
            // Table, column, constraint and view scripts come from this formatter, so this is the
            // place to change text-file DDL output.
            return new TextFileDDLFormatter();
        }


        #region SqlValueFormatter

        /// <summary>
        /// TextFile SqlValueFormatter implement for TextFile connection
        /// </summary>
        private class TextFileValueFormatter : OleDbValueFormatter
        {

            /// <summary>
            /// Constructor
            /// </summary>
            public TextFileValueFormatter()
            {
            }

            /// <summary>
            /// Format table name
            /// </summary>
            /// <param name="tableName">Table name</param>
            /// <returns>Formatted table name</returns>
            public override string FormatTableName(string tableName)
            {
                // Forwards the name unchanged to the OleDb formatter; any text-file specific
                // quoting would go in this override.
                return base.FormatTableName(tableName);
            }


            /// <summary>
            /// Format column name
            /// </summary>
            /// <param name="tableName">Table name</param>
            /// <param name="columnName">Column name</param>
            /// <returns>Formatted column name</returns>
            public override string FormatColumnName(string tableName, string columnName)
            {
                return base.FormatColumnName(tableName, columnName);
            }


            /// <summary>
            /// To Sql string value
            /// </summary>
            /// <param name="value">Date time</param>
            /// <param name="dateOnly">Date only or not</param>
            /// <returns>Sql string value</returns>
            public override string ToSqlString(DateTime value, bool dateOnly)
            {
                // Date literals are built entirely by the OleDb base, both when dateOnly is true
                // and when it is false.
                return base.ToSqlString(value, dateOnly);
            }

        }

        #endregion


        #region SqlDDLFormatter

        /// <summary>
        /// TextFile SqlDDLFormatter implement for TextFile connection
        /// </summary>
        private class TextFileDDLFormatter : OleDbDDLFormatter
        {

            /// <summary>
            /// Constructor
            /// </summary>
            public TextFileDDLFormatter()
            {
            }


            /// <summary>
            /// Generates table constraint create script
            /// </summary>
            /// <param name="def">Table definition</param>
            /// <param name="types">Provider types</param>
            /// <returns>Generated table constraint script</returns>
            public override string GenerateTableConstraintScript(SqlDDLTable def,
                List<DbProviderDataType> types)
            {

                // An empty string means nothing was generated; it is returned on every early exit
                // and for any operation other than Create or Alter.
                string script = string.Empty;

                // A table with no columns gets no constraints, even though the key and reference
                // lists are read from separate getters on the definition.
                if (def == null || def.Columns == null || def.Columns.Count <= 0)
                {
                    this.Info("Cannot generate constraint because no definition.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                // The provider type list is not read further in this method, but a null or empty
                // list still stops generation.
                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate constraint because no provide types.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                string tableName = string.Empty;
                // The configured model's formatter is used only when Config, Model and Formatter
                // are all non-null; otherwise the raw name is written. The same fallback is
                // repeated for every name below.
                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                {
                    tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }

                //Adding operation
                if (def.Ops == SqlDDLDefOps.Create ||
                    def.Ops == SqlDDLDefOps.Alter)
                {

                    // Each entry collected here becomes its own complete ALTER TABLE statement in
                    // the final loop.
                    List<string> scripts = new List<string>();

                    // Get primary columns
                    List<string> primaryCols = def.GetPrimaryKeyColumns();
                    {
                        if (primaryCols != null && primaryCols.Count > 0)
                        {
                            string constraintName = string.Empty, colNames = string.Empty;

                            // Key columns are joined with ", " after every column but the last, so
                            // keys Id and Code give "Id, Code". The constraint name is reassigned
                            // on each pass but always gets the same value.
                            for (int i = 0; i < primaryCols.Count; i++)
                            {
                                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                                {
                                    constraintName = this.Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
                                    colNames = colNames + this.Config.Model.Formatter.FormatColumnName(primaryCols[i]);
                                }
                                else
                                {
                                    constraintName = def.GetPrimaryKeyConstraintName();
                                    colNames = colNames + primaryCols[i];
                                }

                                if (i < primaryCols.Count - 1)
                                {
                                    colNames = colNames + ", ";
                                }
                            }

                            // With constraint name PK_Orders and keys Id, Code this yields "
                            // ADD CONSTRAINT PK_Orders", a newline, then "       PRIMARY KEY (Id,
                            // Code)".
                            string script1 = "    ADD CONSTRAINT " + constraintName + Environment.NewLine +
                                             "       PRIMARY KEY (" + colNames + ")";
                            scripts.Add(script1);
                        }
                    }

                    // Get forkey columns
                    List<SqlTableReference> tableRefs = def.GetTableReferences();
                    {
                        if (tableRefs != null && tableRefs.Count > 0)
                        {
                            string constraintName = string.Empty, tableName1 = string.Empty;

                            // One FOREIGN KEY clause is built per referenced table. Its name is
                            // table_referencedTable_FK, built from unformatted names and then
                            // passed through the column-name formatter, e.g. Orders referencing
                            // Customers gives Orders_Customers_FK.
                            foreach (SqlTableReference tableRef in tableRefs)
                            {
                                constraintName = string.Empty;



                                // Both names are reset at the top of each pass so nothing carries
                                // over from the previous reference.
                                tableName1 = string.Empty;
                                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                                {
                                    tableName1 = tableName1 + this.Config.Model.Formatter.FormatTableName(tableRef.ReferenceTable);
                                    constraintName = this.Config.Model.Formatter.FormatColumnName(def.TableName + "_" + tableRef.ReferenceTable + "_FK");
                                }
                                else
                                {
                                    tableName1 = tableName1 + tableRef.ReferenceTable;
                                    constraintName = def.TableName + "_" + tableRef.ReferenceTable + "_FK";
                                }

                                string keyCols = string.Empty;
                                string referenceCols = string.Empty;

                                // Key and reference column lists are built side by side, so the
                                // Nth key column lines up with the Nth referenced column.
                                int index = 0;
                                foreach (SqlColumnReference r in tableRef.ReferenceColumns)
                                {
                                    if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                                    {
                                        keyCols = keyCols + this.Config.Model.Formatter.FormatColumnName(r.KeyColumn);
                                        referenceCols = referenceCols + this.Config.Model.Formatter.FormatColumnName(r.ReferenceColumn);
                                    }
                                    else
                                    {
                                        keyCols = keyCols + r.KeyColumn;
                                        referenceCols = referenceCols + r.ReferenceColumn;
                                    }

                                    index++;

                                    // index is incremented before this test, so a separator
                                    // follows every pair but the last: with three pairs, index
                                    // becomes 1 and 2 (both <= 2, comma added) and then 3 (no
                                    // comma).
                                    if (index <= tableRef.ReferenceColumns.Count - 1)
                                    {
                                        keyCols = keyCols + ", ";
                                        referenceCols = referenceCols + ", ";
                                    }
                                }

                                // A reference with no column pairs leaves both lists blank and is
                                // skipped, so no empty FOREIGN KEY () clause is written.
                                if (keyCols.Trim() != string.Empty && referenceCols.Trim() != string.Empty)
                                {
                                    string script1 = "    ADD CONSTRAINT " + constraintName + Environment.NewLine +
                                        "       FOREIGN KEY " + Environment.NewLine +
                                        "         (" + keyCols + ") " + Environment.NewLine +
                                        "        REFERENCES " + tableName1 + Environment.NewLine +
                                        "         (" + referenceCols + ")";
                                    scripts.Add(script1);
                                }
                            }
                        }
                    }


                    // The lists are cleared in place once their contents are in the script
                    // strings, so the clearing acts on whatever list instances the getters
                    // returned.
                    if (primaryCols != null)
                    {
                        primaryCols.Clear();
                    }
                    primaryCols = null;

                    if (tableRefs != null)
                    {
                        tableRefs.Clear();
                    }
                    tableRefs = null;

                    if (scripts != null && scripts.Count > 0)
                    {
                        script = string.Empty;
                        // Each clause is wrapped as "ALTER TABLE name", the clause, then the
                        // definition's TerminateString, each followed by a newline; a primary key
                        // plus one foreign key therefore yields two separate statements.
                        for (int i = 0; i < scripts.Count; i++)
                        {
                            if (scripts[i] != string.Empty)
                            {
                                script = script + string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;
                                script = script + scripts[i];
                                script = script + Environment.NewLine;
                                script = script + def.TerminateString;
                                script = script + Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        script = string.Empty;
                    }
                }

                return script;
            }


            /// <summary>
            /// Generates table column create script
            /// </summary>
            /// <param name="col">Column definition</param>
            /// <param name="types">Provider types</param>
            /// <returns>Generated column script</returns>
            public override string GenerateTableColumnScript(SqlDDLColumn col,
                List<DbProviderDataType> types)
            {

                // An empty return means the column produced no text; GenerateTableScript drops
                // such columns from its output.
                string script = string.Empty;
                DbProviderDataType dataType = null;
                string colName = string.Empty;

                // A null column stops here. The name is formatted before the type list is checked,
                // so that formatting still runs when generation later stops.
                if (col == null)
                {
                    this.Info("Cannot generate column because no definition.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                {
                    colName = this.Config.Model.Formatter.FormatColumnName(col.ColumnName);
                }
                else
                {
                    colName = col.ColumnName;
                }

                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate column because no provide types.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                // The first provider type whose TypeName equals col.Type, ignoring case, is used;
                // with no match dataType stays null and the method logs and returns an empty
                // string.
                foreach (DbProviderDataType type in types)
                {
                    if (string.Compare(type.TypeName, col.Type, true) == 0)
                    {
                        dataType = type;
                        break;
                    }
                }


                if (dataType != null)
                {
                    //Adding operation
                    if (col.Ops == SqlDDLDefOps.Create ||
                        col.Ops == SqlDDLDefOps.Alter)
                    {

                        // Create gives an "   ADD " prefix and Alter gives "   ALTER COLUMN ";
                        // GenerateTableScript depends on the ADD prefix when it builds CREATE
                        // TABLE bodies. For AutoIncrement columns only the name and IDENTITY(seed,
                        // increment) follow, with no type name, e.g. Seed 1 and Increment 1 give
                        // "Id IDENTITY(1, 1)".
                        if (col.Ops == SqlDDLDefOps.Create)
                        {
                            script = "   ADD ";
                        }
                        else if (col.Ops == SqlDDLDefOps.Alter)
                        {
                            script = "   ALTER COLUMN ";
                        }

                        //To check if column is using Auto-generated, sample, column is identity, using identity
                        if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
                        {
                            //to prevent auto-increment only numeric
                            script = script + colName + string.Format(" IDENTITY({0}, {1})", col.Seed, col.Increment);
                        }
                        else
                        {
                            //Normal type
                            if (dataType.CreateParameters == string.Empty)
                            {
                                // A provider type with an empty CreateParameters takes no size
                                // arguments, so the type name is written bare.
                                script = script + colName + " " + dataType.TypeName;
                            }
                            else
                            {
                                // A comma in CreateParameters marks a two-argument type: Precision
                                // 10 and Scale 2 give "Amount DECIMAL(10, 2)". Otherwise only Size
                                // is used, e.g. Size 50 gives "Name VARCHAR(50)".
                                bool isPrecise = dataType.CreateParameters.Contains(",");

                                if (isPrecise)
                                {
                                    script = script + colName + " " + dataType.TypeName +
                                        string.Format("({0}, {1})", col.Precision, col.Scale);
                                }
                                else
                                {
                                    script = script + colName + " " + dataType.TypeName +
                                        string.Format("({0})", col.Size);
                                }
                            }
                        }

                        if (!col.IsPrimaryKey && col.AllowNull)
                        {
                            // Nullability is written only when the provider type reports
                            // AllowNull: a nullable non-key column gets " NULL ", a primary key or
                            // a column that disallows null gets " NOT NULL ", and other provider
                            // types get neither.
                            if (dataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                script = script + " NULL ";
                            }
                        }
                        else
                        {
                            // Not None must add NULL infomations
                            if (dataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                script = script + " NOT NULL ";
                            }
                        }

                        if (col.DefaultValue != string.Empty)
                        {
                            // The default constraint name only decides whether DEFAULT is written;
                            // the name itself never appears in the column text.
                            string constraintName = col.GetDefaultValueConstraintName();

                            if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                            {
                                constraintName = this.Config.Model.Formatter.FormatColumnName(constraintName);
                            }

                            if (constraintName != string.Empty)
                            {
                                // DefaultValue is inserted exactly as given, so it must already be
                                // valid SQL, such as a quoted literal or a function call.
                                script = script + " DEFAULT " + col.DefaultValue + " ";
                            }
                        }

                    }
                    //Removing operation
                    else
                    {
                        // Any operation other than Create or Alter is treated as a drop. This
                        // branch needs no type details, but it is reached only after a provider
                        // type has matched.
                        script = "   DROP COLUMN " + colName;
                    }
                }
                else
                {
                    // An unknown col.Type is only logged; the caller gets an empty string and
                    // leaves that column out.
                    this.Info("Cannot generate column : no provider type match.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                }

                return script;
            }


            /// <summary>
            /// Generates table create script
            /// </summary>
            /// <param name="def">Table definition</param>
            /// <param name="types">Provider types</param>
            /// <returns>Generated table script</returns>
            public override string GenerateTableScript(SqlDDLTable def,
                List<DbProviderDataType> types)
            {

                // Even with Drop, where columns are not needed, the null and provider-type checks
                // below still apply.
                string script = string.Empty;

                if (def == null)
                {
                    this.Info("Cannot generate table because no definition.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate table because no provide types.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                string tableName = string.Empty;
                // The table name is formatted once here and reused in every statement this method
                // emits.
                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                {
                    tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }

                //Adding operation
                if (def.Ops == SqlDDLDefOps.Create)
                {
                    // Create builds a single CREATE TABLE statement whose body lists each column
                    // on its own line; it does not append the definition's TerminateString.
                    script = string.Format("CREATE TABLE {0} ", tableName) + Environment.NewLine;
                    script = script + "(" + Environment.NewLine;
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> scripts1 = new List<string>();

                        foreach (SqlDDLColumn col1 in def.Columns)
                        {
                            // Generate default constraint name
                            if (col1.DefaultValue != string.Empty &&
                                col1.DefaultValueConstraintName == string.Empty)
                            {
                                // A missing default constraint name is filled in on the caller's
                                // column object as table_column_DF from unformatted names, so
                                // def.Columns is changed by this call.
                                col1.DefaultValueConstraintName = def.TableName + "_" + col1.ColumnName + "_DF";
                            }

                            string col1Script = this.GenerateTableColumnScript(col1, types);
                            if (col1Script != string.Empty)
                            {
                                // Create columns start with "   ADD "; removing the first "ADD"
                                // turns that into a bare column definition, and the leftover
                                // spaces serve as indentation inside the parentheses.
                                int addIndex = col1Script.IndexOf("ADD");
                                scripts1.Add(addIndex >= 0 ? col1Script.Remove(addIndex, 3) : col1Script);
                            }
                        }

                        // Entries are joined with ", " and a newline; only after the last one is
                        // the closing ") " written. With columns Id and Name the body reads "Id
                        // ...," then "Name ..." and then ")".
                        int loop = 0, total = scripts1.Count;
                        foreach (string s in scripts1)
                        {
                            script = script + s;
                            loop++;

                            if (loop <= total - 1)
                            {
                                script = script + ", ";
                                script = script + Environment.NewLine;
                            }
                            else
                            {
                                script = script + Environment.NewLine;
                                script = script + ") ";
                                script = script + Environment.NewLine;
                            }
                        }
                        scripts1.Clear();
                        scripts1 = null;
                    }
                }
                //Alter operation - Adding or Modifing
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    // Alter turns every column into its own ALTER TABLE statement, each ending
                    // with TerminateString and a newline, instead of one combined statement.
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> scripts1 = new List<string>();

                        foreach (SqlDDLColumn col1 in def.Columns)
                        {
                            // Generate default constraint name
                            if (col1.DefaultValue != string.Empty &&
                                col1.DefaultValueConstraintName == string.Empty)
                            {
                                col1.DefaultValueConstraintName = def.TableName + "_" + col1.ColumnName + "_DF";
                            }

                            string col1Script = this.GenerateTableColumnScript(col1, types);
                            if (col1Script != string.Empty)
                            {
                                // The column text keeps its "   ADD " or "   ALTER COLUMN " prefix
                                // here, so a Create column adds a column and an Alter column
                                // changes one.
                                string createScript = string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;
                                scripts1.Add(createScript + col1Script);
                            }
                        }

                        foreach (string s in scripts1)
                        {
                            script = script + s + def.TerminateString;
                            script = script + Environment.NewLine;
                        }
                        scripts1.Clear();
                        scripts1 = null;
                    }
                }
                //Removing operation
                else
                {
                    // Any operation other than Create or Alter drops the whole table, and the
                    // column definitions are not read.
                    script = string.Format("DROP TABLE {0} ", tableName) + Environment.NewLine;
                }

                return script;
            }


            /// <summary>
            /// Generates view create script
            /// </summary>
            /// <param name="def">View definition</param>
            /// <param name="types">Provider types</param>
            /// <returns>Generated view script</returns>
            public override string GenerateViewScript(SqlDDLView def,
                List<DbProviderDataType> types)
            {

                // Only a header line is produced; no query text is taken from def, so the result
                // is just the CREATE VIEW, ALTER VIEW or DROP VIEW keyword and the name.
                string script = string.Empty;

                if (def == null)
                {
                    this.Info("Cannot generate view because no definition.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                // The provider type list is not used to build a view script, but an empty list
                // still stops generation like the other builders.
                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate view because no provide types.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return script;
                }

                string viewName = string.Empty;
                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                {
                    // View names go through FormatTableName, so they are quoted the same way as
                    // table names.
                    viewName = this.Config.Model.Formatter.FormatTableName(def.ViewName);
                }
                else
                {
                    viewName = def.ViewName;
                }

                //Adding operation
                if (def.Ops == SqlDDLDefOps.Create)
                {
                    script = string.Format("CREATE VIEW {0} ", viewName) + Environment.NewLine;
                }
                //Alter operation - Adding or Modifing
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    script = string.Format("ALTER VIEW {0} ", viewName) + Environment.NewLine;
                }
                //Removing operation
                else
                {
                    script = string.Format("DROP VIEW {0} ", viewName) + Environment.NewLine;
                }

                return script;
            }

        }

        #endregion

    }
}
