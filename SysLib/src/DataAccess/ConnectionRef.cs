/*
 * Wraps one DbConnection together with a normalized name and a reference count, so that
 * ConnectionPools can share the connection under that name and close it once the count runs out.
 * AddRef and ReleaseRef each lock the instance while changing the count. Free closes and disposes
 * the connection, clears the field and resets the count. The finalizer also calls Free, so a
 * wrapper that is collected still closes its connection.
 */
using System;

using System.Data;
using System.Data.Common;

namespace SysLib.DataAccess
{
    /// <summary>
    /// A utility connection referencing class
    /// </summary>
    internal class ConnectionRef
    {
        private DbConnection _connection = null;
        /// <summary>
        /// Starts at 0 and is not raised by the constructor, so a freshly built wrapper holds no
        /// references until AddRef is called.
        /// </summary>
        private int _referenceCount = 0;
        private string _uniqueName = string.Empty;

        #region Properties
        public string UniqueName
        {
            get { return _uniqueName; }
        }

        public DbConnection DbConnection
        {
            get { return _connection; }
        }

        public int ReferenceCount
        {
            get { return _referenceCount; }
        }
        #endregion

        #region Constructors
        private ConnectionRef() { }

        public ConnectionRef(string uniqueName, DbConnection connection)
        {
            // Upper-cased and trimmed so the name matches the keys ConnectionPools builds for
            // lookups; for example " main " becomes "MAIN". Add stores the wrapper under this
            // value.
            _uniqueName = uniqueName.ToUpper().Trim();
            _connection = connection;
        }

        ~ConnectionRef()
        {
            Free();
            GarbageCollector.FreeGC(this);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Increase connection reference
        /// </summary>
        public void AddRef()
        {
            lock (this)
            {
                _referenceCount++;
            }
        }

        /// <summary>
        /// Decrease connection reference
        /// </summary>
        public void ReleaseRef()
        {
            lock (this)
            {
                _referenceCount--;
            }
        }

        /// <summary>
        /// Free the connection by close and dispose
        /// </summary>
        public void Free()
        {
            // Close runs only when the connection is not already Closed. Close and Dispose sit in
            // separate try blocks, so Dispose still runs if Close throws. Both errors go to the
            // console instead of propagating.
            lock (this)
            {
                if (_connection != null)
                {
                    try
                    {
                        if (_connection.State != ConnectionState.Closed)
                        {
                            _connection.Close();
                        }
                    }
                    catch (Exception closeEx)
                    {
                        System.Console.WriteLine(closeEx.ToString());
                    }

                    try
                    {
                        _connection.Dispose();
                    }
                    catch (Exception disposeEx)
                    {
                        System.Console.WriteLine(disposeEx.ToString());
                    }
                }

                GarbageCollector.FreeGC(_connection);
                // With the field nulled, a second call to Free (for example from the finalizer
                // after ConnectionPools.Remove) skips the close and dispose steps and only resets
                // the count again.
                _connection = null;
                _referenceCount = 0;
            }

            GarbageCollector.FreeGC();
        }

        #endregion Public Methods
    }
}
