using System;
using System.IO;
using System.Windows.Forms;

using TelreTor.Common;
using TelreTor.Configs;
using TelreTor.Forms;

namespace TelreTor.Services
{
    /// <summary>
    /// The tray menu's commands. SystemMenuService finds every class of this kind by reflection and
    /// builds the menu from them, grouped by category and sorted by CommandOrder.
    /// </summary>
    public abstract class SystemCommandBase : ISystemCommand
    {
        private readonly SystemCommandCategory _category;
        private readonly string _groupText;
        private readonly int _commandOrder;
        private readonly string _text;
        private readonly WindowType _windowType;

        protected SystemCommandBase(SystemCommandCategory category, string groupText, int commandOrder, string text, WindowType windowType)
        {
            _category = category;
            _groupText = groupText;
            _commandOrder = commandOrder;
            _text = text;
            _windowType = windowType;
        }

        public SystemCommandCategory Category { get { return _category; } }
        public string GroupText { get { return _groupText; } }
        public int CommandOrder { get { return _commandOrder; } }
        public string Text { get { return _text; } }
        public WindowType WindowType { get { return _windowType; } }
        public abstract void OnExecute();
    }

    /// <summary>
    /// Shows a registered window, or hides it when it is shown; the menu item is checked while it shows.
    /// </summary>
    public abstract class WindowCommand : SystemCommandBase
    {
        protected WindowCommand(int commandOrder, string text, WindowType windowType)
            : base(SystemCommandCategory.Windows, string.Empty, commandOrder, text, windowType)
        {
        }

        public override void OnExecute()
        {
            if (WindowService.Instance.IsVisible(WindowType))
                WindowService.Instance.HideWindow(WindowType);
            else
                WindowService.Instance.ShowWindow(WindowType);
        }
    }

    public class DesignerCommand : WindowCommand { public DesignerCommand() : base(1, "Designer", WindowType.Designer) { } }
    public class CommandBarCommand : WindowCommand { public CommandBarCommand() : base(2, "Command Bar", WindowType.CommandBar) { } }
    public class ReceiverCommand : WindowCommand { public ReceiverCommand() : base(3, "Receiver", WindowType.Receiver) { } }
    public class WaitingListCommand : WindowCommand { public WaitingListCommand() : base(4, "Waiting List", WindowType.WaitingList) { } }
    public class TimeCounterCommand : WindowCommand { public TimeCounterCommand() : base(5, "Timer", WindowType.TimeCounter) { } }
    public class GraphCommand : WindowCommand { public GraphCommand() : base(6, "Graph", WindowType.Graph) { } }
    public class ReportCommand : WindowCommand { public ReportCommand() : base(7, "Report", WindowType.Report) { } }
    public class StatisticCommand : WindowCommand { public StatisticCommand() : base(8, "Statistic", WindowType.Statistic) { } }
    public class ContestCommand : WindowCommand { public ContestCommand() : base(9, "Contest", WindowType.Contest) { } }

    /// <summary>
    /// Opens the device monitor, the test tool for the receivers and the room servers.
    /// </summary>
    public class DeviceMonitorCommand : SystemCommandBase
    {
        public DeviceMonitorCommand() : base(SystemCommandCategory.Debug, string.Empty, 1, "Device Monitor", WindowType.DeviceMonitor) { }

        public override void OnExecute()
        {
            new TelreTorDeviceMonitor().Show();
        }
    }

    public class ClearRegistersAndAnswersCommand : SystemCommandBase
    {
        public ClearRegistersAndAnswersCommand() : base(SystemCommandCategory.Database, "Clear Data", 1, "Registers and Answers", WindowType.ClearRegistersAndAnswers) { }

        public override void OnExecute()
        {
            if (MessageBox.Show("Clear all registers and answers of this project?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                DataBroker.Instance.DeleteSenders();
        }
    }

    public class ClearAnswersCommand : SystemCommandBase
    {
        public ClearAnswersCommand() : base(SystemCommandCategory.Database, "Clear Data", 2, "Answers", WindowType.ClearAnswers) { }

        public override void OnExecute()
        {
            if (MessageBox.Show("Clear all answers of this project?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                DataBroker.Instance.ClearAnswers();
        }
    }

    public class RescanDevicesCommand : SystemCommandBase
    {
        public RescanDevicesCommand() : base(SystemCommandCategory.Common, string.Empty, 1, "Rescan Devices", WindowType.RescanDevices) { }

        public override void OnExecute()
        {
            DeviceManager.Instance.RescanDevices();
        }
    }

    public class StartLocalRoomServerCommand : SystemCommandBase
    {
        public StartLocalRoomServerCommand() : base(SystemCommandCategory.Common, "Local Room Server", 2, "Start", WindowType.StartLocalRoomServer) { }

        public override void OnExecute()
        {
            LocalRoomServer.Instance.Start();
        }
    }

    public class StopLocalRoomServerCommand : SystemCommandBase
    {
        public StopLocalRoomServerCommand() : base(SystemCommandCategory.Common, "Local Room Server", 3, "Stop", WindowType.StopLocalRoomServer) { }

        public override void OnExecute()
        {
            LocalRoomServer.Instance.Shutdown();
        }
    }

    public class TeamsCommand : SystemCommandBase
    {
        public TeamsCommand() : base(SystemCommandCategory.Setting, string.Empty, 1, "Teams", WindowType.Teams) { }

        public override void OnExecute()
        {
            using (RenameTeams form = new RenameTeams())
                form.ShowDialog();
        }
    }

    /// <summary>
    /// The settings dialog; ProjectView's Properties button runs this command by its text.
    /// </summary>
    public class OptionsCommand : SystemCommandBase
    {
        public OptionsCommand() : base(SystemCommandCategory.Setting, string.Empty, 2, "Properties", WindowType.Options) { }

        public override void OnExecute()
        {
            using (SettingsDialog form = new SettingsDialog())
                form.ShowDialog();
        }
    }

    public class ResetConfigCommand : SystemCommandBase
    {
        public ResetConfigCommand() : base(SystemCommandCategory.Setting, string.Empty, 3, "Restore Default Settings", WindowType.ResetConfig) { }

        public override void OnExecute()
        {
            if (MessageBox.Show("Restore the default settings?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                TelreTorConfigManager.Instance.RestoreDefaultSettings();
        }
    }

    public class LicenseCommand : SystemCommandBase
    {
        public LicenseCommand() : base(SystemCommandCategory.Application, string.Empty, 1, "License", WindowType.License) { }

        public override void OnExecute()
        {
            using (LicenseForm form = new LicenseForm())
                form.ShowDialog();
        }
    }

    public class HelpCommand : SystemCommandBase
    {
        public HelpCommand() : base(SystemCommandCategory.Application, string.Empty, 2, "Help", WindowType.Help) { }

        public override void OnExecute()
        {
            string manualFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TelreTor.Manager.v2.chm");
            if (File.Exists(manualFile))
                Help.ShowHelp(null, manualFile);
        }
    }

    public class AboutCommand : SystemCommandBase
    {
        public AboutCommand() : base(SystemCommandCategory.Application, string.Empty, 3, "About", WindowType.About) { }

        public override void OnExecute()
        {
            MessageBox.Show(AppInfo.ManagerFullName, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    public class ExitCommand : SystemCommandBase
    {
        public ExitCommand() : base(SystemCommandCategory.Application, string.Empty, 4, "Exit", WindowType.Exit) { }

        public override void OnExecute()
        {
            Startup.Shutdown();
        }
    }
}
