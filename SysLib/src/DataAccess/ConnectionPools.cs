using System;
using System.Collections.Generic;

using System.Data.Common;

namespace SysLib.DataAccess
{
    /// <summary>
    /// Used to maintain and referencing connections among SQL Objects
    /// </summary>
    internal sealed class ConnectionPools
    {
        private uint _connectionCounter = 0;
        private Dictionary<string, ConnectionRef> _connetcions = null;
        private static ConnectionPools _instance = null;

        #region Properties
        /// <summary>
        /// Singleton instance
        /// </summary>
        public static ConnectionPools Instance
        {
            // Double-checked creation under a type lock, so concurrent first callers share one
            // instance.
            get
            {
                if (_instance == null)
                {
                    lock (typeof(ConnectionPools))
                    {
                        if (_instance == null)
                            _instance = new ConnectionPools();
                    }
                }

                return _instance;
            }
        }
        #endregion

        #region Constructors
        private ConnectionPools()
        {
            _connetcions = new Dictionary<string, ConnectionRef>();
        }

        /// <summary>
        /// The static _instance keeps the singleton reachable, so this runs only when the static
        /// field is released.
        /// </summary>
        ~ConnectionPools()
        {
            FreeAllConnections();
            GarbageCollector.FreeGC(_connetcions);
            _connetcions = null;
            GarbageCollector.FreeGC(this);
        }
        #endregion

        #region Initialized
        #endregion

        #region Event Handlers
        #endregion

        #region Public Methods
        /// <summary>
        /// Dispose and close all connections
        /// </summary>
        private void FreeAllConnections()
        {
            // Each Free is isolated so one failing connection does not stop the rest. The
            // dictionary is then emptied regardless of reference counts.
            lock (this)
            {
                if (_connetcions != null && _connetcions.Count > 0)
                {
                    foreach (ConnectionRef connRef in _connetcions.Values)
                    {
                        try
                        {
                            connRef.Free();
                        }
                        catch { }
                    }

                    _connetcions.Clear();
                }
            }
        }

        /// <summary>
        /// Check is the connection already exists in connection pools
        /// </summary>
        /// <param name="connectionUniqueName"></param>
        /// <returns></returns>
        public bool IsExists(string connectionUniqueName)
        {
            // Keys are stored upper-cased and trimmed, so " db1 " and "DB1" find the same entry. A
            // null name throws.
            if (_connetcions == null) return false;

            string tag = connectionUniqueName.ToUpper().Trim();
            return _connetcions.ContainsKey(tag);
        }

        /// <summary>
        /// Indexer for access the pools by connection's unique name
        /// </summary>
        /// <param name="connectionUniqueName"></param>
        /// <returns></returns>
        public ConnectionRef this[string connectionUniqueName]
        {
            get
            {
                string tag = connectionUniqueName.ToUpper().Trim();
                // An unknown name returns null instead of throwing.
                if (!IsExists(tag)) return null;
                return _connetcions[tag];
            }
        }

        /// <summary>
        /// Add new connection tot the pools
        /// </summary>
        /// <param name="connectionUniqueName"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public ConnectionRef Add(string connectionUniqueName, DbConnection connection)
        {
            // Returns null when the name is already present; the existing entry must then be
            // fetched through the indexer. A new entry starts with a reference count of 0, because
            // Add does not call AddRef.
            ConnectionRef result = null;

            lock (this)
            {
                string tag = connectionUniqueName.ToUpper().Trim();
                if (IsExists(tag)) return null;

                ConnectionRef aRef = new ConnectionRef(connectionUniqueName, connection);
                if (aRef != null)
                {
                    _connetcions.Add(aRef.UniqueName, aRef);
                }
                result = aRef;
            }

            return result;
        }

        /// <summary>
        /// Release reference and may be remove and dispose connection is it no more use
        /// </summary>
        /// <param name="connectionUniqueName"></param>
        public void Remove(string connectionUniqueName)
        {
            lock (this)
            {
                string tag = connectionUniqueName.ToUpper().Trim();
                if (IsExists(tag))
                {
                    // The indexer normalises the name again, so passing the raw name is fine.
                    ConnectionRef cRef = this[connectionUniqueName];
                    // At 0 or below the entry is removed and its connection freed. Without a prior
                    // AddRef, one Remove frees it (0 becomes -1). Each AddRef needs a matching
                    // Remove.
                    if (cRef != null) cRef.ReleaseRef();
                    if (cRef != null && cRef.ReferenceCount <= 0)
                    {
                        _connetcions.Remove(tag);
                        if (cRef != null) cRef.Free();
                    }

                    cRef = null;
                }
            }
        }

        /// <summary>
        /// Get next connection's instance building number
        /// </summary>
        /// <returns></returns>
        public uint GetNextUId()
        {
            // The counter starts at 0, so the first id is 1. In unchecked arithmetic, uint wraps
            // to 0 after 4294967295.
            return ++_connectionCounter;
        }
        #endregion
    }
}
