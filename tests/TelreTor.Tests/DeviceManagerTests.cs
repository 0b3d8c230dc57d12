using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using SysLib.Components;
using SysLib.DataAccess;
using SysLib.IO;
using TelreTor.Configs;
using TelreTor.Devices;
using TelreTor.Domains;
using TelreTor.Forms;
using TelreTor.Models;
using TelreTor.Networks;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The receiver and network paths into the program: stand-in receivers (files in
    /// TELRETOR_FTDI_DIR) and Phase-2 students over loopback, through DeviceManager's events, to
    /// DataBroker and the project file; the room password and the local room server. The room
    /// server's host name (Phase2RoomServerName) is pointed at this machine.
    /// </summary>
    [Collection("Networks")]
    public class DeviceManagerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "telretor-dm-" + Guid.NewGuid().ToString("N"));

        public DeviceManagerTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("TELRETOR_FTDI_DIR", _dir);
            TelreTorConfigManager config = TelreTorConfigManager.Instance;
            config.LoadSettings();
            config.SaveNetworkConfig(new NetworkConfig("localhost", false));
            config.SavePasswordConfig(new PasswordConfig("B1", "2", "201", "42"));
        }

        public void Dispose()
        {
            DeviceManager.Instance.Shutdown();
            Environment.SetEnvironmentVariable("TELRETOR_FTDI_DIR", null);
            TelreTorDatabase.Instance.Disconnect(true);
            try { Directory.Delete(_dir, true); } catch { }
        }

        private static void Append(string file, params byte[][] frames)
        {
            using (FileStream s = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                foreach (byte[] f in frames) s.Write(f, 0, f.Length);
            }
        }

        private static int FreePort()
        {
            System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Pumps this (UI) thread's messages until the condition holds or 20 s pass.</summary>
        private static bool WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < until)
            {
                if (condition()) return true;
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        [Fact]
        public void ReceiverRegistrationsAndAnswersReachTheProjectFileWhileAQuestionPlays()
        {
            TelreTorDatabase db = TelreTorDatabase.Instance;
            string file = Path.Combine(_dir, "project.mcdb2");
            db.CreateNewDatabase(file);
            db.Connect(file);
            Presentation pres = db.AddPresentation(Path.Combine(_dir, "quiz.ppt"));
            Question question = db.AddQuestion(pres, "Slide1", (short)QuestionType.Single, 0, 30, string.Empty);
            QuestionSlide slide = new QuestionSlide(pres.PPTFullFileName, "Slide1");
            slide.QuestionRowID = question.QuestionRowID;
            slide.QuestionType = 1;
            slide.CurrentAnswerTimes = 1;
            QAModel.Instance.AssignQA(slide);

            string keypad = Path.Combine(_dir, "FC10A001A.rx");
            string buttons = Path.Combine(_dir, "MC10B001A.rx");
            Append(keypad,
                DeviceTests.Frame(0xFE, "A", 0x00, 0x02),
                DeviceTests.Frame(0xDB, "A", 0x00, 0x01, 0x01, "Ann       ", 0x12, 0x34, 0x56, 0x78, 0x90),
                DeviceTests.Frame(0xDB, "A", 0x00, 0x02, 0x03, "Bob       ", 0x00, 0x00, 0x00, 0x12, 0x34));
            Append(buttons, DeviceTests.Frame(0xFE));

            List<string> events = new List<string>();
            GroupAckEventHandler onGroup = (s, e) => { lock (events) events.Add("group " + e.Group + " " + e.Qty); };
            RegisterAckEventHandler onRegister = (s, e) => { lock (events) events.Add("register " + e.Address + " " + e.Name); };
            AnswerAckEventHandler onAnswer = (s, e) => { lock (events) events.Add("answer " + e.Address + " " + e.Answer); };
            ButtonAckEventHandler onButton = (s, e) => { lock (events) events.Add("button " + e.Address + " " + e.ButtonID); };
            DeviceManager dm = DeviceManager.Instance;
            dm.OnGroupAck += onGroup;
            dm.OnRegisterAck += onRegister;
            dm.OnAnswerAck += onAnswer;
            dm.OnButtonAck += onButton;
            DataBroker.Instance.Start();
            try
            {
                dm.Start();
                Assert.True(WaitFor(() => db.GetRegisters().Count == 2));
                Assert.Equal(new[] { "Ann", "Bob" }, db.GetRegisters().ConvertAll(r => r.FullName).OrderBy(n => n).ToArray());

                // Not playing: an answer is passed on, but not stored.
                Append(keypad, DeviceTests.Frame(0xDC, "A", 0x00, 0x01, 0x00, 0x04));
                Assert.True(WaitFor(() => { lock (events) return events.Contains("answer 01 4"); }));
                Assert.False(db.HasAnswers(question.QuestionRowID, 1));

                QAService.Instance.Play(true, false);
                Assert.Equal(EnableMode.All, dm.Mode);
                Append(keypad, DeviceTests.Frame(0xDC, "A", 0x00, 0x01, 0x00, 0x03), DeviceTests.Frame(0xDC, "A", 0x00, 0x02, 0x00, 0x02));
                Append(buttons, DeviceTests.Frame(0xDC, "002", 0x04));
                Assert.True(WaitFor(() => { lock (events) return events.Contains("button 002 4"); }));
                Assert.True(WaitFor(() => db.GetAnswers(question.QuestionRowID, 1).Count == 2));
                Assert.Equal(new[] { 2m, 3m }, db.GetAnswers(question.QuestionRowID, 1).ConvertAll(a => a.AnswerValue).OrderBy(v => v).ToArray());
                QAService.Instance.Pause();
                Assert.Equal(EnableMode.Register, dm.Mode);
            }
            finally
            {
                QAService.Instance.CancelPlay();
                DataBroker.Instance.Shutdown();
                dm.OnGroupAck -= onGroup;
                dm.OnRegisterAck -= onRegister;
                dm.OnAnswerAck -= onAnswer;
                dm.OnButtonAck -= onButton;
                QAModel.Instance.AssignQA(null);
            }
            lock (events)
            {
                Assert.Contains("group A 2", events);
                Assert.Contains("register 01 Ann", events);
                Assert.Contains("register 02 Bob", events);
                Assert.Contains("answer 02 2", events);
            }
        }

        [Fact]
        public void NetworkStudentsRegisterAndAnswerThroughDeviceManager()
        {
            // The room server on this machine (the setting points at localhost) takes the room
            // password DeviceManager registers at its start; the Phase-2 server gets it from there.
            TelreTorClassServer room = new TelreTorClassServer();
            room.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber;
            room.Start();
            List<string> events = new List<string>();
            RegisterAckEventHandler onRegister = (s, e) => { lock (events) events.Add(e.DeviceSerialNumber + " register " + e.Address + " " + e.Name); };
            AnswerAckEventHandler onAnswer = (s, e) => { lock (events) events.Add(e.DeviceSerialNumber + " answer " + e.Address + " " + e.Answer); };
            DeviceManager dm = DeviceManager.Instance;
            dm.OnRegisterAck += onRegister;
            dm.OnAnswerAck += onAnswer;
            TelreTorPhase2Client ann = new TelreTorPhase2Client();
            TelreTorPhase2Client bob = new TelreTorPhase2Client();
            try
            {
                dm.Start();
                Assert.True(WaitFor(() => !dm.IsInRegisteringNetworkProcess));
                Assert.True(dm.IsRegisterSuccess);
                // The server Phase2DataService started is moved to a free port, so that another
                // test run on this machine cannot answer in its place.
                IPhase2ServerManager server = Phase2DataService.Instance.Server;
                server.Shutdown();
                server.PortNumber = FreePort();
                server.Start();
                foreach (TelreTorPhase2Client c in new[] { ann, bob })
                {
                    c.HostName = "localhost";
                    c.PortNumber = server.PortNumber;
                    Assert.Equal(ConnectStatus.Success, c.Connect().Status);
                }
                Phase2RegisterResult r1 = ann.Register("42", "", "C-1", "1", "Ann", "Lee", 1);
                Phase2RegisterResult r2 = bob.Register("42", "", "C-2", "2", "Bob", "Kim", 2);
                Assert.Equal(Phase2RegisterStatus.RegistrationOk, r1.Status);
                Assert.Equal(Phase2RegisterStatus.RegistrationOk, r2.Status);

                // Answering opens with play.
                Assert.NotEqual(Phase2AnswerStatus.AnswerOk, ann.Answer("42", r1.Address.ToString(), "1", 1).Status);
                dm.Play();
                Assert.Equal(Phase2AnswerStatus.AnswerOk, ann.Answer("42", r1.Address.ToString(), "2", 1).Status);
                Assert.Equal(Phase2AnswerStatus.AnswerOk, bob.Answer("42", r2.Address.ToString(), "4", 2).Status);
                // The wrong room password is dropped.
                Assert.NotEqual(Phase2AnswerStatus.AnswerOk, bob.Answer("7", r2.Address.ToString(), "3", 2).Status);
                dm.Pause();
                Assert.True(WaitFor(() => { lock (events) return events.Count >= 4; }));
            }
            finally
            {
                ann.Disconnect();
                bob.Disconnect();
                dm.OnRegisterAck -= onRegister;
                dm.OnAnswerAck -= onAnswer;
                dm.Shutdown();
                room.Shutdown();
            }
            lock (events)
            {
                Assert.Equal(new[] { "register Ann Lee", "register Bob Kim", "answer 2", "answer 4" },
                    events.Select(e => System.Text.RegularExpressions.Regex.Replace(e, @"^MCP20SVR (\w+) \d{3} ", "$1 ")).ToArray());
            }
        }

        [Fact]
        public void LocalRoomServerRunsOnlyWhenTheSettingAllowsIt()
        {
            LocalRoomServer local = LocalRoomServer.Instance;
            local.IsUsedLocalRoomServer = false;
            local.Start();
            Assert.False(local.Started);

            local.IsUsedLocalRoomServer = true;
            local.Start();
            TelreTorClassClient client = new TelreTorClassClient();
            try
            {
                Assert.True(local.Started);
                client.HostName = "localhost";
                client.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber;
                Assert.Equal(ConnectStatus.Success, client.Connect().Status);
                Assert.True(client.Register("042", "teacher-pc", "127.0.0.1", "A101"));
                Assert.Equal("127.0.0.1", client.Query("042", "A101"));
            }
            finally
            {
                client.Disconnect();
                local.Shutdown();
                local.IsUsedLocalRoomServer = false;
            }
            Assert.False(local.Started);
            Assert.Equal(ConnectStatus.ServerNotAvailable, client.Connect().Status);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void RoomPasswordPickedInPwdGenFormIsSetOnTheReceiverAndRegisteredWithTheLocalRoomServer()
        {
            // The room list (classes.mdb) has one room with two passwords.
            string building = "B" + Guid.NewGuid().ToString("N").Substring(0, 6);
            PasswordManager.Instance.Connect();
            string file = Paths.Apps.LocalApplicationDataDirectory + @"\" + Paths.Assemblies.ApplicationFileName + @"\Configurations\classes.mdb";
            ConnectionManager rooms = new ConnectionManager();
            rooms.Config = new MsAccessConfig(file);
            Assert.True(rooms.Connect());
            rooms.ExecuteNonQuery("INSERT INTO pwd (building, floor, classnumber, room, passwords) VALUES ('" + building + "', '1', '101', '101', '456|77')");
            rooms.Disconnect();
            TelreTorConfigManager.Instance.SavePasswordConfig(new PasswordConfig(building, "1", "101", "42"));

            // A receiver model 3.0, which takes the password in its enable command; it answers the
            // program's calls with group acks.
            Append(Path.Combine(_dir, "FC30C001A.rx"), Enumerable.Repeat(DeviceTests.Frame(0xFE), 40).ToArray());
            DeviceManager dm = DeviceManager.Instance;
            LocalRoomServer local = LocalRoomServer.Instance;
            System.Windows.Forms.Timer pick = new System.Windows.Forms.Timer();
            pick.Interval = 200;
            pick.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    PwdGenForm dialog = form as PwdGenForm;
                    if (dialog == null) continue;
                    pick.Stop();
                    Assert.Equal(building, dialog.Building);
                    Assert.Equal("101", dialog.RoomNumber);
                    Field<ComboBox>(dialog, "cboPassword").SelectedIndex = 0;
                    Field<Button>(dialog, "btnOK").PerformClick();
                    return;
                }
            };
            try
            {
                dm.Start();
                Assert.True(WaitFor(() => dm.Devices.Any(d => d.DeviceSerialNumber == "FC30C001")));
                // As the device monitor does: start the local room server, then set the password.
                local.IsUsedLocalRoomServer = true;
                local.Start();
                // A password past the receiver's range is ignored and leaves later changes working.
                dm.SetPassword("101", "99999999999", "localhost");
                pick.Start();
                Assert.True(dm.ChangePassword(null, false, "localhost"));
                Assert.True(WaitFor(() => !dm.IsInRegisteringNetworkProcess));
                Assert.True(dm.IsRegisterSuccess);
                Assert.Equal("456", DataShareProvider.Instance.CurrentPwd);
                Assert.Equal("456", TelreTorConfigManager.Instance.GetPasswordConfig().Password);
                Assert.Equal(TelreTorNetworkClassBase.GetLocalAddress() == null ? "-" : TelreTorNetworkClassBase.GetLocalAddress().ToString(),
                    Phase2DataService.Instance.Server.Query("localhost", "101", "456"));
                // The receiver got the enable command carrying 4321.
                string tx = Path.Combine(_dir, "FC30C001A.tx");
                Assert.True(WaitFor(() => File.Exists(tx) && BitConverter.ToString(File.ReadAllBytes(tx)).Contains("FC-11-04-56-DE")));
            }
            finally
            {
                pick.Dispose();
                dm.Shutdown();
                local.Shutdown();
                local.IsUsedLocalRoomServer = false;
                PasswordManager.Instance.Disconnect();
            }
        }

        [Fact]
        public void DeviceMonitorListsReceiversAndRawData()
        {
            Append(Path.Combine(_dir, "FC10D001A.rx"),
                DeviceTests.Frame(0xFE, "D", 0x00, 0x01),
                DeviceTests.Frame(0xDB, "D", 0x00, 0x01, 0x01, "Cy        ", 0x00, 0x00, 0x00, 0x00, 0x07));
            using (TelreTorDeviceMonitor monitor = new TelreTorDeviceMonitor())
            {
                monitor.Show();
                TelreTor.Controls.TelreTorDeviceListView devices = Field<TelreTor.Controls.TelreTorDeviceListView>(monitor, "deviceView");
                TelreTor.Controls.TelreTorRawListView raw = Field<TelreTor.Controls.TelreTorRawListView>(monitor, "rawView");
                Assert.True(WaitFor(() => Field<ListView>(devices, "lvDevices").Items.Count == 2));
                Assert.True(WaitFor(() => Field<ListView>(raw, "lvRawView").Items.Count >= 2));
                Assert.True(DeviceManager.Instance.Started);

                // Each button is clicked once the monitor has enabled it (it follows the device scans; under
                // Mono PerformClick fires on a disabled button too).
                Action<string> click = name =>
                {
                    ToolStripItem item = Field<ToolStripItem>(monitor, name);
                    Assert.True(WaitFor(() => item.Enabled), name + " is enabled");
                    item.PerformClick();
                };
                click("tsPlay");
                Assert.Equal(EnableMode.All, DeviceManager.Instance.Mode);
                click("tsPause");
                Assert.Equal(EnableMode.Register, DeviceManager.Instance.Mode);
                click("tsShutdown");
                Assert.False(DeviceManager.Instance.Started);
                monitor.Close();
            }
        }
    }
}
