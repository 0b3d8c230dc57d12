using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TelreTor.Configs;
using TelreTor.Devices;
using TelreTor.Domains;
using TelreTor.Models;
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

        private static byte[] Frame(params object[] parts)
        {
            List<byte> bytes = new List<byte>();
            foreach (object p in parts)
            {
                if (p is string) bytes.AddRange(Encoding.ASCII.GetBytes((string)p));
                else bytes.Add(Convert.ToByte(p));
            }
            bytes.Add(0xDE);
            return bytes.ToArray();
        }

        private static void Append(string file, params byte[][] frames)
        {
            using (FileStream s = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                foreach (byte[] f in frames) s.Write(f, 0, f.Length);
            }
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
                Frame(0xFE, "A", 0x00, 0x02),
                Frame(0xDB, "A", 0x00, 0x01, 0x01, "Ann       ", 0x12, 0x34, 0x56, 0x78, 0x90),
                Frame(0xDB, "A", 0x00, 0x02, 0x03, "Bob       ", 0x00, 0x00, 0x00, 0x12, 0x34));
            Append(buttons, Frame(0xFE));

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
                Append(keypad, Frame(0xDC, "A", 0x00, 0x01, 0x00, 0x04));
                Assert.True(WaitFor(() => { lock (events) return events.Contains("answer 01 4"); }));
                Assert.False(db.HasAnswers(question.QuestionRowID, 1));

                QAService.Instance.Play(true, false);
                Assert.Equal(EnableMode.All, dm.Mode);
                Append(keypad, Frame(0xDC, "A", 0x00, 0x01, 0x00, 0x03), Frame(0xDC, "A", 0x00, 0x02, 0x00, 0x02));
                Append(buttons, Frame(0xDC, "002", 0x04));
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
    }
}
