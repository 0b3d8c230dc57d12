/*
 * Base class for stream access that records failures as flags instead of throwing. Derived classes
 * call the Mark methods on end of stream, null access, disposal, I/O error or a caught exception,
 * and ResetVars clears them. CanRead is true only while none of the five conditions holds. Derived
 * classes supply InitStream, Close and BaseStream, and may override Dispose(bool), which both the
 * finalizer and Dispose() call.
 */
using SysLib.IO;
using System;
using System.IO;


namespace SysLib.IO
{
    public abstract class StreamAccess : IDisposable
    {
        // peut rester ouvert mais est en EOF
        private bool _EOF = false;
        // peut être fermé
        private bool _IOError = false;
        // variable system Leave magage , non utilisable
        private bool _accessDisposeObject = false;
        // getstream payload error
        private Exception _lastException = null;
        // Object non construit
        private bool _isNullAccess = false;

        protected internal abstract void InitStream(FileExOptions options, Stream baseStream);
        /// <summary>
        /// Clears every flag and the stored exception together, so CanRead becomes true again until
        /// a Mark method runs.
        /// </summary>
        protected void ResetVars()
        {
            this._isNullAccess = false;
            this._lastException = null;
            this._EOF = false;
            this._IOError = false;
            this._accessDisposeObject = false;
        }
        protected void MarkEOFException() { _EOF = true; }
        protected void MarkNullException() { _isNullAccess = true; }
        protected void MarkDisposeException() { _accessDisposeObject = true; }
        protected void MarkIOException() { _IOError = true; }
        protected void MarkException(Exception ex) { _lastException = ex; }

        public bool IsEOF { get { return _EOF; } }
        public bool IsDisposed { get { return _accessDisposeObject; } }
        public bool HasIOError { get { return _IOError; } }
        public bool HasException { get { return _lastException != null; } }
        public Exception Exception { get { return _lastException; } }
        public bool IsNull { get { return _isNullAccess; } }
        /// <summary>
        /// Any single mark, such as only IsEOF being set, makes this false.
        /// </summary>
        public bool CanRead { get { return (!IsNull & !IsDisposed & !HasIOError & !IsEOF & !HasException); } }

        ~StreamAccess()
        {
            this.Dispose(false);
            GC.SuppressFinalize(this);
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The base does nothing; overrides receive false from the finalizer, when other managed
        /// objects should not be touched.
        /// </summary>
        virtual public void Dispose(bool disposing)
        {
        }
        abstract public void Close();
        protected internal abstract Stream BaseStream { get; }

    }
}
