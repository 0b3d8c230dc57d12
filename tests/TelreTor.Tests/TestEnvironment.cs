using System;
using System.IO;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace TelreTor.Tests
{
    /// <summary>
    /// Points the user's local application data (settings, logs, licence data, window layout) at a
    /// fresh temporary folder before any test runs, so that tests never touch the real one.
    /// </summary>
    internal static class TestEnvironment
    {
        public static string DataHome { get; private set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            // A second application domain of this run (the start test's) keeps the run's folder.
            DataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (DataHome != null && Path.GetFileName(DataHome).StartsWith("telretor-tests-"))
                return;
            DataHome = Path.Combine(Path.GetTempPath(), "telretor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            AppDomain.CurrentDomain.ProcessExit += delegate
            {
                try { Directory.Delete(DataHome, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            };
        }
    }
}
