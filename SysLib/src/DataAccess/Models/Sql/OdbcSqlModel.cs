/*
 * Supplies the SqlModel base with ODBC-style formatters: a value formatter for table, column and
 * parameter names, and a DDL formatter that builds CREATE, ALTER and DROP script text from table,
 * column and view definitions. The DDL methods format names through Config.Model.Formatter when
 * that chain is set and otherwise use the raw names. A column's type is looked up in the provider
 * type list to choose its size syntax. Missing input is logged through Info and yields an empty
 * string. GenerateTableScript builds each column through GenerateTableColumnScript, while
 * GenerateTableConstraintScript emits key constraints as separate ALTER TABLE statements.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SysLib.DataAccess.Models.Sql {
	public abstract class OdbcSqlModel : SqlModel {
		public OdbcSqlModel(ConnectionConfig config)
			: base(config) {
		} 

		protected override SqlValueFormatter CreateFormatter() {
			return new OdbcValueFormatter();
		}

		protected override SqlDDLFormatter CreateDDLFormatter() {
			return new OdbcDDLFormatter();
		}

		protected class OdbcValueFormatter : SqlValueFormatter {
			public OdbcValueFormatter() {
			}

			public override string FormatTableName(string tableName) {
				// A blank or whitespace-only name is logged and gives an empty string; any other
				// name comes back unchanged.
				if (tableName.Trim() == String.Empty) {
					Info("Table's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
					return String.Empty;
				}
				return String.Format("{0}", tableName);
			}

			public override string FormatColumnName(string tableName, string columnName) {
				if (tableName.Trim() == String.Empty && columnName.Trim() == String.Empty) {
					Info("Table's Name and Column's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
					return String.Empty;
				}
				// The table prefix is added only when the table name is non-blank, so ("Orders",
				// "Id") gives "Orders.Id" and ("", "Id") gives "Id".
				if (tableName.Trim().Length > 0) {
					return String.Format("{0}.{1}", tableName, columnName);
				} else {
					return String.Format("{0}", columnName);
				}
			}

			public override string FormatParameterName(string name) {
				string ret = name;
				// Any ?, @ or : characters are stripped before a single @ is prepended, so ":id",
				// "?id" and "@@id" all become "@id".
				ret = ret.Replace("?", "").Replace("@", "").Replace(":", "");
				return "@" + ret;
			}
		}

		protected class OdbcDDLFormatter : SqlDDLFormatter {
			public OdbcDDLFormatter() {
			}

			public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types) {
				string sql = String.Empty;
				//check one by one
				if (def == null || def.Columns == null || def.Columns.Count <= 0) {
					Info("Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				if (types == null || types.Count <= 0) {
					Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				string newTableName = String.Empty;
				if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
					newTableName = Config.Model.Formatter.FormatTableName(def.TableName);
				} else {
					newTableName = def.TableName;
				}
				// Only Create and Alter produce constraints; any other operation falls through and
				// returns the empty string.
				if (def.Ops == SqlDDLDefOps.Create || def.Ops == SqlDDLDefOps.Alter) {
					//generate tmp list
					List<string> tmp = new List<string>();
					//add primary key first
					List<string> primaryColumns = def.GetPrimaryKeyColumns();
					if (primaryColumns != null && primaryColumns.Count > 0) {
						string primaryKeyName = string.Empty;
						string primaryKeyParameters = string.Empty;
						// The primary key columns are joined with ", " between entries; the
						// constraint name is taken from the definition on each pass and ends as
						// that single name.
						for (int i = 0; i < primaryColumns.Count; i++) {
							if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
								primaryKeyName = Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
								primaryKeyParameters = primaryKeyParameters + Config.Model.Formatter.FormatColumnName(primaryColumns[i]);
							} else {
								primaryKeyName = def.GetPrimaryKeyConstraintName();
								primaryKeyParameters = primaryKeyParameters + primaryColumns[i];
							}
							if (i < primaryColumns.Count - 1) {
								primaryKeyParameters = primaryKeyParameters + ", ";
							}
						}
						string primaryKeyScript =
								"    ADD CONSTRAINT " +
								primaryKeyName + Environment.NewLine +
						  "       PRIMARY KEY (" +
								primaryKeyParameters + ")";
						tmp.Add(primaryKeyScript);
					}
					//add foreign key
					List<SqlTableReference> references = def.GetTableReferences();
					if (references != null && references.Count > 0) {
						foreach (SqlTableReference reference in references) {
							string foreignKeyName = string.Empty;
							string referenceTableName = string.Empty;
							if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
								referenceTableName = referenceTableName + Config.Model.Formatter.FormatTableName(reference.ReferenceTable);
								// The foreign key name joins the table and referenced table, so
								// table Orders referencing Customers gives Orders_Customers_FK.
								foreignKeyName = Config.Model.Formatter.FormatColumnName(def.TableName + "_" + reference.ReferenceTable + "_FK");
							} else {
								referenceTableName = referenceTableName + reference.ReferenceTable;
								foreignKeyName = def.TableName + "_" + reference.ReferenceTable + "_FK";
							}
							//get all parameter from writing
							string keyColumns = string.Empty;
							string referenceColumns = string.Empty;
							int i = 0;
							foreach (SqlColumnReference columnReference in reference.ReferenceColumns) {
								if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
									keyColumns = keyColumns + Config.Model.Formatter.FormatColumnName(columnReference.KeyColumn);
									referenceColumns = referenceColumns + Config.Model.Formatter.FormatColumnName(columnReference.ReferenceColumn);
								} else {
									keyColumns = keyColumns + columnReference.KeyColumn;
									referenceColumns = referenceColumns + columnReference.ReferenceColumn;
								}
								i++;
								// After the increment, i equals the number of columns written so
								// far, so the comma goes after every column but the last: two
								// columns A and B give "A, B".
								if (i <= reference.ReferenceColumns.Count-1) {
									keyColumns = keyColumns + ", ";
									referenceColumns = referenceColumns + ", ";
								}
							}
							// A reference with no column pairs is skipped instead of emitting an
							// empty FOREIGN KEY clause.
							if (keyColumns.Trim() != String.Empty && referenceColumns.Trim() != String.Empty) {
								string referenceScript =
										"    ADD CONSTRAINT " +
										foreignKeyName + Environment.NewLine +
									"       FOREIGN KEY " + Environment.NewLine +
									"         (" + keyColumns + ") " + Environment.NewLine +
									"        REFERENCES " + referenceTableName + Environment.NewLine +
									"         (" + referenceColumns + ")";
								tmp.Add(referenceScript);
							}
						}
					}
					//clear data
					if (primaryColumns != null) {
						primaryColumns.Clear();
					}
					primaryColumns = null;
					if (references != null) {
						references.Clear();
					}
					references = null;
					//check tmp
					if (tmp != null && tmp.Count > 0) {
						sql = string.Empty;
						// Each collected constraint becomes its own statement, "ALTER TABLE name"
						// on one line, the constraint text, then the definition's terminator on
						// its own line, so a primary key and one foreign key give two terminated
						// statements.
						for (int i = 0; i < tmp.Count; i++) {
							if (tmp[i] != String.Empty) {
								sql = sql + string.Format("ALTER TABLE {0} ", newTableName) + Environment.NewLine;
								sql = sql + tmp[i];
								sql = sql + Environment.NewLine;
								sql = sql + def.TerminateString;
								sql = sql + Environment.NewLine;
							}
						}
					} else {
						sql = string.Empty;
					}
				}
				return sql;
			}

			public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types) {
				string sql = string.Empty;
				DbProviderDataType match = null;
				string newColumnName = string.Empty;
				if (col == null) {
					Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
					newColumnName = Config.Model.Formatter.FormatColumnName(col.ColumnName);
				} else {
					newColumnName = col.ColumnName;
				}
				if (types == null || types.Count <= 0) {
					Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				foreach (DbProviderDataType type in types) {
					// The type name is compared case-insensitively and the first matching provider
					// type wins; no match logs and returns an empty string.
					if (String.Compare(type.TypeName, col.Type, true) == 0) {
						match = type;
						break;
					}
				}
				if (match != null) {
					// Create and Alter build a column definition; every other operation produces a
					// DROP COLUMN clause.
					if (col.Ops == SqlDDLDefOps.Create || col.Ops == SqlDDLDefOps.Alter) {
						if (col.Ops == SqlDDLDefOps.Create) {
							sql = "   ADD ";
						} else {
							sql = "   ALTER COLUMN ";
						}
						//set auto increment
						if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement) {
							// An auto-increment column gets its type name followed by
							// IDENTITY(seed, increment).
							sql = sql + newColumnName + " " + match.TypeName + string.Format(" IDENTITY({0}, {1})", col.Seed, col.Increment);
						} else {
							// Auto-increment columns skip size syntax entirely. Otherwise an empty
							// CreateParameters means a bare type name, one containing a comma
							// takes precision and scale (Precision 10, Scale 2 give "(10, 2)"),
							// and anything else takes Size.
							if (match.CreateParameters == String.Empty) {
								sql = sql + newColumnName + " " + match.TypeName;
							} else {
								if (match.CreateParameters.Contains(",")) {
									sql = sql + newColumnName + " " + match.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
								} else {
									sql = sql + newColumnName + " " + match.TypeName + string.Format("({0})", col.Size);
								}
							}
						}
						//allow null for every column except primary key
						if (col.IsPrimaryKey == false && col.AllowNull == true) {
							// Nullability is written only for provider types that report
							// AllowNull; primary keys and columns not allowing null get NOT NULL,
							// the rest get NULL.
							if (match.Nullable == DbProviderDataTypeNullable.AllowNull) {
								sql = sql + " NULL ";
							}
						} else {
							if (match.Nullable == DbProviderDataTypeNullable.AllowNull) {
								sql = sql + " NOT NULL ";
							}
						}
						//set default value
						if (col.DefaultValue != String.Empty) {
							string constraintName = col.GetDefaultValueConstraintName();
							if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
								constraintName = Config.Model.Formatter.FormatColumnName(constraintName);
							}
							// The constraint name only decides whether the DEFAULT clause is
							// written; the name itself does not appear in the output.
							if (constraintName != String.Empty) {
								sql = sql + " DEFAULT " + col.DefaultValue + " ";
							}
						}
					} else {
						sql = "   DROP COLUMN " + newColumnName;
					}
				} else {
					Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
				}
				return sql;
			}

			public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types) {
				string sql = String.Empty;
				if (def == null) {
					Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				if (types == null || types.Count <= 0) {
					Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				string newTableName = String.Empty;
				if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
					newTableName = Config.Model.Formatter.FormatTableName(def.TableName);
				} else {
					newTableName = def.TableName;
				}
				// Create builds one CREATE TABLE statement, Alter builds one ALTER TABLE statement
				// per column, and any other operation gives DROP TABLE.
				if (def.Ops == SqlDDLDefOps.Create) {
					sql = string.Format("CREATE TABLE {0} ", newTableName) + Environment.NewLine;
					sql = sql + "(" + Environment.NewLine;
					if (def.Columns != null && def.Columns.Count > 0) {
						List<string> afterAlter = new List<string>();
						foreach (SqlDDLColumn column in def.Columns) {
							// Columns with a default value but no constraint name are given one of
							// the form Table_Column_DF; this changes the caller's column objects.
							if (column.DefaultValue != String.Empty && column.DefaultValueConstraintName == String.Empty) {
								column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
							}
							string alterColumn = GenerateTableColumnScript(column, types);
							if (alterColumn != String.Empty) {
								// The first "ADD" is cut out because column scripts are written as
								// ALTER clauses; "   ADD Id INT NOT NULL " becomes "    Id INT NOT
								// NULL " inside the CREATE TABLE body.
								int addIndex = alterColumn.IndexOf("ADD");
								afterAlter.Add(addIndex >= 0 ? alterColumn.Remove(addIndex, 3) : alterColumn);
							}
						}
						int i = 0;
						int maxLoop = afterAlter.Count;
						foreach (string alter in afterAlter) {
							sql = sql + alter;
							i++;
							// Entries are separated by a comma and newline, and after the last one
							// the parenthesis is closed, so two columns give "a, newline b newline
							// ) newline".
							if (i <= maxLoop - 1) {
								sql = sql + ", ";
								sql = sql + Environment.NewLine;
							} else {
								sql = sql + Environment.NewLine;
								sql = sql + ") ";
								sql = sql + Environment.NewLine;
							}
						}
						afterAlter.Clear();
						afterAlter = null;
					}
				} else if (def.Ops == SqlDDLDefOps.Alter) {
					if (def.Columns != null && def.Columns.Count > 0) {
						List<string> afterAlter = new List<string>();
						foreach (SqlDDLColumn column in def.Columns) {
							if (column.DefaultValue != String.Empty && column.DefaultValueConstraintName == String.Empty) {
								column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
							}
							string alterColumn = GenerateTableColumnScript(column, types);
							if (alterColumn != String.Empty) {
								// Under Alter each column becomes a separate ALTER TABLE statement
								// ending in the definition's terminator.
								string newSql = string.Format("ALTER TABLE {0} ", newTableName) + Environment.NewLine;
								afterAlter.Add(newSql + alterColumn);
							}
						}
						foreach (string alter in afterAlter) {
							sql = sql + alter + def.TerminateString;
							sql = sql + Environment.NewLine;
						}
						afterAlter.Clear();
						afterAlter = null;
					}
				} else {
					sql = string.Format("DROP TABLE {0} ", newTableName) + Environment.NewLine;
				}
				return sql;
			}

			public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types) {
				string sql = String.Empty;
				if (def == null) {
					Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				if (types == null || types.Count <= 0) {
					Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name);
					return sql;
				}
				string newViewName = String.Empty;
				if (Config != null && Config.Model != null && Config.Model.Formatter != null) {
					newViewName = Config.Model.Formatter.FormatTableName(def.ViewName);
				} else {
					newViewName = def.ViewName;
				}
				// Only the statement header for the view is produced; nothing from the definition
				// other than its name and operation is used.
				if (def.Ops == SqlDDLDefOps.Create) {
					sql = string.Format("CREATE VIEW {0} ", newViewName) + Environment.NewLine;
				} else if (def.Ops == SqlDDLDefOps.Alter) {
					sql = string.Format("ALTER VIEW {0} ", newViewName) + Environment.NewLine;
				} else {
					sql = string.Format("DROP VIEW {0} ", newViewName) + Environment.NewLine;
				}
				return sql;
			}
		}
	}
}
