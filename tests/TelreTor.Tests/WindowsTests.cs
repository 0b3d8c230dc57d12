using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SysLib.Controls.ObjectListView;
using TelreTor.Configs;
using TelreTor.Controls;
using TelreTor.Devices;
using TelreTor.Domains;
using TelreTor.Forms;
using TelreTor.Models;
using TelreTor.Services;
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

    /// <summary>
    /// A project with three participants of group "A" (01 Ann, 02 Bob, 03 Cid) registered through
    /// the device manager's register events, and a question played on which 02 and then 01 answer
    /// "2" (device manager's answer events); DataBroker stores them in a new project file in a
    /// temporary folder.
    /// </summary>
    public class ReceiverSession : IDisposable
    {
        private readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        public readonly string Root = Path.Combine(Path.GetTempPath(), "WindowsTests" + Guid.NewGuid().ToString("N"));
        public readonly QuestionSlide Question;

        public ReceiverSession()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            typeof(TelreTorConfigManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            TelreTorConfigManager.Instance.LoadSettings();
            QAModel.Instance.Registers.Clear();
            QAModel.Instance.Groups.Clear();

            DataBroker.Instance.Start();
            string file = Path.Combine(Root, "project.mcdb2");
            TelreTorDatabase.Instance.CreateNewDatabase(file);
            TelreTorDatabase.Instance.Connect(file);

            // The receiver of group "A" as a device scan reports it.
            ItemUpdateMode mode;
            QAModel.Instance.Groups.Update("A", "FC10A001A", false, out mode);
            Register("01", "Ann", "1");
            Register("02", "Bob", "2");
            Register("03", "Cid", "1");

            Question = new QuestionSlide("deck.ppt", "Slide1");
            Question.QuestionRowID = "q1";
            Question.QuestionType = 1;
            Question.CurrentAnswerTimes = 1;
            QAModel.Instance.AssignQA(Question);
            QAService.Instance.Play(true, false);
            Answer("02", "2", 1);
            Answer("01", "2", 2);
            QAService.Instance.Pause();
        }

        public void Dispose()
        {
            QAService.Instance.CancelPlay();
            QAModel.Instance.AssignQA(null);
            DataBroker.Instance.Shutdown();
            TelreTorDatabase.Instance.Disconnect(true);
            QAModel.Instance.Registers.Clear();
            QAModel.Instance.Groups.Clear();
            typeof(TelreTorConfigManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            try { Directory.Delete(Root, true); } catch { }
        }

        /// <summary>
        /// Raises one of the device manager's events, as it does when a receiver reports.
        /// </summary>
        private static void RaiseDeviceEvent(string name, object args)
        {
            Delegate handlers = (Delegate)typeof(DeviceManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DeviceManager.Instance);
            handlers.DynamicInvoke(DeviceManager.Instance, args);
        }

        public void Register(string address, string name, string gender)
        {
            RegisterAckEventArgs e = new RegisterAckEventArgs();
            e.Group = "A";
            e.Address = address;
            e.Name = name;
            e.Gender = gender;
            e.IDCard = "ID" + address;
            e.ArrivedDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            RaiseDeviceEvent("OnRegisterAck", e);
        }

        public static void Answer(string address, string answer, int afterSeconds)
        {
            AnswerAckEventArgs e = new AnswerAckEventArgs();
            e.Group = "A";
            e.Address = address;
            e.Answer = answer;
            e.ArrivedDateTime = DateTime.Now.AddSeconds(afterSeconds).ToString("yyyy-MM-dd HH:mm:ss.fff");
            RaiseDeviceEvent("OnAnswerAck", e);
        }

        public QARegister Participant(string address)
        {
            return QAModel.Instance.Registers.Find("A", address);
        }

        /// <summary>
        /// The stored registers, by address.
        /// </summary>
        public Dictionary<string, TelreTor.Domains.Register> StoredRegisters()
        {
            return TelreTorDatabase.Instance.GetRegisters().ToDictionary(r => r.Address);
        }

        public int StoredAnswers()
        {
            return TelreTorDatabase.Instance.GetAnswers("q1", 1).Count;
        }

        /// <summary>
        /// A window hosting the view, shown and started as its window starts it.
        /// </summary>
        public static Form Host(BaseBrokerControl view)
        {
            Form form = new Form();
            form.ClientSize = new Size(560, 460);
            view.Dock = DockStyle.Fill;
            form.Controls.Add(view);
            form.Show();
            view.Start();
            Application.DoEvents();
            return form;
        }
    }

    /// <summary>
    /// The receiver window's list and its menu commands, and the waiting list, over participants
    /// who registered and answered.
    /// </summary>
    public class ReceiverTests : IDisposable
    {
        private readonly ReceiverSession _session = new ReceiverSession();

        public void Dispose()
        {
            _session.Dispose();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static ToolStripMenuItem MenuItem(DataListView list, string name)
        {
            return (ToolStripMenuItem)list.ContextMenuStrip.Items.Find(name, true)[0];
        }

        private static void Select(DataListView list, params QARegister[] items)
        {
            list.SelectObjects(new ArrayList(items));
            Application.DoEvents();
        }

        [Fact]
        public void RegistrationsAndAnswersAreStored()
        {
            Dictionary<string, TelreTor.Domains.Register> stored = _session.StoredRegisters();
            Assert.Equal(new[] { "01", "02", "03" }, stored.Keys.OrderBy(k => k).ToArray());
            Assert.Equal("Bob", stored["02"].FullName);
            Assert.Equal(2, _session.StoredAnswers());
            Assert.Equal("2", _session.Participant("01").DisplayText);
            Assert.Equal(string.Empty, _session.Participant("03").DisplayText);
        }

        [Fact]
        public void ReceiverMenuCommandsChangeWhatIsStored()
        {
            TelreTorDialogOptions.ConfirmResetAnswer = false;
            ReceiverView view = new ReceiverView();
            using (Form form = ReceiverSession.Host(view))
            {
                DataListView list = Find<DataListView>(view, "lvRegister");
                QARegister ann = _session.Participant("01"), bob = _session.Participant("02"), cid = _session.Participant("03");
                Assert.Equal(3, list.Items.Count);

                // Block and unblock: the statistics count the blocked sender.
                Select(list, cid);
                MenuItem(list, "blockToolStripMenuItem").PerformClick();
                Assert.True(cid.Blocked);
                Assert.Equal(1, QAModel.Instance.Statistics.Blocks);
                MenuItem(list, "unblockToolStripMenuItem").PerformClick();
                Assert.False(cid.Blocked);
                Assert.Equal(0, QAModel.Instance.Statistics.Blocks);

                // Add to team "C" (the third team), then take Bob out again.
                Select(list, ann, bob);
                ToolStripMenuItem addTeam = MenuItem(list, "addTeam");
                addTeam.DropDownItems[2].PerformClick();
                Assert.Equal("C", _session.StoredRegisters()["01"].Teams);
                Assert.Equal("C", _session.StoredRegisters()["02"].Teams);
                Select(list, bob);
                MenuItem(list, "deleteToolStripMenuItem").PerformClick();
                Assert.Equal(string.Empty, _session.StoredRegisters()["02"].Teams);

                // Bonus of team "C": edit, type, apply.
                ComboBox teams = Find<ComboBox>(view, "Teamscb");
                teams.SelectedIndex = 0;
                teams.SelectedIndex = 3;
                Find<Button>(view, "Apbt").PerformClick();
                Find<TextBox>(view, "wsctb").Text = "3";
                Find<Button>(view, "Apbt").PerformClick();
                Assert.Equal("3", TelreTorDatabase.Instance.GetBonus(2));
                teams.SelectedIndex = 0;

                // Reset answers with no question shown: every answer of the project is cleared.
                QAModel.Instance.AssignQA(null);
                Select(list, ann);
                MenuItem(list, "resetAnswerToolStripMenuItem").PerformClick();
                Assert.Equal(0, _session.StoredAnswers());
                Assert.Equal(string.Empty, ann.AnswerText);

                // Unregister keeps the sender but drops who it was.
                Select(list, bob);
                MenuItem(list, "unregisterToolStripMenuItem").PerformClick();
                Assert.Equal(string.Empty, _session.StoredRegisters()["02"].FullName);
                Assert.Equal(string.Empty, bob.Name);

                // Delete sender removes its row.
                Select(list, cid);
                MenuItem(list, "deleteSenderToolStripMenuItem").PerformClick();
                Assert.False(_session.StoredRegisters().ContainsKey("03"));

                view.Stop();
            }
        }

        [Fact]
        public void ReportListsTheSenderWhoHasNotAnswered()
        {
            ReportModel report = new ReportModel();
            report.Setup(1, new List<Question>(), new List<QuestionItem>(), TelreTorDatabase.Instance.GetRegisterAnswerView());
            Assert.Equal(3, report.Rows.Count); // Cid has not answered
        }

        [Fact]
        public void RightClickOpensTheSenderMenuOnARowAndTheColumnMenuOnTheHeader()
        {
            ReceiverView view = new ReceiverView();
            using (Form form = ReceiverSession.Host(view))
            {
                DataListView list = Find<DataListView>(view, "lvRegister");
                ContextMenuStrip menu = list.ContextMenuStrip;
                ContextMenuStrip columns = (ContextMenuStrip)typeof(ReceiverRealtimeView).GetField("headerMenu", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(Find<ReceiverRealtimeView>(view, "realtimeView"));
                Cursor.Position = list.PointToScreen(list.GetItemRect(1).Location + new Size(20, 4));
                menu.Show(Cursor.Position);
                Assert.True(menu.Visible);
                menu.Close();

                Cursor.Position = list.PointToScreen(new Point(20, 4));
                menu.Show(Cursor.Position);
                Assert.False(menu.Visible);
                Assert.True(columns.Visible);
                columns.Close();
                view.Stop();
            }
        }

        [Fact]
        public void SelectionOutlivesAReceiverAck()
        {
            ReceiverView view = new ReceiverView();
            using (Form form = ReceiverSession.Host(view))
            {
                DataListView list = Find<DataListView>(view, "lvRegister");
                Select(list, _session.Participant("02"));
                _session.Register("04", "Dan", "1");
                Application.DoEvents();
                Assert.Equal(4, list.Items.Count);
                Assert.Equal(new[] { _session.Participant("02") }, list.GetSelectedObjects().Cast<QARegister>());
                view.Stop();
            }
        }

        [Fact]
        public void TrayClearDataEmptiesTheReceiverWindowAndTheProject()
        {
            ReceiverView view = new ReceiverView();
            using (Form form = ReceiverSession.Host(view))
            using (System.Windows.Forms.Timer yes = new System.Windows.Forms.Timer { Interval = 200 })
            {
                yes.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text.EndsWith("Answers")).ToArray())
                        box.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick();
                };
                yes.Start();
                IEnumerable<ListViewItem> rows = Find<DataListView>(view, "lvRegister").Items.Cast<ListViewItem>();
                new ClearAnswersCommand().OnExecute();
                Assert.Equal(0, _session.StoredAnswers());
                Assert.All(rows, row => Assert.Equal(string.Empty, row.SubItems[4].Text));
                // An answer given after the clear is stored anew.
                QAService.Instance.Play(true, false);
                ReceiverSession.Answer("01", "3", 3);
                QAService.Instance.Pause();
                Assert.Equal(1, _session.StoredAnswers());
                new ClearRegistersAndAnswersCommand().OnExecute();
                Assert.Empty(_session.StoredRegisters());
                Assert.All(rows, row => Assert.Equal(string.Empty, row.SubItems[2].Text));
                view.Stop();
            }
        }

        [Fact]
        public void RenamingATeamRenamesItForItsParticipants()
        {
            DataBroker.Instance.AddtoTeams(new[] { _session.Participant("01") }, "A");
            using (RenameTeams form = new RenameTeams())
            {
                form.Show();
                Application.DoEvents();
                Find<TextBox>(form, "txtTeam1").Text = "Lions";
                Find<Button>(form, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal("Lions", TelreTorDatabase.Instance.GetAllTeam()[0].TeamName);
            Assert.Equal("Lions", _session.StoredRegisters()["01"].Teams);
            Assert.Equal("Lions", _session.Participant("01").Teams);
        }

        /// <summary>
        /// How many cells of the waiting list hold text: a cell differs from the background of its
        /// rows somewhere.
        /// </summary>
        private static int WaitingCells(WaitingListView view)
        {
            using (Bitmap shot = new Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(shot, new Rectangle(0, 0, view.Width, view.Height));
                SizeF cell;
                using (Graphics g = view.CreateGraphics())
                    cell = g.MeasureString("W000", view.Font);
                int cells = 0;
                for (int x0 = 0; x0 + (int)cell.Width < view.Width - 2; x0 += (int)cell.Width)
                {
                    bool text = false;
                    for (int y = 0; y < (int)cell.Height && !text; y++)
                    {
                        int background = shot.GetPixel(view.Width - 1, y).ToArgb();
                        for (int x = x0 + 1; x < x0 + (int)cell.Width - 1 && !text; x++)
                            text = shot.GetPixel(x, y).ToArgb() != background;
                    }
                    if (text) cells++;
                }
                return cells;
            }
        }

        [Fact]
        public void WaitingListShowsWhoHasNotAnswered()
        {
            WaitingListView view = new WaitingListView();
            using (Form form = ReceiverSession.Host(view))
            {
                // 03 has not answered.
                Assert.Equal(1, WaitingCells(view));

                QAModel.Instance.AssignQA(_session.Question);
                QAService.Instance.Play(true, false);
                ReceiverSession.Answer("03", "1", 3);
                QAService.Instance.Pause();
                Application.DoEvents();
                Assert.Equal(0, WaitingCells(view));

                DataBroker.Instance.ClearAnswers();
                Application.DoEvents();
                Assert.Equal(3, WaitingCells(view));
                view.Stop();
            }
        }

        [Fact]
        public void ContestBoardGroupsTheAnswersFastestFirst()
        {
            ContestView view = new ContestView();
            using (Form form = ReceiverSession.Host(view))
            {
                ListView lv = (ListView)view.Controls.Find("lv", true)[0];
                // Bob answered 2 a second before Ann; Cid has not answered.
                ListViewGroup two = lv.Groups.Cast<ListViewGroup>().Single(g => (string)g.Tag == "2");
                Assert.Equal(new[] { "Bob", "Ann" }, two.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray());
                view.Stop();
            }
        }
    }

    /// <summary>
    /// The question timer counts down to zero, or up from zero, on the timer service's ticks, and
    /// pauses the question when its time is up.
    /// </summary>
    public class TimerWindowTests : IDisposable
    {
        public TimerWindowTests()
        {
            SettingForm.Instance.Mute = true;
        }

        public void Dispose()
        {
            QAService.Instance.CancelPlay();
            QAModel.Instance.AssignQA(null);
            SettingForm.Free();
        }

        private static void Tick()
        {
            Delegate handlers = (Delegate)typeof(TimerService).GetField("Tick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TimerService.Instance);
            handlers.DynamicInvoke(TimerService.Instance, EventArgs.Empty);
        }

        private static string Shown(TimerWindow window)
        {
            FieldInfo minute = typeof(TimerWindow).GetField("minuteText", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo second = typeof(TimerWindow).GetField("secondText", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)minute.GetValue(window) + (string)second.GetValue(window);
        }

        private static string RunFor(TimerType type, int seconds, int waitMs, TimerWindow window)
        {
            QuestionSlide question = new QuestionSlide("deck.ppt", "Slide1");
            question.QuestionRowID = "q1";
            question.QuestionType = 1;
            question.TimerType = (byte)type;
            question.TimeInSecond = seconds;
            QAModel.Instance.AssignQA(question);
            QAService.Instance.Play(true, false);
            Thread.Sleep(waitMs);
            Tick();
            return Shown(window);
        }

        [Fact]
        public void CountsDownAndUp()
        {
            TimerWindow window = new TimerWindow();
            window.Show();
            Application.DoEvents();
            try
            {
                Assert.Equal("01:30", RunFor(TimerType.CountDown, 90, 200, window));
                Assert.Equal(RuntimeStatus.Play, QAService.Instance.RuntimeStatus);
                QAService.Instance.Pause();

                Assert.Equal("00:01", RunFor(TimerType.CountUp, 90, 1200, window));
                QAService.Instance.Pause();

                // Time up: the countdown shows zero and pauses the question.
                Assert.Equal("00:00", RunFor(TimerType.CountDown, 1, 1200, window));
                Assert.Equal(RuntimeStatus.Pause, QAService.Instance.RuntimeStatus);
            }
            finally
            {
                window.Dispose();
            }
        }
    }
}
