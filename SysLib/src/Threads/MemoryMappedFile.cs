using System;
using System.IO.MemoryMappedFiles;

namespace SysLib.Threads
{
    /// <summary>
    /// A named block of memory shared between the processes of this machine.
    /// </summary>
    public sealed class MemoryMappedFile : IDisposable
    {
        /// <summary>
        /// What the processes may do with the block.
        /// </summary>
        public enum FileAccess
        {
            ReadOnly,
            ReadWrite
        }

        private System.IO.MemoryMappedFiles.MemoryMappedFile _map;

        private MemoryMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile map)
        {
            _map = map;
        }

        /// <summary>
        /// Creates the named block, or opens it when another process made it first.
        /// </summary>
        public static MemoryMappedFile CreateFile(string name, FileAccess access, int size)
        {
            MemoryMappedFileAccess mode = access == FileAccess.ReadOnly ? MemoryMappedFileAccess.Read : MemoryMappedFileAccess.ReadWrite;
            return new MemoryMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile.CreateOrOpen(name, size, mode));
        }

        /// <summary>
        /// A view of size bytes from offset.
        /// </summary>
        public MemoryMappedFileView CreateView(long offset, long size, MemoryMappedFileView.ViewAccess access)
        {
            MemoryMappedFileAccess mode = access == MemoryMappedFileView.ViewAccess.ReadOnly ? MemoryMappedFileAccess.Read : MemoryMappedFileAccess.ReadWrite;
            return new MemoryMappedFileView(_map.CreateViewAccessor(offset, size, mode));
        }

        public void Dispose()
        {
            if (_map != null)
                _map.Dispose();
            _map = null;
        }
    }

    /// <summary>
    /// A window on a MemoryMappedFile through which bytes are read and written.
    /// </summary>
    public sealed class MemoryMappedFileView : IDisposable
    {
        /// <summary>
        /// What the view may do.
        /// </summary>
        public enum ViewAccess
        {
            ReadOnly,
            ReadWrite
        }

        private MemoryMappedViewAccessor _accessor;

        internal MemoryMappedFileView(MemoryMappedViewAccessor accessor)
        {
            _accessor = accessor;
        }

        /// <summary>
        /// Fills the buffer with the bytes of the view from offset.
        /// </summary>
        public void ReadBytes(byte[] buffer, long offset)
        {
            _accessor.ReadArray(offset, buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes the whole buffer into the view at offset.
        /// </summary>
        public void WriteBytes(byte[] buffer, long offset)
        {
            _accessor.WriteArray(offset, buffer, 0, buffer.Length);
            _accessor.Flush();
        }

        public void Dispose()
        {
            if (_accessor != null)
                _accessor.Dispose();
            _accessor = null;
        }
    }
}
