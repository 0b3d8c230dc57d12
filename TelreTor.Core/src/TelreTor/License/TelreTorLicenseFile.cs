/*
 * Sets the software code and provider code bytes for the header of license data files, and makes
 * the data file format use that header.
 */
using System.Text;

namespace TelreTor.License
{
    public class TelreTorLicenseHeader : SysLib.License.LicenseDataFileHeaderFormat
    {
        #region Constructor

        public TelreTorLicenseHeader()
        {
            SoftwareCode = "FENRELIA.TELRETOR";
        }

        #endregion

        protected override byte[] GetProviderCode()
        {

            return System.Text.Encoding.UTF8.GetBytes("SELNODEX");
        }
    }

    public class TelreTorLicenseFileFormat : SysLib.License.LicenseDataFileFormat
    {
        protected override SysLib.License.LicenseHeaderFormat GetHeaderFormat()
        {
            return new TelreTorLicenseHeader();
        }
    }
}
