using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SysLib;
using SysLib.IO;
using TelreTor.Forms;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The program's start: the loading steps, the tray menu, the Designer window, and the exit
    /// from the tray that saves the window layout.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ProgramStartsToTheDesignerAndExitsFromTheTray()
        {
            string[] result;
            try
            {
                result = new StartRun().Run();
            }
            finally
            {
                // The exit marks the application as ending; a fresh manager lets the other tests
                // start services again.
                typeof(ApplicationManager).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }

            Assert.Contains("Finished", result[0]);
            Assert.DoesNotContain("[failed]", result[0]);
            Assert.Equal(typeof(DesignerWindow).Name, result[1]);
            foreach (string command in new[] { "Designer", "Command Bar", "Receiver", "Properties", "License", "Exit" })
                Assert.Contains(command, result[2].Split('|'));
            Assert.Equal("True", result[3]);
            Assert.True(File.Exists(result[4]), result[4]);
        }
    }

    /// <summary>
    /// Runs the start and reports what it saw.
    /// </summary>
    public class StartRun
    {
        public string[] Run()
        {
            List<string> steps = new List<string>();
            string[] result = new string[5];
            DialogOptionManager.Instance.LoadDialogOptions();
            DialogOptionManager.Instance.Options.LicenseDialig.ShowOnStartUp = false;
            DialogOptionManager.Instance.SaveDialogOptions();
            MessageSenders.Instance.MessageUpdated += delegate(object sender, MessageSenderEventArgs e)
            {
                steps.Add((e.State.IsError ? "[failed] " : "") + e.Message);
            };

            Timer timer = new Timer();
            timer.Interval = 200;
            int ticks = 0;
            timer.Tick += delegate
            {
                // Gives up after a minute, so that a start that never reaches the Designer ends too.
                if (!(ApplicationManager.Instance.MainForm is DesignerWindow) && ++ticks < 300)
                    return;
                timer.Stop();
                result[1] = ApplicationManager.Instance.MainForm == null ? "" : ApplicationManager.Instance.MainForm.GetType().Name;
                List<string> texts = new List<string>();
                ToolStripItem exit = null;
                ContextMenuStrip tray = ApplicationManager.Instance.SystemTray.ContextMenuStrip;
                foreach (ToolStripItem item in tray == null ? new ToolStripItem[0] : (System.Collections.IEnumerable)tray.Items)
                {
                    texts.Add(item.Text);
                    if (item.Text == "Exit")
                        exit = item;
                    ToolStripMenuItem menu = item as ToolStripMenuItem;
                    if (menu != null)
                        foreach (ToolStripItem child in menu.DropDownItems)
                            texts.Add(child.Text);
                }
                result[2] = string.Join("|", texts.ToArray());
                result[3] = WindowService.Instance.IsVisible(WindowType.CommandBar).ToString();
                // Exit as the user does: a click on the tray menu's item.
                if (exit != null)
                    exit.PerformClick();
                else
                    ApplicationManager.Instance.Exit();
            };
            timer.Start();

            ApplicationManager.Instance.SystemTray = new NotifyIcon();
            ApplicationManager.Instance.Run(new LoadingWindow());
            timer.Dispose();

            result[0] = string.Join("|", steps.ToArray());
            result[4] = Paths.Apps.LocalApplicationDataDirectory + "/" + Paths.Assemblies.ApplicationFileName + "/Configurations/TelreTor.Forms.Settings.xml";
            return result;
        }
    }
}
