using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SysLib.IO;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The program's start, as the README runs it: TelreTor.exe under Mono in a process of its own.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ProgramStartsItsServicesAndKeepsRunning()
        {
            // The child process shares this test run's local application data (XDG_DATA_HOME).
            DialogOptionManager.Instance.LoadDialogOptions();
            DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp = false;
            DialogOptionManager.Instance.SaveDialogOptions();
            string home = Path.Combine(Paths.Apps.LocalApplicationDataDirectory, "TelreTor");
            string settings = Path.Combine(Path.Combine(home, "Configurations"), "TelreTorSettings.cdb");
            string licence = Path.Combine(home, "License.dat");

            ProcessStartInfo info = new ProcessStartInfo("mono", "TelreTor.exe");
            info.WorkingDirectory = Paths.Assemblies.ApplicationDirectory;
            info.UseShellExecute = false;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(info))
            {
                try
                {
                    for (int i = 0; i < 600 && !(File.Exists(settings) && File.Exists(licence)); i++)
                        Thread.Sleep(100);
                    Thread.Sleep(3000);
                    Assert.True(File.Exists(settings), settings);
                    Assert.True(File.Exists(licence), licence);
                    Assert.False(program.HasExited, "the program ended on its own");
                }
                finally
                {
                    if (!program.HasExited)
                        program.Kill();
                    program.WaitForExit(10000);
                }
            }
        }
    }
}
