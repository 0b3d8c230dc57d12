using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using SysLib;
using SysLib.IO;
using SysLib.Services;
using TelreTor.Configs;
using TelreTor.Controls;
using TelreTor.Forms;
using TelreTor.Resources;

namespace TelreTor.Services
{
    /// <summary>
    /// The loading sequence of the program and its reverse at exit: licence, settings, services in
    /// the order they depend on each other, and the windows registered with WindowService.
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// The licence data of this user.
        /// </summary>
        public static string LicenseFileName
        {
            get { return Path.Combine(Path.Combine(Paths.Apps.LocalApplicationDataDirectory, Paths.Assemblies.ApplicationFileName), "License.dat"); }
        }

        /// <summary>
        /// Starts everything; each step reports through MessageSenders. Runs on the UI thread, after
        /// the loading window has become the main form.
        /// </summary>
        public static void Start()
        {
            Step(ModuleType.Config, "Licence and settings", delegate
            {
                LicenseService.Instance.Open(LicenseFileName, new TelreTor.License.TelreTorLicenseFileFormat());
                LicenseService.Instance.Start();
                DialogOptionManager.Instance.LoadDialogOptions();
                TelreTorConfigManager.Instance.LoadSettings();
                TelreTorConfigManager.Instance.Start();
            });
            Step(ModuleType.Timer, "Timer", delegate { TimerService.Instance.Start(); });
            Step(ModuleType.Windows, "Windows", delegate
            {
                WindowService.Instance.Start();
                RegisterWindows();
                SystemMenuService.Instance.Start();
            });
            Step(ModuleType.PowerPoint, "PowerPoint", delegate { PowerPointService.Instance.Start(); });
            Step(ModuleType.QAProject, "Project and question modes", delegate
            {
                TelreTorDatabase.Instance.Start();
                ProjectService.Instance.Start();
                QAService.Instance.Start();
            });
            Step(ModuleType.DeviceAndLocalServer, "Devices and local room server", delegate
            {
                // The local room server runs before DeviceManager registers the room password with it.
                LocalRoomServer.Instance.Start();
                DeviceManager.Instance.Start();
                // The registration runs on a thread of its own; its steps belong to the loading.
                while (DeviceManager.Instance.IsInRegisteringNetworkProcess && !ApplicationManager.Instance.IsExit)
                    DeviceManager.Instance.Wait(100);
            });
            Step(ModuleType.DataBroker, "Data broker", delegate { DataBroker.Instance.Start(); });
            MessageSenders.Instance.UpdateMessage("Finished", LoadState.Success(ModuleType.Finished));
        }

        /// <summary>
        /// Shuts the services down in the reverse order, saves and closes the windows and ends the
        /// application's message loop.
        /// </summary>
        public static void Shutdown()
        {
            ServiceBase[] services = new ServiceBase[]
            {
                DataBroker.Instance, LocalRoomServer.Instance, DeviceManager.Instance, QAService.Instance,
                ProjectService.Instance, TelreTorDatabase.Instance, PowerPointService.Instance,
                SystemMenuService.Instance, WindowService.Instance, TimerService.Instance, TelreTorConfigManager.Instance
            };
            foreach (ServiceBase service in services)
            {
                try
                {
                    service.Shutdown();
                }
                catch (Exception ex)
                {
                    ExceptionManager.Instance.Report(ex, typeof(Startup), MethodBase.GetCurrentMethod());
                }
            }
            LicenseService.Instance.Shutdown();
            ApplicationManager.Instance.Exit();
            ApplicationManager.Instance.Shutdown();
            // Closing the Designer, the main form, already asked the loop to end; under Mono a
            // DoEvents call made since then may have taken that request, so it is made again, and
            // once more when the loop is idle, for a DoEvents call made after this one (a late
            // device event's handler pumps messages).
            Application.ExitThread();
            Application.Idle += delegate { Application.ExitThread(); };
        }

        private static void Step(ModuleType module, string text, MethodInvoker action)
        {
            try
            {
                action();
                MessageSenders.Instance.UpdateMessage(text, LoadState.Success(module));
            }
            catch (Exception ex)
            {
                MessageSenders.Instance.UpdateMessage(text + ": " + ex.Message, LoadState.Error(module));
                ExceptionManager.Instance.Report(ex, typeof(Startup), MethodBase.GetCurrentMethod());
            }
            Application.DoEvents();
        }

        private static void RegisterWindows()
        {
            DesignerWindow designer = new DesignerWindow();
            FormShares.Instance.Designer = designer;
            WindowService.Instance.RegisterWindow(WindowType.Designer, designer);
            WindowService.Instance.RegisterWindow(WindowType.CommandBar, CreateCommandBar());
            WindowService.Instance.RegisterWindow(WindowType.Receiver, new ReceiverWindow());
            WindowService.Instance.RegisterWindow(WindowType.WaitingList, new BrokerControlWindow(WindowType.WaitingList, "Waiting list", new WaitingListView()));
            WindowService.Instance.RegisterWindow(WindowType.TimeCounter, new TimerWindow());
            WindowService.Instance.RegisterWindow(WindowType.Contest, new BrokerControlWindow(WindowType.Contest, "Contest", new ContestView()));
            WindowService.Instance.RegisterWindow(WindowType.Graph, new QAControlWindow(WindowType.Graph, "Graph"));
            WindowService.Instance.RegisterWindow(WindowType.Report, new QAControlWindow(WindowType.Report, "Report"));
            WindowService.Instance.RegisterWindow(WindowType.Statistic, new QAControlWindow(WindowType.Statistic, "Statistic"));
        }

        /// <summary>
        /// The command bar with its commands, each named by CommandConsts, handing its clicks to the window.
        /// </summary>
        private static CommandBarWindow CreateCommandBar()
        {
            MenuCommandBar bar = new MenuCommandBar();
            CommandBarWindow window = new CommandBarWindow(bar);
            bar.Window = window;

            CycleMenuCommand play = new CycleMenuCommand();
            play.CommandText = CommandConsts.PlayPause;
            play.AddBitmap(DeviceImages.Play, "Play");
            play.AddBitmap(DeviceImages.Pause, "Pause");
            bar.Commands.Add(play);
            bar.Commands.Add(Toggle(CommandConsts.Receiver, "Receiver"));
            bar.Commands.Add(Toggle(CommandConsts.Graph, "Graph"));
            bar.Commands.Add(Toggle(CommandConsts.WaitList, "Waiting list"));
            bar.Commands.Add(Toggle(CommandConsts.Statistic, "Statistic"));
            bar.Commands.Add(Toggle(CommandConsts.Report, "Report"));
            bar.Commands.Add(Toggle(CommandConsts.Contest, "Contest"));
            InfoMenuCommand info = new InfoMenuCommand();
            info.CommandText = CommandConsts.Info;
            bar.Commands.Add(info);

            foreach (MenuCommand command in bar.Commands)
            {
                command.OnClick += delegate(object sender, MenuCommandEventArgs e) { window.ProcessCommand(e.Command); };
            }
            return window;
        }

        private static ToggleMenuCommand Toggle(string commandText, string toolTipText)
        {
            ToggleMenuCommand command = new ToggleMenuCommand();
            command.CommandText = commandText;
            command.ToolTipText = toolTipText;
            command.SetBitmap(LabelBitmap(toolTipText));
            return command;
        }

        /// <summary>
        /// A button face with the command's initial: the resources name no art for these commands.
        /// </summary>
        private static Bitmap LabelBitmap(string text)
        {
            Bitmap bitmap = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
            {
                g.Clear(Color.SteelBlue);
                TextRenderer.DrawText(g, text.Substring(0, 1), font, new Rectangle(0, 0, 32, 32), Color.White,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            return bitmap;
        }
    }
}
