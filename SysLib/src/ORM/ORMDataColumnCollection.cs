/*
 * Keeps the columns of one ORMDataTable and links each column back to this collection as it is
 * added, removed or cleared. The collection's Factory simply asks its owning table, which passes
 * the request up through the table collection to the data cache. Add and Remove quietly ignore
 * null and duplicate or absent items rather than throwing. Refresh walks every column, re-linking
 * it and asking it to refresh itself.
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
    /// 提供 ORMDataColumn Collection 功能.
    /// </summary>
    internal class ORMDataColumnCollection : ObjectElementCollectionBase
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMDataColumnCollection()
        {
            DefaultPrefix = "COLUMN";
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMDataColumnCollection()
        {
            _owner = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMDataTable _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMDataTable value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMDataTable Owner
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

                // Returns null when the collection is not attached to a table, such as after the
                // table's finalizer has detached it, so callers must expect a missing factory.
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
            get { return typeof(ORMDataColumn); }
        }

        /// <summary>
        /// 當元素被插入到集合內後執行
        /// </summary>
        /// <param name="index">插入的索引值</param>
        /// <param name="value">插入的元素</param>
        protected override void AfterInserted(int index, object value)
        {
            base.AfterInserted(index, value);

            // The inserted item is given this collection as owner, linking it into the chain that
            // leads up to the table and its factory.
            if (value != null && value is ORMDataColumn)
            {
                ORMDataColumn obj = value as ORMDataColumn;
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

            // A removed column loses its owner link, so it no longer points at a collection it has
            // left.
            if (value != null && value is ORMDataColumn)
            {
                ORMDataColumn obj = value as ORMDataColumn;
                obj.SetOwner(null);
            }
        }

        /// <summary>
        /// 當元素在清除工作後執行
        /// </summary>
        protected override void OnClear()
        {
            // Owner links are cut while the items are still in the list; they are gone once
            // base.OnClear runs.
            foreach (ORMDataColumn item in this.List)
            {
                item.SetOwner(null);
            }
            base.OnClear();
        }

        /// <summary>
        /// 加入元素至集合中, 回傳入的 Index.
        /// </summary>
        /// <param name="value">元素</param>
        public int Add(ORMDataColumn value)
        {
            // Null or an element already present gives -1 and nothing is added; for example,
            // adding the same column twice returns its index the first time and -1 the second.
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
        public void AddRange(ORMDataColumn[] values)
        {
            // Each element goes through Add, so null entries and duplicates in the array are
            // skipped without stopping the loop.
            if (values != null && values.Length > 0)
            {
                foreach (ORMDataColumn item in values)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// 從集合中移除指定元素
        /// </summary>
        /// <param name="value">欲移除的元素</param>
        public void Remove(ORMDataColumn value)
        {
            // Null or absent values are ignored, so removing twice does nothing the second time.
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
        public bool Contains(ORMDataColumn value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// 回传指定元素的索引值
        /// </summary>
        /// <param name="value">元素</param>
        /// <returns>元素的索引，不存在則回傳 -1</returns>
        public int IndexOf(ORMDataColumn value)
        {
            // An absent value gives -1; the Contains check runs first, so the list is searched
            // twice when the value is present.
            if (this.List.Contains(value))
            {
                return this.List.IndexOf(value);
            }
            return -1;
        }

        /// <summary>
        /// 取得指定索引值的元素
        /// </summary>
        public ORMDataColumn this[int index]
        {
            get
            {
                return (ORMDataColumn)this.List[index];
            }
        }

        /// <summary>
        /// 取得指定名稱的元素
        /// </summary>
        public ORMDataColumn this[string value]
        {
            get
            {
                // The lookup goes through the base GetByKey, and null comes back both when no
                // element matches and when the match is not an ORMDataColumn.
                object tmp = GetByKey(value);
                if (tmp == null || !(tmp is ORMDataColumn))
                {
                    return null;
                }
                return (ORMDataColumn)tmp;
            }
        }

        /// <summary>
        /// 將集合轉換成陣列
        /// </summary>
        public ORMDataColumn[] ToArray()
        {
            return (ORMDataColumn[])this.InnerList.ToArray(typeof(ORMDataColumn));
        }

        /// <summary>
        /// 重新整理
        /// </summary>
        public void Refresh()
        {
            // An empty collection returns at once; otherwise every column is re-linked before its
            // own Refresh runs.
            if (List == null || List.Count <= 0)
            {
                return;
            }
            foreach (ORMDataColumn item in List)
            {
                item.SetOwner(this);
                item.Refresh();
            }
        }
        #endregion
    }
}
