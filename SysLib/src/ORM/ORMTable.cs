/*
 * Describes a mapped data table and keeps the collection of such tables under an ORMDataCache.
 * Each table owns a column collection and sets itself as its owner, while the table collection
 * links each table back to itself. Factory lookups climb column collection, table, table
 * collection and cache. Refresh cascades downward, re-linking every level before refreshing it.
 */
using System;
using System.Collections.Generic;
using SysLib;
using SysLib.Collections;
using SysLib.DataAccess;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace SysLib.ORM
{
    /// <summary>
    /// 封裝資料表與資料行對應資料.
    /// </summary>
    internal class ORMDataTable : ObjectElement
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMDataTable()
        {
            // The column collection is created with the table and linked at once, so Columns is
            // set from construction.
            _columns = new ORMDataColumnCollection();
            _columns.SetOwner(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMDataTable()
        {
            if (this._columns != null)
            {
                // The column collection is detached and cleared, and its OnClear also cuts each
                // column's owner link.
                _columns.SetOwner(null);
                _columns.Clear();
            }
            _columns = null;
            _owner = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMDataTableCollection _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMDataTableCollection value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMDataTableCollection Owner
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

                // Returns null when the table is not in a collection.
                if (_owner == null)
                {
                    return null;
                }

                return _owner.Factory;
            }
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // Re-links the column collection before refreshing it, so each column's path up to the
            // factory holds again.
            if (_columns != null)
            {
                _columns.SetOwner(this);
                _columns.Refresh();
            }
        }

        #endregion

        #region Data Member

        private ORMDataColumnCollection _columns = null;

        #endregion


        #region Properties

        /// <summary>
        /// TableName is stored in the base Name, so the two always match.
        /// </summary>
        private string _tableName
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
        /// 資料表名稱
        /// </summary>
        public string TableName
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

        /// <summary>
        /// 對應 Columns 集合
        /// </summary>
        public ORMDataColumnCollection Columns
        {
            get
            {
                return _columns;
            }
        }

        #endregion
    }

    /// <summary>
    /// 提供 ORMDataTable Collection 功能.
    /// </summary>
    internal class ORMDataTableCollection : ObjectElementCollectionBase
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMDataTableCollection()
        {
            // Sets DefaultPrefix for this collection to "TABLE".
            DefaultPrefix = "TABLE";
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMDataTableCollection()
        {
            _owner = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMDataCache _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMDataCache value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMDataCache Owner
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

                // Returns null when the collection is not attached to a cache; otherwise the cache
                // gives its factory.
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
            get { return typeof(ORMDataTable); }
        }

        /// <summary>
        /// 當元素被插入到集合內後執行
        /// </summary>
        /// <param name="index">插入的索引值</param>
        /// <param name="value">插入的元素</param>
        protected override void AfterInserted(int index, object value)
        {
            base.AfterInserted(index, value);

            // The inserted table is given this collection as owner.
            if (value != null && value is ORMDataTable)
            {
                ORMDataTable obj = value as ORMDataTable;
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

            // A removed table loses its owner link, so its Factory becomes null.
            if (value != null && value is ORMDataTable)
            {
                ORMDataTable obj = value as ORMDataTable;
                obj.SetOwner(null);
            }
        }

        /// <summary>
        /// 當元素在清除工作後執行
        /// </summary>
        protected override void OnClear()
        {
            // Tables are detached while they are still listed, before the base clears the list.
            foreach (ORMDataTable item in List)
            {
                item.SetOwner(null);
            }
            base.OnClear();
        }

        /// <summary>
        /// 加入元素至集合中, 回傳入的 Index.
        /// </summary>
        /// <param name="value">元素</param>
        public int Add(ORMDataTable value)
        {
            // Null or duplicate tables give -1 and are not added; otherwise the list's new index
            // is returned.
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
        public void AddRange(ORMDataTable[] values)
        {
            // Each table goes through Add, so nulls and duplicates in the array are skipped.
            if (values != null && values.Length > 0)
            {
                foreach (ORMDataTable item in values)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// 從集合中移除指定元素
        /// </summary>
        /// <param name="value">欲移除的元素</param>
        public void Remove(ORMDataTable value)
        {
            // Null or absent tables are ignored without error.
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
        public bool Contains(ORMDataTable value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// 回传指定元素的索引值
        /// </summary>
        /// <param name="value">元素</param>
        /// <returns>元素的索引，不存在則回傳 -1</returns>
        public int IndexOf(ORMDataTable value)
        {
            // Returns -1 when the table is not present.
            if (this.List.Contains(value))
            {
                return this.List.IndexOf(value);
            }
            return -1;
        }

        /// <summary>
        /// 取得指定索引值的元素
        /// </summary>
        public ORMDataTable this[int index]
        {
            get
            {
                return (ORMDataTable)this.List[index];
            }
        }

        /// <summary>
        /// 取得指定名稱的元素
        /// </summary>
        public ORMDataTable this[string value]
        {
            get
            {
                // Gives null if GetByKey finds nothing or the found element is not an
                // ORMDataTable.
                object tmp = GetByKey(value);
                if (tmp == null || !(tmp is ORMDataTable))
                {
                    return null;
                }
                return (ORMDataTable)tmp;
            }
        }

        /// <summary>
        /// 將集合轉換成陣列
        /// </summary>
        public ORMDataTable[] ToArray()
        {
            return (ORMDataTable[])this.InnerList.ToArray(typeof(ORMDataTable));
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // An empty collection returns at once; otherwise each table is re-linked and refreshed
            // in list order.
            if (List == null || List.Count <= 0)
            {
                return;
            }
            foreach (ORMDataTable item in List)
            {
                item.SetOwner(this);
                item.Refresh();
            }
        }
        #endregion
    }
}
