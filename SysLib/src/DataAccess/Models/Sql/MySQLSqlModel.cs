/*
 * Supplies the MySQL dialect of the ODBC SQL model by overriding the two factory methods that
 * create its formatters. The value formatter adds nothing to the ODBC one. The DDL formatter
 * builds MySQL text for CREATE, ALTER and DROP of tables and views, and for ALTER TABLE constraint
 * statements. Each generator names tables and columns through Config.Model.Formatter when that
 * whole chain is set, and uses the raw names otherwise. GenerateTableScript calls
 * GenerateTableColumnScript once per column, while primary and foreign keys come from a separate
 * GenerateTableConstraintScript call, so keys are added after the columns exist.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
namespace SysLib.DataAccess.Models.Sql
{
	/// <summary>
	/// MySQL Sql Model
	/// </summary>
	public class MySQLSqlModel : OdbcSqlModel
	{
		//************************************************
		// Sub Classes 
		//************************************************

		/// <summary>
		/// Override SqlValueFormatter and add code for MySQL
		/// </summary>
		private class MySQLValueFormatter : OdbcSqlModel.OdbcValueFormatter
		{
			/// <summary>
			/// Constructor
			/// </summary>
			public MySQLValueFormatter()
			{
			}

			/// <summary>
			/// Format table/view/stored procedure name.
			/// </summary>
			/// <param name="tableName">table name</param>
			/// <returns>String</returns>
			public override string FormatTableName(string tableName)
			{
				// Passes the name straight to the ODBC formatter, so MySQL table names are
				// formatted exactly as ODBC ones.
				return base.FormatTableName(tableName);
			}

			/// <summary>
			/// Format column name.
			/// </summary>
			/// <param name="tableName">table name or alias name</param>
			/// <param name="columnName">column name</param>
			/// <returns>String</returns>
			public override string FormatColumnName(string tableName, string columnName)
			{
				return base.FormatColumnName(tableName, columnName);
			}

			/// <summary>
			/// Get date time setting string
			/// </summary>
			/// <param name="value">datetime value</param>
			/// <param name="dateOnly">gets only date</param>
			/// <returns>String</returns>
			public override string ToSqlString(DateTime value, bool dateOnly)
			{
				// Date literals come out exactly as the ODBC formatter writes them, for both the
				// date-only and the full date-time form.
				return base.ToSqlString(value, dateOnly);

			}
		}

		/// <summary>
		/// Override SqlDDLFormatter and add code for MySQL.
		/// </summary>
		private class MySQLDDLFormatter : OdbcSqlModel.OdbcDDLFormatter
		{
			/// <summary>
			/// Constructor
			/// </summary>
			public MySQLDDLFormatter()
			{
			}

			/// <summary>
			/// Generate table constraint script.
			/// </summary>
			/// <param name="def">Table's definition</param>
			/// <param name="types">Provider types</param>
			/// <returns>String</returns>
			public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types)
			{
				string sql = string.Empty;
				// Missing input is logged through Info and yields an empty string rather than an
				// exception, so callers must treat empty as "nothing to run".
				if ((def == null) || (def.Columns == null) || (def.Columns.Count <= 0))
				{
					base.Info("Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				if ((types == null) || (types.Count <= 0))
				{
					base.Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}

				string tableName = string.Empty;
				if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
				{
					tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
				}
				else
				{
					tableName = def.TableName;
				}

				// Drop definitions fall through this branch and return the empty string, since
				// dropping the table removes its constraints.
				if ((def.Ops == SqlDDLDefOps.Create) || (def.Ops == SqlDDLDefOps.Alter))
				{
					List<string> constraintsScripts = new List<string>();
					// GetPrimaryKeyColumns returns null when the table has no columns, otherwise
					// the distinct names of columns flagged IsPrimaryKey, in column order.
					List<string> primaryKeys = def.GetPrimaryKeyColumns();
					List<SqlTableReference> fkTables = def.GetTableReferences();

					//
					// create constrain primary key script
					//
					if ((primaryKeys != null) && (primaryKeys.Count > 0))
					{
						string pkColumnsnames = string.Empty;
						string pkColumnsList = string.Empty;
						for (int i = 0; i < primaryKeys.Count; ++i)
						{
							// final a primary key column's name
							if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
							{
								// The constraint name is the same on every pass. With no
								// PrimaryKeyConstraintName set on table Orders it is Orders_PK,
								// and spaces in a set name become underscores.
								pkColumnsnames = this.Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
								pkColumnsList += this.Config.Model.Formatter.FormatColumnName(primaryKeys[i]);
							}
							else
							{
								pkColumnsnames = def.GetPrimaryKeyConstraintName();
								pkColumnsList += primaryKeys[i];
							}

							// final string of primary key list
							if (i < (primaryKeys.Count - 1))
							{
								pkColumnsList += ", ";
							}
						}

						// All key columns go into a single ADD CONSTRAINT clause, so a composite
						// key becomes one primary key and not several.
						string sqlConstraint = "    ADD CONSTRAINT " + pkColumnsnames + Environment.NewLine +
							   "       PRIMARY KEY (" + pkColumnsList + ")";
						constraintsScripts.Add(sqlConstraint);
					}

					//
					// create constraint References (Foreign Key)
					//
					if ((fkTables != null) && (fkTables.Count > 0))
					{
						string fkColumnsnames = string.Empty;
						string tableRefers = string.Empty;

						// GetTableReferences groups columns by referenced table, so every
						// referenced table yields one foreign key, composite over all of its
						// columns.
						foreach (SqlTableReference fkTable in fkTables)
						{
							fkColumnsnames = string.Empty;
							tableRefers = string.Empty;
							if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
							{
								tableRefers += this.Config.Model.Formatter.FormatTableName(fkTable.ReferenceTable);
								// The name is built from the unformatted table names, so Orders
								// referencing Customers gives Orders_Customers_FK. Because columns
								// are grouped per referenced table, the name is unique within this
								// table.
								fkColumnsnames = this.Config.Model.Formatter.FormatColumnName(def.TableName + "_" + fkTable.ReferenceTable + "_FK");
							}
							else
							{
								tableRefers += fkTable.ReferenceTable;
								fkColumnsnames = def.TableName + "_" + fkTable.ReferenceTable + "_FK";
							}

							string fkkeyColumns = string.Empty;
							string fkRefColumns = string.Empty;

							int nCount = 0;

							foreach (SqlColumnReference keyColumns in fkTable.ReferenceColumns)
							{
								if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
								{
									fkkeyColumns += this.Config.Model.Formatter.FormatColumnName(keyColumns.KeyColumn);
									fkRefColumns += this.Config.Model.Formatter.FormatColumnName(keyColumns.ReferenceColumn);
								}
								else
								{
									fkkeyColumns += keyColumns.KeyColumn;
									fkRefColumns += keyColumns.ReferenceColumn;
								}
								nCount++;
								// Adds the separator after every column but the last. With two
								// columns, nCount is 1 after the first (1 <= 1, separator added)
								// and 2 after the second (2 <= 1, none).
								if (nCount <= (fkTable.ReferenceColumns.Count - 1))
								{
									fkkeyColumns += ", ";
									fkRefColumns += ", ";
								}
							}

							// A reference with no columns would give an empty list and invalid
							// SQL, so it is left out.
							if ((fkkeyColumns.Trim() != string.Empty) && (fkRefColumns.Trim() != string.Empty))
							{
								string sqlConstraint = "    ADD CONSTRAINT " + fkColumnsnames + Environment.NewLine +
									"       FOREIGN KEY " + Environment.NewLine +
									"         (" + fkkeyColumns + ") " + Environment.NewLine +
									"        REFERENCES " + tableRefers + Environment.NewLine +
									"         (" + fkRefColumns + ")";
								constraintsScripts.Add(sqlConstraint);
							}
						}
					}

					if (primaryKeys != null)
					{
						primaryKeys.Clear();
					}
					primaryKeys = null;

					if (fkTables != null)
					{
						fkTables.Clear();
					}
					fkTables = null;

					//
					// add constraint scripts , create final script
					//
					if ((constraintsScripts != null) && (constraintsScripts.Count > 0))
					{
						sql = string.Empty;
						for (int i = 0; i < constraintsScripts.Count; ++i)
						{
							// Each constraint becomes its own ALTER TABLE statement ended by the
							// table's TerminateString, which defaults to a slash. Keys are
							// therefore applied one statement at a time, primary key first.
							if (constraintsScripts[i] != string.Empty)
							{
								sql += string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;
								sql += constraintsScripts[i];
								sql += Environment.NewLine;
								sql += def.TerminateString;
								sql += Environment.NewLine;
							}
						}
					}
					else
					{
						sql = string.Empty;
					}
				}

				return sql;
			}

			/// <summary>
			/// Generate table's column/field script.
			/// </summary>
			/// <param name="col">column definition</param>
			/// <param name="types">provider types</param>
			/// <returns>String</returns>
			public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
			{
				string sql = string.Empty;
				DbProviderDataType matchType = null;
				string columnname = string.Empty;

				if (col == null)
				{
					base.Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}

				// The column name is formatted before the type check, so a missing type list still
				// returns empty after that work.
				if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
				{
					columnname = this.Config.Model.Formatter.FormatColumnName(col.ColumnName);
				}
				else
				{
					columnname = col.ColumnName;
				}

				if ((types == null) || (types.Count <= 0))
				{
					base.Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}

				// Matching is case-insensitive on TypeName, and the first match wins when the
				// provider lists a name twice.
				foreach (DbProviderDataType type in types)
				{
					if (string.Compare(type.TypeName, col.Type, true) == 0)
					{
						matchType = type;
						break;
					}
				}

				if (matchType != null)
				{
					// Any operation other than Create or Alter produces a DROP COLUMN clause.
					if ((col.Ops == SqlDDLDefOps.Create) || (col.Ops == SqlDDLDefOps.Alter))
					{
						// Define command for column operation.
						if (col.Ops == SqlDDLDefOps.Create)
						{
							sql = "   ADD ";
						}
						else
						{
							sql = "   ALTER COLUMN ";
						}


						// An auto-increment column is its type with AUTO_INCREMENT (seed and increment
						// are the server's). MySQL wants it in a key as the table is made, and the
						// primary key is added after, so it is UNIQUE as well.
						if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
						{
							sql += columnname + " " + matchType.TypeName + " AUTO_INCREMENT UNIQUE";
						}
						else if (matchType.CreateParameters == string.Empty)
						{
							sql += columnname + " " + matchType.TypeName;
						}
						else
						{
							bool bParameter = matchType.CreateParameters.Contains(",");
							if (bParameter == true)
							{
								sql += columnname + " " + matchType.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
							}
							else
							{
								sql += columnname + " " + matchType.TypeName + string.Format("({0})", col.Size);
							}
						}

						// Check uniqueness and null 
						if ((col.IsPrimaryKey == false) && (col.AllowNull == true))
						{
							if (matchType.Nullable == DbProviderDataTypeNullable.AllowNull)
							{
								sql += " NULL ";
							}
						}
						else
						{
							if (matchType.Nullable == DbProviderDataTypeNullable.AllowNull)
							{
								sql += " NOT NULL ";
							}
						}

						// default constraint
						if (col.DefaultValue != string.Empty)
						{
							string dfname = col.GetDefaultValueConstraintName();
							if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
							{
								dfname = this.Config.Model.Formatter.FormatColumnName(dfname);
							}
							if (dfname != string.Empty)
							{
								sql += " DEFAULT " + col.DefaultValue + " ";
							}
						}

					}
					else
					{
						sql = "   DROP COLUMN " + columnname;
					}
				}
				else
				{
					// No matching provider type means the column is logged and returns empty, and
					// table scripts then leave it out.
					base.Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);

				}

				return sql;
			}

			/// <summary>
			/// Generate table's script.
			/// </summary>
			/// <param name="def">table's definition</param>
			/// <param name="types">provider's types</param>
			/// <returns>String</returns>
			public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types)
			{
				string sql = string.Empty;
				if (def == null)
				{
					base.Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				if ((types == null) || (types.Count <= 0))
				{
					base.Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}

				string tableName = string.Empty;
				if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
				{
					tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
				}
				else
				{
					tableName = def.TableName;
				}

				// Create builds one CREATE TABLE statement holding every column. Keys are not
				// included and come from GenerateTableConstraintScript.
				if (def.Ops == SqlDDLDefOps.Create)
				{
					sql = string.Format("CREATE TABLE {0} ", tableName) + Environment.NewLine;
					sql += "(" + Environment.NewLine;
					if ((def.Columns != null) && (def.Columns.Count > 0))
					{
						List<string> columnsList = new List<string>();
						foreach (SqlDDLColumn column in def.Columns)
						{
							// This writes a default constraint name back onto the caller's column
							// object, so the definition is changed. For example, table Orders with
							// column Status gets Orders_Status_DF.
							if ((column.DefaultValue != string.Empty) && (column.DefaultValueConstraintName == string.Empty))
							{
								column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
							}

							string sqlcolumn = GenerateTableColumnScript(column, types);
							if (sqlcolumn != string.Empty)
							{
								// Column scripts start with "   ADD " (7 characters), which is
								// wrong inside CREATE TABLE. That prefix is swapped for a 4-space
								// indent, so "   ADD Id INT" becomes "    Id INT". Alter-style
								// text is kept unchanged.
								columnsList.Add(sqlcolumn.StartsWith("   ADD ") ? "    " + sqlcolumn.Substring(7) : sqlcolumn);
							}
						}

						int nCount = 0;
						int nTotal = columnsList.Count;
						foreach (string sqlColumn in columnsList)
						{
							sql += sqlColumn;
							nCount++;
							// Every column but the last is followed by a comma and newline; the
							// last closes the parenthesis. With three columns, the closing text
							// comes after the third.
							if (nCount <= (nTotal - 1))
							{
								sql += ", ";
								sql += Environment.NewLine;
							}
							else
							{
								sql += Environment.NewLine;
								sql += ") ";
								sql += Environment.NewLine;
							}
						}

						columnsList.Clear();
						columnsList = null;


					}
				}
				else if (def.Ops == SqlDDLDefOps.Alter)
				{
					// Alter emits one ALTER TABLE statement per column, each with its own
					// terminator, so adds, alters and drops can be mixed in one definition.
					if ((def.Columns != null) && (def.Columns.Count > 0))
					{
						List<string> columnsList = new List<string>();
						foreach (SqlDDLColumn column in def.Columns)
						{
							if ((column.DefaultValue != string.Empty) && (column.DefaultValueConstraintName == string.Empty))
							{
								column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
							}

							string sqlcolumn = GenerateTableColumnScript(column, types);
							if (sqlcolumn != string.Empty)
							{
								string sqlAlterTable = string.Format("ALTER TABLE {0} ", tableName) + Environment.NewLine;
								columnsList.Add(sqlAlterTable + sqlcolumn);
							}
						}


						foreach (string alterStatement in columnsList)
						{
							sql += alterStatement + def.TerminateString;
							sql += Environment.NewLine;
						}
						columnsList.Clear();
						columnsList = null;
					}
				}
				else
				{
					// Every operation other than Create and Alter drops the table.
					sql = string.Format("DROP TABLE {0} ", tableName) + def.TerminateString + Environment.NewLine;
				}

				return sql;
			}

			/// <summary>
			/// Generate View's script.
			/// </summary>
			/// <param name="def">view's definition</param>
			/// <param name="types">provider's types</param>
			/// <returns>String</returns>
			public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types)
			{
				string sql = string.Empty;
				if (def == null)
				{
					base.Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				if ((types == null) || (types.Count <= 0))
				{
					base.Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}

				string viewName = string.Empty;
				if ((this.Config != null) && (this.Config.Model != null) && (this.Config.Model.Formatter != null))
				{
					viewName = this.Config.Model.Formatter.FormatTableName(def.ViewName);
				}
				else
				{
					viewName = def.ViewName;
				}

				// Create and Alter return only the header line, with no query body and no
				// terminator, so the caller must append the SELECT. Drop returns a complete,
				// terminated statement.
				if (def.Ops == SqlDDLDefOps.Create)
				{
					sql = string.Format("CREATE VIEW {0} ", viewName) + Environment.NewLine;
				}
				else if (def.Ops == SqlDDLDefOps.Alter)
				{
					sql = string.Format("ALTER VIEW {0} ", viewName) + Environment.NewLine;
				}
				else
				{
					sql = string.Format("DROP VIEW {0} ", viewName) + def.TerminateString + Environment.NewLine;
				}

				return sql;
			}
		}

		//************************************************
		// Constructor Desctructor
		//************************************************
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="config">db config</param>
		public MySQLSqlModel(ConnectionConfig config)
			: base(config)
		{
		}

		//***********************************************
		// Protected Methods
		//***********************************************
		/// <summary>
		/// Create MySQLValueFormatter
		/// </summary>
		/// <returns>SqlValueFormatter</returns>
		protected override SqlValueFormatter CreateFormatter()
		{
			// Gives the ODBC model a MySQL value formatter in place of its own.
			return new MySQLValueFormatter();
		}

		/// <summary>
		/// Create MySQLDDLFormatter
		/// </summary>
		/// <returns>SqlDDLFormatter</returns>
		protected override SqlDDLFormatter CreateDDLFormatter()
		{
			// Gives the ODBC model the MySQL DDL formatter, so table, column, constraint and view
			// scripts use the rules above.
			return new MySQLDDLFormatter();
		}
	}
}
