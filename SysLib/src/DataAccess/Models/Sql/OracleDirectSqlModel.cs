/*
 * Supplies the Oracle-specific parts of a SqlModel: a value formatter that names tables, columns,
 * parameters and dates, and a DDL formatter that turns table and view definitions into script
 * text. The model hands out these two formatters through its factory overrides. The DDL methods
 * first check their inputs and report through Info before returning an empty string. Whenever
 * Config.Model.Formatter is set, they pass every table, column, constraint and sequence name
 * through that formatter; otherwise they use the raw names. GenerateTableScript calls
 * GenerateTableColumnScript once per column, and GenerateTableConstraintScript emits primary keys,
 * foreign keys and an optional sequence as separate statements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;


namespace SysLib.DataAccess.Models.Sql
{
    public class OracleDirectSqlModel : SqlModel
    {
        public OracleDirectSqlModel(ConnectionConfig config) : base(config) { }

        #region Properties
        #endregion

        #region Constructors
        #endregion

        #region Initialized
        #endregion

        #region Event Handlers
        #endregion

        #region Public Methods
        #endregion

        #region Protected Methods
        /// <summary>
        /// Called by the base model when it needs a value formatter; it returns a new Oracle
        /// formatter on each call.
        /// </summary>
        protected override SqlValueFormatter CreateFormatter()
        {
            return new OracleDirectValueFormatter();
        }

        protected override SqlDDLFormatter CreateDDLFormatter()
        {
            return new OracleDirectDDLFormatter();
        }
        #endregion

        #region Subclasses
        private class OracleDirectValueFormatter : SqlValueFormatter
        {
            public OracleDirectValueFormatter() { }

            #region Public Methods
            /// <summary>
            /// Returns the name unchanged, with no quoting or case change. A name that is empty or
            /// only whitespace is reported and gives an empty string.
            /// </summary>
            public override string FormatTableName(string tableName)
            {
                if (tableName.Trim() == string.Empty)
                {
                    Info("Table's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    return string.Empty;
                }

                return string.Format("{0}", tableName);
            }

            /// <summary>
            /// Qualifies the column with its table when a table name is given: "EMP" and "ID" give
            /// "EMP.ID", while "" and "ID" give "ID". The input is reported only when both names
            /// are blank, and the result is then empty.
            /// </summary>
            public override string FormatColumnName(string tableName, string columnName)
            {
                if (tableName.Trim() == string.Empty && columnName.Trim() == string.Empty)
                {
                    Info("Table's Name and Column's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    return string.Empty;
                }

                if (tableName.Trim().Length > 0)
                    return string.Format("{0}.{1}", tableName, columnName);

                return string.Format("{0}", columnName);
            }

            public override string FormatParameterName(string name)
            {
                string arg = name;
                arg = arg.Replace("?", "");
                arg = arg.Replace("@", "");
                arg = arg.Replace(":", "");

                return string.Format(":{0}", arg);
            }

            /// <summary>
            /// Builds a to_date call whose literal and Oracle mask agree field by field. dd/MM/yyyy
            /// pairs with 'dd/MM/yyyy', and HH:mm:ss pairs with 'HH24:mi:ss'. Using the invariant
            /// culture keeps "/" and ":" literal whatever the thread culture is.
            /// </summary>
            public override string ToSqlString(DateTime value, bool dateOnly)
            {
                if (dateOnly)
                {
                    string dateFormat = "dd/MM/yyyy";
                    return "to_date('" + value.ToString(dateFormat, DateTimeFormatInfo.InvariantInfo) + "', 'dd/MM/yyyy')";
                }
                else
                {
                    string dateFormat = "dd/MM/yyyy HH:mm:ss";
                    return "to_date('" + value.ToString(dateFormat, DateTimeFormatInfo.InvariantInfo) + "', 'dd/MM/yyyy HH24:mi:ss')";
                }
            }
            #endregion
        }

        private class OracleDirectDDLFormatter : SqlDDLFormatter
        {
            public OracleDirectDDLFormatter() { }

            #region Public Methods
            /// <summary>
            /// Produces one ALTER TABLE statement per constraint: the primary key first, then each
            /// foreign key reference. For a Create definition it then appends a CREATE SEQUENCE.
            /// Each statement is followed by a newline, the definition's TerminateString and
            /// another newline. A definition with no columns, or an empty types list, gives an
            /// empty string even when keys or references exist. Drop definitions also give an empty
            /// string.
            /// </summary>
            public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                string output = string.Empty;

                if (def == null || def.Columns == null || def.Columns.Count <= 0)
                {
                    Info("Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                string tableName = string.Empty;
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    tableName = Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }

                if (def.Ops == SqlDDLDefOps.Create || def.Ops == SqlDDLDefOps.Alter)
                {
                    List<string> constraintStatement = new List<string>();

                    List<string> primaryKeys = def.GetPrimaryKeyColumns();
                    List<SqlTableReference> references = def.GetTableReferences();

                    bool havePrimaryKey = (primaryKeys != null && primaryKeys.Count > 0);
                    bool haveReferences = (references != null && references.Count > 0);

                    if (havePrimaryKey)
                    {
                        string primaryConstraintName = string.Empty;
                        string pk = string.Empty;
                        // Joins the key columns with ", ", adding the separator after every column
                        // except the last, so [A, B] gives "A, B". The constraint name is looked
                        // up again on each pass but gives the same value every time.
                        for (int cntCol = 0; cntCol < primaryKeys.Count; cntCol++)
                        {
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                primaryConstraintName = Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
                                pk += Config.Model.Formatter.FormatColumnName(primaryKeys[cntCol]);
                            }
                            else
                            {
                                primaryConstraintName = def.GetPrimaryKeyConstraintName();
                                pk += primaryKeys[cntCol];
                            }
                            
                            if (cntCol < primaryKeys.Count - 1)
                                pk += string.Format(", ");
                        }

                        // Gives a two-line clause, for example "    ADD CONSTRAINT EMP_PK"
                        // followed on the next line by "       PRIMARY KEY (A, B)", where EMP_PK
                        // is whatever GetPrimaryKeyConstraintName returns.
                        string PKModule = string.Format("    ADD CONSTRAINT {0}{1}       PRIMARY KEY ({2})",
                            primaryConstraintName,
                            Environment.NewLine,
                            pk);

                        constraintStatement.Add(PKModule);
                    }

                    if (haveReferences)
                    {
                        foreach (SqlTableReference reference in references)
                        {
                            string fkConstraintName = string.Empty;
                            string referenceTableName = string.Empty;
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                referenceTableName += Config.Model.Formatter.FormatTableName(reference.ReferenceTable);
                                // The foreign key name is built as table_referencedTable_FK, so
                                // ORDERS referring to CUSTOMERS gives ORDERS_CUSTOMERS_FK before
                                // formatting.
                                fkConstraintName = Config.Model.Formatter.FormatColumnName(def.TableName + "_" + reference.ReferenceTable + "_FK");
                            }
                            else
                            {
                                referenceTableName += reference.ReferenceTable;
                                fkConstraintName = def.TableName + "_" + reference.ReferenceTable + "_FK";
                            }
                                              
                            string fkColumns = string.Empty;
                            string referenceColumns = string.Empty;
                            int cnt = 0;
                            // Builds the local and referenced column lists side by side in the
                            // same order, so the Nth key column pairs with the Nth referenced
                            // column. cnt counts the pairs written so far, and a separator goes
                            // after every pair except the last.
                            foreach (SqlColumnReference r in reference.ReferenceColumns)
                            {
                                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                                {
                                    fkColumns += Config.Model.Formatter.FormatColumnName(r.KeyColumn);
                                    referenceColumns += Config.Model.Formatter.FormatColumnName(r.ReferenceColumn);
                                }
                                else
                                {
                                    fkColumns += r.KeyColumn;
                                    referenceColumns += r.ReferenceColumn;
                                }
                                
                                cnt++;
                                if (cnt <= reference.ReferenceColumns.Count - 1)
                                {
                                    fkColumns += string.Format(", ");
                                    referenceColumns += string.Format(", ");
                                }
                            }

                            // A reference with no column pairs gives empty lists, and no FOREIGN
                            // KEY clause is added for it.
                            if (fkColumns.Trim() != string.Empty && referenceColumns.Trim() != string.Empty)
                            {
                                string FKModule = string.Format("    ADD CONSTRAINT {0}{1}       FOREIGN KEY {1}         ({2}) {1}        REFERENCES {3}{1}         ({4})",
                                    fkConstraintName,
                                    Environment.NewLine,
                                    fkColumns,
                                    referenceTableName,
                                    referenceColumns);

                                constraintStatement.Add(FKModule);
                            }
                        }
                    }

                    if (primaryKeys != null)
                        primaryKeys.Clear();
                    primaryKeys = null;

                    if (references != null)
                        references.Clear();
                    references = null;

                    if (constraintStatement != null && constraintStatement.Count > 0)
                    {
                        output = string.Empty;
                        for (int cntAlter = 0; cntAlter < constraintStatement.Count; cntAlter++)
                        {
                            // Each clause gets its own ALTER TABLE prefix and terminator, so the
                            // PK and each FK run as separate statements.
                            if (constraintStatement[cntAlter] != string.Empty)
                            {
                                output += string.Format("{0} {1} ", "ALTER TABLE", tableName) + Environment.NewLine;
                                output += constraintStatement[cntAlter];
                                output += Environment.NewLine;
                                output += def.TerminateString;
                                output += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        output = string.Empty;
                    }

                    // A sequence is created only for a Create definition that has a non-blank
                    // SequenceName. It always starts at 1 and steps by 1, and it is appended after
                    // the constraint statements.
                    if (def.Ops == SqlDDLDefOps.Create && def.SequenceName.Trim() != string.Empty)
                    {
                        int startId = 1;
                        int increaseBy = 1;
                        string sequenceName = string.Empty;
                        if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                        {
                            sequenceName = Config.Model.Formatter.FormatTableName(def.SequenceName);
                        }
                        else
                        {
                            sequenceName = def.SequenceName;
                        }

                        string createIdentity = string.Format("CREATE SEQUENCE {0} INCREMENT BY {1} START WITH {2}", sequenceName, increaseBy, startId);
                        output += createIdentity;
                        output += def.TerminateString;
                    }

                    if (def.Ops == SqlDDLDefOps.Create)
                    {
                        List<string> autoColumns = def.GetAutoGenerateColumns();

                        if (autoColumns != null)
                            autoColumns.Clear();
                        autoColumns = null;
                    }
                }

                return output;
            }

            /// <summary>
            /// Renders one column line for use inside CREATE TABLE or after ALTER TABLE: "   ADD "
            /// for Create, "   MODIFY " for Alter and "   DROP COLUMN name" for any other
            /// operation. If no provider type matches col.Type, the result is an empty string,
            /// which the table generator then skips.
            /// </summary>
            public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
            {
                string output = string.Empty;

                DbProviderDataType matchingDataType = null;
                string columnName = string.Empty;

                if (col == null)
                {
                    Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    columnName = Config.Model.Formatter.FormatColumnName(col.ColumnName);
                }
                else
                {
                    columnName = col.ColumnName;
                }

                // Type names are compared case-insensitively and the first match wins, so "number"
                // matches a provider entry named "NUMBER".
                foreach (DbProviderDataType t in types)
                {
                    if (String.Compare(t.TypeName, col.Type, true) == 0)
                    {
                        matchingDataType = t;
                        break;
                    }
                }

                if (matchingDataType != null)
                {
                    if (col.Ops == SqlDDLDefOps.Create || col.Ops == SqlDDLDefOps.Alter)
                    {
                        if (col.Ops == SqlDDLDefOps.Create)
                        {
                            output += "   ADD ";
                        }
                        else
                        {
                            output += "   MODIFY ";
                        }

                        // Auto-increment columns get the bare data type followed by an identity
                        // clause with Seed and Increment. The type lookup above must still succeed.
                        if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
                        {
                            // With Seed 1 and Increment 1 this gives, for example, "ID NUMBER
                            // GENERATED BY DEFAULT AS IDENTITY (START WITH 1 INCREMENT BY 1)". No
                            // size or precision is written for these columns.
                            output += columnName + " " + matchingDataType.TypeName + string.Format(" GENERATED BY DEFAULT AS IDENTITY (START WITH {0} INCREMENT BY {1})", col.Seed, col.Increment);
                        }
                        else
                        {
                            // The type's CreateParameters decides which length suffix to add.
                            // Empty means the bare type name. One that contains a comma takes two
                            // values, for example Precision 10 and Scale 2 give "(10, 2)". Any
                            // other value takes Size, for example "(50)".
                            if (matchingDataType.CreateParameters == string.Empty)
                            {
                                output += columnName + " " + matchingDataType.TypeName;
                            }
                            else
                            {
                                if (matchingDataType.CreateParameters.Contains(","))
                                {
                                    output += columnName + " " + matchingDataType.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
                                }
                                else
                                {
                                    output += columnName + " " + matchingDataType.TypeName + string.Format("({0})", col.Size);
                                }
                            }
                        }

                        // The constraint name is only used as a switch: when it is non-empty, the
                        // raw DefaultValue text is written after DEFAULT, but the name itself
                        // never appears in the output.
                        if (col.DefaultValue != string.Empty)
                        {
                            string defaultConstraintName = col.GetDefaultValueConstraintName();
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                defaultConstraintName = Config.Model.Formatter.FormatColumnName(defaultConstraintName);
                            }

                            if (defaultConstraintName != string.Empty)
                            {
                                // default value constraint
                                output += " DEFAULT " + col.DefaultValue + " ";
                            }
                        }

                        // A nullable non-key column gets " NULL " and every other column gets "
                        // NOT NULL ". In both cases the clause is written only when the provider
                        // type reports AllowNull, so types that do not allow null get neither
                        // keyword.
                        if (!col.IsPrimaryKey && col.AllowNull)
                        {
                            if (matchingDataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                                output += " NULL ";
                        }
                        else
                        {
                            if (matchingDataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                                output += " NOT NULL ";
                        }
                    }
                    else
                    {
                        output += "   DROP COLUMN " + columnName;
                    }
                }
                else
                {
                    Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
                }

                return output;
            }

            /// <summary>
            /// Create gives a CREATE TABLE header with one line per column in parentheses. Alter
            /// gives one ALTER TABLE statement per column, each with its own terminator. Any other
            /// operation gives a DROP TABLE line with no terminator.
            /// </summary>
            public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                string output = string.Empty;

                if (def == null)
                {
                    Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                string tableName = string.Empty;
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    tableName = Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }

                if (def.Ops == SqlDDLDefOps.Create)
                {
                    output = string.Format("{0} {1} ", "CREATE TABLE", tableName) + Environment.NewLine;
                    output += "(" + Environment.NewLine;

                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> columnScript = new List<string>();
                        foreach (SqlDDLColumn col in def.Columns)
                        {
                            // Fills in a default-value constraint name of the form
                            // table_column_DF, for example EMP and STATUS give EMP_STATUS_DF. This
                            // happens before GenerateTableColumnScript runs and changes the
                            // caller's column object. A name already set is left alone.
                            if (col.DefaultValue != string.Empty && col.DefaultValueConstraintName == string.Empty)
                            {
                                col.DefaultValueConstraintName = def.TableName + "_" + col.ColumnName + "_DF";
                            }

                            string sqlCol = GenerateTableColumnScript(col, types);
                            if (sqlCol != string.Empty)
                            {
                                // Inside CREATE TABLE the "ADD" keyword is cut out and indentation
                                // put back, so "   ADD X NUMBER" becomes "    X NUMBER". DROP
                                // COLUMN lines are kept as they are.
                                columnScript.Add(sqlCol.StartsWith("   ADD") ? "   " + sqlCol.Substring("   ADD".Length) : sqlCol);
                            }
                        }

                        int cnt = 0;
                        int cLimit = columnScript.Count;
                        // Writes ", " and a newline after every line except the last. After the
                        // last line it writes the closing parenthesis, so the bracket closes only
                        // if at least one column produced a line.
                        foreach (string cs in columnScript)
                        {
                            output += cs;
                            cnt++;
                            if (cnt <= cLimit - 1)
                            {
                                output += ", ";
                                output += Environment.NewLine;
                            }
                            else
                            {
                                output += Environment.NewLine;
                                output += ") ";
                                output += Environment.NewLine;
                            }
                        }

                        columnScript.Clear();
                        columnScript = null;
                    }
                }
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> columnScript = new List<string>();
                        foreach (SqlDDLColumn col in def.Columns)
                        {
                            if (col.DefaultValue != string.Empty && col.DefaultValueConstraintName == string.Empty)
                            {
                                col.DefaultValueConstraintName = def.TableName + "_" + col.ColumnName + "_DF";
                            }

                            string sqlCol = GenerateTableColumnScript(col, types);
                            if (sqlCol != string.Empty)
                            {
                                string alterPref = string.Format("{0} {1} ", "ALTER TABLE", tableName) + Environment.NewLine;
                                columnScript.Add(alterPref + sqlCol);
                            }
                        }

                        foreach (string cs in columnScript)
                        {
                            output += cs;
                            output += def.TerminateString;
                            output += Environment.NewLine;
                        }

                        columnScript.Clear();
                        columnScript = null;
                    }
                }
                else
                {
                    output = string.Format("{0} {1} ", "DROP TABLE", tableName) + Environment.NewLine;
                }

                return output;
            }

            /// <summary>
            /// Writes only the CREATE VIEW, ALTER VIEW or DROP VIEW header line for the formatted
            /// view name. No view body or terminator is added.
            /// </summary>
            public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types)
            {
                string output = string.Empty;

                if (def == null)
                {
                    Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }

                string viewName = string.Empty;
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    viewName = Config.Model.Formatter.FormatTableName(def.ViewName);
                }
                else
                {
                    viewName = def.ViewName;
                }

                if (def.Ops == SqlDDLDefOps.Create)
                {
                    output = string.Format("{0} {1} ", "CREATE VIEW", viewName) + Environment.NewLine;
                }
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    output = string.Format("{0} {1} ", "ALTER VIEW", viewName) + Environment.NewLine;
                }
                else
                {
                    output = string.Format("{0} {1} ", "DROP VIEW", viewName) + Environment.NewLine;
                }

                return output;
            }
            #endregion

            #region Non Public Methods
            #endregion
        }
        #endregion
    }
}
