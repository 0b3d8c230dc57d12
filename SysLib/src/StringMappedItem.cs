/*
 * Stores one string in a fixed-size named memory-mapped region, opened read-write through the
 * library's MemoryMappedFile wrapper. The constructor creates the mapping and its view, and each
 * read or write retries the creation while no view exists. Any failure during creation releases
 * both and leaves the item without a view; reads then return an empty string and writes are
 * dropped. Values are written as UTF-8 padded with zero bytes to Size, and the finalizer releases
 * the mapping.
 */
using System;
using System.Text;

namespace SysLib
{
    /// <summary>
    /// Shared memory class item
    /// </summary>
    public class StringMappedItem
    {
        #region class members
        Threads.MemoryMappedFile mmfRW;
        Threads.MemoryMappedFileView viewRW;
        string _mappingName = string.Empty;
        /// <summary>
        /// Defaults to 1024 bytes, the same size the single-argument constructor passes.
        /// </summary>
        int _size = 1024;
        #endregion
        #region Constructors
        private StringMappedItem()
        {
        }
        public StringMappedItem(string mappingNane) : this(mappingNane, 1024)
        {
        }
        public StringMappedItem(string mappingNane, int size)
            : this()
        {
            _mappingName = mappingNane;
            _size = size;
            CreateInstance();
        }
        ~StringMappedItem()
        {
            Release();
        }
        #endregion
        #region private helper methods

        /// <summary>
        /// Create memoery mapped view object
        /// </summary>
        private void CreateInstance()
        {
            // An empty name or a size of zero or less leaves the item unmapped, and every later
            // read or write retries and returns here again.
            if (_mappingName == string.Empty) return;
            if (_size <= 0) return;
            try
            {
                mmfRW = Threads.MemoryMappedFile.CreateFile(_mappingName, Threads.MemoryMappedFile.FileAccess.ReadWrite, _size);
                viewRW = mmfRW.CreateView(0, _size, Threads.MemoryMappedFileView.ViewAccess.ReadWrite);
            }
            catch
            {
                // A partly created mapping, such as a file without a view, is released as well, so
                // the item stays fully unmapped.
                Release();
            }
        }
        /// <summary>
        /// Release memory mapped view
        /// </summary>
        private void Release()
        {
            //close
            if (mmfRW != null)
            {
                try
                {
                    mmfRW.Dispose();
                }
                catch
                {
                }
            }
            mmfRW = null;
            if (viewRW != null)
            {
                try
                {
                    viewRW.Dispose();
                }
                catch
                {
                }
            }
            viewRW = null;
        }
        /// <summary>
        /// Set Shared item value
        /// </summary>
        private void SetValue(string value)
        {
            if (viewRW == null) CreateInstance();
            if (viewRW != null)
            {
                if (value == string.Empty)
                {
                    // An empty value writes Size zero bytes, which GetValue reads back as an empty
                    // string.
                    byte[] reset = new byte[Size];
                    viewRW.WriteBytes(reset, 0);
                    return;
                }
                byte[] data = System.Text.Encoding.UTF8.GetBytes(value);
                byte[] cus = new byte[this.Size];
                // Longer values are cut at Size bytes, so "abcdef" with Size 4 keeps "abcd", and a
                // cut can split a multi-byte UTF-8 character; the rest of the buffer stays zero,
                // so a shorter value fully replaces a longer earlier one.
                System.Array.Copy(data, 0, cus, 0, Math.Min(data.Length, cus.Length));

                viewRW.WriteBytes(cus, 0);
            }
        }
        /// <summary>
        /// Get Shared item value
        /// </summary>
        private string GetValue()
        {
            if (viewRW == null) CreateInstance();
            string returnStr = string.Empty;
            
            if (viewRW != null)
            {
                // The whole Size-byte region is read back, including its zero padding.
                byte[] getCust = new byte[this.Size];
                viewRW.ReadBytes(getCust, 0);
                returnStr = System.Text.Encoding.UTF8.GetString(getCust);
                // Zero bytes are removed anywhere in the decoded text, not only in the padding.
                returnStr = returnStr.Replace("\0", string.Empty);
            }
            // Surrounding whitespace is trimmed, so a value stored as " x " reads back as "x".
            return returnStr.Trim();
        }
        #endregion

        #region public members
        /// <summary>
        /// Clear shared value
        /// </summary>
        public void Reset()
        {
            this.SetValue(string.Empty);
        }
        #endregion

        #region public class properties
        /// <summary>
        /// Name of Mapping
        /// </summary>
        public string MappingName
        {
            get { return _mappingName; }
        }
        /// <summary>
        /// Size of memory mapped file
        /// </summary>
        public int Size
        {
            get { return _size; }
        }
        /// <summary>
        /// Data value
        /// </summary>
        public string Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }
        #endregion
    }
}
