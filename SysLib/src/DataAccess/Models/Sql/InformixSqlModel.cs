/*
 * Builds Informix SQL text for an ODBC connection by overriding two factory methods of
 * OdbcSqlModel: one supplies a value formatter and the other a DDL formatter. The value
 * formatter's overrides hand every call straight to the ODBC base, so only DDL output differs.
 * Inside the DDL formatter, GenerateTableScript calls GenerateTableColumnScript once per column,
 * while keys come from GenerateTableConstraintScript as separate ALTER TABLE statements. Every
 * name passes through Config.Model.Formatter when that chain is non-null and is used raw
 * otherwise. A missing definition or provider type list is logged through Info and yields an empty
 * string.
 */
namespace SysLib.DataAccess.Models.Sql
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;

    /// <exclude/>
    /// <summary>
    /// Provides functionality to generate SQL statements for Informix database.
    /// </summary>
    public class InformixSqlModel : OdbcSqlModel
    {
        /// <exclude/>
        /// <summary>
        /// Constructor.
        /// </summary>
        public InformixSqlModel(ConnectionConfig config)
            : base(config)
        { }

        /// <exclude/>
        /// <summary>
        /// Create an instance of value formatter.
        /// </summary>
        /// <returns>SqlValueFormatter instance.</returns>
        protected override SqlValueFormatter CreateFormatter()
        {
            // Each call builds a new formatter; since its overrides only call the base, values and
            // identifiers come out exactly as OdbcValueFormatter writes them.
            return new InformixValueFormatter();
        }

        /// <exclude/>
        /// <summary>
        /// Create an instance of DDL statements formatter.
        /// </summary>
        /// <returns>SqlDDLFormatter instance.</returns>
        protected override SqlDDLFormatter CreateDDLFormatter()
        {
            // Returns the formatter that replaces the ODBC table, column, constraint and view
            // script generation with the Informix layouts below.
            return new InformixDDLFormatter();
        }

        #region Customized OdbcCommandValueFormatter
        /// <exclude/>
        /// <summary>
        /// Customized Informix value format.
        /// </summary>
        private class InformixValueFormatter : OdbcValueFormatter
        {
            /// <exclude/>
            /// <summary>
            /// Constructor.
            /// </summary>
            public InformixValueFormatter()
            {
            }

            /// <exclude/>
            /// <summary>
            /// Syntax rule for table name.
            /// </summary>
            /// <param name="tableName"></param>
            /// <returns></returns>
            public override string FormatTableName(string tableName)
            {
                // Passes the table name to the ODBC rule unchanged.
                return base.FormatTableName(tableName);
            }

            /// <exclude/>
            /// <summary>
            /// Syntax rule for column name.
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="columnName"></param>
            /// <returns></returns>
            public override string FormatColumnName(string tableName, string columnName)
            {
                // Passes both arguments to the ODBC rule unchanged.
                return base.FormatColumnName(tableName, columnName);
            }

            /// <exclude/>
            /// <summary>
            /// Conver a date into a constant format for Sql clause.
            /// </summary>
            /// <param name="value">DateTime value.</param>
            /// <param name="dateOnly">Boolean flag to indicate whether the result should keep time part.</param>
            /// <returns>String of the date.</returns>
            public override string ToSqlString(DateTime value, bool dateOnly)
            {
                // Passes both arguments to the ODBC date rule unchanged, so the dateOnly handling
                // is the base behaviour.
                return base.ToSqlString(value, dateOnly);
            }

        }
        #endregion

        #region Customized OdbcDDLFormatter
        /// <exclude/>
        /// <summary>
        /// Customized Informix DDL statements for ODBC connection.
        /// </summary>
        private class InformixDDLFormatter : OdbcDDLFormatter
        {
            /// <exclude/>
            /// <summary>
            /// Constructor.
            /// </summary>
            public InformixDDLFormatter()
                : base()
            {
            }

            /// <exclude/>
            /// <summary>
            /// Create script of table constraints.
            /// </summary>
            /// <param name="def">SqlDDLTable instance.</param>
            /// <param name="types">List of database provided data-types.</param>
            /// <returns>DDL script.</returns>
            public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                // Stays empty on every early exit, and also when Ops is neither Create nor Alter,
                // so callers get "" rather than null.
                string script = string.Empty;
                // A table with no columns produces no constraints, even if it declares references.
                if (def == null || def.Columns == null || def.Columns.Count <= 0)
                {
                    Info("Cannot generate constraint because no definition.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate constraint because no provide types.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                string tableName = string.Empty;
                // Used only in the ALTER TABLE prefix; the foreign key names below are built from
                // the raw def.TableName instead.
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    tableName = Config.Model.Formatter.FormatTableName(def.TableName);
                else
                    tableName = def.TableName;

                // Only Create and Alter produce constraint text; any other operation, such as a
                // drop, returns the empty script.
                if (def.Ops == SqlDDLDefOps.Create || def.Ops == SqlDDLDefOps.Alter)
                {
                    // Collects one "ADD CONSTRAINT" fragment per key: at most one for the primary
                    // key, plus one for each reference that has columns.
                    List<string> list = new List<string>();
                    List<string> keys = def.GetPrimaryKeyColumns();
                    List<SqlTableReference> fkrefs = def.GetTableReferences();
                    if (keys != null && keys.Count > 0)
                    {
                        string keyname = string.Empty;
                        string keylists = string.Empty;
                        // Joins the key columns with ", " and adds none after the last. For
                        // example, keys Id and Code give "Id, Code". keyname is reassigned on each
                        // pass, but always to the same value.
                        for (int i = 0; i < keys.Count; i++)
                        {
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                // The constraint name goes through the column-name formatter, so
                                // it is quoted or cased like a column.
                                keyname = Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
                                keylists += Config.Model.Formatter.FormatColumnName(keys[i]);
                            }
                            else
                            {
                                keyname = def.GetPrimaryKeyConstraintName();
                                keylists += keys[i];
                            }
                            if (i < keys.Count - 1)
                            {
                                keylists += ", ";
                            }
                        }
                        // The fragment has no ALTER TABLE prefix yet; the assembly loop below adds
                        // it. Unformatted, it reads "ADD CONSTRAINT name" followed by "PRIMARY KEY
                        // (Id, Code)" on a new line.
                        string pk = string.Concat("    ADD CONSTRAINT ", keyname, System.Environment.NewLine,
                                                  "       PRIMARY KEY (", keylists, ")");
                        list.Add(pk);
                    }

                    if (fkrefs != null && fkrefs.Count > 0)
                    {
                        // Each table reference becomes its own FOREIGN KEY constraint.
                        foreach (SqlTableReference reference in fkrefs)
                        {
                            string keyname = string.Empty;
                            string reftable = string.Empty;
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                reftable += Config.Model.Formatter.FormatTableName(reference.ReferenceTable);
                                // The name is joined before formatting. For example, table Orders
                                // referencing Customers gives "Orders_Customers_FK", and that
                                // whole string is then formatted as one identifier.
                                keyname = Config.Model.Formatter.FormatColumnName(def.TableName + "_" + reference.ReferenceTable + "_FK");
                            }

                            else
                            {
                                reftable += reference.ReferenceTable;
                                keyname = def.TableName + "_" + reference.ReferenceTable + "_FK";
                            }
                            string keylists = string.Empty;
                            string reklists = string.Empty;
                            // Counts the columns written so far, so the separator can be left off
                            // after the last pair.
                            int count = 0;
                            foreach (SqlColumnReference column in reference.ReferenceColumns)
                            {
                                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                                {
                                    keylists += Config.Model.Formatter.FormatColumnName(column.KeyColumn);
                                    reklists += Config.Model.Formatter.FormatColumnName(column.ReferenceColumn);
                                }
                                else
                                {
                                    keylists += column.KeyColumn;
                                    reklists += column.ReferenceColumn;
                                }

                                count += 1;
                                // With three reference columns, count 1 and count 2 both satisfy
                                // count <= 2, so two separators are written in each list and none
                                // after the third column.
                                if (count <= reference.ReferenceColumns.Count - 1)
                                {
                                    keylists += ", ";
                                    reklists += ", ";
                                }
                            }
                            // A reference with no columns leaves both lists empty and adds no
                            // constraint.
                            if (keylists.Trim() != string.Empty && reklists.Trim() != string.Empty)
                            {
                                string fk = string.Concat("    ADD CONSTRAINT ", keyname, System.Environment.NewLine,
                                                          "       FOREIGN KEY ", System.Environment.NewLine,
                                                          "         (", keylists, ") ", System.Environment.NewLine,
                                                          "        REFERENCES ", reftable, System.Environment.NewLine,
                                                          "         (", reklists, ")");
                                list.Add(fk);
                            }
                        }
                    }

                    if (keys != null)
                    {
                        keys.Clear();
                    }
                    keys = null;

                    if (fkrefs != null)
                    {
                        fkrefs.Clear();
                    }
                    fkrefs = null;

                    // Wraps each fragment in its own statement: "ALTER TABLE name", then the
                    // fragment, then def.TerminateString. A primary key plus one foreign key
                    // therefore yields two terminated statements.
                    if (list != null && list.Count > 0)
                    {
                        script = string.Empty;
                        // establish the other constraints one by one
                        for (int k = 0; k < list.Count; k++)
                        {
                            if (list[k] != string.Empty)
                            {
                                script += string.Format("ALTER TABLE {0} ", tableName) + System.Environment.NewLine;
                                script += list[k];
                                script += System.Environment.NewLine;
                                script += def.TerminateString;
                                script += System.Environment.NewLine;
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

            /// <exclude/>
            /// <summary>
            /// Generate table column.
            /// </summary>
            /// <param name="col">SqlDDLColumn data reference.</param>
            /// <param name="types">Provider types.</param>
            /// <returns>DDL script.</returns>
            public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
            {
                // Stays empty for a null column, an empty type list, or a type that matches
                // nothing; callers treat "" as "no fragment".
                string script = string.Empty;
                DbProviderDataType dtype = null;
                string colname = string.Empty;
                if (col == null)
                {
                    Info("Cannot generate column because no definition.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                // The name is formatted before the type list is checked, but it is only used once
                // a type has matched.
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    colname = Config.Model.Formatter.FormatColumnName(col.ColumnName);
                else
                    colname = col.ColumnName;

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate column because no provide types.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                // Takes the first provider type whose TypeName equals col.Type, ignoring case.
                // Later duplicates are never reached.
                foreach (DbProviderDataType type in types)
                {
                    if (string.Compare(type.TypeName, col.Type, true) == 0)
                    {
                        dtype = type;
                        break;
                    }
                }

                if (dtype != null)
                {
                    // Create writes "   ADD ", Alter writes "   ALTER COLUMN ", and any other
                    // operation drops the column. GenerateTableScript depends on the "ADD" text
                    // when it builds CREATE TABLE.
                    if (col.Ops == SqlDDLDefOps.Create || col.Ops == SqlDDLDefOps.Alter)
                    {
                        if (col.Ops == SqlDDLDefOps.Create)
                            script = "   ADD ";
                        else script = "   ALTER COLUMN ";

                        // An auto-increment column gets no type name, only IDENTITY(seed,
                        // increment). For example, Seed 1 and Increment 1 give "Id IDENTITY(1,
                        // 1)".
                        if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
                        {
                            script += colname + string.Format(" IDENTITY({0}, {1})", col.Seed, col.Increment);
                        }
                        else
                        {
                            // The provider's CreateParameters decides the suffix. Empty gives the
                            // bare type. If it contains a comma, it gives (Precision, Scale), such
                            // as "DECIMAL(10, 2)". Otherwise it gives (Size), such as
                            // "VARCHAR(50)".
                            if (dtype.CreateParameters == string.Empty)
                            {
                                script += colname + " " + dtype.TypeName;
                            }
                            else
                            {
                                bool usePrecisionScale = dtype.CreateParameters.Contains(",");
                                if (usePrecisionScale)
                                {
                                    script += colname + " " + dtype.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
                                }
                                else
                                {
                                    script += colname + " " + dtype.TypeName + string.Format("({0})", col.Size);
                                }
                            }
                        }
                        // NOT NULL or NULL is only added when the provider type reports Nullable
                        // as AllowNull. Any other nullability adds no clause.
                        if (col.IsPrimaryKey || !col.AllowNull)
                        {
                            if (dtype.Nullable == DbProviderDataTypeNullable.AllowNull)
                                script += " NOT NULL ";
                        }
                        else
                        {
                            if (dtype.Nullable == DbProviderDataTypeNullable.AllowNull)
                                script += " NULL ";
                        }

                        // The default value is copied into the script as written, so a string
                        // default must already carry its own quotes. The constraint name only
                        // decides whether DEFAULT is written; the name itself never appears in the
                        // output.
                        if (col.DefaultValue != string.Empty)
                        {
                            string defaultValueConstraintName = col.GetDefaultValueConstraintName();
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                defaultValueConstraintName = Config.Model.Formatter.FormatColumnName(defaultValueConstraintName);
                            }

                            if (defaultValueConstraintName != string.Empty)
                            {
                                script += " DEFAULT " + col.DefaultValue + " ";
                            }
                        }
                    }
                    else
                    {
                        // A drop needs only the formatted name; type, nullability and default are
                        // ignored.
                        script = "   DROP COLUMN " + colname;
                    }
                }
                else
                {
                    // An unmatched type is logged and yields "", so the caller leaves that column
                    // out.
                    Info("Cannot generate column : no provider type match.", MethodInfo.GetCurrentMethod().Name);
                }
                return script;
            }

            /// <exclude/>
            /// <summary>
            /// Create a Create/Alter Table DDL script.
            /// </summary>
            /// <param name="def">SqlDDLTable instance.</param>
            /// <param name="types">List of database provided data-types.</param>
            /// <returns>Create script.</returns>
            public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                // Stays empty for a null definition or an empty type list.
                string script = string.Empty;
                if (def == null)
                {
                    Info("Cannot generate table because no definition.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate table because no provide types.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                string tableName = string.Empty;
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    tableName = Config.Model.Formatter.FormatTableName(def.TableName);
                else
                    tableName = def.TableName;

                // Create emits a single CREATE TABLE statement with the columns inside
                // parentheses. No terminator is appended, and constraints are not included; they
                // come from GenerateTableConstraintScript.
                if (def.Ops == SqlDDLDefOps.Create)
                {
                    script = string.Format("CREATE TABLE {0} ", tableName) + System.Environment.NewLine;
                    // write down table statements
                    script += "(" + System.Environment.NewLine;
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> list = new List<string>();
                        foreach (SqlDDLColumn column in def.Columns)
                        {
                            // Writes the generated name back onto the column object, so this call
                            // changes the caller's definition. For example, Orders.Status becomes
                            // "Orders_Status_DF".
                            if (column.DefaultValue != string.Empty && column.DefaultValueConstraintName == string.Empty)
                            {
                                column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
                            }

                            string colstmt = GenerateTableColumnScript(column, types);
                            if (colstmt != string.Empty)
                            {
                                // Removing "ADD" turns "   ADD Id INTEGER" into a bare column
                                // line. Replace is case-sensitive and removes every "ADD" in the
                                // fragment, not just the leading keyword.
                                list.Add(colstmt.Replace("ADD", ""));
                            }
                        }

                        // Puts ", " plus a newline after each column except the last; after the
                        // last it closes the parenthesis. If no column yields a fragment, the loop
                        // never runs and the closing ")" is never written.
                        int iter = 0;
                        int length = list.Count;
                        foreach (string col in list)
                        {
                            script += col;

                            iter += 1;
                            // adding a comma at the end of each line except the last line
                            if (iter <= length - 1)
                            {
                                script += ", ";
                                script += System.Environment.NewLine;
                            }
                            else
                            {
                                script += System.Environment.NewLine;
                                script += ") ";
                                script += System.Environment.NewLine;
                            }
                        }

                        list.Clear();
                        list = null;
                    }
                }
                else
                if (def.Ops == SqlDDLDefOps.Alter)
                {
                    // Alter writes one statement per column, such as "ALTER TABLE Orders", then "
                    // ADD Note VARCHAR(50)" with def.TerminateString appended.
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> list = new List<string>();
                        foreach (SqlDDLColumn column in def.Columns)
                        {
                            if (column.DefaultValue != string.Empty && column.DefaultValueConstraintName == string.Empty)
                            {
                                column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
                            }

                            string colstmt = GenerateTableColumnScript(column, types);
                            if (colstmt != string.Empty)
                            {
                                string preStmt = string.Format("ALTER TABLE {0} ", tableName) + System.Environment.NewLine;
                                list.Add(preStmt + colstmt);
                            }
                        }

                        foreach (string col in list)
                        {
                            script += col + def.TerminateString;
                            script += System.Environment.NewLine;
                        }

                        list.Clear();
                        list = null;
                    }
                }
                else
                {
                    // Any operation other than Create or Alter drops the table; the columns are
                    // not examined.
                    script = string.Format("DROP TABLE {0} ", tableName) + def.TerminateString + System.Environment.NewLine;
                }
                return script;
            }

            /// <exclude/>
            /// <summary>
            /// Create a Create/Alter View script.
            /// </summary>
            /// <param name="def">SqlDDLView instance.</param>
            /// <param name="types">List of database provided data-types.</param>
            /// <returns>Create a Create/Alter View script.</returns>
            public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types)
            {
                // Stays empty for a null definition or an empty type list, even though the types
                // are not otherwise used here.
                string script = string.Empty;
                if (def == null)
                {
                    Info("Cannot generate view because no definition.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate view because no provide types.", MethodInfo.GetCurrentMethod().Name);
                    return script;
                }

                string viewName = string.Empty;
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    viewName = Config.Model.Formatter.FormatTableName(def.ViewName);
                else
                    viewName = def.ViewName;

                // Create and Alter produce only the header line, with no body and no terminator.
                // Drop produces a complete, terminated statement.
                if (def.Ops == SqlDDLDefOps.Create)
                {
                    script = string.Format("CREATE VIEW {0} ", viewName) + System.Environment.NewLine;
                }
                else
                if (def.Ops == SqlDDLDefOps.Alter)
                {
                    script = string.Format("ALTER VIEW {0} ", viewName) + System.Environment.NewLine;
                }
                else
                {
                    script = string.Format("DROP VIEW {0} ", viewName) + def.TerminateString + System.Environment.NewLine;
                }
                return script;
            }
        }
        #endregion
    }
}
