namespace SysLib.License
{
    /**********************************************************************************************************************/
    #region Using Directives
    using System.ComponentModel;
    using System.IO;
    using System.Security.Cryptography;
    using SysLib;
    using SysLib.IO;
    using SysLib.IO.Binary;
    using SysLib.Security;
    #endregion

    /**********************************************************************************************************************/
    /// <summary>
    /// Implements the abstract binary license file format.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class LicenseFileFormat : BinaryFileFormat
    {
        /******************************************************************************************************************/
        #region Fields
        private LicenseHeaderFormat _header = null;
        /// <summary>
        /// Set by LicenseFile.SetFileFormat. The derived formats reach their modules or definitions
        /// through this link.
        /// </summary>
        private LicenseFile _licenseFile = null;
        #endregion

        /******************************************************************************************************************/
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LicenseFileFormat class.
        /// </summary>
        public LicenseFileFormat()
        {
        }
        /// <summary>
        /// Released all resources used by this LicenseFileFormat.
        /// </summary>
        ~LicenseFileFormat()
        {
            _licenseFile = null;
            _header = null;
        }
        #endregion

        /******************************************************************************************************************/
        #region Binary File Format
        /// <summary>
        /// When overridden in a derived class, creates a binary content and writes to the specific file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary content.</param>
        /// <returns>Returns true if the binary content is created and written successfully, otherwise returns false.</returns>
        protected override bool CreateNewContent(BinaryFileAccess fileAccess)
        {
            // New content is produced by the same path as saving, so a new file gets a header and
            // the current contents.
            bool ret = 
                this.SaveContent(fileAccess);
            return ret;
        }
        /// <summary>
        /// When overridden in a derived class, reads the specified file to load the binary content.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary content.</param>
        /// <returns>Returns true if the binary content is loaded successfully, otherwise returns false.</returns>
        protected override bool LoadContent(BinaryFileAccess fileAccess)
        {
            bool ret = null != fileAccess;
            if (ret)
            {
                // Reading always starts at offset 0, because the header sits at the front of the
                // file.
                fileAccess.Position = 0;
                ret = this.ReadFile(fileAccess);
            }
            return ret;
        }
        /// <summary>
        /// When overridden in a derived class, writes the binary content to the specified file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary content.</param>
        /// <returns>Returns true if the binary content is written successfully, otherwise returns false.</returns>
        protected override bool SaveContent(BinaryFileAccess fileAccess)
        {
            // No rewind happens here. Each WriteFile implementation sets the position itself.
            bool ret = null != fileAccess;
            if (ret)
            {
                ret = this.WriteFile(fileAccess);
            }
            return ret;
        }
        #endregion

        /******************************************************************************************************************/
        #region Property & Method
        /// <summary>
        /// Gets File Format.
        /// </summary>
        public LicenseHeaderFormat HeaderFormat
        {
            get
            {
                // Created once on first access and cached. If GetHeaderFormat returns null, it is
                // called again on the next access.
                if (_header == null)
                {
                    _header = this.GetHeaderFormat();
                }
                return _header;
            }
        }
        /// <summary>
        /// Sets the license file instance.
        /// </summary>
        /// <param name="licenseFile">Gets binary instance to used an existing license file.</param>
        protected internal void SetLicenseFile(LicenseFile licenseFile)
        {
            // Replaces any earlier file. Passing null detaches the format, after which Module and
            // ModuleDefs return null.
            _licenseFile = licenseFile;
        }
        /// <summary>
        /// Gets the license file instance.
        /// </summary>
        protected internal LicenseFile LicenseFile
        {
            get
            {
                return _licenseFile;
            }
        }
        /// <summary>
        /// When overridden in a derived class, gets License Header Format.
        /// </summary>
        /// <returns>Returns License Header Format as default is implementation.</returns>
        protected abstract LicenseHeaderFormat GetHeaderFormat();
        /// <summary>
        /// When overridden in a derived class, writes the contents to the specified file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        /// <returns>Returns true if the contents is written successfully, otherwise returns false.</returns>
        protected abstract bool WriteFile(BinaryFileAccess fileAccess);
        /// <summary>
        /// When overridden in a derived class, reads the specified file to load the contents into this file.
        /// </summary>
        /// <param name="fileAccess">Gets <see cref="BinaryFileAccess"/> instance to access binary file.</param>
        /// <returns>Returns true if the contents is loaded successfully, otherwise returns false.</returns>
        protected abstract bool ReadFile(BinaryFileAccess fileAccess);
        #endregion
    }
}
