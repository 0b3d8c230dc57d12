/*
 * Holds the table mapping data for one PersistanceFactory. The cache owns an
 * ORMDataTableCollection and sets itself as that collection's owner, so tables and their columns
 * can reach the factory by climbing owner links up to this object. Refresh re-links the collection
 * and cascades a refresh down through every table.
 */
using SysLib;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace SysLib.ORM
{
    /// <summary>
    /// 資料儲存庫
    /// </summary>
    internal class ORMDataCache
    {
        #region Contructor & Destructor

        /// <summary>
        /// Contructor
        /// </summary>
        private ORMDataCache()
        {
            // The collection is built here, in the parameterless constructor that the public one
            // chains to, so Tables holds a collection from construction until the finalizer sets
            // it to null.
            _tables = new ORMDataTableCollection();
            _tables.SetOwner(this);
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="factory">對應物件工廠</param>
        public ORMDataCache(PersistanceFactory factory)
            : this()
        {
            _factory = factory;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMDataCache()
        {
            if (this._tables != null)
            {
                // The collection's own owner link is cut first; Clear then runs the collection's
                // OnClear, which also clears each table's link to the collection.
                _tables.SetOwner(null);
                _tables.Clear();
            }
            _tables = null;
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
            // Tables and columns below this cache end their Factory lookups here, so this field is
            // what they all see.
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
            if (_tables != null)
            {
                // The owner is set again before the cascade, so the factory chain is restored even
                // if the link was cut earlier.
                _tables.SetOwner(this);
                _tables.Refresh();
            }
        }

        #endregion


        #region Data Member

        private ORMDataTableCollection _tables = null;

        #endregion


        #region Properties


        /// <summary>
        /// 資料表集合
        /// </summary>
        public ORMDataTableCollection Tables
        {
            get
            {
                return _tables;
            }
        }
        #endregion
    }
}
