/*
 * Gives derived classes a one-shot dispose: the first Dispose call runs the overridable
 * Dispose(true), then IsDisposed reports true and later calls return immediately.
 */
using System;

using System.ComponentModel;

namespace SysLib.Office
{
    public abstract class COMDisposableBase : COMSynchronizeInvokeBase, IDisposable
    {
        private bool _disposed = false;

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            if (!_disposed)
            {
                Dispose(true);
            }

            _disposed = true;
        }


        /// <summary>
        /// Does nothing by default; derived classes override it to release their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }
        [Browsable(false)]
        public bool IsDisposed
        {
            get { return _disposed; }
        }

    }
}
