/*
 * Holds the text that ends a statement in a script. The only public constructor rejects a blank or
 * whitespace-only value by throwing, and stores any other value untrimmed, so " ; " is kept with
 * its spaces.
 */
using System;

namespace SysLib.DataAccess
{
    /// <summary>
    /// Utility for using specify script terminator
    /// </summary>
    public class SqlScriptTerminator
    {
        private string _terminateString = string.Empty;

        #region Properties
        public string TerminateString { get { return _terminateString; } }
        #endregion

        #region Constructors
        private SqlScriptTerminator() { }

        public SqlScriptTerminator(string terminateString)
        {
            if (terminateString.Trim() == string.Empty)
            {
                throw new Exception("Not allow to used Empty terminate string.");
            }

            _terminateString = terminateString;
        }
        #endregion
    }
}
