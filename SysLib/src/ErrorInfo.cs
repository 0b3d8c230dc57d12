using System;

namespace SysLib {
    /// <summary>
    /// The error information
    /// </summary>
    public class ErrorInfo {
        /// <summary>
        /// Strings start empty rather than null, so readers can use them without a null check.
        /// </summary>
        private string _errorMessage = string.Empty;
        private string _typeName = string.Empty;
        private string _methodName = string.Empty;
        private Exception _ex = null;
        /// <summary>
        /// Left at the enum's default value until set.
        /// </summary>
        private ExceptionMode _mode;
        private ExceptionCallbackOptions _option = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ErrorInfo() {

        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ErrorInfo() {
            _ex = null;
            _option = null;
        }

        /// <summary>
        /// Resets all the variable in this instance.
        /// </summary>
        public void Reset() {
            // TypeName and Mode keep their values across a reset; only the method, message,
            // exception and callback are cleared.
            _methodName = string.Empty;
            _errorMessage = string.Empty;
            _ex = null;
            _option = null;
        }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public ExceptionMode Mode {
            get { return _mode; }
            set { _mode = value; }
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        /// <value>The exception.</value>
        public Exception Exception {
            get { return _ex; }
            set { _ex = value; }
        }

        /// <summary>
        /// Gets or sets the name of the type which error occur.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName {
            get { return _typeName; }
            set { _typeName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the method which error occur.
        /// </summary>
        /// <value>The name of the method.</value>
        public string MethodName {
            get { return _methodName; }
            set { _methodName = value; }
        }

        /// <summary>
        /// Gets or sets the callback option.
        /// </summary>
        /// <value>The callback option.</value>
        public ExceptionCallbackOptions CallbackOption {
            get { return _option; }
            set { _option = value; }
        }
    }

}
