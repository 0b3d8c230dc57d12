/*
 * Supplies an ODBC-based data model for DSN connections by giving it two formatter objects. The
 * value formatter forwards every call to the ODBC base, so values and names format exactly as
 * there. The DDL formatter builds SQL text with IDENTITY, ALTER COLUMN and ADD CONSTRAINT syntax:
 * the table script builds one fragment per column through the column script, while constraints
 * come from a separate method. Names go through Config.Model.Formatter when that chain is present
 * and are used raw otherwise; missing input is reported through Info and yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace SysLib.DataAccess.Models.Sql
{
	/// <summary>
	/// Represents DSN Data Model Class
	/// </summary>
	public class DSNSqlModel : OdbcSqlModel
	{
		/// <summary>
		/// Create DSNSqlModel
		/// </summary>
		/// <param name="config">Connections Configuration</param>
		public DSNSqlModel( ConnectionConfig config )
			: base( config )
		{

		}

		protected override SqlValueFormatter CreateFormatter()
		{
			return new DSNValueFormatter();
		}
		protected override SqlDDLFormatter CreateDDLFormatter() 
		{
			return new DSNDDLFormatter();
		}

		/// <summary>
		/// Each override only calls the OdbcValueFormatter version with the same arguments.
		/// </summary>
		private class DSNValueFormatter : OdbcValueFormatter
		{
			public DSNValueFormatter()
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
		private class DSNDDLFormatter : OdbcDDLFormatter
		{
			public DSNDDLFormatter()
			{
			}

			/// <summary>
			/// Returns one ALTER TABLE statement per constraint: the primary key first, if any,
			/// then one per table reference, each ended by def.TerminateString; Drop definitions
			/// give an empty string.
			/// </summary>
			public override string GenerateTableConstraintScript( SqlDDLTable def, List<DbProviderDataType> types)
			{
				string l_strScript = string.Empty;

				// A table with no columns gets no constraints at all, even if it has references.
				if (def == null || def.Columns == null || def.Columns.Count <= 0)
				{
					Info( "Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
					return l_strScript;
				}
				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name );
					return l_strScript;
				}

				string l_strTableName = string.Empty;
				if (this.Config != null &&
					this.Config.Model != null &&
					this.Config.Model.Formatter != null)
				{
					l_strTableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
				}
				else
				{
					l_strTableName = def.TableName;
				}

				// Only Create and Alter produce text; any other operation falls through and
				// returns the empty string.
				if (def.Ops == SqlDDLDefOps.Create || def.Ops == SqlDDLDefOps.Alter)
				{
					List<string> l_lstConstraintScripts = new List<string>();

					List<string> l_lstCols = def.GetPrimaryKeyColumns();
					List<SqlTableReference> l_lstRefTables = def.GetTableReferences();

					if (l_lstCols != null && l_lstCols.Count > 0)
					{
						string l_strKeyConstraintName = string.Empty;
						string l_strKeyColumns = string.Empty;
						// Builds the comma-separated key column list; for key columns Id and Code
						// the result is "Id, Code", each name formatted when a formatter is
						// available. The constraint name is recomputed on each pass with the same
						// value.
						for (int l_intCounter = 0; l_intCounter < l_lstCols.Count; l_intCounter++)
						{
							if (this.Config != null &&
								this.Config.Model != null &&
								this.Config.Model.Formatter != null)
							{
								l_strKeyConstraintName = this.Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
								l_strKeyColumns += this.Config.Model.Formatter.FormatColumnName(l_lstCols[l_intCounter]);
							}
							else
							{
								l_strKeyConstraintName = def.GetPrimaryKeyConstraintName();
								l_strKeyColumns += l_lstCols[l_intCounter];
							}

							
							if (l_intCounter < l_lstCols.Count - 1)
							{
								l_strKeyColumns += ", ";
							}
						}

						// For the keys above this gives "    ADD CONSTRAINT <name>" and a second
						// line "       PRIMARY KEY (Id, Code)".
						string l_strPKScript = "    ADD CONSTRAINT " + l_strKeyConstraintName + Environment.NewLine +
												"       PRIMARY KEY (" + l_strKeyColumns + ")";
						l_lstConstraintScripts.Add(l_strPKScript);
					}
					if (l_lstRefTables != null && l_lstRefTables.Count > 0)
					{
						foreach (SqlTableReference l_tblRefer in l_lstRefTables)
						{
							string l_strRefConstraintName = string.Empty;
							string l_strReferTableName = string.Empty;

							if (this.Config != null &&
								this.Config.Model != null &&
								this.Config.Model.Formatter != null)
							{
								l_strReferTableName += this.Config.Model.Formatter.FormatTableName(l_tblRefer.ReferenceTable);
								// The foreign key name is table, referenced table and "_FK"; table
								// Orders referencing Customers gives "Orders_Customers_FK", passed
								// through the column-name formatter.
								l_strRefConstraintName = this.Config.Model.Formatter.FormatColumnName(def.TableName + "_" + l_tblRefer.ReferenceTable + "_FK");
							}
							else
							{
								l_strReferTableName += l_tblRefer.ReferenceTable;
								l_strRefConstraintName = def.TableName + "_" + l_tblRefer.ReferenceTable + "_FK";
							}

							string l_strReferKeys = string.Empty;
							string l_strRefereColumns = string.Empty;

							int l_intCounter = 0;

							foreach (SqlColumnReference l_colRefer in l_tblRefer.ReferenceColumns)
							{
								if (this.Config != null &&
									this.Config.Model != null &&
									this.Config.Model.Formatter != null)
								{
									l_strReferKeys += this.Config.Model.Formatter.FormatColumnName(l_colRefer.KeyColumn);
									l_strRefereColumns += this.Config.Model.Formatter.FormatColumnName(l_colRefer.ReferenceColumn);
								}
								else
								{
									l_strReferKeys += l_colRefer.KeyColumn;
									l_strRefereColumns += l_colRefer.ReferenceColumn;
								}

								l_intCounter++;

								// The counter is incremented before the test, so with two column
								// pairs a comma follows only the first (1 <= 1 true, then 2 <= 1
								// false).
								if (l_intCounter <= l_tblRefer.ReferenceColumns.Count - 1)
								{
									l_strReferKeys += ", ";
									l_strRefereColumns += ", ";
								}
							}
							// A reference with no column pairs produces no foreign key statement.
							if (l_strReferKeys.Trim() != string.Empty && l_strRefereColumns.Trim() != string.Empty)
							{
								string l_strFKScript = "    ADD CONSTRAINT " + l_strRefConstraintName + Environment.NewLine +
														"       FOREIGN KEY " + Environment.NewLine + "         (" + l_strReferKeys + ") " + Environment.NewLine +
														"        REFERENCES " + l_strReferTableName + Environment.NewLine + "         (" + l_strRefereColumns + ")";
								l_lstConstraintScripts.Add(l_strFKScript);
							}
						}
					}

					if (l_lstCols != null)
					{
						l_lstCols.Clear();
					}
					l_lstCols = null;
					if (l_lstRefTables != null)
					{
						l_lstRefTables.Clear();
					}
					l_lstRefTables = null;

					if (l_lstConstraintScripts != null && l_lstConstraintScripts.Count > 0)
					{
						l_strScript = string.Empty;

						// Each constraint is wrapped as "ALTER TABLE <table>", newline, the
						// constraint text, newline, terminator, newline.
						for (int l_intCounter = 0; l_intCounter < l_lstConstraintScripts.Count; l_intCounter++)
						{
							if (l_lstConstraintScripts[l_intCounter] != string.Empty)
							{
								l_strScript += "ALTER TABLE " + string.Format( "{0} ", l_strTableName) + Environment.NewLine;
								l_strScript += l_lstConstraintScripts[l_intCounter];
								l_strScript += Environment.NewLine;
								l_strScript += def.TerminateString;
								l_strScript += Environment.NewLine;
							}

						}
					}
					else
					{
						l_strScript = string.Empty;
					}
				}

				return l_strScript;
			}
			/// <summary>
			/// Returns only a column fragment starting with "   ADD ", "   ALTER COLUMN " or "
			/// DROP COLUMN ", without the ALTER TABLE prefix, which GenerateTableScript adds. The
			/// provider type is the first one whose TypeName matches col.Type ignoring case; with
			/// no match the result is empty, even for a drop.
			/// </summary>
			public override string GenerateTableColumnScript( SqlDDLColumn col, List<DbProviderDataType> types)
			{
				string l_strScript = string.Empty;
				DbProviderDataType l_provider = null;

				if (col == null)
				{
					Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
					return l_strScript;
				}

				string l_strColName = string.Empty;
				if (this.Config != null &&
					this.Config.Model != null &&
					this.Config.Model.Formatter != null)
				{
					l_strColName = this.Config.Model.Formatter.FormatColumnName(col.ColumnName);
				}
				else
				{
					l_strColName = col.ColumnName;
				}

				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
					return l_strScript;
				}

				foreach (DbProviderDataType type in types)
				{
					if (string.Compare(type.TypeName, col.Type, true) == 0)
					{
						l_provider = type;
						break;
					}
				}
				if (l_provider != null)
				{
					if (col.Ops == SqlDDLDefOps.Create || col.Ops == SqlDDLDefOps.Alter)
					{
						if (col.Ops == SqlDDLDefOps.Create)
						{
							l_strScript += "   ADD ";
						}
						else
						{
							l_strScript += "   ALTER COLUMN ";
						}

						// Auto-increment columns get the name followed by IDENTITY(seed,
						// increment) and no type name; seed 1 and increment 1 give "Id IDENTITY(1,
						// 1)".
						if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
						{
							l_strScript += l_strColName + string.Format(" IDENTITY({0}, {1})", col.Seed, col.Increment);
						}
						else
						{
							// The provider's CreateParameters decides the suffix: empty means a
							// bare type name, a comma means precision and scale such as
							// "decimal(18, 2)", anything else means a size such as "varchar(50)".
							if (l_provider.CreateParameters == string.Empty)
							{
								l_strScript += l_strColName + " " + l_provider.TypeName;
							}
							else
							{
								bool l_isPrecise = l_provider.CreateParameters.Contains(",");
								if (l_isPrecise)
								{
									l_strScript += l_strColName + " " + l_provider.TypeName + string.Format("({0}, {1})", col.Precision, col.Scale);
								}
								else
								{
									l_strScript += l_strColName + " " + l_provider.TypeName + string.Format("({0})", col.Size);
								}
							}
						}
						

						// Primary keys and non-nullable columns get NOT NULL, others NULL; either
						// clause is written only when the provider type reports AllowNull,
						// otherwise nullability is left out.
						if (col.IsPrimaryKey == false && col.AllowNull == true)
						{
							if (l_provider.Nullable == DbProviderDataTypeNullable.AllowNull)
							{
								l_strScript += " NULL ";
							}
						}
						else
						{
							if (l_provider.Nullable == DbProviderDataTypeNullable.AllowNull)
							{
								l_strScript += " NOT NULL ";
							}
						}

						// The constraint name only decides whether the clause is written; the text
						// added is "DEFAULT" with the raw DefaultValue.
						if (col.DefaultValue != string.Empty)
						{
							string l_strDefConstraintName = col.GetDefaultValueConstraintName();
							if (this.Config != null &&
								this.Config.Model != null &&
								this.Config.Model.Formatter != null)
							{
								l_strDefConstraintName = this.Config.Model.Formatter.FormatColumnName(l_strDefConstraintName);
							}
							if (l_strDefConstraintName != string.Empty)
							{
								l_strScript += " DEFAULT " + col.DefaultValue + " ";
							}
						}
					}
					else
					{
						l_strScript += "   DROP COLUMN " + l_strColName;
					}
				}
				else
				{
					Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
				}

				return l_strScript;
			}
			
			/// <summary>
			/// Create gives one CREATE TABLE statement with all column fragments inside
			/// parentheses, Alter gives one ALTER TABLE statement per column, and any other
			/// operation gives DROP TABLE.
			/// </summary>
			public override string GenerateTableScript( SqlDDLTable def, List<DbProviderDataType> types)
			{
				string l_strScript = string.Empty;

				if (def == null)
				{
					Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name );
					return l_strScript;
				}
				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name );
					return l_strScript;
				}

				string l_strTableName = string.Empty;
				if (this.Config != null &&
					this.Config.Model != null &&
					this.Config.Model.Formatter != null)
				{
					l_strTableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
				}
				else
				{
					l_strTableName = def.TableName;
				}

				if (def.Ops == SqlDDLDefOps.Create)
				{
					// No terminator is appended in this branch, unlike the Alter branch.
					l_strScript = "CREATE TABLE " + string.Format("{0} ", l_strTableName) + Environment.NewLine;
					l_strScript += "(" + Environment.NewLine;
					if (def.Columns != null && def.Columns.Count > 0)
					{
						List<string> l_lstColumnDefs = new List<string>();
						foreach (SqlDDLColumn col in def.Columns)
						{
							// Assigns the name on the column object itself, so the caller's
							// definition is changed; table Orders and column Status give
							// "Orders_Status_DF".
							if (col.DefaultValue != string.Empty && col.DefaultValueConstraintName == string.Empty)
							{
								col.DefaultValueConstraintName = def.TableName + "_" + col.ColumnName + "_DF";
							}

							string l_strSqlCol = GenerateTableColumnScript(col, types);
							if (l_strSqlCol != string.Empty)
							{
								// Strips the "ADD" keyword: "   ADD Id int".Substring(6) is " Id
								// int", so the stored fragment is "    Id int" with four leading
								// spaces.
								l_lstColumnDefs.Add(l_strSqlCol.StartsWith("   ADD ") ? "   " + l_strSqlCol.Substring(6) : l_strSqlCol);
							}
						}

						int l_intCounter = 0;
						int l_intCount = l_lstColumnDefs.Count;

						foreach (string l_strColumnDef in l_lstColumnDefs)
						{
							l_strScript += l_strColumnDef;

							l_intCounter++;

							// The counter is incremented first, so every fragment but the last is
							// followed by a comma and newline, and the last by a newline and the
							// closing parenthesis.
							if (l_intCounter <= l_intCount - 1)
							{
								l_strScript += ", ";
								l_strScript += Environment.NewLine;
							}
							else
							{
								l_strScript += Environment.NewLine;
								l_strScript += ") ";
								l_strScript += Environment.NewLine;
							}
						}

						l_lstColumnDefs.Clear();
						l_lstColumnDefs = null;
					}
				}
				else if (def.Ops == SqlDDLDefOps.Alter)
				{
					if (def.Columns != null && def.Columns.Count > 0)
					{
						List<string> l_lstColumnDefs = new List<string>();
						foreach (SqlDDLColumn col in def.Columns)
						{
							// Same default-name assignment as the Create branch, also done before
							// the column script runs.
							if (col.DefaultValue != string.Empty && col.DefaultValueConstraintName == string.Empty)
							{
								col.DefaultValueConstraintName = def.TableName + "_" + col.ColumnName + "_DF";
							}

							string l_strSqlCol = GenerateTableColumnScript(col, types);
							if (l_strSqlCol != string.Empty)
							{
								// Each column becomes its own ALTER TABLE statement, with the
								// fragment keeping its ADD, ALTER COLUMN or DROP COLUMN keyword.
								string l_strSql = "ALTER TABLE " + string.Format("{0} ", l_strTableName) + Environment.NewLine + l_strSqlCol;
								
								l_lstColumnDefs.Add(l_strSql);
							}
						}

						foreach (string l_strColumnDef in l_lstColumnDefs)
						{
							l_strScript += l_strColumnDef;
							l_strScript += def.TerminateString;
							l_strScript += Environment.NewLine;
						}

						l_lstColumnDefs.Clear();
						l_lstColumnDefs = null;
					}
				}
				else
				{
					// Any operation other than Create or Alter drops the table, with no terminator
					// appended.
					l_strScript = "DROP TABLE " + string.Format("{0} ", l_strTableName) + Environment.NewLine;
				}
				return l_strScript;
			}

			/// <summary>
			/// Returns only the CREATE, ALTER or DROP VIEW header line with the formatted view
			/// name; nothing else from def is written, and any operation other than Create or Alter
			/// gives DROP.
			/// </summary>
			public override string GenerateViewScript( SqlDDLView def, List<DbProviderDataType> types)
			{
				string l_strScript = string.Empty;

				if (def == null)
				{
					Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name );
					return l_strScript;
				}
				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name );
					return l_strScript;
				}

				string l_strViewName = string.Empty;
				if (this.Config != null &&
					this.Config.Model != null &&
					this.Config.Model.Formatter != null)
				{
					l_strViewName = this.Config.Model.Formatter.FormatTableName(def.ViewName);
				}
				else
				{
					l_strViewName = def.ViewName;
				}

				if (def.Ops == SqlDDLDefOps.Create)
				{
					l_strScript = "CREATE VIEW " + string.Format("{0} ", l_strViewName) + Environment.NewLine;
				}
				else if (def.Ops == SqlDDLDefOps.Alter)
				{
					l_strScript = "ALTER VIEW " + string.Format("{0} ", l_strViewName) + Environment.NewLine;
				}
				else
				{
					l_strScript = "DROP VIEW " + string.Format("{0} ", l_strViewName) + Environment.NewLine;
				}

				return l_strScript;
			}
		}
	}
}
