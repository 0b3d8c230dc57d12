using System;
using System.IO;
using System.Windows.Forms;

using SysLib;
using TelreTor.Forms;

namespace TelreTor
{
    /// <summary>
    /// The start of TelreTor.exe.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Puts the icon in the tray, takes a project file from the command line and runs the
        /// loading window, which starts the services and then switches to the Designer window.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            NotifyIcon tray = new NotifyIcon();
            tray.Text = Configs.AppInfo.ManagerName;
            ApplicationManager.Instance.SystemTray = tray;

            // Another TelreTor process or ProjectService reads this entry to open a project.
            ApplicationManager.Instance.Shares.Create("DatabaseFileName");
            if (args.Length > 0 && File.Exists(args[0]))
            {
                ApplicationManager.Instance.Shares["DatabaseFileName"] = Path.GetFullPath(args[0]);
            }

            tray.Visible = true;
            ApplicationManager.Instance.Run(new LoadingWindow());

            tray.Visible = false;
            tray.Dispose();
        }
    }
}
