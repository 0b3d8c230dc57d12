/*
 * Carries an error's message text and an optional exception as two freely settable properties,
 * with no checks on either value.
 */
using System;

namespace SysLib.Hardwares.FTDI
{
    public class FTDIErrorEventArgs
    {
        #region Properties

        /// <summary>
        /// Stays null unless a caller assigns Exception.
        /// </summary>
        private Exception _ex;
        /// <summary>
        /// Starts empty, so Message reads as an empty string rather than null until a caller
        /// assigns it.
        /// </summary>
        private string _errorMessage = string.Empty;

        public FTDIErrorEventArgs()
        {
        }

        ~FTDIErrorEventArgs()
        {
        }

        public string Message
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
            }
        }

        public Exception Exception
        {
            get
            {
                return _ex;
            }
            set
            {
                _ex = value;
            }
        }
        #endregion
    }
}
