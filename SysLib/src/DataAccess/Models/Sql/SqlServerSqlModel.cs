using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace SysLib.DataAccess.Models.Sql
{
	public class SqlServerSqlModel : SqlModel
	{
		/// <summary>
		/// 객체 생성자.
		/// </summary>
		public SqlServerSqlModel(ConnectionConfig config)
			: base(config)
		{
		}

		/// <summary>
		/// 값 포멧터 생성 메소드.
		/// </summary>
		protected override SqlValueFormatter CreateFormatter()
		{
			return new SqlServerValueFormatter();
		}

		/// <summary>
		/// DDL 포멧터 생성 메소드.
		/// </summary>
		protected override SqlDDLFormatter CreateDDLFormatter()
		{
			return new SqlServerDDLFormatter();
		}

		//// Sql Server Value Formatter
		private class SqlServerValueFormatter : SqlValueFormatter
		{
			/// <summary>
			/// 객체 생성자.
			/// </summary>
			public SqlServerValueFormatter()
			{
			}

			/// <summary>
			/// tableName을 포멧팅한다.
			/// </summary>
			public override string FormatTableName(string tableName)
			{
				if (tableName.Trim() == string.Empty)
				{
					Info("Table's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
					return string.Empty;
				}

				// The name is wrapped in brackets without escaping, so a name containing "]" is
				// passed through as it stands. A null tableName throws on Trim.
				return string.Format("[{0}]", tableName);
			}

			/// <summary>
			/// 컬럼이름을 포멧팅한다.
			/// </summary>
			public override string FormatColumnName(string tableName, string columnName)
			{
				// An empty string is returned only when both names are blank. A blank table name
				// alone yields just the bracketed column name.
				if (tableName.Trim() == string.Empty && columnName.Trim() == string.Empty)
				{
					Info("Table's Name and Column's Name is not assigned.", MethodBase.GetCurrentMethod().Name);
					return string.Empty;
				}

				if (tableName.Trim().Length > 0)
				{
					return string.Format("[{0}].[{1}]", tableName, columnName);
				}
				else
				{
					return string.Format("[{0}]", columnName);
				}
			}

			/// <summary>
			/// 파라미터 이름을 포멧팅한다.
			/// </summary>
			public override string FormatParameterName(string name)
			{
				string value = name;
				// Any "?", "@" or ":" prefix is removed before a single "@" is added, so "?id",
				// ":id" and "@id" all become "@id". These characters are removed anywhere in the
				// name, not only at the start.
				value = value.Replace("?", "")
					.Replace("@", "")
					.Replace(":", "");

				return "@" + value;
			}

			/// <summary>
			/// 데이터 타입, 날짜 타입 일때 문자열로 변환합니다.
			/// </summary>
			public override string ToSqlString(DateTime value, bool dateOnly)
			{
				string str;

				if (dateOnly == true)
				{
					// The invariant culture keeps the digits and separators fixed whatever the
					// thread culture is. 2024-03-05 14:07:09 with dateOnly true gives
					// '2024-03-05'.
					str = value.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
					return string.Format("'{0}'", str);
				}

				// Seconds are kept and fractions of a second are dropped, so 14:07:09.750 is
				// written as '14:07:09'.
				str = value.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				return string.Format("'{0}'", str);
			}
		}

		////  Sql Server DDL Formatter
		private class SqlServerDDLFormatter : SqlDDLFormatter
		{
			/// <summary>
			///  객체 생성자.
			/// </summary>
			public SqlServerDDLFormatter()
			{
			}

			/// <summary>
			/// 테이블 제약 조건 구문을 생성합니다.
			/// </summary>
			public override string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types)
			{
				string script = string.Empty;

				if (def == null || def.Columns == null || def.Columns.Count <= 0)
				{
					Info("Cannot generate constraint because no definition.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate constraint because no provide types.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				//// 테이블 이름 찾기 (포멧팅 완료된 이름으로)
				string tableName = string.Empty;

				if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
				{
					tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
				}
				else
				{
					tableName = def.TableName;
				}

				// Only Create and Alter produce constraints. For any other op the method returns
				// an empty string.
				if (def.Ops == SqlDDLDefOps.Create || def.Ops == SqlDDLDefOps.Alter)
				{
					////
					//// 테이블 생성 구문의 경우, PrimaryKey와 Foreign Key 만을 만들고 있다.
					//// Column에 필요한 Constraint 들은 각 컬럼 정보에서 정의하고 있다.
					////

					//// 임시 구문 저장용 리스트.
					List<string> constraintScript = new List<string>();

					//// 기본키 정보구하기.
					List<string> primaryKeys = def.GetPrimaryKeyColumns();
					List<SqlTableReference> references = def.GetTableReferences();

					//// Primary Key 정보가 존재하는 경우.
					if (primaryKeys != null && primaryKeys.Count > 0)
					{
						string pkContents = string.Empty;

						//// 임시로 PK 이름 문자열을 저장.
						string pkName = string.Empty;
						string pkColumnName = string.Empty;

						for (int p = 0; p < primaryKeys.Count; p++)
						{
							//// 값 포멧팅
							if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
							{
								// The constraint name is the same on every pass through the loop.
								// Only the column list grows, with ", " between the entries.
								pkName = this.Config.Model.Formatter.FormatColumnName(def.GetPrimaryKeyConstraintName());
								pkColumnName += this.Config.Model.Formatter.FormatColumnName(primaryKeys[p]);
							}
							else
							{
								pkName = def.GetPrimaryKeyConstraintName();
								pkColumnName += primaryKeys[p];
							}

							// The separator goes after every column except the last, so the keys A
							// and B give "[A], [B]".
							if (p < primaryKeys.Count - 1)
							{
								pkColumnName += ", ";
							}
						}
						//// ALTER TABLE {0} 부분은 여기서 작성하지 않습니다.
						pkContents
							= "    ADD CONSTRAINT "
							+ pkName + System.Environment.NewLine
							+ "       PRIMARY KEY (" + pkColumnName + ")";

						constraintScript.Add(pkContents); //// 키 제약 조건을 추가한다.
					}

					//// TableReference 정보가 존재하는 경우.
					if (references != null && references.Count > 0)
					{
						//// 임시로 FK 이름 문자열을 저장.
						string fkName = string.Empty;
						string referenceTableName = string.Empty;

						foreach (SqlTableReference r in references)
						{
							fkName = string.Empty;
							referenceTableName = string.Empty;

							//// 값 포멧팅
							if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
							{
								referenceTableName += this.Config.Model.Formatter.FormatTableName(r.ReferenceTable);
								// The foreign key name is built as Table_RefTable_FK. Two
								// references from one table to the same target therefore get the
								// same constraint name.
								fkName = this.Config.Model.Formatter.FormatColumnName(def.TableName + "_" + r.ReferenceTable + "_FK");
							}
							else
							{
								referenceTableName += r.ReferenceTable;
								fkName = def.TableName + "_" + r.ReferenceTable + "_FK";
							}

							//// 임시로 KeyColumn, ReferenceColumn 문자열을 저장.
							string keyColumnName = string.Empty;
							string referenceColumnName = string.Empty;

							int c = 0;
							foreach (SqlColumnReference t in r.ReferenceColumns)
							{
								//// 값 포멧팅
								if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
								{
									keyColumnName += this.Config.Model.Formatter.FormatColumnName(t.KeyColumn);
									referenceColumnName += this.Config.Model.Formatter.FormatColumnName(t.ReferenceColumn);
								}
								else
								{
									keyColumnName += t.KeyColumn;
									referenceColumnName += t.ReferenceColumn;
								}

								// c counts the columns already written, so ", " goes between
								// entries and never after the last one.
								c += 1;
								if (c <= r.ReferenceColumns.Count - 1)
								{
									keyColumnName += ", ";
									referenceColumnName += ", ";
								}
							}

							//// ALTER TABLE {0} 부분은 여기서 작성하지 않습니다.
							if (keyColumnName.Trim() != string.Empty && referenceColumnName.Trim() != string.Empty)
							{
								string fkContents
								 = "    ADD CONSTRAINT "
								+ fkName + System.Environment.NewLine
								+ "       FOREIGN KEY "
								+ System.Environment.NewLine
								+ "         (" + keyColumnName + ") "
								+ System.Environment.NewLine
								+ "        REFERENCES " + referenceTableName
								+ System.Environment.NewLine
								+ "         (" + referenceColumnName + ")";

								constraintScript.Add(fkContents);
							}
						}
					}

					//// 메모리 해제.
					if (primaryKeys != null)
					{
						// These lists are cleared after use. That is safe only if
						// GetPrimaryKeyColumns and GetTableReferences return new lists on each
						// call.
						primaryKeys.Clear();
					}
					primaryKeys = null;

					if (references != null)
					{
						references.Clear();
					}
					references = null;

					if (constraintScript != null && constraintScript.Count > 0)
					{
						//// 제약조건 구문을 생성한다.
						//// 생성된 구문은 하나로 합쳐진다.
						//// 기본키와 FK 구문은 각각 저장된후 마지막에 합쳐지는 방식.
						script = string.Empty;

						for (int x = 0; x < constraintScript.Count; x++)
						{
							if (constraintScript[x] != string.Empty)
							{
								// Each constraint becomes its own ALTER TABLE statement, ending
								// with def.TerminateString. The primary key comes first, then the
								// foreign keys in reference order.
								script += string.Format("ALTER TABLE {0} ", tableName) + System.Environment.NewLine;
								script += constraintScript[x];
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
			/// <summary>
			/// 테이블 컬럼 구문을 생성합니다.
			/// </summary>
			public override string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types)
			{
				string script = string.Empty;
				DbProviderDataType c = null;
				string colName = string.Empty;

				//// Column 이 정의가 없으면 나가기.	
				if (col == null)
				{
					Info("Cannot generate column because no definition.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				//// 값 포멧팅
				if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
				{
					colName = this.Config.Model.Formatter.FormatColumnName(col.ColumnName);
				}
				else
				{
					colName = col.ColumnName;
				}

				//// Provider Type이 없으면 나가기.	
				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate column because no provide types.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				//// Alias Type 을 갖는다.
				foreach (DbProviderDataType t in types)
				{
					// The type name is matched ignoring case, and the first match in the list is
					// used.
					if (string.Compare(t.TypeName, col.Type, true) == 0)
					{
						c = t;
						break;
					}
				}

				if (c != null) //// 해당되는 타입명이 존재
				{
					////
					//// 컬럼 생성 Script
					////
					if (col.Ops == SqlDDLDefOps.Create || col.Ops == SqlDDLDefOps.Alter)
					{
						//// 컬럼 생성 스크립트
						if (col.Ops == SqlDDLDefOps.Create)
						{
							script = "   ADD ";
						}
						else
						{
							script = "   ALTER COLUMN ";
						}

						// Generator and Sequence columns are written as IDENTITY. This changes the
						// caller's column object in place.
						if (col.AutoGenerateType == SqlColumnGenerateType.Generator || col.AutoGenerateType == SqlColumnGenerateType.Sequence)
						{
							col.AutoGenerateType = SqlColumnGenerateType.AutoIncrement;
						}

						//// Auto Increment Column 인 경우.
						if (col.AutoGenerateType == SqlColumnGenerateType.AutoIncrement)
						{
							script 
								= script
								+ colName + " "
								+ c.TypeName
								+ string.Format(" IDENTITY({0}, {1})", col.Seed, col.Increment);
						}
						else
						{
							//// 크기 또는 자리수, 소숫점 자리수 기입
							if (c.CreateParameters == string.Empty) //// 추가 옵션이 없다.
							{
								script = script + colName + " " + c.TypeName;
							}
							else //// 추가 옵션이 존재한다.
							{
								// A comma in CreateParameters marks a precision and scale type
								// such as decimal(p, s). Any other non-empty value takes a single
								// size.
								bool isPrecision = c.CreateParameters.Contains(","); //// 자리수와 소숫점 자리수 일 경우.

								if (isPrecision == true)
								{
									script
										= script
										+ colName + " "
										+ c.TypeName
										+ string.Format("({0}, {1})", col.Precision, col.Scale);
								}
								else
								{
									script
										= script
										+ colName + " "
										+ c.TypeName
										+ string.Format("({0})", col.Size);
								}
							}
						}

						//// Primary Key가 아니고 AllowNull 기능이 허용된 컬럼의 경우 Provider의 nullable 
						//// 컬럼이 Currently 지원하는 상태이면 NULL을 붙인다.
						if (!col.IsPrimaryKey && col.AllowNull)
						{
							if (c.Nullable == DbProviderDataTypeNullable.AllowNull)
							{
								script = script + " NULL ";
							}
						}
						else //// Primary Key 또는 AllowNull 기능이 허용되지 않은 컬럼의 경우 NOT NULL을 붙인다.
						{
							if (c.Nullable == DbProviderDataTypeNullable.AllowNull)
							{
								script = script + " NOT NULL ";
							}
						}

						//// 기본값 기입
						if (col.DefaultValue != string.Empty)
						{
							string dfName = col.GetDefaultValueConstraintName();
							//// 값 포멧팅
							if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
							{
								dfName = this.Config.Model.Formatter.FormatColumnName(dfName);
							}

							// The constraint name only decides whether DEFAULT is written. It is
							// never put into the script, so the default has no name.
							if (dfName != string.Empty)
							{
								// DefaultValue is inserted into the script without quoting, so the
								// caller has to supply a valid SQL literal or expression.
								script = script + " DEFAULT " + col.DefaultValue + " ";
							}
						}
					}
					else
					{
						//// 컬럼 삭제 스크립트
						script = "   DROP COLUMN " + colName;
					}
				}
				else
				{
					Info("Cannot generate column : no provider type match.", MethodBase.GetCurrentMethod().Name);
				}

				return script;
			}
			/// <summary>
			/// 테이블 생성 구문을 생성합니다.
			/// </summary>
			public override string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types)
			{
				string script = string.Empty;

				if (def == null)
				{
					Info("Cannot generate table because no definition.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate table because no provide types.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				//// 테이블 이름 찾기 (포멧팅 완료된 이름으로)
				string tableName = string.Empty;

				if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
				{
					tableName = this.Config.Model.Formatter.FormatTableName(def.TableName);
				}
				else
				{
					tableName = def.TableName;
				}

				//// 테이블 생성 스크립트.
				if (def.Ops == SqlDDLDefOps.Create)
				{
					////
					//// CREATE TABLE 구문은 하나의 테이블 생성 구문으로만 구성된다.
					//// TABLE에 영향받지 않는 CONNSTRAINT 들은 GenerateTableConstraintScript에서 담당한다.
					////

					script = string.Format("CREATE TABLE {0} ", tableName) + System.Environment.NewLine;
					script += "(";
					script += System.Environment.NewLine;

					if (def.Columns != null && def.Columns.Count > 0)
					{
						//// 임시 구문 저장용 리스트.
						List<string> tableColumnDefs = new List<string>();

						foreach (SqlDDLColumn column in def.Columns)
						{
							//// 디폴트 값에 대해서 임시 컨스트레인트 이름을 생성해 둔다.
							//// 이후 SqlModel의 ALTER/CREATE Table 구문 생성기에서는 이 부분을
							//// 참조하게 된다.
							if (column.DefaultValue != string.Empty && column.DefaultValueConstraintName == string.Empty)
							{
								column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
							}

							string columnScript = this.GenerateTableColumnScript(column, types);

							if (columnScript != string.Empty)
							{
								//// 첫번째 단어 삭제
								tableColumnDefs.Add(columnScript.Replace("ADD", ""));
							}
						}

						int n = 0;
						int count = tableColumnDefs.Count;

						foreach (string s in tableColumnDefs)
						{
							script += s;
							n += 1;

							// Columns are joined with ", " and a newline. The closing ") " is
							// added after the last one only, so a table with no column scripts
							// never gets its closing parenthesis.
							if (n <= count - 1)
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

						tableColumnDefs.Clear();
						tableColumnDefs = null;
					}
				}
				else if (def.Ops == SqlDDLDefOps.Alter)
				{
					//// Alter 명령인 경우에는 각 row별로 따로 떨어진 구문으로 생성되기 때문에 
					//// 별도의 List로 저장한 뒤 합친다.

					if (def.Columns != null && def.Columns.Count > 0)
					{
						//// 임시 구문 저장용 리스트.
						List<string> tableColumnDefs = new List<string>();

						foreach (SqlDDLColumn column in def.Columns)
						{
							////
							//// 디폴트 값에 대해서 임시 컨스트레인트 이름을 생성해 둔다.
							//// 이후 SqlModel의 ALTER/CREATE Table 구문 생성기에서는 이 부분을
							//// 참조하게 된다.
							////
							if (column.DefaultValue != string.Empty && column.DefaultValueConstraintName == string.Empty)
							{
								column.DefaultValueConstraintName = def.TableName + "_" + column.ColumnName + "_DF";
							}

							string columnScript = this.GenerateTableColumnScript(column, types);

							if (columnScript != string.Empty)
							{
								// In Alter mode each column becomes its own ALTER TABLE statement,
								// ending with def.TerminateString.
								string script2 = string.Format("ALTER TABLE {0} ", tableName) + System.Environment.NewLine;
								tableColumnDefs.Add(script2 + columnScript);
							}
						}

						foreach (string s in tableColumnDefs)
						{
							script += s + def.TerminateString;
							script += System.Environment.NewLine;
						}

						tableColumnDefs.Clear();
						tableColumnDefs = null;
					}
				}
				else //// Drop 구문 
				{
					// Any op other than Create or Alter is treated as DROP TABLE, and no
					// terminator is added.
					script = string.Format("DROP TABLE {0} ", tableName) + System.Environment.NewLine;
				}

				return script;
			}
			/// <summary>
			/// 뷰 생성 구문을 생성합니다.
			/// </summary>
			public override string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types)
			{
				string script = string.Empty;

				if (def == null)
				{
					Info("Cannot generate view because no definition.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				if (types == null || types.Count <= 0)
				{
					Info("Cannot generate view because no provide types.", MethodBase.GetCurrentMethod().Name);
					return script;
				}

				//// 뷰 이름 찾기 (포멧팅 완료된 이름으로)
				string viewName = string.Empty;

				if (this.Config != null && this.Config.Model != null && this.Config.Model.Formatter != null)
				{
					viewName = this.Config.Model.Formatter.FormatTableName(def.ViewName);
				}
				else
				{
					viewName = def.ViewName;
				}

				//// 뷰 생성, 변경 구문.
				if (def.Ops == SqlDDLDefOps.Create)
				{
					script = string.Format("CREATE VIEW {0} ", viewName) + System.Environment.NewLine;
				}
				else if (def.Ops == SqlDDLDefOps.Alter)
				{
					script = string.Format("ALTER VIEW {0} ", viewName) + System.Environment.NewLine;
				}
				else //// Drop 구문
				{
					script = string.Format("DROP VIEW {0} ", viewName) + System.Environment.NewLine;
				}

				return script;
			}
		}
	}
}
