/*
 * Sets the software code and provider code bytes for the header of license definition files, and
 * makes the definition file format use that header.
 */
using System.Text;

namespace TelreTor.License
{
    public class TelreTorLicenseDefinitionHeader : SysLib.License.LicenseDefinitionHeaderFormat
    {
        #region Constructor

        public TelreTorLicenseDefinitionHeader()
        {
            SoftwareCode = "FENRELIA.TELRETOR";
        }

        #endregion

        protected override byte[] GetProviderCode()
        {

            return System.Text.Encoding.UTF8.GetBytes("SELNODEX");
        }
    }

    public class TelreTorLicenseDefinitionFileFormat : SysLib.License.LicenseDefinitionFileFormat
    {
        protected override SysLib.License.LicenseHeaderFormat GetHeaderFormat()
        {
            return new TelreTorLicenseDefinitionHeader();
        }
    }
}
