using System.IO;

namespace SysLib.IO.Binary
{
    /// <summary>
    /// StreamAccess over a file, opened for reading and writing and created when missing.
    /// </summary>
    public class BinaryFileAccess : StreamAccess
    {
        private string _fileName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the BinaryFileAccess class for the given file.
        /// </summary>
        public BinaryFileAccess(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Opens the file read-write (others may read it), creating it and its folder when missing.
        /// </summary>
        protected override Stream CreateStream()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(_fileName));
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return new FileStream(_fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
        }
    }
}
