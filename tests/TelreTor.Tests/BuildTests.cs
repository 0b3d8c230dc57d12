using System.IO;
using Xunit;

namespace TelreTor.Tests
{
    public class BuildTests
    {
        [Fact]
        public void PluginsLandBesideTheProgram()
        {
            // The plug-ins are loaded by file name from the program's folder.
            string dir = System.AppDomain.CurrentDomain.BaseDirectory;
            foreach (string dll in new[] { "OpenedMode.dll", "PiorityMode.dll", "StandardMode.dll", "Phase2Service.dll" })
                Assert.True(File.Exists(Path.Combine(dir, dll)), dll);
        }
    }
}
