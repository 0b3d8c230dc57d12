using System;
using System.Data;
using System.Data.Common;

namespace SysLib.DataAccess
{

    /// <summary>
    /// To support using database command and data reader together
    /// </summary>
    internal class RecordsetReference
    {
        /// <summary>
        /// Weak references do not keep the command or reader alive, so either may be collected
        /// while this object still exists.
        /// </summary>
        private WeakReference _commandRef = null;
        private WeakReference _readerRef = null;


        /// <summary>
        /// Constructor
        /// </summary>
        private RecordsetReference()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="command">Database command</param>
        /// <param name="reader">Database data reader</param>
        public RecordsetReference(DbCommand command, IDataReader reader)
            : this()
        {
            this._commandRef = new WeakReference(command);
            this._readerRef = new WeakReference(reader);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~RecordsetReference()
        {
            // The references are released before this object is handed to FreeGC.
            this.Free();
            GarbageCollector.FreeGC(this);
        }


        /// <summary>
        /// To dereference command and reader
        /// </summary>
        public void Free()
        {
            if (this._commandRef != null)
            {
                GarbageCollector.FreeGC(this._commandRef);
            }
            this._commandRef = null;

            if (this._readerRef != null)
            {
                GarbageCollector.FreeGC(this._readerRef);
            }
            this._readerRef = null;
        }

        /// <summary>
        /// To check ready for use or not
        /// </summary>
        /// <returns>True is ready</returns>
        public bool IsAlive()
        {
            // After Free both fields are null, so the recordset reports not alive from then on.
            if (this._readerRef == null || this._commandRef == null)
            {
                return false;
            }

            // True only when neither the reader nor the command has been collected yet. This says
            // nothing about whether the reader is still open or the command has been disposed.
            if (this._readerRef.IsAlive)
            {
                return this._commandRef.IsAlive;
            }

            return false;
        }

    }

}
