/*
 * Sends each log line to the console instead of a file, using the same LogWriter base and
 * ILogWtiter contract as the file writer.
 */
using System;
using SysLib.Logs;
using SysLib.Reflection;

namespace SysLib.Logs
{
    public class LogConsoleWriter : LogWriter, ILogWtiter
    {
        public LogConsoleWriter() : base() { }
        ~LogConsoleWriter() { }

        #region ILogWtiter Members

        /// <summary>
        /// Writes the message unchanged, with no time stamp or locking.
        /// </summary>
        public void WriteLine(string message)
        {
            Console.WriteLine(message);
        }
        #endregion
    }
}
