namespace SysLib.License
{
    /**********************************************************************************************************************/
    #region Using Directives
    using System;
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
    public class LicenseDefinitionHeaderFormat : LicenseHeaderFormat
    {
        /******************************************************************************************************************/
        #region Fields
        private DateTime _generateDate = DateTime.Now;
        /// <summary>
        /// By default a definition is valid for 7 days after GenerateDate.
        /// </summary>
        private TimeSpan _validTil = new TimeSpan(7, 0, 0, 0);
        private string _customerSerialNumber = string.Empty;
        #endregion

        /******************************************************************************************************************/
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LicenseDefinitionHeaderFormat class.
        /// </summary>
        public LicenseDefinitionHeaderFormat()
        {
        }
        /// <summary>
        /// Released all resources used by this LicenseDefinitionHeaderFormat.
        /// </summary>
        ~LicenseDefinitionHeaderFormat()
        {
        }
        #endregion

        /******************************************************************************************************************/
        #region License Header Format
        /// <summary>
        /// Raises after this header has serialized.
        /// </summary>
        protected override void OnSerialized(BinaryBufferAccess bufAccess, out bool hasError)
        {
            // Fields are written in the order GenerateDate, ValidTil, CustomerSerialNumber, each
            // only if the previous write succeeded. OnDeserialized must read them in the same
            // order.
            hasError = null == bufAccess;
            if (!hasError)
            {
                bufAccess.Write(this.GenerateDate, out hasError);
            }
            if (!hasError)
            {
                bufAccess.Write(this.ValidTil, out hasError);
            }
            if (!hasError)
            {
                bufAccess.Write(this.CustomerSerialNumber, out hasError);
            }
        }
        /// <summary>
        /// Raises after the bytes array has deserialized to be a license header.
        /// </summary>
        protected override void OnDeserialized(BinaryBufferAccess bufAccess, out bool hasError)
        {
            hasError = null == bufAccess;
            if (!hasError)
            {
                // Loading overwrites the in-memory values, so IsValid and GetMasks then use the
                // values from the file.
                this.GenerateDate = bufAccess.Read<DateTime>(out hasError);
            }
            if (!hasError)
            {
                this.ValidTil = bufAccess.Read<TimeSpan>(out hasError);
            }
            if (!hasError)
            {
                this.CustomerSerialNumber = bufAccess.Read<string>(out hasError);
            }
        }
        /// <summary>
        /// When overridden in a derived class, gets masking bytes.
        /// </summary>
        /// <returns>Returns masking bytes or a byte array with zero length if nothings masking.</returns>
        public override byte[] GetMasks()
        {
            // The masks are the UTF-8 bytes of CustomerSerialNumber. ReadFile reads the header
            // before the definitions, so the serial from the file is in place before any record is
            // unmasked.
            return Encoding.UTF8.GetBytes(_customerSerialNumber);
        }
        #endregion

        #region Property
        /// <summary>
        /// Gets or sets definition generate date.
        /// </summary>
        [Category("Definitions")]
        [Description("Gets or sets definition generate date.")]
        public DateTime GenerateDate
        {
            get
            {
                return _generateDate;
            }
            set
            {
                _generateDate = value;
            }
        }
        /// <summary>
        /// Gets or sets time interval that the file is valid to used.
        /// </summary>
        [Category("Definitions")]
        [Description("Gets or sets time interval that the file is valid to used.")]
        public TimeSpan ValidTil
        {
            get
            {
                return _validTil;
            }
            set
            {
                _validTil = value;
            }
        }
        /// <summary>
        /// Gets or sets customer serial number.
        /// </summary>
        [Category("Definitions")]
        [Description("Gets or sets customer serial number.")]
        public string CustomerSerialNumber
        {
            get
            {
                return _customerSerialNumber;
            }
            set
            {
                _customerSerialNumber = value;
            }
        }
        /// <summary>
        /// Gets is definition file is valid to used at present time.
        /// </summary>
        [Category("Definitions")]
        [Description("Gets is definition file is valid to used at present time.")]
        public bool IsValid
        {
            get
            {
                // Valid only while the elapsed time is strictly less than ValidTil. With the 7-day
                // default, a definition generated exactly 7 days ago is already invalid. Both the
                // default date and this check use local time.
                return DateTime.Now - _generateDate < _validTil;
            }
        }
        #endregion
    }
}
