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
    #endregion

    /**********************************************************************************************************************/
    /// <summary>
    /// Implements a binary license file.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class LicenseFile : BinaryFile
    {
        /******************************************************************************************************************/
        #region Fields
        private LicenseFileFormat _fileFormat = null;
        #endregion

        /******************************************************************************************************************/
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LicenseFile class.
        /// </summary>
        public LicenseFile()
        {
        }
        /// <summary>
        /// Released all resources used by this LicenseFile.
        /// </summary>
        ~LicenseFile()
        {
            // The finalizer clears the format's back-link so the format no longer refers to this
            // file.
            if (_fileFormat != null)
            {
                _fileFormat.SetLicenseFile(null);
            }
            _fileFormat = null;
        }
        #endregion

        /******************************************************************************************************************/
        #region Binary File
        /// <summary>
        /// When overridden in a derived class, gets binary file format used by this license file.
        /// </summary>
        /// <returns>Returns instance of LicenseFileFormat implementation for used to this license file.</returns>
        protected override BinaryFileFormat GetFileFormat()
        {
            // BinaryFile reads and writes through this format. It is null until SetFileFormat is
            // called with an instance.
            return _fileFormat;
        }
        #endregion

        /******************************************************************************************************************/
        #region Property & Method
        /// <summary>
        /// Gets File Format.
        /// </summary>
        [Category("Format")]
        [Description("Gets File Format.")]
        public LicenseFileFormat FileFormat
        {
            get
            {
                return _fileFormat;
            }
        }
        /// <summary>
        /// Sets file format.
        /// </summary>
        /// <param name="fileFormat">Gets LicenseFileFormat instance to used when read/write license data file.</param>
        protected void SetFileFormat(LicenseFileFormat fileFormat)
        {
            // The back-link is set before OnSetFileFormat runs, so an override sees a format that
            // is already attached to this file.
            _fileFormat = fileFormat;
            if (_fileFormat != null)
            {
                _fileFormat.SetLicenseFile(this);
            }
            this.OnSetFileFormat();
        }
        /// <summary>
        /// Raises when a LicenseFileFormat instance is set.
        /// </summary>
        protected virtual void OnSetFileFormat()
        {
        }
        #endregion
    }
}
