using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SysLib;
using TelreTor.Configs;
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
            private Thread _program;

            public void Watch(bool moveDesigner, string project)
            {
                DialogOptionManager.Instance.LoadDialogOptions();
                DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp = false;
                DialogOptionManager.Instance.SaveDialogOptions();
                if (project != string.Empty)
                {
                    TelreTorConfigManager.Instance.LoadSettings();
                    TelreTorConfigManager.Instance.SaveNetworkConfig(new NetworkConfig("localhost", true));
                    TelreTorConfigManager.Instance.SavePasswordConfig(new PasswordConfig("B1", "3", "301", "1234"));
                }
                MessageSenders.Instance.MessageUpdated += delegate(object sender, MessageSenderEventArgs e)
                {
                    lock (Seen) Seen.Add((e.State.IsError ? "failed: " : "") + e.Message);
                };
                TelreTorDatabase.Instance.OnConnected += delegate
                {
                    lock (Seen) Seen.Add("project opened on the program's thread: " + (Thread.CurrentThread == _program));
                };
                Thread watcher = new Thread(delegate()
                {
                    for (int i = 0; i < 600 && !(ApplicationManager.Instance.MainForm is TelreTor.Forms.DesignerWindow && ApplicationManager.Instance.MainForm.Visible
                        && ProjectService.Instance.DatabaseFileName == project); i++)
                        Thread.Sleep(100);
                    Form main = ApplicationManager.Instance.MainForm;
                    lock (Seen) Seen.Add("room 301: " + new TelreTor.Networks.TelreTorPhase2Client().Query("localhost", "1234", "301").ClassPassword);
                    main.Invoke((MethodInvoker)delegate
                    {
                        Dictionary<string, ToolStripItem> tray = new Dictionary<string, ToolStripItem>();
                        foreach (ToolStripItem item in ApplicationManager.Instance.SystemTray.ContextMenuStrip.Items)
                            tray[item.Text] = item;
                        lock (Seen)
                        {
                            Seen.Add("main: " + main.GetType().Name + " at " + main.Location);
                            Seen.Add("tray: " + string.Join(", ", new List<string>(tray.Keys).ToArray()));
                        }
                        tray["Receiver"].PerformClick();
                        lock (Seen) Seen.Add("receiver shown: " + WindowService.Instance.IsVisible(WindowType.Receiver));
                        // The command bar, its commands' windows included, is on screen and clear of the timer Play shows.
                        WindowService.Instance.ShowWindow(WindowType.TimeCounter);
                        Rectangle timer = ((Form)WindowService.Instance[WindowType.TimeCounter]).Bounds;
                        foreach (Form f in Application.OpenForms)
                            if (f.Visible && (f is TelreTor.Forms.CommandBarWindow || f is TelreTor.Forms.MenuWindow))
                                lock (Seen) Seen.Add("bar part clear: " + (f.Top >= 0 && !f.Bounds.IntersectsWith(timer)));
                        if (moveDesigner)
                            main.Location = new System.Drawing.Point(40, 30);
                        for (int i = 0; i < 10; i++) // lets the window system take the move
                        {
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                        tray["Exit"].PerformClick();
                        // A late event's handler pumping messages, as DataBroker's does, after the exit.
                        Application.DoEvents();
                    });
                });
                watcher.IsBackground = true;
                watcher.Start();
            }

            public void RunProgram(string[] args)
            {
                _program = Thread.CurrentThread;
                typeof(TelreTor.Forms.DesignerWindow).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }

            public string[] Report()
            {
                lock (Seen) return Seen.ToArray();
            }
        }

        private static string[] Run(bool moveDesigner, params string[] args)
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = folder;
            setup.ShadowCopyFiles = "false";
            // A new process starts with no project asked for by another instance.
            ApplicationManager.Instance.Shares["DatabaseFileName"] = string.Empty;
            AppDomain domain = AppDomain.CreateDomain("TelreTor", null, setup);
            TrayDriver driver = (TrayDriver)domain.CreateInstanceFromAndUnwrap(Path.Combine(folder, "TelreTor.Tests.dll"), typeof(TrayDriver).FullName);
            driver.Watch(moveDesigner, args.Length > 0 ? args[0] : string.Empty);
            Exception failure = null;
            Thread program = new Thread(delegate()
            {
                try { driver.RunProgram(args); }
                catch (Exception ex) { failure = ex; }
            });
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            Assert.True(program.Join(90000), "the program did not end through its tray's Exit: " + string.Join(" | ", driver.Report()));
            Assert.Null(failure);
            return driver.Report();
        }

        [Fact]
        public void ProgramLoadsShowsTheDesignerAndExitsFromTheTrayKeepingItsLayout()
        {
            string layout = Path.Combine(Path.Combine(Path.Combine(TestEnvironment.DataHome, "TelreTor"), "Configurations"), "TelreTor.Forms.Settings.xml");
            File.Delete(layout);

            string[] seen = Run(true);
            Assert.Equal(new[] { "Licence and settings", "Timer", "Windows", "PowerPoint", "Project and question modes",
                "Devices and local room server", "Data broker", "Finished" }, Array.FindAll(seen, s => !s.Contains(":")));
            Assert.Contains("receiver shown: True", seen);
            Assert.Contains("bar part clear: True", seen);
            Assert.DoesNotContain("bar part clear: False", seen);
            string tray = Array.Find(seen, s => s.StartsWith("tray: "));
            foreach (string command in new[] { "Designer", "Receiver", "Graph", "Contest", "Properties", "License", "Help", "About", "Exit" })
                Assert.Contains(command, tray);
            Assert.True(File.Exists(layout), "the window layout was not saved at exit");

            // The second start names a project on the command line, with a room password saved and
            // the local room server on.
            string project = Path.Combine(TestEnvironment.DataHome, "start.mcdb2");
            TelreTorDatabase.Instance.CreateNewDatabase(project);
            seen = Run(false, project);
            Assert.Contains("main: DesignerWindow at {X=40,Y=30}", seen);
            Assert.Contains("project opened on the program's thread: True", seen);
            int registered = Array.IndexOf(seen, "Password is registered to room server.");
            Assert.True(registered >= 0 && registered < Array.IndexOf(seen, "Devices and local room server"), string.Join(" | ", seen));
            Assert.Contains("room 301: 1234", seen);
        }
    }
}
