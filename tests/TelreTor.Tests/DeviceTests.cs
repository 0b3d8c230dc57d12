using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SysLib.Hardwares.FTDI;
using SysLib.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The USB receiver path: stand-in receivers (files in TELRETOR_FTDI_DIR) send the frames of a
    /// group, two registrations, two answers, a keypad button and a 3.0 login; FTDIDeviceService scans, opens,
    /// enables and reads them, and the FTDIPhase decoders turn them into packages.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        private readonly string dir;

        public DeviceTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "telretor-ftdi-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("TELRETOR_FTDI_DIR", dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TELRETOR_FTDI_DIR", null);
            try { Directory.Delete(dir, true); } catch { }
        }

        internal static byte[] Frame(params object[] parts)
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

        /// <summary>Keypad receiver model 1.0 (serial FC10…): group "A", clickers 1 and 2.</summary>
        private static byte[] KeypadReceiverBytes()
        {
            return new[]
            {
                Frame(0xFE, "A", 0x00, 0x02),                                              // group A, 2 clickers
                Frame(0xDB, "A", 0x00, 0x01, 0x01, "Ann       ", 0x12, 0x34, 0x56, 0x78, 0x90), // register 01, male
                Frame(0xDB, "A", 0x00, 0x02, 0x03, "Bob       ", 0x00, 0x00, 0x00, 0x12, 0x34), // register 02, female
                Frame(0xDC, "A", 0x00, 0x01, 0x00, 0x03),                                  // 01 answers 3
                Frame(0xDC, "A", 0x00, 0x02, 0x00, 0x12),                                  // 02 answers 12
            }.SelectMany(b => b).ToArray();
        }

        /// <summary>Button controller model 1.0 (serial MC10…): group ack, clicker 002 presses button 4.</summary>
        private static byte[] ControllerBytes()
        {
            return Frame(0xFE).Concat(Frame(0xDC, "002", 0x04)).ToArray();
        }

        [Fact]
        public void ReceiverFramesAreDecodedIntoPackages()
        {
            File.WriteAllBytes(Path.Combine(dir, "FC10A001A.rx"), KeypadReceiverBytes());
            File.WriteAllBytes(Path.Combine(dir, "MC10B001A.rx"), ControllerBytes());
            // Receiver 3.0 (serial FC30…): clicker 7 logs in.
            File.WriteAllBytes(Path.Combine(dir, "FC30D001A.rx"), Frame(0xDD, 0x00, 0x07));

            List<FTDIPackage> packages = new List<FTDIPackage>();
            FTDIPackageEventHandler handler = (s, e) => { lock (packages) packages.Add(e.Package); };
            FTDIDeviceService.Instance.PackageArrived += handler;
            FTDIDeviceService.Instance.Mode = Auto.EnableAll;
            FTDIDeviceService.Instance.Start();
            try
            {
                DateTime until = DateTime.Now.AddSeconds(20);
                while (DateTime.Now < until)
                {
                    lock (packages) if (packages.Count >= 8) break;
                    Thread.Sleep(100);
                }
            }
            finally
            {
                FTDIDeviceService.Instance.PackageArrived -= handler;
                FTDIDeviceService.Instance.Shutdown();
            }

            FTDIPackage[] all;
            lock (packages) all = packages.ToArray();
            FTDIPackage[] keypad = all.Where(p => p.DeviceSerialNumber == "FC10A001A").ToArray();
            FTDIPackage[] control = all.Where(p => p.DeviceSerialNumber == "MC10B001A").ToArray();

            Assert.Equal(new[] { Packages.GroupAck, Packages.RegisterAck, Packages.RegisterAck, Packages.AnswerAck, Packages.AnswerAck },
                keypad.Select(p => p.PackageType).ToArray());
            GroupAck group = (GroupAck)keypad[0];
            Assert.Equal("A", group.GroupName);
            Assert.Equal(2u, group.Qty);
            RegisterAck ann = (RegisterAck)keypad[1], bob = (RegisterAck)keypad[2];
            Assert.Equal(new[] { "01", "Ann", "1234567890" }, new[] { ann.Address, ann.Name, ann.ID });
            Assert.Equal(Gender.Male, ann.Gender);
            Assert.Equal(new[] { "02", "Bob", "0000001234" }, new[] { bob.Address, bob.Name, bob.ID });
            Assert.Equal(Gender.Female, bob.Gender);
            Assert.Equal(new[] { "01:3", "02:12" }, keypad.Skip(3).Cast<AnswerAck>().Select(a => a.Address + ":" + a.Answer).ToArray());

            Assert.Equal(new[] { Packages.GroupAck, Packages.ButtonAck }, control.Select(p => p.PackageType).ToArray());
            ButtonAck button = (ButtonAck)control[1];
            Assert.Equal(new[] { "#", "002", "4" }, new[] { button.GroupName, button.Address, button.ButtonID });

            RegisterAck login = (RegisterAck)Assert.Single(all, p => p.DeviceSerialNumber == "FC30D001A");
            Assert.Equal(new[] { "X", "007" }, new[] { login.GroupName, login.Address });

            // Both receivers were told to send registers and answers (their "enable all" commands).
            Assert.Equal(new byte[] { 0xFC, 0x07, 0xDE }, File.ReadAllBytes(Path.Combine(dir, "FC10A001A.tx")).Take(3).ToArray());
            Assert.Equal(new byte[] { 0xFE, 0x11, 0xDE }, File.ReadAllBytes(Path.Combine(dir, "MC10B001A.tx")).Take(3).ToArray());
            // What was read is consumed.
            Assert.Equal(0, new FileInfo(Path.Combine(dir, "FC10A001A.rx")).Length);
        }
    }
}
