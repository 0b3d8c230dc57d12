using System;
using System.Collections.Generic;
using System.Globalization;

using System.Reflection;

using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;

using SysLib.Utils;
using SysLib.Security;

namespace SysLib.DataAccess.Models.Sql
{
    /// <summary>
    /// หน้าที่  OracleModel สามารถ Create  และ Generate SqlModel 
    /// จาก <c>ConnectionConfig</c> ซึ่งเป็น Class ที่กำหนด Connection String ได้
    /// </summary>
    public class OracleSqlModel : OleDbSqlModel
    {
        #region Class's Constructors

        /// <summary>
        /// Class's Constructor
        /// </summary>
        /// <param name="config">มี <c>ConnectionConfig</c> ในการทำ OracleModel</param>
        public OracleSqlModel(ConnectionConfig config)
            : base(config)
        {
        }

        #endregion Class's Constructors

        #region Class's Private , Protected Methods


        /// <summary>
        /// สร้าง Value Formatter
        /// </summary>
        /// <returns></returns>
        protected override SqlValueFormatter CreateFormatter()
        {
            // Values are formatted by the Oracle formatter, so dates come out as to_date(...)
            // calls rather than plain literals.
            return new OracleValueFormatter();
        }

        /// <summary>
        /// สร้าง DDL  Formatter
        /// </summary>
        /// <returns></returns>
        protected override SqlDDLFormatter CreateDDLFormatter()
        {
            return new OracleDDLFormatter();
        }

        #endregion Class's Private , Protected Methods

        #region Class's Private , Protected Classes

        /// <summary>
        /// หน้าที่   <c>OracleValueFormatter</c> จัดการเรื่อง format ของ column ใน Oracle DataBase โดยเฉพาะ
        /// </summary>
        private class OracleValueFormatter : OleDbSqlModel.OleDbValueFormatter
        {

            /// <summary>
            /// Class's Constructor
            /// </summary>
            public OracleValueFormatter()
            {
            }

            /// <summary>
            /// ทำงานเพื่อเตรียมชื่อ table ในรูป SQL สำหรับ query
            /// </summary>
            /// <param name="tableName"></param>
            /// <returns></returns>
            public override string FormatTableName(string tableName)
            {
                // Trim is called before any null check, so a null table name throws
                // NullReferenceException instead of being logged.
                if (tableName.Trim() == string.Empty)
                {
                    // แสดงข้อความว่า table ว่าง
                    this.Info("Table's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    // An empty name yields an empty string, and callers that build SQL from it get
                    // a statement with no table.
                    return string.Empty;
                }

                // The name is returned as given, with no quoting or brackets, so it must already
                // be a valid Oracle identifier.
                return string.Format("{0}", tableName);
            }

            /// <summary>
            /// ทำงานเพื่อเตรียมชื่อ tableName.columnName สำหรับ query 
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="columnName"></param>
            /// <returns></returns>
            public override string FormatColumnName(string tableName, string columnName)
            {
                // Only when both parts are blank does this log and return empty; a blank column
                // with a table set still yields "Table.".
                if (tableName.Trim() == String.Empty && columnName.Trim() == string.Empty)
                {
                    // แสดงข้อความว่า table ว่าง
                    this.Info("Table's Name and Column's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
                    return string.Empty;
                }

                // A table name that is only spaces counts as absent, so the column comes back
                // unqualified.
                if (tableName.Trim().Length > 0)
                {
                    // The untrimmed names are used, so surrounding spaces pass into the SQL;
                    // "Orders" and "Id" give "Orders.Id".
                    return string.Format("{0}.{1}", tableName, columnName);
                }
                else
                {
                    return string.Format("{0}", columnName);
                }
            }

            /// <summary>
            /// เริ่มกำหนด format ของ  DateTime สำหรับ <c>SqlModel</c>
            /// </summary>
            /// <param name="value"></param>
            /// <param name="dateOnly">true = เก็บแค่วันที่ ,false = เก็บ วันที่ และ เวลา </param>
            /// <returns></returns>
            public override string ToSqlString(DateTime value, bool dateOnly)
            {
                string format;

                // The time part is dropped entirely when dateOnly is true, not rounded.
                if (dateOnly)
                {
                    // สำหรับเฉพาะวันที่
                    format = "dd/MM/yyyy";

                    // The invariant culture keeps the slashes and digits fixed whatever the thread
                    // culture is; 5 March 2024 gives to_date('05/03/2024', 'dd/MM/yyyy').
                    return "to_date('" + value.ToString(format, DateTimeFormatInfo.InvariantInfo) + "', 'dd/MM/yyyy')";
                }
                else
                {
                    // สำหรับวันที่และเวลา
                    format = "dd/MM/yyyy HH:mm:ss";

                    // HH is the 24-hour clock in .NET and matches HH24 on the Oracle side; the
                    // mask must change together with the .NET format or parsing fails.
                    return "to_date('" + value.ToString(format, DateTimeFormatInfo.InvariantInfo) + "', 'dd/MM/yyyy HH24:mi:ss')";
                }
            }
        }

        /// <summary>
        /// หน้าที่  Class นี้สำหรับการ ปรังโครงสร้าง database
        /// </summary>
        private class OracleDDLFormatter : OleDbDDLFormatter
        {
            /// <summary>
            /// หน้าที่  Generate Constraint Script เพื่อ แต่ง table ที่มีอยู่ใน database 
            /// ให้เป็นไปตาม provide sqlDDLTable และ dbProviderDataType[]
            /// </summary>
            /// <param name="def"></param>
            /// <param name="types"></param>
            /// <returns></returns>
            public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                String result = string.Empty;

                // No columns means no constraints can be derived, so an empty script is returned
                // rather than a partial one.
                if (def == null || def.Columns == null || def.Columns.Count <= 0)
                {
                    this.Info("Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }

                // The types list is not read in this method, but an empty one still stops
                // generation here.
                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }

                // จัดการชื่อ table ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                // จัดการชื่อ column ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                // ตัวอย่าง  
                //      Select * From LogFile dotNET ใช้ Select * From [dbo].[LogFile]
                //      DELETE FROM [LogFile] where [rwid] is null และ และ WHERE [rwid] between 200 AND 300
                //      UPDATE [LogFile] SET [LogTime] = @p1 WHERE [rwid] is null และ WHERE [rwid] between 100 AND 200
                //      INSERT INTO [LogFile] ([LogTime], [Program], [Action], [Message]) VALUES (@p1, @p2, @p3, @p4)

                String tableName = string.Empty;

                // Without a model formatter the raw names are used, so quoting depends only on
                // whether a Config with a Formatter is present.
                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    tableName = Config.Model.Formatter.FormatTableName(def.TableName);
                }
                else
                {
                    tableName = def.TableName;
                }

                // Drop and any other operation return an empty script; constraints and sequences
                // are only produced for Create and Alter.
                if (def.Ops == SqlDDLDefOps.Create || def.Ops == SqlDDLDefOps.Alter)
                {
                    List<String> constraints = new List<string>();

                    // Primary Key
                    List<String> pkColumns = def.GetPrimaryKeyColumns();
                    if (pkColumns != null && pkColumns.Count > 0)
                    {
                        String pkDefName = string.Empty, pkDefColumns = string.Empty;

                        for (int n = 0; n < pkColumns.Count; n++)
                        {
                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                // The constraint name is the same on every pass, so it is simply
                                // reassigned each time.
                                pkDefName = Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
                                pkDefColumns += Config.Model.Formatter.FormatColumnName(pkColumns[n]);
                            }
                            else
                            {
                                pkDefName = def.GetPrimaryKeyConstraintName();
                                pkDefColumns += pkColumns[n];
                            }

                            // ถ้าไม่ใช่ตัวสุดท้าย 
                            // เพิ่ม  seperator 
                            if (n < pkColumns.Count - 1)
                            {
                                // The separator is added only between columns, so keys A and B
                                // give "A, B" with no trailing comma.
                                pkDefColumns += ", ";
                            }
                        }

                        // The primary key constraint is built before the foreign keys, so it
                        // always comes first in the output.
                        String primaryKeyConstraint =
                              "    ADD CONSTRAINT " + pkDefName + Environment.NewLine
                            + "       PRIMARY KEY (" + pkDefColumns + ")";

                        constraints.Add(primaryKeyConstraint);
                    }

                    // Foreign Key
                    List<SqlTableReference> tableReferences = def.GetTableReferences();
                    if (tableReferences != null && tableReferences.Count > 0)
                    {
                        foreach (SqlTableReference tableReference in tableReferences)
                        {
                            // จัดการชื่อ table ของ reference ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                            // จัดการชื่อ column ของ reference ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                            // ตัวอย่าง 
                            //      ALTER TABLE dbo.Orders ADD CONSTRAINT FK_Orders_Customers FOREIGN KEY (CustomerID) REFERENCES Customers(CustomerID)

                            String fkDefName = string.Empty, fkReferenceTable = string.Empty;

                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                fkReferenceTable += Config.Model.Formatter.FormatTableName(tableReference.ReferenceTable);
                                // The foreign key name is TableName_ReferenceTable_FK, so two
                                // references from one table to the same target get the same name
                                // and the second ALTER will clash.
                                fkDefName = Config.Model.Formatter.FormatColumnName(def.TableName + "_" + tableReference.ReferenceTable + "_FK");
                            }
                            else
                            {
                                fkReferenceTable += tableReference.ReferenceTable;
                                fkDefName = def.TableName + "_" + tableReference.ReferenceTable + "_FK";
                            }

                            String fkKeyColumns = string.Empty, fkReferenceColumns = string.Empty;

                            int i = 0;
                            foreach (SqlColumnReference reference in tableReference.ReferenceColumns)
                            {
                                // เช่น ALTER TABLE Orders ADD CONSTRAINT FK_Orders_Customers FOREIGN KEY (CustomerID) REFERENCES Customers(CustomerID)
                                // KeyColumn         คือ CustomerID
                                // ReferenceColumn   คือ CustomerID
                                // TableReference    คือ Customers

                                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                                {
                                    fkKeyColumns += Config.Model.Formatter.FormatColumnName(reference.KeyColumn);
                                    fkReferenceColumns += Config.Model.Formatter.FormatColumnName(reference.ReferenceColumn);
                                }
                                else
                                {
                                    fkKeyColumns += reference.KeyColumn;
                                    fkReferenceColumns += reference.ReferenceColumn;
                                }

                                i++; //loop counter
                                // After incrementing, i counts the columns done, so a comma is
                                // added except after the last; for three columns the commas follow
                                // the first two.
                                if (i >= 0 && i <= tableReference.ReferenceColumns.Count - 1)
                                {
                                    fkKeyColumns += ", ";
                                    fkReferenceColumns += ", ";
                                }
                            }

                            // A reference with no columns is skipped rather than emitting an empty
                            // FOREIGN KEY clause.
                            if (fkKeyColumns.Trim() != string.Empty && fkReferenceColumns.Trim() != string.Empty)
                            {
                                String foreignKeyConstraint =
                                      "    ADD CONSTRAINT " + fkDefName + Environment.NewLine
                                    + "       FOREIGN KEY " + Environment.NewLine
                                    + "         (" + fkKeyColumns + ") " + Environment.NewLine
                                    + "        REFERENCES " + fkReferenceTable + Environment.NewLine
                                    + "         (" + fkReferenceColumns + ")";
                                constraints.Add(foreignKeyConstraint);
                            }
                        }
                    }

                    // The lists returned by def are cleared here, which empties them for any other
                    // holder of the same list instances.
                    if (pkColumns != null) { pkColumns.Clear(); } pkColumns = null;
                    if (tableReferences != null) { tableReferences.Clear(); } tableReferences = null;

                    if (constraints != null && constraints.Count > 0)
                    {
                        result = string.Empty;
                        for (int i = 0; i < constraints.Count; i++)
                        {
                            // Each constraint becomes its own ALTER TABLE statement ending with
                            // def.TerminateString.
                            if (constraints[i] != string.Empty)
                            {
                                result += string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;
                                result += constraints[i];
                                result += Environment.NewLine;
                                result += def.TerminateString;
                                result += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        result = string.Empty; // กรณีนี้จะไม่มี Constraint ให้ใส่ query ที่เป็น  constraint 
                    }

                    // Sequences 

                    if (def.Ops == SqlDDLDefOps.Create)
                    {
                        // SequenceName is trimmed without a null check, so it must be non-null on
                        // a Create definition.
                        if (def.SequenceName.Trim() != string.Empty)
                        {
                            int seed = 1;
                            int increment = 1;

                            String formatSequenceName = string.Empty;

                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                formatSequenceName = Config.Model.Formatter.FormatTableName(def.SequenceName);
                            }
                            else
                            {
                                formatSequenceName = def.SequenceName;
                            }

                            // Every sequence starts at 1 and steps by 1; the column's Seed and
                            // Increment are not used here.
                            String drop = string.Format("CREATE SEQUENCE {0} INCREMENT BY {1} START WITH {2}", formatSequenceName, increment, seed);
                            result += drop;
                            // No newline is written before the sequence, so it follows the last
                            // terminator directly.
                            result += def.TerminateString;
                        }
                    }

                    // Indexes 
                    if (def.Ops == SqlDDLDefOps.Create)
                    {
                        // The auto-generate columns are fetched and then only cleared; no index
                        // script is produced.
                        List<String> autogenerates = def.GetAutoGenerateColumns();
                        if (autogenerates != null) { autogenerates.Clear(); } autogenerates = null;
                    }
                }

                return result;
            }

            /// <summary>
            /// หน้าที่ เตรียม Script SQL  ให้ column 
            /// </summary>
            /// <param name="col"></param>
            /// <param name="types"></param>
            /// <returns></returns>
            public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
            {
                String result = string.Empty;
                DbProviderDataType dataType = null;

                // จัดการชื่อ column ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                // ตัวอย่าง  
                //      Select * From LogFile dotNET ใช้ Select * From [dbo].[LogFile]
                //      DELETE FROM[LogFile] where[rwid] is null และ และ WHERE[rwid] between 200 AND 300
                //      UPDATE[LogFile] SET[LogTime] = @p1 WHERE[rwid] is null และ WHERE[rwid] between 100 AND 200
                //      INSERT INTO[LogFile] ([LogTime], [Program], [Action], [Message]) VALUES(@p1, @p2, @p3, @p4)

                String columnName = string.Empty;
                // The name is formatted before the null check below, so a null column leaves
                // columnName empty and then returns early.
                if (col != null && Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    columnName = Config.Model.Formatter.FormatColumnName(col.ColumnName);
                }
                else if (col != null)
                {
                    columnName = col.ColumnName;
                }

                // 1. ตรวจสอบความพร้อม
                if (col == null)
                {
                    this.Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }
                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }

                // 2. ค้นหา provider datatype ให้ตรงกับ type name ของ column
                foreach (DbProviderDataType type in types)
                {
                    // The type match ignores case, and the first match wins if the list holds
                    // duplicates.
                    if (String.Compare(type.TypeName, col.Type, true) == 0)
                    {
                        dataType = type;
                        break;
                    }
                }

                if (dataType != null)
                {
                    if (col.Ops == SqlDDLDefOps.Create || col.Ops == SqlDDLDefOps.Alter)
                    {
                        // 3. สร้าง Create column script
                        if (col.Ops == SqlDDLDefOps.Create)
                        {
                            result = "   ADD ";
                        }
                        else // alter
                        {
                            // Alter yields "MODIFY", which GenerateTableScript then places
                            // after an ALTER TABLE prefix.
                            result = "   MODIFY ";
                        }

                        if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
                        {
                            // Auto-increment columns take the type name and an identity clause
                            // with seed and increment, and skip the size.
                            result += columnName + " " + dataType.TypeName + string.Format(" GENERATED BY DEFAULT AS IDENTITY (START WITH {0} INCREMENT BY {1})",
                                                                col.Seed,
                                                                col.Increment
                                                            );
                        }
                        else // กรณี ส่วนใหญ่          
                        {
                            // An empty CreateParameters means the type takes no size, such as a
                            // date type, so only its name is written.
                            if (dataType.CreateParameters == string.Empty)
                            {
                                // กรณี ไม่มีความยาว
                                result += columnName + " " + dataType.TypeName;
                            }
                            else // กรณี  มี ความยาว
                            {
                                // A comma in CreateParameters marks a two-part type, so precision
                                // and scale are used, as in DECIMAL(10, 2); otherwise only Size,
                                // as in VARCHAR(50).
                                bool hasDelimiter = dataType.CreateParameters.Contains(",");
                                if (hasDelimiter)
                                {
                                    result += columnName + " " + dataType.TypeName +
                                                    string.Format("({0}, {1})",
                                                                     col.Precision,
                                                                     col.Scale
                                                                    );
                                }
                                else
                                {
                                    result += columnName + " " + dataType.TypeName +
                                                    string.Format("({0})",
                                                                    col.Size
                                                                   );
                                }
                            }
                        }

                        // มีการกำหนดค่า default ของ column
                        if (col.DefaultValue != string.Empty)
                        {
                            String formatDefaultValueConstraintName = col.GetDefaultValueConstraintName();

                            if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                            {
                                // The constraint name is only checked for being non-empty; it
                                // never appears in the generated text.
                                formatDefaultValueConstraintName = Config.Model.Formatter.FormatColumnName(formatDefaultValueConstraintName);
                            }

                            if (formatDefaultValueConstraintName != string.Empty)
                            {
                                // เช่น DEFAULT 0
                                result += " DEFAULT " + col.DefaultValue + " ";
                            }
                        }

                        // ยอม ให้  Null ? 
                        if (col.IsPrimaryKey == false && col.AllowNull == true)
                        {
                            // NULL or NOT NULL is written only for types the provider marks
                            // nullable; a primary key always gets NOT NULL even if AllowNull is
                            // set.
                            if (dataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                result += " NULL ";
                            }
                        }
                        else
                        {
                            if (dataType.Nullable == DbProviderDataTypeNullable.AllowNull)
                            {
                                result += " NOT NULL ";
                            }
                        }
                    }
                    else
                    {
                        // 4. สร้าง Drop column script  เสมอ ไม่กำหนด
                        result = "   DROP COLUMN " + columnName;
                    }
                }
                else
                {
                    // An unknown type gives an empty result, which callers treat as "no column"
                    // and silently skip.
                    this.Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
                }

                return result;
            }

            /// <summary>
            /// หน้าที่  เตรียม Script SQL สำหรับเรียก  create, attach, alter, detach,  
            /// </summary>
            /// <param name="def"></param>
            /// <param name="types"></param>
            /// <returns></returns>
            public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types)
            {
                String result = string.Empty;
                List<String> columns;
                int i;

                // 1. ตรวจสอบความพร้อม
                if (def == null)
                {
                    this.Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }
                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }

                // 2. เตรียม table name 
                // จัดการชื่อ table ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                // ตัวอย่าง  
                //      Select * From LogFile dotNET ใช้ Select * From [dbo].[LogFile]
                //      DELETE FROM [LogFile] where [rwid] is null และ และ WHERE [rwid] between 200 AND 300
                //      UPDATE [LogFile] SET [LogTime] = @p1 WHERE [rwid] is null และ WHERE [rwid] between 100 AND 200
                //      INSERT INTO [LogFile] ([LogTime], [Program], [Action], [Message]) VALUES (@p1, @p2, @p3, @p4)

                String tableName = string.Empty;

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
                    // start Create a new table
                    result = string.Format("CREATE TABLE {0} ", tableName) + Environment.NewLine;
                    result += "(" + Environment.NewLine;

                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        columns = new List<string>();

                        foreach (SqlDDLColumn column in def.Columns)
                        {
                            // กำหนด default name constraint ให้ column

                            if (column.DefaultValue != string.Empty && column.DefaultValueConstraintName == string.Empty)
                            {
                                // เช่น Customers_CustomerID_DF
                                column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
                            }

                            // จัดการชื่อ column ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                            // ตัวอย่าง  
                            //      Select * From LogFile dotNET ใช้ Select * From [dbo].[LogFile]
                            //      DELETE FROM[LogFile] where[rwid] is null และ และ WHERE[rwid] between 200 AND 300
                            //      UPDATE[LogFile] SET[LogTime] = @p1 WHERE[rwid] is null และ WHERE[rwid] between 100 AND 200
                            //      INSERT INTO[LogFile] ([LogTime], [Program], [Action], [Message]) VALUES(@p1, @p2, @p3, @p4)
                            //      เมื่อรวมกับ table name จะได้ เป็น  [dbo].[xxxTable].[ColumnName]

                            // สั่ง generate column
                            string tmpColumn = this.GenerateTableColumnScript(column, types);

                            if (tmpColumn != string.Empty)
                            {
                                // The leading "   ADD" is removed so Create columns read as plain
                                // definitions inside the parentheses.
                                columns.Add(tmpColumn.StartsWith("   ADD") ? "   " + tmpColumn.Substring(6) : tmpColumn);
                            }
                        }

                        // If every column was skipped, the loop never runs and the CREATE TABLE
                        // text is left without a closing parenthesis.
                        i = 0;
                        int maxColumns = columns.Count;
                        foreach (String column in columns)
                        {
                            result = result + column;

                            i++; //loop

                            // สร้าง พวง , ระหว่าง string
                            if (i >= 0 && i <= maxColumns - 1)
                            {
                                result = result + ", ";
                                result = result + Environment.NewLine;
                            }
                            else
                            {
                                result = result + Environment.NewLine;
                                result = result + ") ";
                                result = result + Environment.NewLine;
                            }
                        }

                        columns.Clear();
                        columns = null;
                    }
                }
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    if (def.Columns != null && def.Columns.Count > 0)
                    {
                        columns = new List<string>();

                        foreach (SqlDDLColumn column in def.Columns)
                        {
                            // กำหนด default name constraint ให้ column

                            if (column.DefaultValue != string.Empty && column.DefaultValueConstraintName == string.Empty)
                            {
                                // เช่น Customers_CustomerID_DF
                                column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
                            }

                            // จัดการชื่อ column ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                            // ตัวอย่าง  
                            //      Select * From LogFile dotNET ใช้ Select * From [dbo].[LogFile]
                            //      DELETE FROM[LogFile] where[rwid] is null และ และ WHERE[rwid] between 200 AND 300
                            //      UPDATE[LogFile] SET[LogTime] = @p1 WHERE[rwid] is null และ WHERE[rwid] between 100 AND 200
                            //      INSERT INTO[LogFile] ([LogTime], [Program], [Action], [Message]) VALUES(@p1, @p2, @p3, @p4)
                            //      เมื่อรวมกับ table name จะได้ เป็น  [dbo].[xxxTable].[ColumnName]

                            // สั่ง generate column
                            string tmpColumn = this.GenerateTableColumnScript(column, types);

                            // Each altered column becomes its own ALTER TABLE statement, since one
                            // statement is built per column.
                            if (tmpColumn != string.Empty)
                            {
                                string prefix = string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;

                                columns.Add(prefix + tmpColumn);
                            }
                        }

                        foreach (String column in columns)
                        {
                            result = result + column;
                            result = result + def.TerminateString;
                            result = result + Environment.NewLine;
                        }

                        columns.Clear();
                        columns = null;
                    }
                }
                else
                {
                    // Any operation other than Create or Alter is treated as a drop.
                    result = string.Format("DROP TABLE {0} ", tableName) + Environment.NewLine;
                }

                return result;
            }

            /// <summary>
            /// หน้าที่  เตรียม Script SQL สำหรับเรียก  create, attach, alter, detach,  
            /// </summary>
            /// <param name="def"></param>
            /// <param name="types"></param>
            /// <returns></returns>
            public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types)
            {
                String result = string.Empty;

                // 1. ตรวจสอบความพร้อม
                if (def == null)
                {
                    this.Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }
                if (types == null || types.Count <= 0)
                {
                    this.Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name);
                    return result;
                }

                // 2. เตรียม view name 
                // จัดการชื่อ view ให้สัมพันธ์กับ connection provider ที่เลือกใช้ 
                // ตัวอย่าง  
                //      Select * From LogFile dotNET ใช้ Select * From [dbo].[LogFile]
                //      DELETE FROM [LogFile] where [rwid] is null และ และ WHERE [rwid] between 200 AND 300
                //      UPDATE [LogFile] SET [LogTime] = @p1 WHERE [rwid] is null และ WHERE [rwid] between 100 AND 200
                //      INSERT INTO [LogFile] ([LogTime], [Program], [Action], [Message]) VALUES (@p1, @p2, @p3, @p4)

                String viewName = string.Empty;

                if (Config != null && Config.Model != null && Config.Model.Formatter != null)
                {
                    viewName = Config.Model.Formatter.FormatTableName(def.ViewName);
                }
                else
                {
                    viewName = def.ViewName;
                }

                // Only the header line is produced; no column list or query body is added to the
                // view script.
                if (def.Ops == SqlDDLDefOps.Create)
                {
                    // start Create a new view
                    result = string.Format("CREATE VIEW {0} ", viewName) + Environment.NewLine;
                }
                else if (def.Ops == SqlDDLDefOps.Alter)
                {
                    result = string.Format("ALTER VIEW {0} ", viewName) + Environment.NewLine;
                }
                else
                {
                    result = string.Format("DROP VIEW {0} ", viewName) + Environment.NewLine;
                }

                return result;
            }
        }

        #endregion Class's Private , Protected Classes
    }
}
