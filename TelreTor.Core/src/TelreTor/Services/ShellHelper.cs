using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SysLib.Office;
using SysLib.Office.PowerPoint;

namespace TelreTor.Services
{
    /// <summary>
    /// Hands a deck to PowerPoint and shows a file's properties.
    /// </summary>
    public static class ShellHelper
    {
        #region Win32
        private const int SW_SHOW = 5;
        private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public string lpVerb;
            public string lpFile;
            public string lpParameters;
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);
        #endregion

        /// <summary>
        /// Shows PowerPoint and opens fileName in it; an empty name only shows PowerPoint. This
        /// goes through automation, so the deck opens in the instance the monitor watches.
        /// </summary>
        public static void RunPPT(string fileName)
        {
            COMInstance app = COMInstance.CreateAutomation(PPTApplication.PROGID);
            if (app.IsValid() == false)
            {
                MessageBox.Show("PowerPoint could not be started." + Environment.NewLine + (app.Exception == null ? string.Empty : app.Exception.Message), "TelreTor Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                app.Dispose();
                return;
            }

            app.Write("Visible", true).Dispose();
            if (fileName != null && fileName != string.Empty)
            {
                COMInstance presentations = app.Get("Presentations");
                COMInstance pres = presentations.Call("Open", fileName);
                if (pres.HasError)
                {
                    MessageBox.Show("PowerPoint could not open " + fileName + "." + Environment.NewLine + pres.Exception.Message, "TelreTor Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                pres.Dispose();
                presentations.Dispose();
            }
            app.Dispose();
        }

        /// <summary>
        /// Opens the shell's properties dialog of fileName; where there is no Windows shell, a
        /// message lists the file's name, size and times.
        /// </summary>
        public static void ShowFileProperties(string fileName)
        {
            try
            {
                SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
                info.cbSize = Marshal.SizeOf(info);
                info.lpVerb = "properties";
                info.lpFile = fileName;
                info.nShow = SW_SHOW;
                info.fMask = SEE_MASK_INVOKEIDLIST;
                ShellExecuteEx(ref info);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                FileInfo file = new FileInfo(fileName);
                string text = file.Exists
                    ? string.Format("{0}{5}{5}Folder: {1}{5}Size: {2:N0} bytes{5}Created: {3}{5}Modified: {4}", file.Name, file.DirectoryName, file.Length, file.CreationTime, file.LastWriteTime, Environment.NewLine)
                    : fileName + Environment.NewLine + Environment.NewLine + "The file does not exist.";
                MessageBox.Show(text, "Properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
