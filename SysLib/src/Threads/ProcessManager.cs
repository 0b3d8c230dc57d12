using System;
using System.Diagnostics;

namespace SysLib.Threads
{
    /// <summary>
    /// Looks after helper processes that the system starts for the application.
    /// </summary>
    public sealed class ProcessManager
    {
        private static readonly ProcessManager _instance = new ProcessManager();

        private ProcessManager()
        {
        }

        public static ProcessManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Ends the console input-method processes (conime) that opening a shell window leaves behind.
        /// </summary>
        public void KillConsoleIME()
        {
            foreach (Process p in Process.GetProcessesByName("conime"))
            {
                try
                {
                    p.Kill();
                }
                catch (Exception)
                {
                }
                finally
                {
                    p.Dispose();
                }
            }
        }
    }
}
