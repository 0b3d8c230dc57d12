/*
 * Base for disposable types: both Dispose and the finalizer call Dispose(bool), then request an
 * optimized generation-0 collection.
 */
using System;

namespace SysLib.IO.Win32 {
    public abstract class Win32Base : IDisposable {
        public Win32Base() {
        }
        ~Win32Base() {
            Dispose(false);
            GC.Collect(0, GCCollectionMode.Optimized);
        }
        public void Dispose() {
            Dispose(true);
            GC.Collect(0, GCCollectionMode.Optimized);
        }
        /// <summary>
        /// Does nothing here; subclasses override it.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
        }
    }
}
