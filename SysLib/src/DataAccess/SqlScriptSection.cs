/*
 * Holds one script in a batch together with the outcome of running it: whether it ran, whether it
 * succeeded, any exception, a message and a result object. The setters are internal, so only code
 * in this library fills in the outcome, while callers read it. Dispose releases the result when it
 * is disposable, and the finalizer calls Dispose. As<T> gives typed access to the result and falls
 * back to default(T) whenever the run did not fully succeed or the cast fails.
 */
using System;
using System.Reflection;

namespace SysLib.DataAccess
{
    /// <summary>
    /// Batch of commit script
    /// </summary>
    public class SqlScriptSection : IDisposable
    {
        private SqlScriptType _scriptType;
        private bool _isExecuted;
        private bool _isSuccess;
        private string _script = string.Empty;
        private Exception _exception;
        private string _resultMessage = string.Empty;
        /// <summary>
        /// Often a DataTable; Dispose disposes whatever disposable object is stored here.
        /// </summary>
        private object _result;

        #region Properties
        /// <summary>
        /// The script need to execute
        /// </summary>
        public string Script
        {
            get { return _script; }
            internal set
            {
                if (_script != value)
                {
                    _script = value;
                }
            }
        }

        public SqlScriptType ScriptType
        {
            get { return _scriptType; }
            internal set { _scriptType = value; }
        }

        /// <summary>
        /// Status of script execute process
        /// </summary>
        public bool IsExecuted
        {
            get { return _isExecuted; }
            internal set { _isExecuted = value; }
        }

        /// <summary>
        /// Status of script execute process
        /// </summary>
        public bool IsSuccess
        {
            get { return _isSuccess; }
            internal set { _isSuccess = value; }
        }

        /// <summary>
        /// The exception when running execute script
        /// </summary>
        public Exception Exception
        {
            get { return _exception; }
            internal set { _exception = value; }
        }

        /// <summary>
        /// The execute script output message from SQL Database
        /// </summary>
        public string ResultMessage
        {
            get { return _resultMessage; }
            internal set { _resultMessage = value; }
        }

        /// <summary>
        /// Any object returned from executed process (mostly returned object is DataTable)
        /// </summary>
        public object Result
        {
            get { return _result; }
            internal set { _result = value; }
        }
        #endregion

        #region Constructors
        public SqlScriptSection() { }

        ~SqlScriptSection()
        {
            Dispose();
            _exception = null;
            GarbageCollector.FreeGC(this);
        }
        #endregion

        #region Initialized
        #endregion

        #region Event Handlers
        #endregion

        #region Public Methods
        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            // Errors from the result's own Dispose are swallowed so that clearing the field always
            // goes ahead. Because the field is then null, calling Dispose again does nothing.
            if (_result != null)
            {
                if (_result is IDisposable)
                {
                    try
                    {
                        (_result as IDisposable).Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }

                GarbageCollector.FreeGC(_result);
            }

            _result = null;
        }

        /// <summary>
        /// Overide ToString()
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string typeString = string.Empty;

            // Labels the script by kind, for example a DDL script "DROP TABLE T" prints as "DDL :
            // DROP TABLE T". An unlisted kind prints "Unknown : ".
            if (_scriptType == SqlScriptType.Query) typeString = "Query : ";
            else if (_scriptType == SqlScriptType.DDL) typeString = "DDL : ";
            else if (_scriptType == SqlScriptType.DML) typeString = "DML : ";
            else if (_scriptType == SqlScriptType.Procedure) typeString = "Exec : ";
            else typeString = "Unknown : ";

            return typeString + _script;
        }

        /// <summary>
        /// Get result as specific type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T As<T>()
        {
            T returnVal = default(T);

            // All four conditions must hold before a cast is tried; otherwise the result is
            // default(T), for example null or 0.
            if (this.IsExecuted && this.IsSuccess && this.Exception == null && this.Result != null)
            {
                try
                {
                    // This is a direct cast, not a conversion, so a boxed int read as long throws.
                    // That error is reported with ExceptionMode.Ignore and the method returns
                    // default(T) instead of throwing.
                    returnVal = (T)this.Result;
                }
                catch (Exception convEx)
                {
                    ExceptionManager.Instance.Report(
                        "Detected cast error in method As<T>()",
                        convEx,
                        ExceptionMode.Ignore,
                        this.GetType().Name,
                        MethodBase.GetCurrentMethod().Name);
                    return default(T);
                }
            }

            return returnVal;
        }
        #endregion
    }
}
