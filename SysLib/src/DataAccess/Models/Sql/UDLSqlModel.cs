/*
 * Supplies the UDL variant of the OleDb SQL model. The two factory overrides hand the base model a
 * value formatter, whose overrides defer to the OleDb formatter, and a DDL formatter that turns
 * table, column, constraint and view definitions into script text. The DDL methods share one
 * pattern: they return an empty string and report through Info when the definition or the provider
 * type list is missing, and they name objects through Config.Model.Formatter when that chain is
 * non-null or use raw names otherwise. GenerateTableScript calls GenerateTableColumnScript for
 * each column and either reshapes its output for CREATE TABLE or wraps it in ALTER TABLE
 * statements.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Reflection;
using System.Data.Common;

namespace SysLib.DataAccess.Models.Sql
{
    public class UDLSqlModel : OleDbSqlModel
    {
        /// <summary>
        /// Each override only forwards to the OleDb implementation, so table names, column names
        /// and date literals come out exactly as OleDb formats them.
        /// </summary>
        private class UDLValueFormatter : OleDbValueFormatter
        {
            public UDLValueFormatter()
                : base()
            {
            }

            public override string FormatTableName(string tableName)
            {
                return base.FormatTableName(tableName);
            }

            public override string FormatColumnName(string tableName, string columnName)
            {
                return base.FormatColumnName(tableName, columnName);
            }

            public override string ToSqlString(DateTime value, bool dateOnly)
            {
                return base.ToSqlString(value, dateOnly);
            }
        }

        /// <summary>
        /// Generators return script text and execute nothing; the text uses IDENTITY columns, ALTER
        /// COLUMN and named constraints.
        /// </summary>
        private class UDLDDLFormatter : OleDbDDLFormatter
        {
            public UDLDDLFormatter()
                : base()
            {
            }

            /// <summary>
            /// Builds one ALTER TABLE statement for the primary key and one for each foreign key of
            /// a Create or Alter definition. A Drop definition, or one with no clause to add,
            /// yields an empty string. Each statement ends with def.TerminateString on its own
            /// line.
            /// </summary>
            public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                string tablescript = string.Empty;

                // A definition without columns is rejected, even though only the key and reference
                // lists are read below.
                if ((def == null) || (def.Columns == null) || (def.Columns.Count <= 0))
                {
                    Info("Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
                    return tablescript;
                }


                if ((types == null) || (types.Count <= 0))
                {
                    Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return tablescript;
                }




                // The formatted name is used only in the ALTER TABLE header; the foreign key
                // constraint names below are built from the raw def.TableName.
                string useTableName = string.Empty;
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    useTableName = Config.Model.Formatter.FormatTableName(def.TableName);
                else
                    useTableName = def.TableName;

                // Get Key or Reference
                if ((def.Ops == SqlDDLDefOps.Create || def.Ops == SqlDDLDefOps.Alter))
                {

                    // Collects the ADD CONSTRAINT clauses; each clause later becomes its own ALTER
                    // TABLE statement.
                    List<string> alterclausecolls = new List<string>();

                    // Build Primary Key
                    List<string> pkcols = def.GetPrimaryKeyColumns();
                    List<SqlTableReference> concols = def.GetTableReferences();
                    bool pkHas = pkcols != null ? pkcols.Count > 0 : false;
                    if (pkHas)
                    {
                        string pkname = string.Empty;
                        string cols = string.Empty;
                        for (int i = 0; i < pkcols.Count; i++)
                        {
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                // pkname receives the same value on every pass; only cols
                                // accumulates.
                                pkname = Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
                                cols += Config.Model.Formatter.FormatColumnName(pkcols[i]);
                            }
                            else
                            {
                                pkname = def.GetPrimaryKeyConstraintName();
                                cols += pkcols[i];
                            }

                            // Joins with ", " after every column except the last: with no
                            // formatter, key columns Id and Code give "Id, Code".
                            if (i < pkcols.Count - 1)
                                cols += ", ";
                        }

                        // Two lines: ADD CONSTRAINT with the key name, then PRIMARY KEY with the
                        // joined columns in parentheses.
                        string pkdml = "    ADD CONSTRAINT " + pkname + System.Environment.NewLine
                            + "       PRIMARY KEY (" + cols + ")";
                        alterclausecolls.Add(pkdml);
                    }

                    // Build References
                    bool refHas = concols != null ? concols.Count > 0 : false;
                    if (refHas)
                    {
                        foreach (SqlTableReference col in concols)
                        {
                            string constraintName = string.Empty;
                            string referenceTable = string.Empty;


                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                referenceTable += Config.Model.Formatter.FormatTableName(col.ReferenceTable);
                                // The name is TableName_ReferenceTable_FK, for example Orders and
                                // Customers give Orders_Customers_FK. When a formatter exists, the
                                // name goes through FormatColumnName, not FormatTableName.
                                constraintName = Config.Model.Formatter.FormatColumnName(def.TableName + "_" + col.ReferenceTable + "_FK");
                            }
                            else
                            {
                                referenceTable += col.ReferenceTable;
                                constraintName = def.TableName + "_" + col.ReferenceTable + "_FK";
                            }

                            string keys = string.Empty;
                            string refkeys = string.Empty;
                            int i = 0;
                            foreach (var key in col.ReferenceColumns)
                            {
                                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                                {
                                    keys += Config.Model.Formatter.FormatColumnName(key.KeyColumn);
                                    refkeys += Config.Model.Formatter.FormatColumnName(key.ReferenceColumn);
                                }
                                else
                                {
                                    keys += key.KeyColumn;
                                    refkeys += key.ReferenceColumn;
                                }

                                // The counter is bumped before the test, so a separator follows
                                // every pair except the last. With two reference columns, i is 1
                                // after the first pair (1 <= 1, so a comma is added) and 2 after
                                // the second (2 <= 1 fails).
                                i++;
                                if (i <= col.ReferenceColumns.Count - 1)
                                {
                                    keys += ", ";
                                    refkeys += ", ";
                                }
                            }

                            // A reference with no column pairs leaves both lists blank and adds no
                            // clause, so an empty FOREIGN KEY () is never written.
                            if (keys.Trim() != string.Empty && refkeys.Trim() != string.Empty)
                            {

                                string pkdml = "    ADD CONSTRAINT " + constraintName + System.Environment.NewLine
                                    + "       FOREIGN KEY " + System.Environment.NewLine
                                    + "         (" + keys + ") " + System.Environment.NewLine
                                    + "        REFERENCES " + referenceTable + System.Environment.NewLine
                                    + "         (" + refkeys + ")";
                                alterclausecolls.Add(pkdml);
                            }
                        }
                    }

                    if (pkcols != null)
                        pkcols.Clear();
                    pkcols = null;

                    if (concols != null)
                        concols.Clear();
                    concols = null;


                    if (alterclausecolls != null && alterclausecolls.Count > 0)
                    {
                        tablescript = string.Empty;

                        for (int i = 0; i < alterclausecolls.Count; i++)
                        {
                            // Example with one key and one reference: the result is two blocks,
                            // each made of the ALTER TABLE header line, the clause, a newline,
                            // TerminateString and another newline.
                            if (alterclausecolls[i] != string.Empty)
                            {
                                tablescript += string.Format("ALTER TABLE {0} ", useTableName) + System.Environment.NewLine;
                                tablescript += alterclausecolls[i];
                                tablescript = tablescript + System.Environment.NewLine + def.TerminateString + System.Environment.NewLine;

                            }
                        }
                    }
                    else
                        tablescript = string.Empty;
                }




                return tablescript;
            }

            /// <summary>
            /// Produces one column clause to use inside CREATE TABLE or after ALTER TABLE. For
            /// Create and Alter it is ADD or ALTER COLUMN with the type, nullability and default;
            /// any other operation gives DROP COLUMN. Returns an empty string for a null column, an
            /// empty type list or a type name with no provider match.
            /// </summary>
            public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
            {
                string sbInsert = string.Empty;
                DbProviderDataType ctype = null;
                string colname = string.Empty;


                if (col == null)
                {
                    Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
                    return sbInsert;
                }

                // The name is formatted before the type list is checked, so it is also ready for
                // the DROP branch.
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    colname = Config.Model.Formatter.FormatColumnName(col.ColumnName);
                else
                    colname = col.ColumnName;

                // Has Definition
                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return sbInsert;
                }

                // Found Type Match

                foreach (DbProviderDataType type in types)
                {
                    // Matching ignores case and the first provider type with that name wins, so a
                    // later duplicate name in types is never used.
                    if (string.Compare(type.TypeName, col.Type, true) == 0)
                    {
                        ctype = type;
                        break;
                    }
                }

                if (ctype != null)
                {
                    if (col.Ops == SqlDDLDefOps.Create || col.Ops == SqlDDLDefOps.Alter)
                    {


                        // GenerateTableScript depends on the exact "   ADD " text, which it strips
                        // for CREATE TABLE.
                        if (col.Ops == SqlDDLDefOps.Create)
                            sbInsert = "   ADD ";
                        else
                            sbInsert = "   ALTER COLUMN ";



                        if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
                        {
                            // An identity column is written without a type name: seed 1 and
                            // increment 1 give "colname IDENTITY(1, 1)".
                            sbInsert += colname + string.Format(" IDENTITY({0}, {1})", col.Seed, col.Increment);
                        }
                        else // Put Normal Statement
                        {
                            if (ctype.CreateParameters == string.Empty)
                                sbInsert += colname + " " + ctype.TypeName;
                            else
                            {

                                // CreateParameters only decides the shape. A comma means two
                                // arguments, so parameters reading "precision,scale" with
                                // Precision 18 and Scale 2 give decimal(18, 2). Otherwise Size
                                // alone is used, for example varchar(50).
                                bool hasSplitter = ctype.CreateParameters.Contains(",");
                                if (hasSplitter)
                                    sbInsert += colname + " " + ctype.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
                                else
                                    sbInsert += colname + " " + ctype.TypeName + string.Format("({0})", col.Size);
                            }
                        }

                        // Nullable
                        if (!col.IsPrimaryKey && col.AllowNull)
                        {
                            // NULL is written only for a non-key column that allows null and whose
                            // provider type reports AllowNull; in any other case with that type
                            // setting, NOT NULL is written instead.
                            if (ctype.Nullable == DbProviderDataTypeNullable.AllowNull)
                                sbInsert += " NULL ";
                        }
                        else
                        {
                            // Key columns and columns that disallow null get NOT NULL, again only
                            // when the provider type reports AllowNull; for other types
                            // nullability is left unstated.
                            if (ctype.Nullable == DbProviderDataTypeNullable.AllowNull)
                                sbInsert += " NOT NULL ";
                        }



                        if (col.DefaultValue != string.Empty)
                        {
                            // The constraint name only decides whether this step runs: the default
                            // is appended when the name is non-empty, but the name itself does not
                            // appear in the text.
                            string sDF = col.GetDefaultValueConstraintName();
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                                sDF = Config.Model.Formatter.FormatColumnName(sDF);
                            // DefaultValue is inserted verbatim, so it must already be a valid SQL
                            // literal or expression, such as 0 or 'N'.
                            if (sDF != string.Empty)
                                sbInsert += " DEFAULT " + col.DefaultValue + " ";
                        }
                    }
                    else
                        sbInsert = "   DROP COLUMN " + colname;
                }
                else
                {
                    // The empty result is skipped by GenerateTableScript, so the column is left
                    // out of the table script.
                    Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
                }

                return sbInsert;
            }

            /// <summary>
            /// Builds CREATE TABLE with all columns inline for Create, one ALTER TABLE statement
            /// per column for Alter, and DROP TABLE for any other operation.
            /// </summary>
            public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                string tablescript = string.Empty;

                if (def == null)
                {
                    Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name);
                    return tablescript;
                }
                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return tablescript;
                }




                string useTableName = string.Empty;
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    useTableName = Config.Model.Formatter.FormatTableName(def.TableName);
                else
                    useTableName = def.TableName;



                if (def.Ops == SqlDDLDefOps.Create) // Create
                {
                    tablescript = string.Format("CREATE TABLE {0} ", useTableName) + System.Environment.NewLine;
                    tablescript += "(" + System.Environment.NewLine;

                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        List<string> clist = new List<string>();


                        foreach (SqlDDLColumn col in def.Columns)
                        {


                            // A defaulted column without a constraint name gets
                            // TableName_ColumnName_DF, for example Orders_Status_DF. The name is
                            // written onto the caller's column object before its script is
                            // generated.
                            if (col.DefaultValue != string.Empty && col.DefaultValueConstraintName == string.Empty)
                                col.DefaultValueConstraintName = def.TableName + "_" + col.ColumnName + "_DF";




                            string coldml = GenerateTableColumnScript(col, types);

                            // Turns the ALTER-style prefix into indentation: "   ADD Id int" from
                            // index 6 is " Id int", and prefixing three spaces gives "    Id int".
                            if (coldml != string.Empty)
                                clist.Add(coldml.StartsWith("   ADD ") ? "   " + coldml.Substring(6) : coldml);
                        }

                        int listcnt = 0;
                        int totcnt = clist.Count;
                        foreach (string cols in clist)
                        {
                            tablescript += cols;

                            listcnt++;
                            // Every entry except the last is followed by a comma and a newline;
                            // the last entry is followed by a newline, ") " and another newline.
                            // The Create script gets no TerminateString.
                            if (listcnt <= totcnt - 1)
                            {

                                tablescript += ", ";
                                tablescript += System.Environment.NewLine;
                            }
                            else
                            {
                                tablescript += System.Environment.NewLine;
                                tablescript += ") ";
                                tablescript += System.Environment.NewLine;
                            }
                        }

                        clist.Clear();
                        clist = null;
                    }
                }
                else if (def.Ops == SqlDDLDefOps.Alter)
                {

                    if (def.Columns != null && def.Columns.Count > 0)
                    {

                        List<string> clist = new List<string>();
                        foreach (SqlDDLColumn col in def.Columns)
                        {

                            // Uses the same default constraint naming as the Create branch.
                            if (col.DefaultValue != string.Empty && col.DefaultValueConstraintName == string.Empty)
                                col.DefaultValueConstraintName = def.TableName + "_" + col.ColumnName + "_DF";



                            string coldml = GenerateTableColumnScript(col, types);


                            if (coldml != string.Empty)
                            {

                                // Each column becomes a full statement: "ALTER TABLE Orders ", a
                                // newline, then for example "   ADD Status int". TerminateString
                                // and a newline are appended in the loop below.
                                string subst = string.Format("ALTER TABLE {0} ", useTableName) + System.Environment.NewLine;
                                clist.Add(subst + coldml);
                            }
                        }


                        foreach (string cols in clist)
                        {
                            tablescript += cols;
                            tablescript += def.TerminateString;
                            tablescript += System.Environment.NewLine;
                        }

                        clist.Clear();
                        clist = null;
                    }
                }
                else // Drop
                {
                    // Any operation other than Create or Alter is treated as a drop, and the
                    // table's columns are ignored.
                    tablescript = string.Format("DROP TABLE {0} ", useTableName) + System.Environment.NewLine;
                }

                return tablescript;
            }

            /// <summary>
            /// Produces only the first line of a CREATE, ALTER or DROP VIEW statement with the
            /// formatted view name; no other part of def is written.
            /// </summary>
            public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types)
            {
                string tablescript = string.Empty;

                if (def == null)
                {
                    Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name);
                    return tablescript;
                }

                if (types == null || types.Count <= 0)
                {
                    Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return tablescript;
                }




                string useViewName = string.Empty;

                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                    useViewName = Config.Model.Formatter.FormatTableName(def.ViewName);
                else
                    useViewName = def.ViewName;


                // Create and Alter map to their keywords; any other operation becomes DROP VIEW.
                if (def.Ops == SqlDDLDefOps.Create) // Create
                    tablescript = string.Format("CREATE VIEW {0} ", useViewName) + System.Environment.NewLine;
                else if (def.Ops == SqlDDLDefOps.Alter) // Alter
                    tablescript = string.Format("ALTER VIEW {0} ", useViewName) + System.Environment.NewLine;
                else // Drop
                    tablescript = string.Format("DROP VIEW {0} ", useViewName) + System.Environment.NewLine;





                return tablescript;
            }

        }

        /// <summary>
        /// The config is passed straight to the OleDb base model.
        /// </summary>
        public UDLSqlModel(ConnectionConfig config) : base(config) { }

        /// <summary>
        /// The base model gets its formatters through these two factory methods, so the nested
        /// classes above take the place of the OleDb ones for this model.
        /// </summary>
        protected override SqlValueFormatter CreateFormatter()
        {
            return new UDLValueFormatter();
        }

        protected override SqlDDLFormatter CreateDDLFormatter()
        {
            return new UDLDDLFormatter();
        }
    }
}
