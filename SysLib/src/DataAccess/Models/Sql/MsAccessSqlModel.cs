using System.Data.OleDb;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Reflection;

namespace SysLib.DataAccess.Models.Sql
{
    /// <summary>
    /// Access flavour of the OLE DB SQL model: the constructor and the two factory overrides below
    /// are all it adds, so Access-specific behaviour lives entirely in the two nested formatter
    /// classes.
    /// </summary>
    public class MsAccessSqlModel : OleDbSqlModel
    {
        /// <summary>
        /// Passes the connection configuration straight to the base model and keeps no state of its
        /// own.
        /// </summary>
        public MsAccessSqlModel(ConnectionConfig config) : base(config)
        {
        }

        /// <summary>
        /// Overrides the base model's factory hook so value and identifier formatting for this
        /// model uses the Access formatter nested below.
        /// </summary>
        protected override SqlValueFormatter CreateFormatter()
        {
            return new MsAccessValueFormatter();
        }

        /// <summary>
        /// Overrides the base model's DDL factory hook so generated CREATE, ALTER and DROP scripts
        /// come from the Access DDL formatter nested below.
        /// </summary>
        protected override SqlDDLFormatter CreateDDLFormatter()
        {
            return new MsAccessDDLFormatter();
        }

        /// <summary>
        /// Value formatter that quotes identifiers with square brackets and writes date literals
        /// between '#' characters, as Access SQL expects.
        /// </summary>
        private class MsAccessValueFormatter : OleDbValueFormatter
        {
            public MsAccessValueFormatter()
                : base()
            {
            }

            /// <summary>
            /// A name that is empty or only whitespace is logged and turns into an empty string;
            /// otherwise the name, untrimmed, is wrapped in brackets, so Orders becomes [Orders].
            /// </summary>
            public override string FormatTableName(string tableName)
            {
                if (tableName.Trim() == string.Empty)
                {
                    Info("Table's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    return string.Empty;
                }
                else
                {
                    return string.Format("[{0}]", tableName);
                }
            }

            /// <summary>
            /// Blank is tested after trimming, but the untrimmed names are what get bracketed.
            /// </summary>
            public override string FormatColumnName(string tableName, string columnName)
            {
                // Only when both names are blank is the result empty; a blank table with column Id
                // gives [Id], and table Orders with column Id gives [Orders].[Id].
                if (tableName.Trim() == string.Empty && columnName.Trim() == string.Empty)
                {
                    Info("Table's Name and Column's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    return string.Empty;
                }
                else
                {
                    // A named table with a blank column still takes this branch and produces the
                    // qualified form with empty brackets for the column.
                    if (tableName.Trim().Length > 0)
                    {
                        return string.Format("[{0}].[{1}]", tableName, columnName);
                    }
                    else
                    {
                        return string.Format("[{0}]", columnName);
                    }
                }
            }

            /// <summary>
            /// Produces an Access date literal: the value is formatted with invariant culture and
            /// wrapped in '#', so the month abbreviation and the '/' date separator do not change
            /// with the thread's culture.
            /// </summary>
            public override string ToSqlString(DateTime value, bool dateOnly)
            {
                string dateTimeFormat;
                if (dateOnly)
                {
                    // Day as two digits, English month abbreviation, four-digit year; the time
                    // part is dropped entirely rather than rounded.
                    dateTimeFormat = "dd/MMM/yyyy";
                    return "#" + value.ToString(dateTimeFormat, DateTimeFormatInfo.InvariantInfo) + "#";
                }
                else
                {
                    // Adds a 24-hour time to the same date pattern, so an afternoon value shows
                    // hours 13 to 23 and never an AM/PM marker.
                    dateTimeFormat = "dd/MMM/yyyy HH:mm:ss";
                    return "#" + value.ToString(dateTimeFormat, DateTimeFormatInfo.InvariantInfo) + "#";
                }
            }
        }

        /// <summary>
        /// DDL formatter that turns table, column and view definitions into Access script text;
        /// where the configured model formatter is reachable it quotes names through it, otherwise
        /// raw names are used.
        /// </summary>
        private class MsAccessDDLFormatter : OleDbDDLFormatter
        {
            public MsAccessDDLFormatter()
                : base()
            {
            }

            /// <summary>
            /// Builds one ALTER TABLE statement per primary or foreign key constraint of a Create
            /// or Alter definition; a definition with no columns, no provider types, or any other
            /// operation yields an empty string.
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
                // The formatter is reached through the configuration chain; if any link is null,
                // names go into the script unquoted.
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    tableName = Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }
                // Constraints are emitted for both Create and Alter, so after a CREATE TABLE
                // script this supplies the keys as separate statements.
                if (def.Ops == SqlDDLDefOps.Create || (def.Ops == SqlDDLDefOps.Alter))
                {
                    List<string> constraints = new List<string>();
                    List<string> pkConstraint = def.GetPrimaryKeyColumns();
                    List<SqlTableReference> fkTabRef = def.GetTableReferences();
                    if (pkConstraint != null && pkConstraint.Count > 0)
                    {
                        string tableConstraintName = string.Empty;
                        string constraintColumnNames = string.Empty;
                        // Joins the key columns with ", ", a comma going after every column except
                        // the last, so Id and Code give [Id], [Code] when the formatter quotes
                        // them.
                        for (int cstInd = 0; cstInd < pkConstraint.Count; cstInd++)
                        {
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                // The constraint name does not depend on the loop index, so every
                                // pass assigns the same value.
                                tableConstraintName = Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
                                constraintColumnNames += Config.Model.Formatter.FormatColumnName(pkConstraint[cstInd]);
                            }
                            else
                            {
                                tableConstraintName = def.GetPrimaryKeyConstraintName();
                                constraintColumnNames += pkConstraint[cstInd];
                            }
                            if (cstInd < pkConstraint.Count - 1)
                            {
                                constraintColumnNames += ", ";
                            }
                        }
                        // All key columns go into a single composite PRIMARY KEY clause, not one
                        // constraint per column.
                        string constraintString = "    ADD CONSTRAINT " + tableConstraintName + Environment.NewLine + 
                           "       PRIMARY KEY (" + constraintColumnNames + ")";
                        constraints.Add(constraintString);
                    }
                    if (fkTabRef != null && fkTabRef.Count > 0)
                    {
                        // Each table reference becomes its own FOREIGN KEY constraint named from
                        // the unquoted table name, the referenced table and "_FK"; Orders
                        // referencing Customers gives Orders_Customers_FK before formatting.
                        foreach (SqlTableReference item in fkTabRef)
                        {
                            string tableConstraintName = string.Empty;
                            string refTable = string.Empty;
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                refTable += Config.Model.Formatter.FormatTableName(item.ReferenceTable);
                                tableConstraintName = Config.Model.Formatter.FormatColumnName(def.TableName + "_" + item.ReferenceTable + "_FK");
                            }
                            else
                            {
                                refTable += item.ReferenceTable;
                                tableConstraintName = def.TableName + "_" + item.ReferenceTable + "_FK";
                            }
                            string keys = string.Empty;
                            string referencedKeys = string.Empty;
                            int referenceColIndex = 0;
                            // Key and referenced columns are appended in parallel, so the n-th
                            // local column pairs with the n-th referenced column.
                            foreach (SqlColumnReference refrItem in item.ReferenceColumns)
                            {
                                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                                {
                                    keys += Config.Model.Formatter.FormatColumnName(refrItem.KeyColumn);
                                    referencedKeys += Config.Model.Formatter.FormatColumnName(refrItem.ReferenceColumn);
                                }
                                else
                                {
                                    keys += refrItem.KeyColumn;
                                    referencedKeys += refrItem.ReferenceColumn;
                                }
                                referenceColIndex++;
                                // The index is incremented before this test, so a separator
                                // follows every entry but the last: with three columns it holds
                                // for indexes 1 and 2 but not 3.
                                if (referenceColIndex <= item.ReferenceColumns.Count - 1)
                                {
                                    keys += ", ";
                                    referencedKeys += ", ";
                                }

                            }
                            // A reference whose column lists come out blank is skipped instead of
                            // producing a FOREIGN KEY with empty parentheses.
                            if (keys.Trim() != string.Empty && referencedKeys.Trim() != string.Empty)
                            {
                                string constraintString = "    ADD CONSTRAINT " + tableConstraintName + Environment.NewLine +
                                     "       FOREIGN KEY " + Environment.NewLine +
                                     "         (" + keys + ") " + Environment.NewLine +
                                     "        REFERENCES " + refTable + Environment.NewLine +
                                     "         (" + referencedKeys + ")";
                                constraints.Add(constraintString);
                            }
                        }
                    }
                    // The local key lists are emptied and released once their constraint strings
                    // have been built.
                    if (pkConstraint != null)
                    {
                        pkConstraint.Clear();
                    }
                    pkConstraint = null;
                    if (fkTabRef != null)
                    {
                        fkTabRef.Clear();
                    }
                    fkTabRef = null;
                    // Each non-empty constraint becomes "ALTER TABLE name", a newline, the
                    // constraint text, a newline and the definition's terminator, so a primary key
                    // plus two foreign keys gives three separate statements.
                    if (constraints != null && constraints.Count > 0)
                    {
                        output = string.Empty;
                        for (int cst = 0; cst < constraints.Count; cst++)
                        {
                            if (constraints[cst] != string.Empty)
                            {
                                output += string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;
                                output += constraints[cst];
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
                }
                return output;
            }

            /// <summary>
            /// Renders one column clause for use inside CREATE TABLE or ALTER TABLE; an empty
            /// result means nothing was generated, and the table script skips such columns.
            /// </summary>
            public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
            {
                string output = string.Empty;
                DbProviderDataType dbProviderDataType = null;
                string columnName = string.Empty;
                if (col == null)
                {
                    Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    // The column name is quoted without a table name, so it comes out as [Name]
                    // rather than [Table].[Name].
                    columnName = Config.Model.Formatter.FormatColumnName(col.ColumnName);
                }
                else
                {
                    columnName = col.ColumnName;
                }
                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return output;
                }
                // Finds the provider type whose name matches the column's type ignoring case; the
                // first match wins, and with no match the column is logged and produces an empty
                // string.
                foreach (DbProviderDataType dtItem in types)
                {
                    if (string.Compare(dtItem.TypeName, col.Type, true) == 0)
                    {
                        dbProviderDataType = dtItem;
                        break;
                    }
                }
                if (dbProviderDataType != null)
                {
                    // Create becomes an ADD clause and Alter an ALTER COLUMN clause; any other
                    // operation drops the column.
                    if (col.Ops == SqlDDLDefOps.Create || (col.Ops == SqlDDLDefOps.Alter))
                    {
                        if (col.Ops == SqlDDLDefOps.Create)
                        {
                            output = "   ADD ";
                        }
                        else
                        {
                            output = "   ALTER COLUMN ";
                        }
                        // An auto-increment column takes AUTOINCREMENT in place of a data type and
                        // size; Seed 1 and Increment 1 give "[Id] AUTOINCREMENT(1, 1)".
                        if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
                        {
                            output += columnName + string.Format(" AUTOINCREMENT({0}, {1})", col.Seed, col.Increment);
                        }
                        else
                        {
                            // A provider type with no creation parameters is written bare; a comma
                            // in its parameters means two values, so precision and scale are used,
                            // as in DECIMAL(18, 2); otherwise the single Size is used, as in
                            // TEXT(50).
                            if (dbProviderDataType.CreateParameters == string.Empty)
                            {
                                output += columnName + " " + dbProviderDataType.TypeName;
                            }
                            else
                            {
                                bool hasPrecAndScale = dbProviderDataType.CreateParameters.Contains(",");
                                if (hasPrecAndScale)
                                {
                                    output += columnName + " " + dbProviderDataType.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
                                }
                                else
                                {
                                    output += columnName + " " + dbProviderDataType.TypeName + string.Format("({0})", col.Size);
                                }
                            }

                        }
                        // A nullable, non-key column gets NULL and every other column gets NOT
                        // NULL, but either clause is written only when the provider type itself
                        // reports that it accepts nulls; otherwise no nullability clause appears.
                        if (!col.IsPrimaryKey && col.AllowNull)
                        {
                            if (dbProviderDataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                output += " NULL ";
                            }
                        }
                        else
                        {
                            if (dbProviderDataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                output += " NOT NULL ";
                            }
                        }
                        // A default is written only when the default's constraint name, after
                        // optional formatting, is non-empty; the value is inserted exactly as
                        // given, so text defaults must arrive already quoted.
                        if (col.DefaultValue != string.Empty)
                        {
                            string defaultName = col.GetDefaultValueConstraintName();
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                defaultName = Config.Model.Formatter.FormatColumnName(defaultName);
                            }
                            if (defaultName != string.Empty)
                            {
                                output += " DEFAULT " + col.DefaultValue + " ";
                            }
                        }
                    }
                    else
                    {
                        output = "   DROP COLUMN " + columnName;
                    }
                }
                else
                {
                    Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
                }
                return output;
            }

            /// <summary>
            /// Builds the script for a table: one CREATE TABLE listing all columns, a series of
            /// ALTER TABLE statements for Alter, or a DROP TABLE for any other operation.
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
                    output = string.Format("CREATE TABLE {0} ", tableName) + Environment.NewLine;
                    output += "(" + Environment.NewLine;
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> columns = new List<string>();
                        foreach (SqlDDLColumn colItem in def.Columns)
                        {
                            // Gives a default with no constraint name one built from the unquoted
                            // table and column names, such as Orders_Status_DF; this changes the
                            // caller's column object.
                            if (colItem.DefaultValue != string.Empty && colItem.DefaultValueConstraintName == string.Empty)
                            {
                                colItem.DefaultValueConstraintName = def.TableName + "_" + colItem.ColumnName + "_DF";

                            }
                            string colScript = GenerateTableColumnScript(colItem, types);
                            if (colScript != string.Empty)
                            {
                                // Column scripts for Create start with "   ADD "; dropping the six
                                // characters of "   ADD" and prefixing three spaces leaves four
                                // spaces before the name, e.g. "   ADD [Id] LONG" becomes "
                                // [Id] LONG".
                                if (colScript.StartsWith("   ADD "))
                                {
                                    colScript = "   " + colScript.Substring("   ADD".Length);
                                }
                                columns.Add(colScript);
                            }
                        }
                        // Columns are separated by a comma and newline; the closing parenthesis is
                        // appended only after the last column, and this script carries no
                        // terminator.
                        int colIdx = 0;
                        int columnCount = columns.Count;
                        foreach (string item in columns)
                        {
                            output += item;
                            colIdx++;
                            if (colIdx <= columnCount - 1)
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
                        columns.Clear();
                        columns = null;
                    }
                }
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    // For Alter, every column produces its own "ALTER TABLE name" statement
                    // followed by the terminator, because each ADD, ALTER COLUMN or DROP COLUMN
                    // clause is issued separately.
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> columns = new List<string>();
                        foreach (SqlDDLColumn colItem in def.Columns)
                        {
                            if (colItem.DefaultValue != string.Empty && colItem.DefaultValueConstraintName == string.Empty)
                            {
                                colItem.DefaultValueConstraintName = def.TableName + "_" + colItem.ColumnName + "_DF";
                            }
                            string colScript = GenerateTableColumnScript(colItem, types);
                            if (colScript != string.Empty)
                            {
                                string header = string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;
                                columns.Add(header + colScript);
                            }
                        }
                        foreach (string item in columns)
                        {
                            output += item + def.TerminateString;
                            output += Environment.NewLine;
                        }
                        columns.Clear();
                        columns = null;
                    }
                }
                else
                {
                    // Any operation other than Create or Alter drops the table, regardless of its
                    // column list.
                    output = string.Format("DROP TABLE {0} ", tableName) + Environment.NewLine;
                }
                return output;
            }

            /// <summary>
            /// Emits only the CREATE VIEW, ALTER VIEW or DROP VIEW header line for the quoted view
            /// name; the provider types are checked but not used.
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
                // Create and Alter choose their own header; every other operation falls through to
                // DROP VIEW.
                if (def.Ops == SqlDDLDefOps.Create)
                {
                    output = string.Format("CREATE VIEW {0} ", viewName) + Environment.NewLine;
                }
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    output = string.Format("ALTER VIEW {0} ", viewName) + Environment.NewLine;
                }
                else
                {
                    output = string.Format("DROP VIEW {0} ", viewName) + Environment.NewLine;
                }

                return output;
            }

        }
    }
}
