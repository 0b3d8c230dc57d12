/*
 * Supplies the OLE DB form of the SQL model: a value formatter that writes table, column and
 * parameter names, and a DDL formatter that turns table, column and view definitions into script
 * text. The model hands out both through its factory overrides. The DDL formatter reaches the
 * value formatter through Config.Model.Formatter and uses the raw names whenever any link in that
 * chain is null. Table scripts call the column generator once per column and then reshape or wrap
 * its output, while key and foreign-key constraints are built separately as ALTER TABLE
 * statements. Every generator logs through Info and returns an empty string when its definition or
 * its provider type list is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;

namespace SysLib.DataAccess.Models.Sql
{
    public abstract class OleDbSqlModel : SqlModel
    {
        public OleDbSqlModel(ConnectionConfig config)
            : base(config)
        {
        }

        /// <summary>
        /// Called by SqlModel.Formatter on first read; the instance is cached there and given the
        /// connection config afterwards.
        /// </summary>
        protected override SqlValueFormatter CreateFormatter()
        {
            return new OleDbValueFormatter();
        }

        /// <summary>
        /// Called by SqlModel.DDLFormatter on first read, which caches the result and then passes
        /// it the connection config.
        /// </summary>
        protected override SqlDDLFormatter CreateDDLFormatter()
        {
            return new OleDbDDLFormatter();
        }


        protected class OleDbValueFormatter : SqlValueFormatter
        {
            public OleDbValueFormatter()
            {
            }

            /// <summary>
            /// Returns the name unchanged, with no quoting or brackets. A name that is empty or
            /// only whitespace is logged and gives an empty string.
            /// </summary>
            public override string FormatTableName(string tableName)
            {
                if (tableName.Trim() == string.Empty)
                {
                    base.Info("Table's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    return string.Empty;
                }

                return string.Format("{0}", tableName);
            }

            /// <summary>
            /// Joins table and column with a dot, so ("Orders", "Id") gives "Orders.Id". A blank
            /// table gives just "Id", and when both are blank the call is logged and returns an
            /// empty string. Blankness is judged after trimming, but the returned parts are not
            /// trimmed.
            /// </summary>
            public override string FormatColumnName(string tableName, string columnName)
            {
                if (tableName.Trim() == string.Empty && columnName.Trim() == string.Empty)
                {
                    base.Info("Table's Name and Column's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    return string.Empty;
                }
                else if (tableName.Trim().Length <= 0)
                {
                    return string.Format("{0}", columnName);
                }
                else
                {
                    return string.Format("{0}.{1}", tableName, columnName);
                }
            }

            public override string FormatParameterName(string name)
            {
                string value = name;
                value = value.Replace("?", "").Replace("@", "").Replace(":", "");
                return "@" + value;
            }
        }

        protected class OleDbDDLFormatter : SqlDDLFormatter
        {

            public OleDbDDLFormatter()
            {
            }

            /// <summary>
            /// Returns one ALTER TABLE statement per constraint, each ended by def.TerminateString,
            /// and does so only for Create or Alter definitions; any other operation yields an
            /// empty string. SqlModel.Generate calls this after all table and view scripts have
            /// been written and sets TerminateString before that.
            /// </summary>
            public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                string generatedScript = string.Empty;
                if (def == null || def.Columns == null || def.Columns.Count <= 0)
                {
                    base.Info("Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }
                if (types == null || types.Count <= 0)
                {
                    base.Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }
                #region Prepare

                string tableName = string.Empty;
                // The table name goes through the model's value formatter when the whole
                // Config.Model.Formatter chain is present; otherwise the raw definition name is
                // used. The same fallback repeats for every name built below.
                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                {
                    tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }
                #endregion

                // The primary key is handled first and foreign keys after it, and the order of
                // lines in newLines is the order of statements in the output.
                if (def.Ops == SqlDDLDefOps.Create
                  || def.Ops == SqlDDLDefOps.Alter)
                {
                    List<string> newLines = new List<string>();
                    List<string> keys = def.GetPrimaryKeyColumns();
                    List<SqlTableReference> refers = def.GetTableReferences();
                    #region PrimaryKey

                    if (keys != null && keys.Count > 0)
                    {
                        string constraintName = string.Empty;
                        string colNames = string.Empty;
                        // Key columns are joined with ", " and no trailing separator, so keys A
                        // and B give "A, B". The constraint name is reassigned on each pass,
                        // always with the same value.
                        for (int i = 0; i < keys.Count; i++)
                        {
                            if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                            {
                                // Both the constraint name and each key column go through the
                                // single-argument FormatColumnName of the model's formatter.
                                constraintName = this.Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
                                colNames += this.Config.Model.Formatter.FormatColumnName(keys[i]);
                            }
                            else
                            {
                                constraintName = def.GetPrimaryKeyConstraintName();
                                colNames += keys[i];
                            }

                            if (i < keys.Count - 1)
                            {
                                colNames += ", ";
                            }
                        }

                        string line = "    ADD CONSTRAINT " + constraintName + Environment.NewLine
                                    + "       PRIMARY KEY (" + colNames + ")";
                        newLines.Add(line);
                    }
                    #endregion

                    #region ForeignKey

                    // Each reference becomes its own ADD CONSTRAINT line, named from the raw table
                    // names as {table}_{referenced table}_FK, for example Orders_Customers_FK.
                    if (refers != null && refers.Count > 0)
                    {
                        foreach (SqlTableReference refer in refers)
                        {
                            string constraintName = string.Empty;
                            string referTableName = string.Empty;
                            if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                            {
                                referTableName += this.Config.Model.Formatter.FormatTableName(refer.ReferenceTable);
                                constraintName = this.Config.Model.Formatter.FormatColumnName(def.TableName + "_" + refer.ReferenceTable + "_FK");
                            }
                            else
                            {
                                referTableName += refer.ReferenceTable;
                                constraintName = def.TableName + "_" + refer.ReferenceTable + "_FK";
                            }

                            string colNames = string.Empty;
                            string refColNames = string.Empty;
                            int curr = 0;
                            // Key and referenced columns are paired by position and appended in
                            // step, so both lists keep the same order and length.
                            foreach (SqlColumnReference col in refer.ReferenceColumns)
                            {
                                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                                {
                                    colNames += this.Config.Model.Formatter.FormatColumnName(col.KeyColumn);
                                    refColNames += this.Config.Model.Formatter.FormatColumnName(col.ReferenceColumn);
                                }
                                else
                                {
                                    colNames += col.KeyColumn;
                                    refColNames += col.ReferenceColumn;
                                }

                                // curr counts the columns already written, and a comma follows
                                // while curr is at most Count - 1. With three columns, commas
                                // follow the first (curr 1) and the second (curr 2) but not the
                                // third (curr 3).
                                curr++;
                                if (curr <= refer.ReferenceColumns.Count - 1)
                                {
                                    colNames += ", ";
                                    refColNames += ", ";
                                }
                            }
                            // A reference whose column lists stay blank, for example one with no
                            // column pairs, adds no line.
                            if (colNames.Trim() != string.Empty && refColNames.Trim() != string.Empty)
                            {
                                string line = "    ADD CONSTRAINT " + constraintName + Environment.NewLine
                                            + "       FOREIGN KEY " + Environment.NewLine
                                            + "         (" + colNames + ") " + Environment.NewLine
                                            + "        REFERENCES " + referTableName + Environment.NewLine
                                            + "         (" + refColNames + ")";
                                newLines.Add(line);
                            }
                        }
                    }
                    #endregion

                    if (keys != null)
                    {
                        keys.Clear();
                    }
                    keys = null;
                    if (refers != null)
                    {
                        refers.Clear();
                    }
                    refers = null;

                    // Each collected line is wrapped as "ALTER TABLE name", a newline, the ADD
                    // CONSTRAINT text, a newline, the terminator and a newline. A primary key plus
                    // one foreign key therefore give two separate statements.
                    if (newLines != null && newLines.Count > 0)
                    {
                        generatedScript = string.Empty;
                        for (int i = 0; i < newLines.Count; i++)
                        {
                            if (newLines[i] != string.Empty)
                            {
                                generatedScript += (string.Format("ALTER TABLE {0} ", tableName))
                                                + Environment.NewLine;
                                generatedScript += newLines[i];
                                generatedScript += Environment.NewLine;
                                generatedScript += def.TerminateString;
                                generatedScript += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        generatedScript = string.Empty;
                    }
                }
                return generatedScript;
            }

            /// <summary>
            /// Produces one clause for a CREATE TABLE or ALTER TABLE body: "   ADD ..." for Create,
            /// "   ALTER COLUMN ..." for Alter and "   DROP COLUMN name" for any other operation.
            /// GenerateTableScript relies on the exact "   ADD " prefix when it strips the keyword
            /// for CREATE TABLE.
            /// </summary>
            public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
            {
                string generatedScript = string.Empty;
                DbProviderDataType ptype = null;

                if (col == null)
                {
                    base.Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }

                string colName = string.Empty;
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
                    base.Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }
                #region Type Match

                // The column's Type is compared with the provider type names ignoring case, and
                // the first match wins. With no match the method logs and returns an empty string,
                // and the table generator then leaves that column out.
                foreach (DbProviderDataType match in types)
                {
                    if (string.Compare(match.TypeName, col.Type, true) == 0)
                    {
                        ptype = match;
                        break;
                    }
                }
                #endregion

                #region Create Script

                if (ptype != null)
                {
                    if (col.Ops == SqlDDLDefOps.Create
                      || col.Ops == SqlDDLDefOps.Alter)
                    {
                        if (col.Ops == SqlDDLDefOps.Create)
                        {
                            generatedScript = "   ADD ";
                        }
                        else
                        {
                            generatedScript = "   ALTER COLUMN ";
                        }


                        // An auto-increment column gets IDENTITY(seed, increment) in place of its
                        // type name, so Seed 1 and Increment 1 give "Id IDENTITY(1, 1)".
                        if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
                        {
                            generatedScript += colName + string.Format(" IDENTITY({0}, {1})", col.Seed, col.Increment);
                        }
                        else if (ptype.CreateParameters == string.Empty)
                        {
                            generatedScript += colName + " " + ptype.TypeName;
                        }
                        else
                        {
                            // A comma in CreateParameters marks a type that takes two arguments,
                            // filled from Precision and Scale, as in "Price decimal(10, 2)".
                            // Otherwise the single argument is Size, as in "Name varchar(50)".
                            if (ptype.CreateParameters.Contains(","))
                            {
                                generatedScript += colName + " " + ptype.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
                            }
                            else
                            {
                                generatedScript += colName + " " + ptype.TypeName + string.Format("({0})", col.Size);
                            }
                        }

                        // An explicit NULL or NOT NULL is written only when the provider type
                        // takes null. Other nullable states leave nullability to the database. A
                        // primary key column is treated as not-null whatever AllowNull says.
                        if (col.IsPrimaryKey == false && col.AllowNull == true)
                        {
                            if (ptype.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                generatedScript += " NULL ";
                            }
                        }
                        else
                        {
                            if (ptype.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                generatedScript += " NOT NULL ";
                            }
                        }

                        // The default value is written verbatim after DEFAULT, so a text default
                        // must already carry its SQL quotes. The constraint name only decides
                        // whether the clause is written and never appears in the output.
                        if (col.DefaultValue != string.Empty)
                        {
                            string constraintName = col.GetDefaultValueConstraintName();
                            if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                            {
                                constraintName = this.Config.Model.Formatter.FormatColumnName(constraintName);
                            }
                            if (constraintName != string.Empty)
                            {
                                generatedScript += " DEFAULT " + col.DefaultValue + " ";
                            }
                        }
                    }
                    else
                    {
                        // Any operation other than Create or Alter drops the column by name alone,
                        // with no type, nullability or default.
                        generatedScript = "   DROP COLUMN " + colName;
                    }

                }
                else
                {
                    base.Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
                }

                #endregion

                return generatedScript;
            }

            /// <summary>
            /// Create gives one CREATE TABLE statement with all column clauses inside parentheses.
            /// Alter gives one ALTER TABLE statement per column, each ended by TerminateString, and
            /// any other operation gives DROP TABLE. The CREATE and DROP forms carry no terminator,
            /// so SqlModel.Generate appends it.
            /// </summary>
            public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                string generatedScript = string.Empty;

                if (def == null)
                {
                    base.Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }
                if (types == null || types.Count <= 0)
                {
                    base.Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }

                #region Prepare
                string tableName = string.Empty;
                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                {
                    tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }
                #endregion

                #region Create

                if (def.Ops == SqlDDLDefOps.Create)
                {
                    generatedScript = (string.Format("CREATE TABLE {0} ", tableName))
                                      + Environment.NewLine;
                    generatedScript += ("(") + Environment.NewLine;

                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> createLines = new List<string>();
                        int curr = 0;
                        int total = 0;
                        foreach (SqlDDLColumn sqlcol in def.Columns)
                        {
                            // A column with a default but no constraint name gets
                            // {table}_{column}_DF, for example Orders_Status_DF. The name is
                            // written back onto the caller's column definition before its clause
                            // is built.
                            if (sqlcol.DefaultValue != string.Empty && sqlcol.DefaultValueConstraintName == string.Empty)
                            {
                                sqlcol.DefaultValueConstraintName = def.TableName + "_" + sqlcol.ColumnName + "_DF";
                            }

                            string line = GenerateTableColumnScript(sqlcol, types);
                            if (line != string.Empty)
                            {
                                // Clauses from a Create column lose their ADD keyword. For
                                // example, "   ADD Id int" becomes "   " + " Id int", which is
                                // four spaces and then "Id int". Other clauses, such as ALTER
                                // COLUMN, are kept as they are.
                                createLines.Add(line.StartsWith("   ADD ") ? "   " + line.Substring(6) : line);
                            }
                        }

                        curr = 0;
                        total = createLines.Count;
                        // Clauses are joined by a comma and a newline; after the last one, a
                        // newline and the closing parenthesis are written.
                        foreach (string line in createLines)
                        {
                            generatedScript += line;

                            curr++;
                            if (curr <= total - 1)
                            {
                                generatedScript += ", ";
                                generatedScript += Environment.NewLine;
                            }
                            else
                            {
                                generatedScript += Environment.NewLine;
                                generatedScript += (") ") + Environment.NewLine;
                            }
                        }

                        createLines.Clear();
                        createLines = null;
                    }
                }
                #endregion

                #region Alter

                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> alterLines = new List<string>();
                        foreach (SqlDDLColumn sqlcol in def.Columns)
                        {
                            // Uses the same default constraint naming as the Create branch, again
                            // written back onto the caller's column.
                            if (sqlcol.DefaultValue != string.Empty && sqlcol.DefaultValueConstraintName == string.Empty)
                            {
                                sqlcol.DefaultValueConstraintName = def.TableName + "_" + sqlcol.ColumnName + "_DF";
                            }

                            string line = GenerateTableColumnScript(sqlcol, types);
                            if (line != string.Empty)
                            {
                                // Each non-empty clause becomes its own ALTER TABLE statement, and
                                // the loop below appends the terminator to it.
                                string create = (string.Format("ALTER TABLE {0} ", tableName))
                                          + Environment.NewLine;
                                alterLines.Add(create + line);
                            }
                        }

                        foreach (string line in alterLines)
                        {
                            generatedScript += line + def.TerminateString;
                            generatedScript += Environment.NewLine;
                        }

                        alterLines.Clear();
                        alterLines = null;
                    }
                }
                #endregion

                #region Drop
                else
                {
                    // Drop ignores the column list and writes only the DROP TABLE head.
                    generatedScript = (string.Format("DROP TABLE {0} ", tableName))
                                      + Environment.NewLine;
                }
                #endregion

                return generatedScript;
            }

            /// <summary>
            /// Writes only the statement head for the view name: CREATE VIEW for Create, ALTER VIEW
            /// for Alter and DROP VIEW for anything else, each followed by a newline. View names go
            /// through FormatTableName, as table names do.
            /// </summary>
            public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types)
            {
                string generatedScript = string.Empty;

                if (def == null)
                {
                    base.Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }
                if (types == null || types.Count <= 0)
                {
                    base.Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return generatedScript;
                }

                #region Prepare
                string name = string.Empty;
                if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
                {
                    name = this.Config.Model.Formatter.FormatTableName(def.ViewName);
                }
                else
                {
                    name = def.ViewName;
                }
                #endregion

                #region Create

                if (def.Ops == SqlDDLDefOps.Create)
                {
                    generatedScript = (string.Format("CREATE VIEW {0} ", name))
                                      + Environment.NewLine;

                }
                #endregion

                #region Alter

                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    generatedScript = (string.Format("ALTER VIEW {0} ", name))
                                      + Environment.NewLine;
                }
                #endregion

                #region Drop
                else
                {
                    generatedScript = (string.Format("DROP VIEW {0} ", name))
                                      + Environment.NewLine;
                }
                #endregion

                return generatedScript;
            }
        }
    }
}
