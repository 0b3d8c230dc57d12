using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SysLib.DataAccess.Models.Sql
{
	/// <summary>
	/// Sql Table/Column's Reference definition
	/// </summary>
	public class SqlTableReference
	{
		//***********************************************
		// Constructor Desctructor
		//***********************************************
		/// <summary>
		/// Sql Table/Column's Reference definition Constructor
		/// </summary>
		public SqlTableReference()
		{
		}

		/// <summary>
		/// Sql Table/Column's Reference definition Constructor
		/// </summary>
		/// <param name="refTable">reference table name</param>
		public SqlTableReference(string refTable)
		{
			// The reference columns start as an empty list, so callers can add to ReferenceColumns
			// straight away.
			_fkTable = refTable;
		}

		/// <summary>
		/// Sql Table/Column's Reference definition Destructor
		/// </summary>
		~SqlTableReference()
		{
			_fkColumns = null;
		}

		//***********************************************
		// Properties
		//***********************************************
		private string _fkTable = string.Empty;
		/// <summary>
		/// Get/Set Foreign key table name
		/// </summary>
		public string ReferenceTable
		{
			get { return _fkTable; }
			set { _fkTable = value; }
		}


		/// <summary>
		/// Read-only, so the list instance is never replaced, though its contents can still change.
		/// </summary>
		private List<SqlColumnReference> _fkColumns = new List<SqlColumnReference>();
		/// <summary>
		/// Get foreign key list
		/// </summary>
		public List<SqlColumnReference> ReferenceColumns
		{
			get { return _fkColumns; }
		}
	}

	/// <summary>
	/// Sql Column's Reference definition
	/// </summary>
	public class SqlColumnReference
	{
		//***********************************************
		// Constructor Desctructor
		//***********************************************
		/// <summary>
		/// Sql Column's Reference definition Constructor
		/// </summary>
		public SqlColumnReference()
		{
		}

		/// <summary>
		/// Sql Column's Reference definition Constructor
		/// </summary>
		/// <param name="keyColumn">key column name</param>
		/// <param name="refColumn">reference column name</param>
		public SqlColumnReference(string keyColumn, string refColumn)
		{
			// The key column is in this table; the reference column is in the referenced table.
			_columnName = keyColumn;
			_fkColumnName = refColumn;
		}

		//***********************************************
		// Properties
		//***********************************************
		private string _fkColumnName = string.Empty;
		/// <summary>
		/// Get/Set reference column name
		/// </summary>
		public string ReferenceColumn
		{
			get { return _fkColumnName; }
			set { _fkColumnName = value; }
		}


		private string _columnName = string.Empty;
		/// <summary>
		/// Get/Set key column name
		/// </summary>
		public string KeyColumn
		{
			get { return _columnName; }
			set { _columnName = value; }
		}
	}

	/// <summary>
	/// Represents table name's column
	/// </summary>
	[Serializable]
	public class SqlDDLTable : SqlDDLDef
	{
		//***********************************************
		// Constructor Desctructor
		//***********************************************
		/// <summary>
		/// Constructor
		/// </summary>
		public SqlDDLTable()
		{
			// The columns list is created here and the Columns property has no setter, so after
			// construction it is not null unless the finalizer has run.
			_columns = new List<SqlDDLColumn>();
		}
		/// <summary>
		/// Destructor
		/// </summary>
		~SqlDDLTable()
		{
			_columns = null;
		}

		//***********************************************
		// Public Methods
		//***********************************************
		/// <summary>
		/// Get Primary keys's constraint name
		/// </summary>
		/// <returns>String</returns>
		public string GetPrimaryKeyConstraintName()
		{
			// A blank or whitespace-only name falls back to the table name. Spaces become
			// underscores, so "Order Items" gives "Order_Items_PK".
			if (_pkConstraintName.Trim() != string.Empty)
			{
				return _pkConstraintName.Trim().Replace(" ", "_");
			}
			else
			{
				return _tableName.Trim().Replace(" ", "_") + "_PK";
			}
		}

		/// <summary>
		/// Get primary keys's column name list
		/// </summary>
		/// <returns>string list</returns>
		public List<string> GetPrimaryKeyColumns()
		{
			// Returns null when the table has no columns and an empty list when no column is a
			// key. A column name that appears twice is listed once, in column order.
			List<string> pkColumns = null;
			if ((Columns != null) && (Columns.Count > 0))
			{
				pkColumns = new List<string>();
				foreach (SqlDDLColumn column in this.Columns)
				{
					if ((column.IsPrimaryKey == true) && (pkColumns.Contains(column.ColumnName) == false))
					{
						pkColumns.Add(column.ColumnName);
					}
				}
			}
			return pkColumns;
		}

		/// <summary>
		/// Get auto-increment primary keys's column name list
		/// </summary>
		/// <returns>string list</returns>
		public List<string> GetAutoGenerateColumns()
		{
			// Lists only primary key columns that are AutoIncrement. It returns null when there
			// are no columns, like GetPrimaryKeyColumns.
			List<string> ageColumns = null;
			if ((Columns != null) && (Columns.Count > 0))
			{
				ageColumns = new List<string>();
				foreach (SqlDDLColumn column in this.Columns)
				{
					if ((column.IsPrimaryKey == true) &&
						(column.AutoGenerateType == SqlColumnGenerateType.AutoIncrement) &&
						(ageColumns.Contains(column.ColumnName) == false))
					{
						ageColumns.Add(column.ColumnName);
					}
				}
			}
			return ageColumns;
		}

		/// <summary>
		/// Get Generator auto-generate columns
		/// </summary>
		/// <returns>string</returns>
		public string GetGeneratorColumn()
		{
			string genColumn = string.Empty;
			if ((Columns != null) && (Columns.Count > 0))
			{
				// Only the first primary key column using a generator is returned. When none is
				// found the result is an empty string, not null.
				foreach (SqlDDLColumn column in this.Columns)
				{
					if ((column.IsPrimaryKey == true) &&
						(column.AutoGenerateType == SqlColumnGenerateType.Generator))
					{
						genColumn = column.ColumnName;
						break;
					}
				}
			}
			return genColumn;
		}
		/// <summary>
		/// Get sequence auto-generate columns
		/// </summary>
		/// <returns>string</returns>
		public string GetSequenceColumn()
		{
			string genColumn = string.Empty;
			if ((Columns != null) && (Columns.Count > 0))
			{
				// Only the first primary key column using a sequence is returned. When none is
				// found the result is an empty string.
				foreach (SqlDDLColumn column in this.Columns)
				{
					if ((column.IsPrimaryKey == true) &&
						(column.AutoGenerateType == SqlColumnGenerateType.Sequence))
					{
						genColumn = column.ColumnName;
						break;
					}
				}
			}
			return genColumn;
		}

		/// <summary>
		/// Get Table Reference string list
		/// </summary>
		/// <returns>List SqlTableReference</returns>
		public List<SqlTableReference> GetTableReferences()
		{
			List<SqlTableReference> tableRefs = null;
			if ((Columns != null) && (Columns.Count > 0))
			{
				tableRefs = new List<SqlTableReference>();
				List<string> tableNames = new List<string>();
				SqlTableReference refTable = null;
				foreach (SqlDDLColumn column in Columns)
				{
					// A column needs both a foreign key table and a foreign key column to count as
					// a reference. Having only one of the two is ignored.
					if (((column.ForeignKeyTableName != string.Empty)) &&
						(column.ForeignKeyColumnName != string.Empty))
					{
						// tableNames and tableRefs are added to together, so a table's position in
						// one list matches its entry in the other. That lets IndexOf find an
						// existing reference.
						if (tableNames.Contains(column.ForeignKeyTableName) == false)
						{
							tableNames.Add(column.ForeignKeyTableName);
							refTable = new SqlTableReference(column.ForeignKeyTableName);
							tableRefs.Add(refTable);
						}
						// Columns that point at the same table are added to one shared reference,
						// in column order. The table name match is case-sensitive.
						refTable = tableRefs[tableNames.IndexOf(column.ForeignKeyTableName)];
						SqlColumnReference refCol = new SqlColumnReference();
						refCol.ReferenceColumn = column.ForeignKeyColumnName;
						refCol.KeyColumn = column.ColumnName;
						refTable.ReferenceColumns.Add(refCol);
					}
				}


			}
			return tableRefs;
		}
		//***********************************************
		// Properties
		//***********************************************
		private string _tableName = string.Empty;
		/// <summary>
		/// Get/Set Table's Name.
		/// </summary>
		[System.ComponentModel.Category("DDL")]
		[XmlAttribute()]
		[System.ComponentModel.Description("Get/Set Table's Name.")]
		public string TableName
		{
			get { return _tableName; }
			set { _tableName = value; }
		}

		private string _pkConstraintName = string.Empty;
		/// <summary>
		/// Get/Set Primary keys constraint's name.
		/// </summary>
		[XmlAttribute()]
		[System.ComponentModel.Category("DDL - Constraints")]
		[System.ComponentModel.Description("Get/Set Primary keys constraint's name.")]
		public string PrimaryKeyConstraintName
		{
			get { return _pkConstraintName; }
			set { _pkConstraintName = value; }
		}

		/// <summary>
		/// The default terminator is a slash. Every generated statement ends with this value, so
		/// callers targeting MySQL set it to ";".
		/// </summary>
		private string _commandLineTerninate = "/";
		/// <summary>
		/// Get/Set Terminate string. Default is slash.
		/// </summary>
		[System.ComponentModel.Category("DDL - Options")]
		[System.ComponentModel.Description("Get/Set Terminate string. Default is slash.")]
		[XmlAttribute()]
		public string TerminateString
		{
			get { return _commandLineTerninate; }
			set { _commandLineTerninate = value; }
		}


		private string _sequenceName = string.Empty;
		/// <summary>
		/// Get/Set Sequence Name. Normally used with Oracle.
		/// </summary>
		[System.ComponentModel.Description("Get/Set Sequence Name. Normally used with Oracle.")]
		[System.ComponentModel.Category("DDL - Auto")]
		[XmlAttribute()]
		public string SequenceName
		{
			get { return _sequenceName; }
			set { _sequenceName = value; }
		}

		private string _generatorName = string.Empty;
		/// <summary>
		/// Get/Set Generator Name. Normally used with Firebird or Interbase.
		/// </summary>
		[System.ComponentModel.Category("DDL - Auto")]
		[System.ComponentModel.Description("Get/Set Generator Name. Normally used with Firebird or Interbase.")]
		[XmlAttribute()]
		public string GeneratorName
		{
			get { return _generatorName; }
			set { _generatorName = value; }
		}


		private List<SqlDDLColumn> _columns;
		/// <summary>
		/// Get table's columns.
		/// </summary>
		[System.ComponentModel.Category("DDL")]
		[System.ComponentModel.Description("Get/Set Table's Name.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public List<SqlDDLColumn> Columns
		{
			get { return _columns; }
		}
	}
}
