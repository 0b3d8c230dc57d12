namespace SysLib.License
{
    /**********************************************************************************************************************/
    #region Using Directives
    using System.Reflection;
    using System.ComponentModel;
    using System.Security.Cryptography;
    using SysLib;
    using SysLib.IO;
    using SysLib.IO.Binary;
    #endregion

    /**********************************************************************************************************************/
    /// <summary>
    /// Implements license data file.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class LicenseDataFile : LicenseFile
    {
        /******************************************************************************************************************/
        #region Fields
        private LicenseModuleManager _manager = new LicenseModuleManager();
        #endregion

        /******************************************************************************************************************/
        #region Constructors
        /// <summary>
        /// Initializes a new instatnce of the license data file.
        /// </summary>
        private LicenseDataFile()
        {
        }
        /// <summary>
        /// Initializes a new instatnce of the license data file.
        /// </summary>
        /// <param name="fileFormat">Gets a format to used to encode the license data file.</param>
        public LicenseDataFile(LicenseDataFileFormat fileFormat)
            : this()
        {
            // SetFileFormat sets the format's back-link to this file before calling
            // OnSetFileFormat, so constructing with a non-null format loads the license modules
            // straight away.
            this.SetFileFormat(fileFormat);
        }
        /// <summary>
        /// Released all resources used by this LicenseDataFile.
        /// </summary>
        ~LicenseDataFile()
        {
            // The finalizer empties the manager and then drops it. The public methods below check
            // for a null manager because of this.
            if (_manager != null)
            {
                _manager.Clear();
            }
            _manager = null;
        }
        #endregion

        /******************************************************************************************************************/
        #region Property & Method
        /// <summary>
        /// Gets module manager instance.
        /// </summary>
        internal LicenseModuleManager Module
        {
            get
            {
                // LicenseDataFileFormat has no manager of its own. It reaches this one through its
                // LicenseFile link, so the format must be attached to this file before it reads or
                // writes modules.
                return _manager;
            }
        }
        /// <summary>
        /// Raises when a LicenseDataFileFormat instance is set.
        /// </summary>
        protected override void OnSetFileFormat()
        {
            // A non-null format loads the license modules into the manager. Setting a null format
            // clears them, so a file without a format holds no modules.
            if (this.FileFormat != null)
            {
                if (_manager != null)
                {
                    _manager.LoadLicenseModules();
                }
            }
            else
            {
                if (_manager != null)
                {
                    _manager.Clear();
                }
            }
        }
        /// <summary>
        /// Gets license module list.
        /// </summary>
        /// <returns>Returns license module array, or returns null if has no module in this file.</returns>
        public LicenseModule[] ToArray()
        {
            // Returns null only when the manager has been released. Otherwise it returns whatever
            // the manager returns, which may be null when there are no modules.
            if (_manager != null)
            {
                return _manager.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Gets license module list with the signature.
        /// </summary>
        /// <param name="signature">Gets string as a license module signature.</param>
        /// <returns>Returns license module array, or returns null if has no module registered to this license manager.</returns>
        public LicenseModule[] ToArray(string signature)
        {
            if (_manager != null)
            {
                // Same pass-through as ToArray(): null here means the manager has been released.
                return _manager.ToArray(signature);
            }
            return null;
        }
        /// <summary>
        /// Gets license module list with the signature.
        /// </summary>
        /// <returns>Returns string array as signature list, or returns null if has no module registered to this license manager.</returns>
        public string[] GetSignatures()
        {
            if (_manager != null)
            {
                // Same pass-through: null here means the manager has been released.
                return _manager.GetSignatures();
            }
            return null;
        }
        /// <summary>
        /// Gets license module list.
        /// </summary>
        /// <returns>Returns license module array, or returns null if has no module registered to this license manager.</returns>
        public LicenseModule[] GetModules()
        {
            if (_manager != null)
            {
                // Same pass-through: null here means the manager has been released.
                return _manager.GetModules();
            }
            return null;
        }
        /// <summary>
        /// Gets license module list with the signature.
        /// </summary>
        /// <param name="signature">Gets string as a license module signature.</param>
        /// <returns>Returns license module array, or returns null if has no module registered to this license manager.</returns>
        public LicenseModule GetModule(string signature)
        {
            if (_manager != null)
            {
                // Same pass-through: null here means the manager has been released.
                return _manager.GetModule(signature);
            }
            return null;
        }
        #endregion
    }
}
