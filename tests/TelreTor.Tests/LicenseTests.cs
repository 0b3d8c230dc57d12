using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SysLib.License;
using SysLib.Services;
using TelreTor.License;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The licence data file through LicenseService, as the start opens it, and the trial check
    /// that enables or refuses the features.
    /// </summary>
    public class LicenseTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "TelreTorLicense-" + Guid.NewGuid().ToString("N") + ".lic");

        public void Dispose()
        {
            LicenseService.Instance.Close();
            File.Delete(_file);
        }

        private static void Open(string file)
        {
            LicenseService.Instance.Open(file, new TelreTorLicenseFileFormat());
        }

        [Fact]
        public void OpensLicenceDataWithTheProgramModules()
        {
            Open(_file);

            Assert.True(LicenseService.Instance.LicenseDatabaseFile.IsOpened);
            Assert.True(new FileInfo(_file).Length > 1024);
            string[] signatures = LicenseService.Instance.GetModules().Select(m => m.Signature).OrderBy(s => s).ToArray();
            Assert.Equal(new[] { "2D Mode", "Opened End Mode", "Standard Mode", "WiFi Service" }, signatures);
        }

        [Fact]
        public void ModuleWithinItsTrialEnablesItsControl()
        {
            Open(_file);
            Button play = new Button();
            play.Enabled = false;
            TelreTorLicenseValidateResult result = new TelreTorLicenseValidateResult();

            LicenseService.Instance.Verify("Standard Mode", play, true);
            LicenseService.Instance.Verify("Standard Mode", result, true);

            Assert.True(play.Enabled);
            Assert.False(result.IsExpired);
        }

        [Fact]
        public void ModulePastItsLimitTimeStaysExpiredAfterReopening()
        {
            Open(_file);
            LicenseService.Instance.LicenseDatabaseFile.GetModule("Standard Mode").LimitTime = TimeSpan.Zero;
            LicenseService.Instance.Save();
            LicenseService.Instance.Close();

            Open(_file);
            Button play = new Button();
            TelreTorLicenseValidateResult result = new TelreTorLicenseValidateResult();
            LicenseService.Instance.Verify("Standard Mode", play, true);
            LicenseService.Instance.Verify("Standard Mode", result, true);

            Assert.False(play.Enabled);
            Assert.True(result.IsExpired);
            // The other modules keep their own trial.
            TelreTorLicenseValidateResult other = new TelreTorLicenseValidateResult();
            LicenseService.Instance.Verify("2D Mode", other, true);
            Assert.False(other.IsExpired);
        }

        [Fact]
        public void DefinitionWithoutTheMatchingSerialNumberIsRefused()
        {
            Open(_file);
            string defName = _file + ".def";
            LicenseDefinitionFile def = new LicenseDefinitionFile(new TelreTorLicenseDefinitionFileFormat());
            try
            {
                Assert.True(def.Open(defName));
                Assert.Equal(LicenseApplyResult.SerialNumberMisMatch, LicenseService.Instance.ApplyLicense(def));
            }
            finally
            {
                def.Close();
                File.Delete(defName);
            }
        }
    }

    /// <summary>
    /// SysLib's file access (job L10): a text file written and read back through FileEx.
    /// </summary>
    public class FileExTests
    {
        [Fact]
        public void TextWrittenThroughFileExReadsBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "TelreTorFileEx-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                SysLib.IO.FileExOptions options = new SysLib.IO.FileExOptions();
                options.StorageName = file;
                options.StorageAccessMode = SysLib.IO.StorageAccessMode.Write;
                using (SysLib.IO.FileEx writer = new SysLib.IO.FileEx(options))
                {
                    writer.Open();
                    writer.Text.WriteLine("Question 1");
                }

                options.StorageAccessMode = SysLib.IO.StorageAccessMode.Read;
                using (SysLib.IO.FileEx reader = new SysLib.IO.FileEx(options))
                {
                    reader.Open();
                    Assert.Equal("Question 1", reader.Text.ReadLine());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
