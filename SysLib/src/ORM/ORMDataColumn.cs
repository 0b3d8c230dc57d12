using System;
using SysLib;
using SysLib.Collections;

namespace SysLib.ORM
{
    /// <summary>
    /// 封裝資料行資訊 (a table column as the ORM maps it).
    /// </summary>
    internal class ORMDataColumn : ObjectElement
    {
        #region Constructor & Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ORMDataColumn()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ORMDataColumn()
        {
            _owner = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 上層物件
        /// </summary>
        private ORMDataColumnCollection _owner = null;

        /// <summary>
        /// 設定上層物件
        /// </summary>
        /// <param name="value">上層物件</param>
        internal void SetOwner(ORMDataColumnCollection value)
        {
            _owner = value;
        }

        /// <summary>
        /// 上層物件
        /// </summary>
        protected internal ORMDataColumnCollection Owner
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
                if (_owner == null)
                {
                    return null;
                }

                return _owner.Factory;
            }
        }

        /// <summary>
        /// 重新整理. The column holds only what the database reported, so there is nothing to
        /// rebuild; the collection relinks the owner before calling this.
        /// </summary>
        public void Refresh()
        {
        }

        #endregion


        #region Properties

        /// <summary>
        /// 資料行名稱; kept as the element Name, which the collection's name indexer reads.
        /// </summary>
        public string ColumnName
        {
            get { return Name; }
            set { Name = value; }
        }

        private int _size = 0;

        /// <summary>
        /// 長度
        /// </summary>
        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        private byte _precision = 0;

        /// <summary>
        /// 精確度
        /// </summary>
        public byte Precision
        {
            get { return _precision; }
            set { _precision = value; }
        }

        private byte _scale = 0;

        /// <summary>
        /// 小數位數
        /// </summary>
        public byte Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        private int _providerDataTypeID = 0;

        /// <summary>
        /// Provider 資料型別代碼
        /// </summary>
        public int ProviderDataTypeID
        {
            get { return _providerDataTypeID; }
            set { _providerDataTypeID = value; }
        }

        private bool _isKey = false;

        /// <summary>
        /// 是否為主鍵
        /// </summary>
        public bool IsKey
        {
            get { return _isKey; }
            set { _isKey = value; }
        }

        private bool _isIdentity = false;

        /// <summary>
        /// 是否為 Identity
        /// </summary>
        public bool IsIdentity
        {
            get { return _isIdentity; }
            set { _isIdentity = value; }
        }

        private bool _isAutoIncrement = false;

        /// <summary>
        /// 是否自動編號
        /// </summary>
        public bool IsAutoIncrement
        {
            get { return _isAutoIncrement; }
            set { _isAutoIncrement = value; }
        }

        #endregion
    }
}
