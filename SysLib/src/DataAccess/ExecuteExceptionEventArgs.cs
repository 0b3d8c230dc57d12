/*
 * Carries the single exception raised while a SQL object executes; the constructor taking the
 * exception is the only public way to build one.
 */
using System;

namespace SysLib.DataAccess
{
    /// <summary>
    /// The event args for SQL Objects generate exception
    /// </summary>
    public class ExecuteExceptionEventArgs
    {
        private Exception _ex = null;

        #region Properties
        public Exception Exception { get { return _ex; } }
        #endregion

        #region Constructors
        private ExecuteExceptionEventArgs() { }

        public ExecuteExceptionEventArgs(Exception ex)
        {
            _ex = ex;
        }

        /// <summary>
        /// Drops the exception reference when the object is collected.
        /// </summary>
        ~ExecuteExceptionEventArgs()
        {
            _ex = null;

            GarbageCollector.FreeGC(this);
        }
        #endregion
    }
}
