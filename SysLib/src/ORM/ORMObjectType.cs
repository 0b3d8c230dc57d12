/*
 * Describes how one object property maps to a data column, and keeps a collection of such
 * properties under an ORMObjectType. Each property builds a GenerateMethod only once, on its first
 * InitGenerateMethod call, and keeps a resolved column reference; Refresh drops both so they can
 * be set up again. Owner links run from each property to its collection and on to the type, and
 * Factory climbs that chain. The default value can only be stored while HasDefaultValue is true,
 * so the order of setting those two matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using SysLib;
using SysLib.Collections;
using SysLib.DataAccess;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace SysLib.ORM
{
    /// <summary>
    /// 封裝物件屬性與資料行對應資料.
    /// </summary>
    internal class ORMObjectProperty : ObjectElement
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMObjectProperty()
        {

        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMObjectProperty()
        {
            // Runs when the garbage collector finalizes the object; it only drops references held
            // by this property.
            _columnRef = null;
            _method = null;
            _propertyType = null;
            _owner = null;
            CompoundInfos = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 產生 GenerateMethod 設定
        /// </summary>
        /// <param name="generateMethodName">產生方法名稱</param>
        /// <param name="tableName">資料表名稱</param>
        /// <param name="columnName">資料行名稱</param>
        /// <param name="parameters">參數列表</param>
        internal void InitGenerateMethod(string generateMethodName, string tableName, string columnName, string parameters)
        {
            // The call is logged before any check, so even calls that end up doing nothing show in
            // the debug output.
            DebugManager.Instance.Info(string.Format("InitGenerateMethod : {0}, TableName {1}, ColumnName {2}", generateMethodName, tableName, columnName), GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Only the first successful set-up counts: once _method exists, later calls with other
            // names or parameters are ignored until Refresh sets it back to null.
            if (_method == null)
            {
                // An empty method name leaves _method null, so a later call can still create it.
                if (generateMethodName == string.Empty)
                {
                    return;
                }
                // Create may return null, for example for a name it does not know, and then no
                // table, column or parameters are applied.
                _method = SysLib.DataAccess.GenerateMethod.Create(generateMethodName);
                if (_method != null)
                {
                    _method.TableName = tableName;
                    _method.ColumnName = columnName;
                    _method.SetParameters(parameters);
                }
            }
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMObjectPropertyCollection _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMObjectPropertyCollection value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMObjectPropertyCollection Owner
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

                // Returns null when the property is not in a collection; otherwise the collection
                // asks its owning type, which in turn asks its type collection and cache.
                if (_owner == null)
                {
                    return null;
                }

                return _owner.Factory;
            }
        }

        #endregion


        #region Data Member

        private ORMDataColumn _columnRef = null;

        /// <summary>
        /// 對應資料表中的資料行
        /// </summary>
        internal ORMDataColumn ColumnRef
        {
            get
            {
                return _columnRef;
            }
            set
            {
                _columnRef = value;
            }
        }

        private GenerateMethod _method = null;

        /// <summary>
        /// 產生方式
        /// </summary>
        internal GenerateMethod GenerateMethod
        {
            get
            {
                return _method;
            }
        }

        /// <summary>
        /// Properties start with AfterInsert until Call is set.
        /// </summary>
        private MethodCall _call = MethodCall.AfterInsert;

        /// <summary>
        /// 呼叫 SP 時機
        /// </summary>
        internal MethodCall Call
        {
            get
            {
                return _call;
            }
            set
            {
                _call = value;
            }
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // Only the cached column link and generate method are dropped; names, types and
            // default values stay.
            this._columnRef = null;
            this._method = null;
        }


        #endregion


        #region Properties

        /// <summary>
        /// PropertyName is stored in the base Name, so setting either one changes both.
        /// </summary>
        private string _propertyName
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
        /// 屬性名稱
        /// </summary>
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                _propertyName = value;
            }
        }

        private string _columnName = string.Empty;

        /// <summary>
        /// 資料行名稱
        /// </summary>
        public string MapColumnName
        {
            get
            {
                return _columnName;
            }
            set
            {
                _columnName = value;
            }
        }

        private Type _propertyType = null;

        /// <summary>
        /// 屬性型別
        /// </summary>
        public Type PropertyType
        {
            get
            {
                return _propertyType;
            }
            set
            {
                _propertyType = value;
            }
        }

        private bool _markAsAutoGenerate = false;

        /// <summary>
        /// 標示為自動產生
        /// </summary>
        public bool MarkedAsAutoGenerate
        {
            get
            {
                return _markAsAutoGenerate;
            }
            set
            {
                _markAsAutoGenerate = value;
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
                _hasDefaultValue = value;
                // Turning HasDefaultValue off also erases any stored default value.
                if (!_hasDefaultValue)
                {
                    _defaultValue = null;
                }
            }
        }

        private object _defaultValue = null;

        /// <summary>
        /// 初始值
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                // Writes are dropped while HasDefaultValue is false, so HasDefaultValue must be
                // set to true before DefaultValue; in the other order the value is lost and stays
                // null.
                if (!_hasDefaultValue)
                {
                    return;
                }
                _defaultValue = value;
            }
        }

        /// <summary>
        /// 組合欄位
        /// </summary>
        internal List<ORMObjectProperty> CompoundInfos = null;

        #endregion
    }

    /// <summary>
    /// 提供 ORMObjectProperty Collection 功能.
    /// </summary>
    internal class ORMObjectPropertyCollection : ObjectElementCollectionBase
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMObjectPropertyCollection()
        {
            // Sets DefaultPrefix for this collection to "PROPERTY".
            DefaultPrefix = "PROPERTY";
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMObjectPropertyCollection()
        {
            _owner = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMObjectType _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMObjectType value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMObjectType Owner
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

                // Returns null for a collection not attached to a type.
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
            get { return typeof(ORMObjectProperty); }
        }

        /// <summary>
        /// 當元素被插入到集合內後執行
        /// </summary>
        /// <param name="index">插入的索引值</param>
        /// <param name="value">插入的元素</param>
        protected override void AfterInserted(int index, object value)
        {
            base.AfterInserted(index, value);

            // The inserted property is given this collection as owner, completing the link chain
            // up to the factory.
            if (value != null && value is ORMObjectProperty)
            {
                ORMObjectProperty obj = value as ORMObjectProperty;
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

            // Removed properties lose their owner link, so their Factory turns null.
            if (value != null && value is ORMObjectProperty)
            {
                ORMObjectProperty obj = value as ORMObjectProperty;
                obj.SetOwner(null);
            }
        }

        /// <summary>
        /// 當元素在清除工作後執行
        /// </summary>
        protected override void OnClear()
        {
            // Every property is detached before the base clears the list.
            foreach (ORMObjectProperty item in this.List)
            {
                item.SetOwner(null);
            }
            base.OnClear();
        }

        /// <summary>
        /// 加入元素至集合中, 回傳入的 Index.
        /// </summary>
        /// <param name="value">元素</param>
        public int Add(ORMObjectProperty value)
        {
            // Returns -1 for null or for a property already present, and the list's new index
            // otherwise.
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
        public void AddRange(ORMObjectProperty[] values)
        {
            // Items are added one by one through Add, so nulls and duplicates in the array are
            // skipped.
            if (values != null && values.Length > 0)
            {
                foreach (ORMObjectProperty item in values)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// 從集合中移除指定元素
        /// </summary>
        /// <param name="value">欲移除的元素</param>
        public void Remove(ORMObjectProperty value)
        {
            // Null or absent properties are ignored without error.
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
        public bool Contains(ORMObjectProperty value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// 回传指定元素的索引值
        /// </summary>
        /// <param name="value">元素</param>
        /// <returns>元素的索引，不存在則回傳 -1</returns>
        public int IndexOf(ORMObjectProperty value)
        {
            // Returns -1 when the property is not in the collection.
            if (this.List.Contains(value))
            {
                return this.List.IndexOf(value);
            }
            return -1;
        }

        /// <summary>
        /// 取得指定索引值的元素
        /// </summary>
        public ORMObjectProperty this[int index]
        {
            get
            {
                return (ORMObjectProperty)this.List[index];
            }
        }

        /// <summary>
        /// 取得指定名稱的元素
        /// </summary>
        public ORMObjectProperty this[string value]
        {
            get
            {
                // Gives null when GetByKey finds nothing or finds an element of another type.
                object tmp = GetByKey(value);
                if (tmp == null || !(tmp is ORMObjectProperty))
                {
                    return null;
                }
                return (ORMObjectProperty)tmp;
            }
        }

        /// <summary>
        /// 將集合轉換成陣列
        /// </summary>
        public ORMObjectProperty[] ToArray()
        {
            return (ORMObjectProperty[])this.InnerList.ToArray(typeof(ORMObjectProperty));
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // Each property is re-linked and then refreshed, which clears its column link and
            // generate method.
            if (List == null || List.Count <= 0)
            {
                return;
            }
            foreach (ORMObjectProperty item in List)
            {
                item.SetOwner(this);
                item.Refresh();
            }
        }
        #endregion
    }
}
