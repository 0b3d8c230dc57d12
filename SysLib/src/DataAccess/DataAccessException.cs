using System;

using System.Data.Common;

namespace SysLib.DataAccess
{
    /// <summary>
    /// Exception of DataAccess Module
    /// </summary>
    public class DataAccessException : Exception
    {
        /// <summary>
        /// Holds only a message; no inner exception is kept, so any cause must go into the text.
        /// </summary>
        public DataAccessException(string message) : base(message) { }
    }
}
