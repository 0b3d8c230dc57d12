namespace SysLib.IO.Binary
{
    /// <summary>
    /// The layout of a <see cref="BinaryFile"/>: how a new file's content is made, and how content
    /// is read from and written to the file.
    /// </summary>
    public abstract class BinaryFileFormat
    {
        /// <summary>
        /// Initializes a new instance of the BinaryFileFormat class.
        /// </summary>
        protected BinaryFileFormat()
        {
        }

        /// <summary>
        /// When overridden in a derived class, creates a binary content and writes it to a new, empty file.
        /// </summary>
        protected abstract bool CreateNewContent(BinaryFileAccess fileAccess);

        /// <summary>
        /// When overridden in a derived class, reads the file to load the binary content.
        /// </summary>
        protected abstract bool LoadContent(BinaryFileAccess fileAccess);

        /// <summary>
        /// When overridden in a derived class, writes the binary content to the file.
        /// </summary>
        protected abstract bool SaveContent(BinaryFileAccess fileAccess);

        internal bool Create(BinaryFileAccess fileAccess)
        {
            return this.CreateNewContent(fileAccess);
        }

        internal bool Load(BinaryFileAccess fileAccess)
        {
            return this.LoadContent(fileAccess);
        }

        internal bool Save(BinaryFileAccess fileAccess)
        {
            return this.SaveContent(fileAccess);
        }
    }
}
