using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TelreTor.Configs;
using TelreTor.Forms;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The settings dialog behind the tray's "Properties": every section is saved through the
    /// dialog's OK, read back from the settings file, and restored to the defaults through its
    /// "Restore Defaults" button. The settings file lives under a temporary local application data
    /// folder.
    /// </summary>
    public class SettingsDialogTests : IDisposable
    {
        private readonly string _dataHome = Path.Combine(Path.GetTempPath(), "WindowsTests" + Guid.NewGuid().ToString("N"));
        private readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public SettingsDialogTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
            DropConfigManager();
            TelreTorConfigManager.Instance.LoadSettings();
        }

        public void Dispose()
        {
            DropConfigManager();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            if (Directory.Exists(_dataHome))
                Directory.Delete(_dataHome, true);
        }

        /// <summary>
        /// The manager fixes its file path when made, so it is made again under the temp folder.
        /// </summary>
        private static void DropConfigManager()
        {
            typeof(TelreTorConfigManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static T Section<T>(Form form, string name) where T : class
        {
            return (T)Find<PropertyGrid>(form, "grid" + name).SelectedObject;
        }

        [Fact]
        public void EachSectionIsSavedAndRestoredToDefaults()
        {
            using (SettingsDialog dialog = new SettingsDialog())
            {
                dialog.Show();
                Application.DoEvents();

                Section<TimerConfig>(dialog, "Timer").Assign(1, 90);
                Section<ScoreRuleConfig>(dialog, "ScoreRule").Assign("ChoiceValues", 2m, 1m, 3m, new decimal[] { 5m, 4m, 3m });
                Section<BarChartConfig>(dialog, "BarChart").ForeColor = Color.Red;
                Section<PieChartConfig>(dialog, "PieChart").ForeColor = Color.Green;
                Section<NetworkConfig>(dialog, "Network").Assign("localhost", true);
                Section<PasswordConfig>(dialog, "Password").Assign("B1", "F2", "R3", "1234");
                Section<ProgramOptionsConfig>(dialog, "ProgramOptions").AutoMarkBulletToChoice = false;

                Find<Button>(dialog, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            // Read back from the file by a new manager.
            DropConfigManager();
            TelreTorConfigManager config = TelreTorConfigManager.Instance;
            config.LoadSettings();
            Assert.Equal(1, config.GetTimerConfig().GetTimeType());
            Assert.Equal(90u, config.GetTimerConfig().GetTimeInSecond());
            Assert.Equal(ScoreRuleMode.ChoiceValues, config.GetScoreRuleConfig().RuleMode);
            Assert.Equal(3m, config.GetScoreRuleConfig().PenaltyValue);
            Assert.Equal(Color.Red.ToArgb(), config.GetBarChartConfig().ForeColor.ToArgb());
            Assert.Equal(Color.Green.ToArgb(), config.GetPieChartConfig().ForeColor.ToArgb());
            Assert.Equal("localhost", config.GetNetworkConfig().RoomServerHostName);
            Assert.True(config.GetNetworkConfig().UsedLocalRoomServer);
            Assert.Equal("R3", config.GetPasswordConfig().Room);
            Assert.Equal("1234", config.GetPasswordConfig().Password);
            Assert.False(config.GetProgramOptionsConfig().AutoMarkBulletToChoice);

            using (SettingsDialog dialog = new SettingsDialog())
            {
                dialog.Show();
                Application.DoEvents();
                Find<Button>(dialog, "btnRestore").PerformClick();

                // The pages show the restored values at once.
                Assert.Equal(0, Section<TimerConfig>(dialog, "Timer").GetTimeType());
                Assert.Equal("room-server.example", Section<NetworkConfig>(dialog, "Network").RoomServerHostName);
                dialog.Close();
            }

            DropConfigManager();
            config = TelreTorConfigManager.Instance;
            config.LoadSettings();
            Assert.Equal(TimerConfig.Default.GetTimeInSecond(), config.GetTimerConfig().GetTimeInSecond());
            Assert.Equal(ScoreRuleMode.Standard, config.GetScoreRuleConfig().RuleMode);
            Assert.Equal(ConfigConsts.DEFAULT_FORECOLOR.ToArgb(), config.GetBarChartConfig().ForeColor.ToArgb());
            Assert.Equal(ConfigConsts.DEFAULT_FORECOLOR.ToArgb(), config.GetPieChartConfig().ForeColor.ToArgb());
            Assert.False(config.GetNetworkConfig().UsedLocalRoomServer);
            Assert.Equal(string.Empty, config.GetPasswordConfig().Password);
            Assert.True(config.GetProgramOptionsConfig().AutoMarkBulletToChoice);
        }
    }
}
