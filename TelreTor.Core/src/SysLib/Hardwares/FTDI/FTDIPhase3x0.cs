/*
 * Defines the driver profile for a model 3, sub-model 0 device that uses a password and is reached
 * through an FTDI serial port. Its outgoing commands are five bytes long. Each one carries the
 * target's hardware address as two bytes, where every byte holds two decimal digits. Five
 * composers are registered in the constructor, and each one handles a single package code: 0xFE,
 * 0xDB, 0xDC, 0xDD or 0xFD. All five return null for any other code or for missing input. Every
 * composer fills the port's Group with "X" when that Group is empty. The composers then read their
 * fields in order from the raw reader. A field that fails to read becomes empty or zero instead of
 * stopping the parse. The 0xFD composer does not return an ack. It stores the password it reads on
 * the port.
 */
using System;
using System.Text;
using System.IO;
using SysLib;
using SysLib.Hardwares;
using System.Reflection;

namespace SysLib.Hardwares.FTDI
{
    public class FTDIPhase3x0 : FTDIDataProcessor
    {
        #region Singleton
        private static FTDIPhase3x0 _instance = null;
        /// <summary>
        /// Creates the instance on first access and returns that same cached object on every later
        /// call.
        /// </summary>
        public static FTDIPhase3x0 Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(FTDIPhase3x0))
                    {
                        _instance = new FTDIPhase3x0();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Registers one composer for each handled code: 0xFE group, 0xDB register, 0xDC answer,
        /// 0xDD login and 0xFD current password.
        /// </summary>
        private FTDIPhase3x0()
            : base()
        {
            this.Register(new FTDIPackageComposer(this.BuildGroupAck3x0));
            this.Register(new FTDIPackageComposer(this.BuildRegisterAck3x0));
            this.Register(new FTDIPackageComposer(this.BuildAnswerAck3x0));
            this.Register(new FTDIPackageComposer(this.BuildLogInAck3x0));
            this.Register(new FTDIPackageComposer(this.BuildCurrentPasswordAck3x0));
        }

        ~FTDIPhase3x0()
        {
        }
        #endregion

        public override int Model
        {
            get
            {
                return 3;
            }
        }
        public override int SubModel
        {
            get
            {
                return 0;
            }
        }

        public override bool HasPassword
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Uses the same port settings as the model 1 controller: 500000 baud with Parity set to 0.
        /// </summary>
        public override FTDIPortConfig GetConfig()
        {
            FTDIPortConfig config = new FTDIPortConfig();
            config.BaudRate = 500000;
            config.Parity = 0;
            return config;
        }

        /// <summary>
        /// Returns null when para is null. Otherwise the layout is 0xFC, the opcode, two address
        /// bytes and 0xDE. The enable commands use opcodes 0x11, 0x12 and 0x13, and the disable
        /// command uses 0x10.
        /// </summary>
        public override byte[] GetEnableRegisterCommand(FTDICommandParameter para)
        {
            byte[] cmd = null;
            if (para == null)
            {
                return cmd;
            }

            cmd = new byte[5];
            cmd[0] = 0xFC;
            cmd[1] = 0x11;
            byte[] address = new byte[2];
            // The decimal address is padded to four digits, and each pair of digits is then parsed
            // as hex, so every byte holds two decimal digits. For example, 1234 gives "1234",
            // which becomes 0x12 0x34, and 7 gives "0007", which becomes 0x00 0x07. For an address
            // with more than four digits, only the first four are used.
            string hwAddress = para.HardwareAddress.ToString("D4");
            address[0] = Convert.ToByte(hwAddress.Substring(0, 2), 16);
            address[1] = Convert.ToByte(hwAddress.Substring(2, 2), 16);
            cmd[2] = address[0];
            cmd[3] = address[1];
            cmd[4] = 0xde;
            return cmd;
        }

        /// <summary>
        /// Built the same way as the register command, with opcode 0x12.
        /// </summary>
        public override byte[] GetEnableAnswerCommand(FTDICommandParameter para)
        {
            byte[] cmd = null;
            if (para == null)
            {
                return cmd;
            }

            cmd = new byte[5];
            cmd[0] = 0xFC;
            cmd[1] = 0x12;
            byte[] address = new byte[2];
            string hwAddress = para.HardwareAddress.ToString("D4");
            address[0] = Convert.ToByte(hwAddress.Substring(0, 2), 16);
            address[1] = Convert.ToByte(hwAddress.Substring(2, 2), 16);
            cmd[2] = address[0];
            cmd[3] = address[1];
            cmd[4] = 0xde;
            return cmd;
        }

        /// <summary>
        /// Built the same way as the register command, with opcode 0x13.
        /// </summary>
        public override byte[] GetEnableAllCommand(FTDICommandParameter para)
        {
            byte[] cmd = null;
            if (para == null)
            {
                return cmd;
            }

            cmd = new byte[5];
            cmd[0] = 0xFC;
            cmd[1] = 0x13;
            byte[] address = new byte[2];
            string hwAddress = para.HardwareAddress.ToString("D4");
            address[0] = Convert.ToByte(hwAddress.Substring(0, 2), 16);
            address[1] = Convert.ToByte(hwAddress.Substring(2, 2), 16);
            cmd[2] = address[0];
            cmd[3] = address[1];
            cmd[4] = 0xde;
            return cmd;
        }

        /// <summary>
        /// Built the same way as the register command, with opcode 0x10.
        /// </summary>
        public override byte[] GetDisableCommand(FTDICommandParameter para)
        {
            byte[] cmd = null;
            if (para == null)
            {
                return cmd;
            }

            cmd = new byte[5];
            cmd[0] = 0xFC;
            cmd[1] = 0x10;
            byte[] address = new byte[2];
            string hwAddress = para.HardwareAddress.ToString("D4");
            address[0] = Convert.ToByte(hwAddress.Substring(0, 2), 16);
            address[1] = Convert.ToByte(hwAddress.Substring(2, 2), 16);
            cmd[2] = address[0];
            cmd[3] = address[1];
            cmd[4] = 0xde;
            return cmd;
        }

        /// <summary>
        /// Ignores para and never returns null. Both address bytes are zero, with opcode 0x20.
        /// </summary>
        public override byte[] GetCheckPasswordCommand(FTDICommandParameter para)
        {
            byte[] cmd = new byte[5];
            cmd[0] = 0xFC;
            cmd[1] = 0x20;
            cmd[2] = 0x00;
            cmd[3] = 0x00;
            cmd[4] = 0xde;

            return cmd;
        }

        /// <summary>
        /// Handles code 0xFE and reads nothing from rawReader. The group "X" and the quantity 9999
        /// are fixed for every package.
        /// </summary>
        protected virtual FTDIPackage BuildGroupAck3x0(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ack = null;
            if (0xFE != code || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ack;
            }

            MethodBase method = MethodInfo.GetCurrentMethod();

            this.Info("Detect Group ack.", port, method);

            string groupName = "X";
            uint qty = 9999;

            if (port.Group == String.Empty)
            {
                port.Group = groupName;
            }

            GroupAck gAck = new GroupAck();
            gAck.DeviceSerialNumber = port.PortSerialNumber;
            gAck.RawData = data;
            gAck.GroupName = groupName;
            gAck.Qty = qty;
            gAck.Model = this.Model;
            gAck.SubModel = this.SubModel;

            this.Info(String.Format("INFO - Group Name : {0}, Qty : {1}", groupName, qty), port, method);

            ack = gAck;

            this.Info("Group ack build finished.", port, method);

            return ack;
        }
        /// <summary>
        /// Handles code 0xDB. From rawReader it reads, in order, a 3-byte ASCII address, a 1-byte
        /// gender, a 10-byte name and a 5-byte card number, 19 bytes in total. A failed field does
        /// not stop the later reads, which continue from wherever the reader stopped.
        /// </summary>
        protected virtual FTDIPackage BuildRegisterAck3x0(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ack = null;
            if (0xDB != code || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ack;
            }

            MethodBase method = MethodInfo.GetCurrentMethod();

            this.Info("Detected Register ack.", port, method);

            string groupName = "X";
            string adr = String.Empty;
            byte gender = 0;
            string name = String.Empty;
            byte[] cardNumber = new byte[10];
            string id = String.Empty;

            if (port.Group == String.Empty)
            {
                port.Group = groupName;
            }

            //Detail
            try
            {
                // If the stream ends early, ReadByte throws, the error is logged, and the address
                // stays empty.
                byte[] serialAdr = new byte[3];
                byte a01 = rawReader.ReadByte();
                byte a02 = rawReader.ReadByte();
                byte a03 = rawReader.ReadByte();
                serialAdr[0] = a01;
                serialAdr[1] = a02;
                serialAdr[2] = a03;
                adr = Encoding.ASCII.GetString(serialAdr);
            }
            catch (Exception ex)
            {
                this.Err("Package [0xDB] : Read Address Failed.", ex, port, method);
                adr = String.Empty;
            }

            try
            {
                // A gender that fails to read becomes 0, and the ack check below then rejects the
                // package.
                gender = rawReader.ReadByte();
            }
            catch (Exception ex)
            {
                this.Err("Package [0xDB] : Read Gender Failed.", ex, port, method);
                gender = (byte)0;
            }

            try
            {
                // ReadBytes returns fewer bytes instead of throwing when the stream ends. The
                // bytes are decoded with code page 874, and surrounding spaces are trimmed, so a
                // name made only of spaces becomes empty.
                byte[] serialName = rawReader.ReadBytes(10);
                name = Encoding.GetEncoding(874).GetString(serialName).Trim();
            }
            catch (Exception ex)
            {
                this.Err("Package [0xDB] : Read Name Failed.", ex, port, method);
                name = String.Empty;
            }

            try
            {

                // Each of the five bytes holds two digits, high nibble first. For example, 0x12
                // 0x34 0x56 0x78 0x9F unpacks to 1,2,3,4,5,6,7,8,9,15. If fewer than five bytes
                // arrive, indexing the short array throws, and the handler below sets the id to
                // empty.
                byte[] serialCard = rawReader.ReadBytes(5);
                cardNumber[0] = (byte)((serialCard[0] >> 4) & 0xFF);
                cardNumber[1] = (byte)(serialCard[0] & 0xF);
                cardNumber[2] = (byte)((serialCard[1] >> 4) & 0xFF);
                cardNumber[3] = (byte)(serialCard[1] & 0xF);
                cardNumber[4] = (byte)((serialCard[2] >> 4) & 0xFF);
                cardNumber[5] = (byte)(serialCard[2] & 0xF);
                cardNumber[6] = (byte)((serialCard[3] >> 4) & 0xFF);
                cardNumber[7] = (byte)(serialCard[3] & 0xF);
                cardNumber[8] = (byte)((serialCard[4] >> 4) & 0xFF);
                cardNumber[9] = (byte)(serialCard[4] & 0xF);
                id = String.Empty;
                // A nibble above 9 becomes a space. The example above gives "123456789 ". The id
                // is always ten characters here, so it is empty only after an exception.
                foreach (byte b in cardNumber)
                {
                    if (b > 9)
                    {
                        id += " ";
                    }
                    else
                    {
                        id += b.ToString("D1");
                    }
                }

            }
            catch (Exception ex)
            {
                this.Err("Package [0xDB] : Read Card digit Failed.", ex, port, method);
                id = String.Empty;
            }

            // An ack needs a readable address, a gender above zero, a non-blank name and a card
            // id. Otherwise the method returns null.
            if (groupName != String.Empty && adr != String.Empty && adr != "0" && gender > 0 && name != String.Empty && id != String.Empty)
            {
                RegisterAck rAck = new RegisterAck();
                rAck.DeviceSerialNumber = port.PortSerialNumber;
                rAck.RawData = data;
                rAck.GroupName = groupName;
                rAck.Address = adr;
                rAck.Gender = (Gender)gender;
                rAck.Name = name;
                // Trimming removes the spaces that came from nibbles above 9, so the example ends
                // up as "123456789". The log line below prints the untrimmed id.
                rAck.ID = id.Trim();
                rAck.Model = this.Model;
                rAck.SubModel = this.SubModel;

                string res = String.Format("INFO - Group Name : {0}, Address : {1}, Gender {2}, Name {3}, CardID {4}", groupName, adr, gender, name, id);
                this.Info(res, port, method);

                ack = rAck;
            }
            else
            {
                this.Info("Register: Some data cannot be read.", port, method);
            }

            this.Info("Register ack build finished.", port, method);
            return ack;
        }
        /// <summary>
        /// Handles code 0xDC. It reads a 3-byte ASCII address and then a 2-byte answer in which
        /// each byte holds two decimal digits.
        /// </summary>
        protected virtual FTDIPackage BuildAnswerAck3x0(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ack = null;
            if (0xDC != code || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ack;
            }

            MethodBase method = MethodInfo.GetCurrentMethod();
            this.Info("Detected Answer ack.", port, method);

            string groupName = "X";
            string adr = String.Empty;
            string answer = String.Empty;

            if (port.Group == String.Empty)
            {
                port.Group = groupName;
            }

            //Detail
            try
            {
                byte[] serialAdr = new byte[3];
                byte a01 = rawReader.ReadByte();
                byte a02 = rawReader.ReadByte();
                byte a03 = rawReader.ReadByte();
                serialAdr[0] = a01;
                serialAdr[1] = a02;
                serialAdr[2] = a03;
                adr = Encoding.ASCII.GetString(serialAdr);
            }
            catch (Exception ex)
            {
                this.Err("Package [0xDC] : Read Address Failed.", ex, port, method);
                adr = String.Empty;
            }

            // Each nibble is printed in decimal. For example, 0x01 0x23 gives "0123", which parses
            // to 123 and is stored as "123", so leading zeros are dropped. A nibble above 9 prints
            // as two digits: 0xFF 0xFF gives "15151515", which overflows UInt16. The exception is
            // caught and the answer becomes empty.
            try
            {
                byte b0 = rawReader.ReadByte();
                byte b1 = rawReader.ReadByte();
                byte b00 = (byte)((b0 >> 4) & 0xFF);
                byte b01 = (byte)(b0 & 0xF);
                byte b10 = (byte)((b1 >> 4) & 0xFF);
                byte b11 = (byte)(b1 & 0xF);
                string serialAnswer = String.Format("{0:D1}{1:D1}{2:D1}{3:D1}", b00, b01, b10, b11);
                answer = Convert.ToUInt16(serialAnswer).ToString();

            }
            catch (Exception ex)
            {
                this.Err("Package [0xDC] : Read Answer Failed.", ex, port, method);
                answer = String.Empty;
            }

            // Only the address decides whether an ack is built. An AnswerAck can therefore carry
            // an empty Answer when the answer bytes were missing or out of range.
            if (groupName != String.Empty && adr != String.Empty && adr != "0")
            {
                AnswerAck aAck = new AnswerAck();
                aAck.DeviceSerialNumber = port.PortSerialNumber;
                aAck.RawData = data;
                aAck.GroupName = groupName;
                aAck.Address = adr;
                aAck.Answer = answer;
                aAck.Model = this.Model;
                aAck.SubModel = this.SubModel;

                string res = String.Format("INFO - Group Name : {0}, Address : {1}, Answer {2}", groupName, adr, answer);
                this.Info(res, port, method);

                ack = aAck;
            }
            else
            {
                this.Info("Answer: Some data cannot be read.", port, method);
            }

            this.Info("Answer ack build finished.", port, method);
            return ack;
        }
        /// <summary>
        /// For 0xDD the address is two bytes, read high byte first and printed in decimal with at
        /// least three digits, as the 0xDB and 0xDC addresses are. For example, 0x01 0x02 gives "258"
        /// and 0x00 0x07 gives "007".
        /// </summary>
        protected virtual FTDIPackage BuildLogInAck3x0(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ack = null;
            if (0xDD != code || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ack;
            }

            MethodBase method = MethodInfo.GetCurrentMethod();
            this.Info("Detected LogIn ack.", port, method);

            string groupName = "X";
            string adr = String.Empty;

            if (port.Group == String.Empty)
            {
                port.Group = groupName;
            }

            //Detail
            try
            {
                // If fewer than two bytes remain, ReadByte throws, and the address stays empty.
                // The largest possible address is "65535".
                byte a01 = rawReader.ReadByte();
                byte a02 = rawReader.ReadByte();
                adr = (((uint)a01 << 8) | a02).ToString("D3");
            }
            catch (Exception ex)
            {
                this.Err("Package [0xDD] : Read Address Failed.", ex, port, method);
                adr = String.Empty;
            }

            // "000" comes only from two zero bytes, so a zero address is rejected like an
            // unreadable one.
            if (groupName != String.Empty && adr != String.Empty && adr != "000")
            {
                // The login record carries only the address; ID, name and gender are left empty.
                RegisterAck rAck = new RegisterAck();
                rAck.DeviceSerialNumber = port.PortSerialNumber;
                rAck.RawData = data;
                rAck.GroupName = groupName;
                rAck.Address = adr;
                rAck.ID = "";
                rAck.Name = "";
                rAck.Gender = Gender.None;
                rAck.Model = this.Model;
                rAck.SubModel = this.SubModel;

                ack = rAck;
            }
            else
            {
                this.Info("LogIn: Some data cannot be read.", port, method);
            }

            this.Info("LogIn ack build finished.", port, method);
            return ack;
        }
        /// <summary>
        /// Handles code 0xFD. It reads a 3-byte ASCII password and stores it on the port. It never
        /// assigns ack, so even a matching package returns null and its only effect is on the port.
        /// </summary>
        protected virtual FTDIPackage BuildCurrentPasswordAck3x0(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ack = null;
            if (0xFD != code || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ack;
            }

            MethodBase method = MethodInfo.GetCurrentMethod();

            this.Info("Detected Info ack.", port, method);

            string groupName = "X";
            string pwd = String.Empty;

            if (port.Group == String.Empty)
            {
                port.Group = groupName;
            }

            try
            {
                byte[] tmpd = new byte[3];
                byte a01 = rawReader.ReadByte();
                byte a02 = rawReader.ReadByte();
                byte a03 = rawReader.ReadByte();

                tmpd[0] = a01;
                tmpd[1] = a02;
                tmpd[2] = a03;

                pwd = System.Text.Encoding.ASCII.GetString(tmpd);
                // The password itself is masked in the log and is never written out.
                this.Info(" Password = [***]", port, method);
            }
            catch (Exception ex)
            {
                // Failures here are reported through ExceptionManager with ExceptionMode.Abort,
                // unlike the other composers, which log through Err.
                ExceptionManager.Instance.Report("[SN:" + port.PortSerialNumber + "]:Package [0xFD] : Read Info Failed.", ex, ExceptionMode.Abort, this.GetType(), System.Reflection.MethodInfo.GetCurrentMethod());
                pwd = String.Empty;
            }
            // Runs whether or not the read succeeded, so after a failed read the port's current
            // password is set to an empty string.
            port.UpdateCurrentPassword(pwd);

            this.Info("Info ack build finished.", port, method);

            return ack;
        }
    }
}
