namespace SysLib.IO.Binary
{
    /// <summary>
    /// A binary file kept open between Open and Close, whose content is laid out by the
    /// <see cref="BinaryFileFormat"/> the derived class supplies.
    /// </summary>
    public abstract class BinaryFile
    {
        private BinaryFileAccess _access = null;
        private string _fileName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the BinaryFile class.
        /// </summary>
        protected BinaryFile()
        {
        }

        /// <summary>
        /// When overridden in a derived class, gets the format used to read and write this file.
        /// </summary>
        protected abstract BinaryFileFormat GetFileFormat();

        /// <summary>
        /// Gets the name of the open file, or an empty string when none is open.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Gets whether a file is open.
        /// </summary>
        public bool IsOpened
        {
            get { return _access != null; }
        }

        /// <summary>
        /// Opens a file and loads its content; a missing or empty file is created with new content.
        /// Any file already open is closed first.
        /// </summary>
        /// <returns>Returns true when the content was loaded (or created); otherwise the file is left closed.</returns>
        public bool Open(string fileName)
        {
            this.Close();
            BinaryFileFormat format = this.GetFileFormat();
            if (format == null || string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            BinaryFileAccess access = new BinaryFileAccess(fileName);
            if (!access.Open())
            {
                access.Close();
                return false;
            }
            bool ret = access.Length == 0 ? format.Create(access) : format.Load(access);
            if (!ret)
            {
                access.Close();
                return false;
            }
            access.Flush();
            _access = access;
            _fileName = fileName;
            return true;
        }

        /// <summary>
        /// Writes the content to the open file, replacing what it held.
        /// </summary>
        /// <returns>Returns true when the content was written.</returns>
        public bool Save()
        {
            BinaryFileFormat format = this.GetFileFormat();
            if (_access == null || format == null)
            {
                return false;
            }
            _access.Length = 0;
            bool ret = format.Save(_access);
            _access.Flush();
            return ret;
        }

        /// <summary>
        /// Closes the open file, if any.
        /// </summary>
        public void Close()
        {
            if (_access != null)
            {
                _access.Close();
            }
            _access = null;
            _fileName = string.Empty;
        }
    }
}
