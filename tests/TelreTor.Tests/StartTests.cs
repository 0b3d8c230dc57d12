using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SysLib;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The program's start: TelreTor.exe's Main runs in an application domain of its own (fresh
    /// services and windows, as in a process of its own), and is ended through its tray menu.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Watches the program from inside its domain and ends it with the tray's Exit item.
        /// </summary>
        public class TrayDriver : MarshalByRefObject
        {
            public readonly List<string> Seen = new List<string>();

            public void Watch()
            {
                DialogOptionManager.Instance.LoadDialogOptions();
                DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp = false;
                DialogOptionManager.Instance.SaveDialogOptions();
                MessageSenders.Instance.MessageUpdated += delegate(object sender, MessageSenderEventArgs e)
                {
                    lock (Seen) Seen.Add((e.State.IsError ? "failed: " : "") + e.Message);
                };
                Thread watcher = new Thread(delegate()
                {
                    for (int i = 0; i < 600 && !(ApplicationManager.Instance.MainForm is TelreTor.Forms.DesignerWindow && ApplicationManager.Instance.MainForm.Visible); i++)
                        Thread.Sleep(100);
                    Form main = ApplicationManager.Instance.MainForm;
                    main.Invoke((MethodInvoker)delegate
                    {
                        lock (Seen) Seen.Add("main: " + main.GetType().Name);
                        ToolStripItem exit = null;
                        foreach (ToolStripItem item in ApplicationManager.Instance.SystemTray.ContextMenuStrip.Items)
                        {
                            lock (Seen) Seen.Add("tray: " + item.Text);
                            if (item.Text == "Exit") exit = item;
                        }
                        exit.PerformClick();
                    });
                });
                watcher.IsBackground = true;
                watcher.Start();
            }

            public void RunProgram()
            {
                typeof(TelreTor.Forms.DesignerWindow).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }

            public string[] Report()
            {
                lock (Seen) return Seen.ToArray();
            }
        }

        [Fact]
        public void ProgramLoadsShowsTheDesignerAndExitsFromTheTray()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath);
            string layout = Path.Combine(Path.Combine(Path.Combine(TestEnvironment.DataHome, "TelreTor"), "Configurations"), "TelreTor.Forms.Settings.xml");
            File.Delete(layout);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = folder;
            setup.ShadowCopyFiles = "false";
            AppDomain domain = AppDomain.CreateDomain("TelreTor", null, setup);
            TrayDriver driver = (TrayDriver)domain.CreateInstanceFromAndUnwrap(Path.Combine(folder, "TelreTor.Tests.dll"), typeof(TrayDriver).FullName);
            driver.Watch();
            Exception failure = null;
            Thread program = new Thread(delegate()
            {
                try { driver.RunProgram(); }
                catch (Exception ex) { failure = ex; }
            });
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            Assert.True(program.Join(90000), "the program did not end through its tray's Exit: " + string.Join(" | ", driver.Report()));
            Assert.Null(failure);
            string[] seen = driver.Report();
            Assert.Equal(new[] { "Licence and settings", "Timer", "Windows", "PowerPoint", "Project and question modes",
                "Devices and local room server", "Data broker", "Finished" }, Array.FindAll(seen, s => !s.Contains(":")));
            Assert.Contains("main: DesignerWindow", seen);
            Assert.Contains("tray: Receiver", seen);
            Assert.True(File.Exists(layout), "the window layout was not saved at exit");
        }
    }
}
