using System;

namespace SysLib {
    /// <summary>
    /// Exception Callback Options
    /// </summary>
    public class ExceptionCallbackOptions {
        private Delegate _event = null;
        private object[] _eventParams = null;

        /// <summary>
        /// Private constructor; instances come only from Create.
        /// </summary>
        private ExceptionCallbackOptions() {

        }        

        /// <summary>
        /// Destructor
        /// </summary>
        ~ExceptionCallbackOptions() {
            // Clearing references in a finalizer does not change when the delegate or its
            // parameters are collected.
            _eventParams = null;
            _event = null;
        }

        /// <summary>
        /// Gets or sets the callback method.
        /// </summary>
        /// <value>The callback method.</value>
        public Delegate CallbackMethod {
            // Holds any delegate type; its signature must match CallbackParams when it is invoked.
            get { return _event; }
            set { _event = value; }
        }
        
        /// <summary>
        /// Gets or sets the callback params.
        /// </summary>
        /// <value>The callback params.</value>
        public object[] CallbackParams {
            get { return _eventParams; }
            set { _eventParams = value; }
        }

        /// <summary>
        /// Returns a new instance of this class.
        /// </summary>
        /// <returns></returns>
        public static ExceptionCallbackOptions Create() {
            return new ExceptionCallbackOptions();
        }
    }

    

}
