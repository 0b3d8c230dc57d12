namespace SysLib.License
{
    /**********************************************************************************************************************/
    #region Using Directives
    using System.Collections.Generic;
    using System.ComponentModel;
    #endregion

    /**********************************************************************************************************************/
    /// <summary>
    /// Implements license definition file: the module values a licence grants, applied to the
    /// license data file by LicenseService.ApplyLicense.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class LicenseDefinitionFile : LicenseFile
    {
        /******************************************************************************************************************/
        #region Fields
        private List<LicenseModuleDefinition> _moduleDefs = new List<LicenseModuleDefinition>();
        #endregion

        /******************************************************************************************************************/
        #region Constructors
        /// <summary>
        /// Initializes a new instatnce of the license definition file.
        /// </summary>
        private LicenseDefinitionFile()
        {
        }
        /// <summary>
        /// Initializes a new instatnce of the license definition file.
        /// </summary>
        /// <param name="fileFormat">Gets a format to used to decode the license definition file.</param>
        public LicenseDefinitionFile(LicenseDefinitionFileFormat fileFormat)
            : this()
        {
            this.SetFileFormat(fileFormat);
        }
        #endregion

        /******************************************************************************************************************/
        #region Property
        /// <summary>
        /// Gets the module definitions read from the file.
        /// </summary>
        internal List<LicenseModuleDefinition> ModuleDefs
        {
            get
            {
                return _moduleDefs;
            }
        }
        #endregion
    }
}
