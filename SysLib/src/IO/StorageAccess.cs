using System;
using System.IO;

namespace SysLib.IO
{
    /// <summary>
    /// Where a <see cref="FileEx"/> keeps its bytes (a plain file or isolated storage): opens the
    /// raw stream named by the options, which the text or binary access is then layered on.
    /// </summary>
    public abstract class StorageAccess : IDisposable
    {
        /// <summary>
        /// Opens the stream named by the options.
        /// </summary>
        protected internal abstract void InitStream(FileExOptions options);

        /// <summary>
        /// Flushes the stream.
        /// </summary>
        public abstract void Flush();

        /// <summary>
        /// Closes the stream.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Gets the opened stream.
        /// </summary>
        protected internal abstract Stream BaseStream { get; }

        ~StorageAccess()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty here; disposing is false when called from the finalizer.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
        }
    }
}
