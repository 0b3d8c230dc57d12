/*
 * Models SQL schema definitions in memory: SqlDDLColumn and SqlDDLView hold column and view
 * settings, and SqlDDL keeps an ordered list of definitions plus a fluent builder for creating
 * tables. A build starts at SqlDDL.Create, whose Table call returns a TableDef. TableDef.Add gives
 * a TableElement whose Column overloads create ColumnDef objects, each wrapping one SqlDDLColumn
 * that its chain methods fill in. And returns to the TableDef to add more columns. End on either
 * the table or a column builds a new SqlDDLTable from the collected columns and appends it to
 * SqlDDL.Items, so nothing reaches Items until End is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SysLib.DataAccess.Models.Sql
{
    /// <summary>
    /// SqlDDLColumn
    /// </summary>
    [Serializable]
    public class SqlDDLColumn : SqlDDLDef
    {
        private string _columnName = string.Empty;
        private string _columnType = string.Empty;
        /// <summary>
        /// Size, precision and scale are stored as given, with zero as the default; nothing here
        /// checks them against Type.
        /// </summary>
        private uint _size = 0u;
        private ushort _precision = 0;
        private ushort _scale = 0;
        /// <summary>
        /// Starts true; the AllowNull and IsPrimaryKey setters keep it false whenever _pk is true.
        /// </summary>
        private bool _allowNull = true;
        private SqlColumnGenerateType _autoType = SqlColumnGenerateType.None;
        /// <summary>
        /// Seed and increment both start at 1, the same values the parameterless Identity() passes.
        /// </summary>
        private uint _autoGenerateSeed = 1u;
        private uint _autoGenerateIncrement = 1u;
        private bool _pk = false;
        private string _defaultValue = string.Empty;
        /// <summary>
        /// While this is empty, GetDefaultValueConstraintName derives a name from the column name
        /// instead.
        /// </summary>
        private string _defaultValueConstraintName = string.Empty;
        private string _fkTableName = string.Empty;
        private string _fkColumnName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public SqlDDLColumn() : base()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SqlDDLColumn()
        {
        }

        /// <summary>
        /// Get Default Value Constraint Name
        /// </summary>
        /// <returns></returns>
        public string GetDefaultValueConstraintName()
        {
            // A name that was set explicitly wins: any value other than the empty string,
            // including null, is returned unchanged.
            if (_defaultValueConstraintName != string.Empty)
                return _defaultValueConstraintName;

            // Derived name: surrounding whitespace is trimmed, inner spaces become underscores and
            // _DF is appended, so " Order Date " gives "Order_Date_DF".
            return _columnName.Trim().Replace(" ", "_") + "_DF";
        }


        /// <summary>
        /// Get/Set Column's Name.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Column's Name.")]
        [XmlAttribute]
        public string ColumnName
        {
            set
            {
                _columnName = value;
            }

            get
            {
                return _columnName;
            }
        }

        /// <summary>
        /// Get/Set Column's Type.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Column's Type.")]
        [XmlAttribute]
        public string Type
        {
            set
            {
                _columnType = value;
            }

            get
            {
                return _columnType;
            }
        }

        /// <summary>
        /// Get/Set Column's Size.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Column's Size.")]
        [XmlAttribute]
        public uint Size
        {
            set
            {
                _size = value;
            }

            get
            {
                return _size;
            }
        }

        /// <summary>
        /// Get/Set Column's Precision.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Column's Precision.")]
        [XmlAttribute]
        public ushort Precision
        {
            set
            {
                _precision = value;
            }

            get
            {
                return _precision;
            }
        }

        /// <summary>
        /// Get/Set Column's Scale.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Column's Scale.")]
        [XmlAttribute]
        public ushort Scale
        {
            set
            {
                _scale = value;
            }

            get
            {
                return _scale;
            }
        }

        /// <summary>
        /// Get/Set Column is allow null.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Column is allow null.")]
        [XmlAttribute]
        public bool AllowNull
        {
            set
            {
                // Assigning the current value does nothing.
                if (_allowNull != value)
                {
                    // A primary-key column cannot become nullable: while _pk is true any
                    // assignment leaves _allowNull false, so setting AllowNull to true after
                    // IsPrimaryKey to true has no effect.
                    if (_pk == true)
                    {
                        _allowNull = false;
                    }
                    else
                    {
                        _allowNull = value;
                    }
                }
            }

            get
            {
                return _allowNull;
            }
        }

        /// <summary>
        /// Get/Set Column's auto generate Type.
        /// </summary>
        [Category("DDL - Auto")]
        [Description("Get/Set Auto Generate Type.")]
        [XmlAttribute]
        public SqlColumnGenerateType AutoGenerateType
        {
            set
            {
                _autoType = value;
            }

            get
            {
                return _autoType;
            }
        }

        /// <summary>
        /// Get/Set Column's auto generate type is Primary key seed.
        /// </summary>
        [Category("DDL - Auto")]
        [Description("Get/Set Auto Seed.")]
        [XmlAttribute]
        public uint Seed
        {
            set
            {
                if (_autoGenerateSeed != value)
                {
                    _autoGenerateSeed = value;
                }
            }

            get
            {
                return _autoGenerateSeed;
            }
        }

        /// <summary>
        /// Get/Set Column's auto generate type is Primary key increment value.
        /// </summary>
        [Category("DDL - Auto")]
        [Description("Get/Set Auto Generate Increment value.")]
        [XmlAttribute]
        public uint Increment
        {
            set
            {
                if (_autoGenerateIncrement != value)
                {
                    _autoGenerateIncrement = value;
                }
            }

            get
            {
                return _autoGenerateIncrement;
            }
        }

        /// <summary>
        /// Get/Set Column is Primary key or Not.
        /// </summary>
        [Category("DDL - Constraints")]
        [Description("Get/Set Column is Primary key.")]
        [XmlAttribute]
        public bool IsPrimaryKey
        {
            set
            {
                // Only a real change runs the rest, so setting true again does not touch
                // _allowNull.
                if (_pk != value)
                {
                    _pk = value;
                    // Turning the key on clears _allowNull. Turning it off leaves _allowNull
                    // false, so a former key column stays non-nullable until AllowNull is set to
                    // true again.
                    if (_pk == true)
                    {
                        _allowNull = false;
                    }
                }
            }

            get
            {
                return _pk;
            }
        }

        /// <summary>
        /// Get/Set default value for Column.
        /// </summary>
        [Category("DDL - Constraints")]
        [Description("Get/Set Column default value.")]
        [XmlAttribute]
        public string DefaultValue
        {
            set
            {
                _defaultValue = value;
            }

            get
            {
                return _defaultValue;
            }
        }

        /// <summary>
        /// Get/Set Default value constraint name
        /// </summary>
        [Category("DDL - Constraints")]
        [Description("Get/Set Default value constraint name.")]
        [XmlAttribute]
        public string DefaultValueConstraintName
        {
            set
            {
                _defaultValueConstraintName = value;
            }

            get
            {
                return _defaultValueConstraintName;
            }

        }

        /// <summary>
        /// Get/Set ForeignKey's TableName.
        /// </summary>
        [Category("DDL - Constraints")]
        [Description("Get/Set ForeignKey's Table Name.")]
        [XmlAttribute]
        public string ForeignKeyTableName
        {
            set
            {
                _fkTableName = value;
            }

            get
            {
                return _fkTableName;
            }
        }

        /// <summary>
        /// Get/Set ForeignKey's ColumnName.
        /// </summary>
        [Category("DDL - Constraints")]
        [Description("Get/Set ForeignKey's Column Name.")]
        [XmlAttribute]
        public string ForeignKeyColumnName
        {
            set
            {
                _fkColumnName = value;
            }

            get
            {
                return _fkColumnName;
            }
        }
    }

    /// <summary>
    /// SqlDDLView
    /// </summary>
    [Serializable]
    public class SqlDDLView : SqlDDLDef
    {
        private string _viewName = string.Empty;
        /// <summary>
        /// Each view starts with TeminateString.Slash as its own terminator, kept apart from the
        /// owning SqlDDL's TerminateString.
        /// </summary>
        private string _commandLineTerninate = SqlDDL.TeminateString.Slash;
        private string _queryText = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public SqlDDLView() : base()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SqlDDLView()
        {
        }

        /// <summary>
        /// Get/Set View Name.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set View Name.")]
        [XmlAttribute]
        public string ViewName
        {
            set
            {
                _viewName = value;
            }

            get
            {
                return _viewName;
            }
        }

        /// <summary>
        /// Get/Set View's Query text.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Query Text for view.")]
        [XmlAttribute]
        public string Query
        {
            set
            {
                _queryText = value;
            }

            get
            {
                return _queryText;
            }
        }

        /// <summary>
        /// Get/Set Terminate string use In DDL
        /// </summary>
        [Category("DDL - Options")]
        [Description("Get/Set Terminate string. Default is slash.")]
        [XmlAttribute]
        public string TerminateString
        {
            get
            {
                return _commandLineTerninate;
            }
            set
            {
                _commandLineTerninate = value;
            }
        }
    }

    /// <summary>
    /// SqlDDL
    /// </summary>
    [Serializable]
    public class SqlDDL
    {
        // member variables
        // --------------------------------------------------------------------
        private List<SqlDDLDef> _items = null;
        private string _commandLineTerninate = TeminateString.Slash;

        /// <summary>
        /// Available terminate string use in DDL
        /// </summary>
        public class TeminateString
        {
            /// <summary>
            /// Terminator choices offered as constants; TerminateString accepts any string, not
            /// only these.
            /// </summary>
            public const string Slash = "/";
            public const string BackSlash = "/";
            public const string Semicolon = ";";
            public const string Go = "GO";
        }

        /// <summary>
        /// create DDL Create fluent language
        /// </summary>
        public class CreateDef
        {
            /// <summary>
            /// The SqlDDL that tables started from this object are appended to when their End runs.
            /// </summary>
            private SqlDDL _ddl = null;

            private CreateDef()
            {
            }

            internal CreateDef(SqlDDL ddl)
            {    
                _ddl = ddl;
            }

            ~CreateDef()
            {
                _ddl = null;
            }

            /// <summary>
            /// Each call starts a new table definition with operation Create. Calling it twice for the
            /// same name creates two independent definitions.
            /// </summary>
            public SqlDDL.TableDef Table(string tableName)
            {
                // The returned TableDef holds the same SqlDDL, so its End appends to the list this
                // CreateDef came from.
                return new SqlDDL.TableDef(_ddl, tableName, SqlDDLDefOps.Create);
            }
        }

        /// <summary>
        /// Table element Fluent language
        /// </summary>
        public class TableElement
        {
            private SqlDDL.TableDef _tableDef = null;

            private TableElement()
            {
            }

            internal TableElement(SqlDDL.TableDef tableDef)
            {
                _tableDef = tableDef;
            }

            ~TableElement()
            {
                _tableDef = null;
            }

            internal SqlDDL.TableDef TableDef { get { return _tableDef; } }

            /// <summary>
            /// Shared step of the public overloads: creates the ColumnDef and registers it in the
            /// table's column list in call order. It returns null only when no TableDef is
            /// attached.
            /// </summary>
            private SqlDDL.ColumnDef Column(string columnName)
            {
                if (_tableDef != null)
                    return _tableDef.AddColumnDef(columnName);

                return null;
            }

            public SqlDDL.ColumnDef Column(string columnName, string type)
            {
                SqlDDL.ColumnDef columnDef = Column(columnName);
                // Only the type is set; size, precision and scale keep their zero defaults.
                columnDef?.SetType(type);
                return columnDef;
            }

            public SqlDDL.ColumnDef Column(string columnName, string type, uint size)
            {
                SqlDDL.ColumnDef columnDef = Column(columnName);
                if (columnDef != null)
                {
                    columnDef.SetType(type);
                    // For example, Column("Name", "varchar", 50) stores Type varchar and Size 50,
                    // with precision and scale left at zero.
                    columnDef.SetSize(size);
                }
                return columnDef;
            }

            public SqlDDL.ColumnDef Column(string columnName, string type, ushort precision, ushort scale)
            {
                SqlDDL.ColumnDef columnDef = Column(columnName);
                if (columnDef != null)
                {
                    columnDef.SetType(type);
                    // For example, Column("Price", "decimal", 10, 2) stores Precision 10 and Scale
                    // 2 and leaves Size at zero.
                    columnDef.SetPrecisionScale(precision, scale);
                }
                return columnDef;
            }
        }

        /// <summary>
        /// Table definition fluent language
        /// </summary>
        public class TableDef
        {
            // member variables
            // ----------------------------------------------------------------
            private SqlDDL _ddl = null;
            private string _tableName = string.Empty;
            /// <summary>
            /// Operation stamped onto the resulting SqlDDLTable; CreateDef always passes Create.
            /// </summary>
            private SqlDDLDefOps _ops = SqlDDLDefOps.None;
            /// <summary>
            /// Columns in the order they were added; End hands them to the table in this order.
            /// </summary>
            private List<SqlDDL.ColumnDef> _columnDefs = new List<SqlDDL.ColumnDef>();

            // fluent
            private SqlDDL.TableElement _tableElement = null;

            private TableDef()
            {
            }

            internal TableDef(SqlDDL ddl, string tableName, SqlDDLDefOps ops)
            {
                _ddl = ddl;
                _tableName = tableName;
                _ops = ops;
            }

            ~TableDef()
            {
                if (_columnDefs != null)
                    _columnDefs.Clear();

                _columnDefs = null;
                _ddl = null;
            }

            internal SqlDDL.ColumnDef AddColumnDef(string columnName)
            {
                // The ColumnDef keeps a back reference to this table, so its And and End can
                // return here.
                SqlDDL.ColumnDef columnDef = new SqlDDL.ColumnDef(this, columnName);
                _columnDefs.Add(columnDef);
                return columnDef;
            }

            ///////////////////////////////////////////////////////////////////
            // TableDef
            internal SqlDDL DDL { get { return _ddl; } }

            public SqlDDL.TableElement Add
            {
                get
                {
                    // Created once and cached, so every read of Add returns the same TableElement.
                    if (_tableElement == null)
                        _tableElement = new SqlDDL.TableElement(this);

                    return _tableElement; 
                }
            }

            /// <summary>
            /// Builds the table from the current state. Each call creates a new SqlDDLTable and
            /// appends it, so calling End twice adds the table twice, and without a SqlDDL nothing
            /// happens.
            /// </summary>
            public void End()
            {
                if (_ddl != null)
                {
                    // Create SqlDDLTable
                    var table = new SqlDDLTable();
                    table.TableName = _tableName;
                    table.Ops = _ops;

                    // Add Column Definition
                    if (_columnDefs != null && _columnDefs.Count > 0)
                    {
                        foreach (SqlDDL.ColumnDef columnDef in _columnDefs)
                        {
                            // ColumnDefs whose SqlDDLColumn reference is null are skipped.
                            if (columnDef.Column != null)
                            {
                                // The ColumnDef's own SqlDDLColumn object is passed to the table's
                                // Columns collection.
                                table.Columns.Add(columnDef.Column);
                            }
                        }
                    }

                    // Appending to Items is the only step that makes the table visible on the
                    // SqlDDL.
                    _ddl.Items.Add((SqlDDLDef)table);
                }
            }
        }

        /// <summary>
        /// Column element fluent language
        /// </summary>
        public class ColumnElement
        {
            SqlDDL.ColumnDef _columnDef = null;

            private ColumnElement()
            {
            }

            internal ColumnElement(SqlDDL.ColumnDef columnDef)
            {
                _columnDef = columnDef;
            }

            ~ColumnElement()
            {
                _columnDef = null;
            }

            public SqlDDL.ColumnDef PrimaryKey
            {
                get
                {
                    // Reading this property has a side effect: it marks the column as primary key,
                    // which also forces AllowNull to false. It then returns the ColumnDef so the
                    // chain can continue.
                    _columnDef?.SetIsPK();
                    return _columnDef;
                }
            }
        }

        /// <summary>
        /// Column definition fluent language.
        /// </summary>
        public class ColumnDef
        {
            // member variables
            // ----------------------------------------------------------------
            private SqlDDL.TableDef _tableDef = null;
            /// <summary>
            /// Each ColumnDef owns one SqlDDLColumn from construction, and the fluent methods write
            /// straight into it.
            /// </summary>
            private SqlDDLColumn _column = new SqlDDLColumn();

            // fluent
            private SqlDDL.ColumnElement _colElement = null;

            private ColumnDef()
            {
            }

            internal ColumnDef(SqlDDL.TableDef tableDef, string columnName)
            {
                _tableDef = tableDef;
                _column.ColumnName = columnName;
            }

            ~ColumnDef()
            {
                _column = null;
                _tableDef = null;
            }
            //
            internal SqlDDL.TableDef TableDef { get { return _tableDef; } }
            internal SqlDDLColumn Column { get { return _column; } }
            internal ColumnElement Element
            {
                get 
                {
                    // Created once and cached, so every read of As returns the same ColumnElement.
                    if (_colElement == null)
                        _colElement = new SqlDDL.ColumnElement(this);

                    return _colElement;
                }        
            }

            /// <summary>
            /// Set Identity (Auto-increment) (Seed=1, Increment=1)
            /// </summary>
            /// <returns></returns>
            public SqlDDL.ColumnDef Identity()
            {
                // Shorthand for seed 1 and increment 1.
                Identity(1u, 1u);
                return this;
            }

            /// <summary>
            /// Set Identity (Auto-increment)(User-define - Seed and increment)
            /// </summary>
            /// <param name="seed"></param>
            /// <param name="increment"></param>
            /// <returns></returns>
            public SqlDDL.ColumnDef Identity(uint seed, uint increment)
            {
                if (_column != null)
                {
                    // For example, Identity(100, 10) stores AutoIncrement with Seed 100 and
                    // Increment 10.
                    _column.AutoGenerateType = SqlColumnGenerateType.AutoIncrement;
                    _column.Seed = seed;
                    _column.Increment = increment;
                }

                return this;
            }

            /// <summary>
            /// Use Sequence for incremental generator value.
            /// </summary>
            /// <returns></returns>
            public SqlDDL.ColumnDef AutoBySequence()
            {
                if (_column != null)
                {
                    // Only the generate type changes; Seed and Increment keep whatever was set
                    // before.
                    _column.AutoGenerateType = SqlColumnGenerateType.Sequence;
                }
                return this;
            }

            /// <summary>
            /// Use Generator for incremental generator value.
            /// </summary>
            /// <returns></returns>
            public SqlDDL.ColumnDef AutoByGenerater()
            {
                if (_column != null)
                {
                    // Identity, AutoBySequence and AutoByGenerater each overwrite
                    // AutoGenerateType, so whichever is called last decides it.
                    _column.AutoGenerateType = SqlColumnGenerateType.Generator;
                }
                return this;
            }

            internal void SetType(string dbNativeType)
            {
                if (_column != null)
                {
                    // The type text is stored as given, with no mapping or checking.
                    _column.Type = dbNativeType;
                }
            }

            internal void SetSize(uint size)
            {
                if (_column != null)
                {
                    _column.Size = size;
                }
            }

            internal void SetPrecisionScale(ushort precision, ushort scale)
            {
                if (_column != null)
                {
                    _column.Precision = precision;
                    _column.Scale = scale;
                }
            }

            internal void SetIsPK()
            {
                if (_column != null)
                {
                    _column.IsPrimaryKey = true;
                }
            }

            /// <summary>
            /// Column does not allow null
            /// </summary>
            /// <returns></returns>
            public SqlDDL.ColumnDef NotNull()
            {
                if (_column != null)
                {
                    // On a primary-key column this is already false; on other columns it clears
                    // nullability.
                    _column.AllowNull = false;
                }
                return this;
            }

            /// <summary>
            /// Column Reference ForeignKey
            /// </summary>
            /// <param name="referenceTableName"></param>
            /// <param name="referenceColumnName"></param>
            /// <returns></returns>
            public SqlDDL.ColumnDef References(string referenceTableName, string referenceColumnName)
            {
                if (_column != null)
                {
                    // Only the referenced table and column names are stored; nothing checks that
                    // they exist.
                    _column.ForeignKeyTableName = referenceTableName;
                    _column.ForeignKeyColumnName = referenceColumnName;
                }
                return this;
            }

            /// <summary>
            /// Column's Default value.
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public SqlDDL.ColumnDef Default(string value)
            {
                if (_column != null)
                {
                    // Stored as raw text. A name for its constraint can be obtained from
                    // GetDefaultValueConstraintName.
                    _column.DefaultValue = value;
                }
                return this;
            }

            /// <summary>
            /// Element
            /// </summary>
            public SqlDDL.ColumnElement As { get { return Element; } }

            /// <summary>
            /// Column def Fluent language
            /// </summary>
            public SqlDDL.TableDef And { get { return _tableDef; } }
            public void End()
            {
                // Finishes the whole table, not just this column: it hands over to TableDef.End,
                // so the table gets every column added so far.
                _tableDef?.End(); // finish
            }
        }

        

        // constructor, destructor
        // --------------------------------------------------------------------
        public SqlDDL()
        {
            // Items starts as an empty list, and Items always returns this same instance.
            _items = new List<SqlDDLDef>();
        }

        ~SqlDDL()
        {
            _items = null;
        }

        /// <summary>
        /// Get Fluent Language Create.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SqlDDL.CreateDef Create { get { return new SqlDDL.CreateDef(this); } }

        /// <summary>
        /// Table Terminate word in DDL.
        /// </summary>
        [Category("DDL")]
        [Description("Get/Set Terminate string. Default is semicolon.")]
        [XmlAttribute]
        public string TerminateString
        {
            set
            {
                _commandLineTerninate = value;
            }
            get
            {
                return _commandLineTerninate;
            }
        }

        /// <summary>
        /// Get Definition Items.
        /// </summary>
        [Category("DDL")]
        [Description("Get Definition Items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<SqlDDLDef> Items
        {
            get
            {
                // Returns the live list, so callers and TableDef.End both change the same
                // collection.
                return _items;
            }
        }
    }
}
