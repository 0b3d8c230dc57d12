/*
 * Holds the outcome of a value generation: either a value or an exception, with IsSuccess telling
 * which. Each public constructor sets exactly one of them together with the flag.
 */
using System;
using System.Data.Common;

namespace SysLib.DataAccess {
    public sealed class GenerateResult {
        private bool _success;
        private object _value;
        private Exception _exception;

        private GenerateResult() {
        }

        /// <summary>
        /// Any value, null included, counts as success.
        /// </summary>
        public GenerateResult(object value) : this() {
            _value = value;
            _success = true;
        }

        public GenerateResult(Exception ex)
            : this() {
            _exception = ex;
            _success = false;
        }

        ~GenerateResult() {
            _value = null;
            _exception = null;
        }

        public bool IsSuccess {
            get { return _success; }
        }

        public object Value {
            get { return _value; }
        }

        public Exception Exception {
            get { return _exception; }
        }
    }
}
