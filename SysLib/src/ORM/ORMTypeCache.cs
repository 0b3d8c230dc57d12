/*
 * Holds the mapping description for each object type and keeps all of them in a cache tied to one
 * PersistanceFactory. An ORMObjectType owns its property collection and up to four ORMCommand
 * objects, which are created on first access. From its properties it builds six lists of column
 * names and key properties once, on the first call to any of the Get methods. Refresh runs from
 * the cache down through the type collection to each type, re-linking owners and dropping the
 * table link and the six lists, so the next Get call rebuilds them. Properties and commands reach
 * the factory by climbing their owner links to the cache.
 */
using System;
using System.Collections.Generic;
using SysLib;
using SysLib.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace SysLib.ORM
{
    /// <summary>
    /// 自訂型別描述
    /// </summary>
    internal class ORMObjectType : ObjectElement
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMObjectType()
        {
            // The property collection is created and linked at construction, so Properties is set
            // until the finalizer runs.
            _properties = new ORMObjectPropertyCollection();
            _properties.SetOwner(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMObjectType()
        {
            // Each command that was created is detached and disposed during finalization; commands
            // never accessed were never created and are skipped.
            if (this._selectCommand != null)
            {
                _selectCommand.SetOwner(null);
                _selectCommand.Dispose();
            }
            _selectCommand = null;

            if (this._insertCommand != null)
            {
                _insertCommand.SetOwner(null);
                _insertCommand.Dispose();
            }
            _insertCommand = null;

            if (this._updateCommand != null)
            {
                _updateCommand.SetOwner(null);
                _updateCommand.Dispose();
            }
            _updateCommand = null;

            if (this._deleteCommand != null)
            {
                _deleteCommand.SetOwner(null);
                _deleteCommand.Dispose();
            }
            _deleteCommand = null;

            // The six lists and the table link are plain references, so dropping them is enough.
            _tableRef = null;
            _columnNames = null;
            _keyColumns = null;
            _identColumns = null;
            _autoColumns = null;
            _nonKeys = null;
            _nonAutoColumns = null;

            // The property collection is detached and cleared; its OnClear also cuts the owner
            // link of each property.
            if (this._properties != null)
            {
                _properties.SetOwner(null);
                _properties.Clear();
            }
            _properties = null;
            _owner = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMObjectTypeCollection _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMObjectTypeCollection value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMObjectTypeCollection Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// 對應物件工廠
        /// </summary>
        protected internal PersistanceFactory Factory
        {
            get
            {

                // Returns null when the type is not in a collection; otherwise the lookup goes
                // through the type collection to the cache's factory.
                if (_owner == null)
                {
                    return null;
                }

                return _owner.Factory;
            }
        }

        /// <summary>
        /// 資料表參考
        /// </summary>
        private ORMDataTable _tableRef = null;

        /// <summary>
        /// 資料表參考
        /// </summary>
        internal ORMDataTable TableRef
        {
            get
            {
                return _tableRef;
            }
            set
            {
                _tableRef = value;
            }
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // Commands are re-linked to this type before their own Refresh, and only those already
            // created are touched.
            if (this._selectCommand != null)
            {
                _selectCommand.SetOwner(this);
                _selectCommand.Refresh();
            }

            if (this._insertCommand != null)
            {
                _insertCommand.SetOwner(this);
                _insertCommand.Refresh();
            }

            if (this._updateCommand != null)
            {
                _updateCommand.SetOwner(this);
                _updateCommand.Refresh();
            }

            if (this._deleteCommand != null)
            {
                _deleteCommand.SetOwner(this);
                _deleteCommand.Refresh();
            }
            // Dropping the table link and the six lists makes the next Get method call rebuild all
            // of them.
            _tableRef = null;
            _columnNames = null;
            _keyColumns = null;
            _identColumns = null;
            _autoColumns = null;
            _nonKeys = null;
            _nonAutoColumns = null;

            // Properties are refreshed last, which also drops each property's column link and
            // generate method.
            if (this._properties != null)
            {
                _properties.SetOwner(this);
                _properties.Refresh();
            }
        }

        /// <summary>
        /// 建立相關資訊
        /// </summary>
        private void BuildInformations()
        {
            // All six lists are replaced together, so one call from any Get method fills every
            // list.
            _columnNames = new List<string>();
            _keyColumns = new List<ORMObjectProperty>();
            _identColumns = new List<string>();
            _autoColumns = new List<string>();
            _nonKeys = new List<string>();
            _nonAutoColumns = new List<string>();

            // Example: property Id maps to column "ID", which is a key, an identity and
            // auto-increment; property Name maps to "NAME", which is none of these. Traced through
            // the checks below, the key list holds Id, the non-key, non-auto and name lists get
            // "NAME", the identity and auto lists get "ID", and the name list ends as "ID",
            // "NAME".
            foreach (ORMObjectProperty field in this.Properties)
            {
                #region 建立索引
                // Properties without a column link, or whose column has an empty name, are left
                // out of all six lists.
                if (field.ColumnRef != null && field.ColumnRef.ColumnName != string.Empty)
                {
                    // The key list holds the property objects, while the other five lists hold
                    // column names.
                    if (field.ColumnRef.IsKey)
                    {
                        // Contains checks before each add, so two properties mapped to the same
                        // column add that name only once per list.
                        if (!_keyColumns.Contains(field))
                        {
                            _keyColumns.Add(field);
                        }
                    }
                    else
                    {
                        if (!_nonKeys.Contains(field.ColumnRef.ColumnName))
                        {
                            _nonKeys.Add(field.ColumnRef.ColumnName);
                        }
                    }
                    // Identity is checked on its own, so a column can be in the identity list and
                    // also in the key or auto lists.
                    if (field.ColumnRef.IsIdentity)
                    {
                        if (!_identColumns.Contains(field.ColumnRef.ColumnName))
                        {
                            _identColumns.Add(field.ColumnRef.ColumnName);
                        }
                    }
                    if (field.ColumnRef.IsAutoIncrement || field.MarkedAsAutoGenerate)
                    {
                        if (!_autoColumns.Contains(field.ColumnRef.ColumnName))
                        {
                            _autoColumns.Add(field.ColumnRef.ColumnName);
                        }
                    }
                    else
                    {
                        if (!_nonAutoColumns.Contains(field.ColumnRef.ColumnName))
                        {
                            _nonAutoColumns.Add(field.ColumnRef.ColumnName);
                        }
                    }
                    if (!_columnNames.Contains(field.ColumnRef.ColumnName))
                    {
                        _columnNames.Add(field.ColumnRef.ColumnName);
                    }
                }
                #endregion
            }
        }

        #endregion

        #region Data Member

        /// <summary>
        /// 欄位名稱
        /// </summary>
        private List<string> _columnNames = null;

        /// <summary>
        /// 取得型別相對應的欄位名稱
        /// </summary>
        /// <returns>欄位名稱</returns>
        public List<string> GetColumnNames()
        {
            // The lists are built lazily, so a property or column link added after the first build
            // is not seen until Refresh clears them.
            if (_columnNames == null)
            {
                BuildInformations();
            }
            return _columnNames;
        }

        /// <summary>
        /// 主索引欄位
        /// </summary>
        private List<ORMObjectProperty> _keyColumns = null;

        /// <summary>
        /// 取得型別相對應的主索引欄位
        /// </summary>
        /// <returns>主索引欄位</returns>
        public List<ORMObjectProperty> GetKeyColumns()
        {
            // Any Get method whose list is null triggers a rebuild of all six lists.
            if (_keyColumns == null)
            {
                BuildInformations();
            }
            return _keyColumns;
        }

        /// <summary>
        /// 識別欄位
        /// </summary>
        private List<string> _identColumns = null;

        /// <summary>
        /// 取得型別相對應的識別欄位
        /// </summary>
        /// <returns>識別欄位</returns>
        public List<string> GetIdentityColumns()
        {
            // Returns the same list object on every call until Refresh, so changes made by a
            // caller stay in the cache.
            if (_identColumns == null)
            {
                BuildInformations();
            }
            return _identColumns;
        }

        /// <summary>
        /// 自動遞增欄位
        /// </summary>
        private List<string> _autoColumns = null;

        /// <summary>
        /// 取得型別相對應的自動遞增欄位
        /// </summary>
        /// <returns>自動遞增欄位</returns>
        public List<string> GetAutoIncrementColumns()
        {
            if (_autoColumns == null)
            {
                BuildInformations();
            }
            return _autoColumns;
        }

        /// <summary>
        /// 非主索引欄位
        /// </summary>
        private List<string> _nonKeys = null;

        /// <summary>
        /// 取得型別相對應的非主索引欄位
        /// </summary>
        /// <returns>非主索引欄位</returns>
        public List<string> GetNonKeyColumns()
        {
            // Holds every mapped column that is not a key, including identity or auto columns that
            // are not keys.
            if (_nonKeys == null)
            {
                BuildInformations();
            }
            return _nonKeys;
        }

        /// <summary>
        /// 非自動遞增欄位
        /// </summary>
        private List<string> _nonAutoColumns = null;

        /// <summary>
        /// 取得型別相對應的非自動遞增欄位
        /// </summary>
        /// <returns>非自動遞增欄位</returns>
        public List<string> GetNonAutoIncrementColumns()
        {
            // Holds the complement of the auto list among mapped columns.
            if (_nonAutoColumns == null)
            {
                BuildInformations();
            }
            return _nonAutoColumns;
        }
        #endregion


        #region Properties
        /// <summary>
        /// TypeName is stored in the base Name, so the two always match.
        /// </summary>
        private string _typeName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// 型別名稱
        /// </summary>
        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                _typeName = value;
            }
        }

        private bool _readOnly = false;

        /// <summary>
        /// 唯讀
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        private bool _isImplementAssignFromDataRow = false;

        /// <summary>
        /// 是否實作 AssignFromDataRow
        /// </summary>
        public bool IsImplementAssignFromDataRow
        {
            get
            {
                return _isImplementAssignFromDataRow;
            }
            set
            {
                _isImplementAssignFromDataRow = value;
            }
        }

        private bool _isAutoImplement = false;

        /// <summary>
        /// 是否實作自動實作 ORM
        /// </summary>
        public bool IsAutoImplement
        {
            get
            {
                return _isAutoImplement;
            }
            set
            {
                _isAutoImplement = value;
            }
        }

        private string _tableName = string.Empty;

        /// <summary>
        /// 對應資料表的名稱
        /// </summary>
        public string MapTableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }

        private bool _hasDefaultValue = false;

        /// <summary>
        /// 是否有初始值
        /// </summary>
        public bool HasDefaultValue
        {
            get
            {
                return _hasDefaultValue;
            }
            set
            {
                // Stores only the flag; nothing in this type reads it.
                _hasDefaultValue = value;
            }
        }

        private ORMObjectPropertyCollection _properties = null;

        /// <summary>
        /// 屬性清單集合
        /// </summary>
        public ORMObjectPropertyCollection Properties
        {
            get
            {
                return _properties;
            }
        }

        private ORMCommand _selectCommand = null;

        /// <summary>
        /// 查詢命令
        /// </summary>
        public ORMCommand SelectCommand
        {
            get
            {
                // The select command is created on first access whatever ReadOnly is set to.
                if (_selectCommand == null)
                {
                    _selectCommand = new ORMCommand();
                    _selectCommand.SetOwner(this);
                }
                return _selectCommand;
            }
        }

        private ORMCommand _insertCommand = null;

        /// <summary>
        /// 新增命令
        /// </summary>
        public ORMCommand InsertCommand
        {
            get
            {
                // While ReadOnly is true and no command exists yet, this returns null; a command
                // created before ReadOnly was set is still returned.
                if (_insertCommand == null && !_readOnly)
                {
                    _insertCommand = new ORMCommand();
                    _insertCommand.SetOwner(this);
                }
                return _insertCommand;
            }
        }

        private ORMCommand _updateCommand = null;

        /// <summary>
        /// 更新命令
        /// </summary>
        public ORMCommand UpdateCommand
        {
            get
            {
                // Follows the same rule as InsertCommand: null while read-only, unless the command
                // already exists.
                if (_updateCommand == null && !_readOnly)
                {
                    _updateCommand = new ORMCommand();
                    _updateCommand.SetOwner(this);
                }
                return _updateCommand;
            }
        }

        private ORMCommand _deleteCommand = null;

        /// <summary>
        /// 刪除命令
        /// </summary>
        public ORMCommand DeleteCommand
        {
            get
            {
                // Follows the same rule as InsertCommand: null while read-only, unless the command
                // already exists.
                if (_deleteCommand == null && !_readOnly)
                {
                    _deleteCommand = new ORMCommand();
                    _deleteCommand.SetOwner(this);
                }
                return _deleteCommand;
            }
        }
        #endregion
    }


    /// <summary>
    /// 提供 ORMObjectType Collection 功能.
    /// </summary>
    internal class ORMObjectTypeCollection : ObjectElementCollectionBase
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMObjectTypeCollection()
        {
            // Sets DefaultPrefix for this collection to "TYPE".
            DefaultPrefix = "TYPE";
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMObjectTypeCollection()
        {
            _owner = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMTypeCache _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMTypeCache value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMTypeCache Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// 對應物件工廠
        /// </summary>
        protected internal PersistanceFactory Factory
        {
            get
            {

                // Returns null when the collection is not attached to a cache.
                if (_owner == null)
                {
                    return null;
                }

                return _owner.Factory;
            }
        }

        /// <summary>
        /// 元素型別
        /// </summary>
        protected override Type ObjectType
        {
            get { return typeof(ORMObjectType); }
        }

        /// <summary>
        /// 當元素被插入到集合內後執行
        /// </summary>
        /// <param name="index">插入的索引值</param>
        /// <param name="value">插入的元素</param>
        protected override void AfterInserted(int index, object value)
        {
            base.AfterInserted(index, value);

            // The inserted type is given this collection as owner, which links its property and
            // command lookups to the cache's factory.
            if (value != null && value is ORMObjectType)
            {
                ORMObjectType obj = value as ORMObjectType;
                obj.SetOwner(this);
            }
        }

        /// <summary>
        /// 當元素被移除到集合後執行
        /// </summary>
        /// <param name="index">移除的索引值</param>
        /// <param name="value">移除的元素</param>
        protected override void AfterRemoved(int index, object value)
        {
            base.AfterRemoved(index, value);

            // A removed type loses its owner link, so its Factory returns null.
            if (value != null && value is ORMObjectType)
            {
                ORMObjectType obj = value as ORMObjectType;
                obj.SetOwner(null);
            }
        }

        /// <summary>
        /// 當元素在清除工作後執行
        /// </summary>
        protected override void OnClear()
        {
            // Each type is detached while still listed, before base.OnClear empties the list.
            foreach (ORMObjectType item in this.List)
            {
                item.SetOwner(null);
            }
            base.OnClear();
        }

        /// <summary>
        /// 加入元素至集合中, 回傳入的 Index.
        /// </summary>
        /// <param name="value">元素</param>
        public int Add(ORMObjectType value)
        {
            // Returns -1 for null or a type already present, and the new index otherwise.
            if (value == null || List.Contains(value))
            {
                return -1;
            }
            return List.Add(value);
        }

        /// <summary>
        /// 加入一群元素至集合中
        /// </summary>
        /// <param name="values">元素陣列</param>
        public void AddRange(ORMObjectType[] values)
        {
            // Each type goes through Add, so null entries and duplicates are skipped.
            if (values != null && values.Length > 0)
            {
                foreach (ORMObjectType item in values)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// 從集合中移除指定元素
        /// </summary>
        /// <param name="value">欲移除的元素</param>
        public void Remove(ORMObjectType value)
        {
            // Null or absent types are ignored without error.
            if (value != null && List.Contains(value))
            {
                List.Remove(value);
            }
        }

        /// <summary>
        /// 判斷某元素是否已在集合中
        /// </summary>
        /// <param name="value">元素</param>
        /// <returns>true : 存在, false : 不存在</returns>
        public bool Contains(ORMObjectType value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// 回传指定元素的索引值
        /// </summary>
        /// <param name="value">元素</param>
        /// <returns>元素的索引，不存在則回傳 -1</returns>
        public int IndexOf(ORMObjectType value)
        {
            // Returns -1 for a type that is not present.
            if (this.List.Contains(value))
            {
                return this.List.IndexOf(value);
            }
            return -1;
        }

        /// <summary>
        /// 取得指定索引值的元素
        /// </summary>
        public ORMObjectType this[int index]
        {
            get
            {
                return (ORMObjectType)this.List[index];
            }
        }

        /// <summary>
        /// 取得指定名稱的元素
        /// </summary>
        public ORMObjectType this[string value]
        {
            get
            {
                // Gives null if GetByKey finds nothing or finds something other than an
                // ORMObjectType.
                object tmp = GetByKey(value);
                if (tmp == null || !(tmp is ORMObjectType))
                {
                    return null;
                }
                return (ORMObjectType)tmp;
            }
        }

        /// <summary>
        /// 將集合轉換成陣列
        /// </summary>
        public ORMObjectType[] ToArray()
        {
            return (ORMObjectType[])this.InnerList.ToArray(typeof(ORMObjectType));
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // An empty collection returns at once; otherwise each type is re-linked and then
            // refreshed, clearing its cached lists.
            if (List == null || List.Count <= 0)
            {
                return;
            }
            foreach (ORMObjectType item in List)
            {
                item.SetOwner(this);
                item.Refresh();
            }
        }
        #endregion
    }

    /// <summary>
    /// 型別儲存庫
    /// </summary>
    internal class ORMTypeCache
    {
        #region Contructor & Destructor

        /// <summary>
        /// Contructor
        /// </summary>
        private ORMTypeCache()
        {
            // The type collection is created here in the parameterless constructor, which the
            // public constructor runs before storing the factory.
            _types = new ORMObjectTypeCollection();
            _types.SetOwner(this);
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="factory">對應物件工廠</param>
        public ORMTypeCache(PersistanceFactory factory)
            : this()
        {
            // This factory is the one every type, property and command below the cache reaches
            // through its owner links.
            _factory = factory;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMTypeCache()
        {
            // Only the factory reference is dropped; unlike ORMDataCache, the type collection is
            // left as it is.
            _factory = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 對應物件工廠
        /// </summary>
        private PersistanceFactory _factory = null;

        /// <summary>
        /// 對應物件工廠
        /// </summary>
        protected internal PersistanceFactory Factory
        {
            get
            {
                return _factory;
            }
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // The owner is restored before the cascade, so every type and property again resolves
            // its factory through this cache.
            if (_types != null)
            {
                _types.SetOwner(this);
                _types.Refresh();
            }
        }

        #endregion


        #region Data Member

        private ORMObjectTypeCollection _types = null;

        #endregion


        #region Properties


        /// <summary>
        /// 型別集合
        /// </summary>
        public ORMObjectTypeCollection Types
        {
            get
            {
                return _types;
            }
        }
        #endregion
    }
}
