namespace SysLib.License
{
    /**********************************************************************************************************************/
    #region Using Directives
    using System.Text;
    using System.ComponentModel;
    using SysLib;
    using SysLib.IO;
    using SysLib.IO.Binary;
    using SysLib.Security;
    #endregion

    /**********************************************************************************************************************/
    /// <summary>
    /// Implements a license data file header format.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LicenseDataFileHeaderFormat : LicenseHeaderFormat
    {
        /******************************************************************************************************************/
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LicenseDataFileHeaderFormat class.
        /// </summary>
        public LicenseDataFileHeaderFormat()
        {
        }
        /// <summary>
        /// Released all resources used by this LicenseDataFileHeaderFormat.
        /// </summary>
        ~LicenseDataFileHeaderFormat()
        {
        }
        #endregion

        /******************************************************************************************************************/
        #region License Header Format
        /// <summary>
        /// Gets serial number for this header.
        /// </summary>
        private string GetSerialNumber()
        {
            // The serial key is the UTF-8 text of Signature and ProviderCode plus SoftwareCode,
            // joined by underscores. For example, "AB", "XY" and 7 give "AB_XY_7". Personal
            // licenses derive the serial from the key alone.
            string ret = string.Empty;
            if (this.LicenseType == LicenseType.Personal)
            {
                string key = 
                    string.Format("{0}_{1}_{2}", 
                        Encoding.UTF8.GetString(this.Signature), 
                        Encoding.UTF8.GetString(this.ProviderCode), 
                        this.SoftwareCode);
                ret = CryptoOps.GenerateSerialNumber(key);
            }
            else if (this.LicenseType == LicenseType.Corporate)
            {
                string key =
                    string.Format("{0}_{1}_{2}",
                        Encoding.UTF8.GetString(this.Signature),
                        Encoding.UTF8.GetString(this.ProviderCode), 
                        this.SoftwareCode);
                ret = CryptoOps.GenerateSerialNumber(key, this.CustomerName);
            }
            else
            {
                string key =
                    string.Format("{0}_{1}_{2}",
                        Encoding.UTF8.GetString(this.Signature),
                        Encoding.UTF8.GetString(this.ProviderCode), 
                        this.SoftwareCode);
                ret = CryptoOps.GenerateSerialNumber(key, this.CustomerName);
            }
            return ret;
        }
        /// <summary>
        /// Raises after this header has serialized.
        /// </summary>
        protected override void OnSerialized(BinaryBufferAccess bufAccess, out bool hasError)
        {
            hasError = null == bufAccess;
            // Only a 64-bit hash of the serial number is stored. OnDeserialized recomputes the
            // hash from the loaded header fields and compares the two.
            long number = CryptoOps.GetInt64HashCode(this.GetSerialNumber());
            bufAccess.Write(number, out hasError);
        }
        /// <summary>
        /// Raises after the bytes array has deserialized to be a license header.
        /// </summary>
        protected override void OnDeserialized(BinaryBufferAccess bufAccess, out bool hasError)
        {
            hasError = null == bufAccess;
            if (!hasError)
            {
                long number = bufAccess.Read<long>(out hasError);
                // A mismatch marks the header as bad, for example when any field feeding the
                // serial differs from the values the file was written with.
                if (number != CryptoOps.GetInt64HashCode(this.GetSerialNumber()))
                {
                    hasError = true;
                }
            }
        }
        /// <summary>
        /// When overridden in a derived class, gets masking bytes.
        /// </summary>
        /// <returns>Returns masking bytes or a byte array with zero length if nothings masking.</returns>
        public override byte[] GetMasks()
        {
            // The masks are the UTF-8 bytes of the serial number. Changing any field that feeds
            // the serial therefore changes how module payloads are unmasked.
            return Encoding.UTF8.GetBytes(this.GetSerialNumber());
        }
        #endregion

        #region Property
        /// <summary>
        /// Gets the serial number.
        /// </summary>
        [Category("License")]
        [Description("Gets the serial number.")]
        public string SerialNumber
        {
            get
            {
                // Recomputed on every access; nothing is cached.
                return this.GetSerialNumber();
            }
        }
        #endregion
    }
}
