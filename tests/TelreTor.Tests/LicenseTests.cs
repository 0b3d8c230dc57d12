using System;
using System.IO;
using SysLib.License;
using TelreTor.License;
using Xunit;

namespace TelreTor.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void Scratch()
        {
            string file = Path.Combine(Path.GetTempPath(), "lic-scratch-" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                var f = new LicenseDataFile(new TelreTorLicenseFileFormat());
                Assert.True(f.Open(file));
                var m = f.GetModule("Standard Mode");
                Assert.NotNull(m);
                DateTime inst = m.InstalledDate;
                m.LimitTime = TimeSpan.FromMinutes(3);
                Assert.True(f.Save());
                f.Close();
                var g = new LicenseDataFile(new TelreTorLicenseFileFormat());
                Assert.True(g.Open(file));
                var n = g.GetModule("Standard Mode");
                Assert.Equal(TimeSpan.FromMinutes(3), n.LimitTime);
                Assert.Equal(inst, n.InstalledDate);
                Assert.Equal(LicenseMode.NoExpire, n.LicenseMode);
                Assert.Equal(4, g.GetModules().Length);
                g.Close();
            }
            finally { File.Delete(file); }
        }
    }
}
