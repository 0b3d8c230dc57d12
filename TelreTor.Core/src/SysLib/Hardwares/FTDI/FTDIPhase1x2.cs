/*
 * Defines a model that derives directly from FTDIDataProcessor and parses its own replies. It
 * reports Model 1, SubModel 2 and no password field. It talks at 500000 baud with no parity. Its
 * commands keep the 0xFC…0xDE frame with middle bytes 0x10 to 0x13. Its constructor registers
 * three builders. Each builder returns null unless the incoming code is its own (0xFE, 0xDB or
 * 0xDD). A matching builder reads fixed-width fields from the supplied BinaryReader in a set
 * order. It copies the first group it sees onto the port. It returns a GroupAck, RegisterAck or
 * AnswerAck only when the required fields were read successfully.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.IO;
using System.Reflection;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>
    /// 16/32 Group Slim 7 Segment 門禁, RS485 通訊介面
    /// </summary>
    public class FTDIPhase1x2 : FTDIDataProcessor
    {
        #region Singleton
        private static FTDIPhase1x2 _instance = null;
        /// <summary>
        /// 模式實體物件
        /// </summary>
        public static FTDIPhase1x2 Instance
        {
            get
            {
                // The instance is created lazily on first access and then reused. Because the
                // constructor is private, this is the only way to get an instance.
                if (_instance == null)
                    lock (typeof(FTDIPhase1x2))
                        _instance = new FTDIPhase1x2();
                return _instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// 建構
        /// </summary>
        private FTDIPhase1x2()
            : base()
        {
            // Registers this class's own 1x2 builders instead of inherited ones. Since each
            // builder checks the code byte first, the order of registration does not decide which
            // one produces the package.
            this.Register(new FTDIPackageComposer(BuildGroupAck1x2));
            this.Register(new FTDIPackageComposer(BuildRegisterAck1x2));
            this.Register(new FTDIPackageComposer(BuildAnswerAck1x2));
        }
        ~FTDIPhase1x2() { }
        #endregion

        #region Properties
        /// <summary>
        /// 母模式
        /// </summary>
        public override int Model { get { return 1; } }

        /// <summary>
        /// 子模式
        /// </summary>
        public override int SubModel { get { return 2; } }

        /// <summary>
        /// 是否需提供設定密碼欄位
        /// </summary>
        public override bool HasPassword { get { return false; } }
        #endregion

        #region Interface Methods
        /// <summary>
        /// 取得連線參數
        /// </summary>
        /// <returns></returns>
        public override FTDIPortConfig GetConfig()
        {
            FTDIPortConfig config = new FTDIPortConfig();
            // Every other FTDIPortConfig field keeps its default. Only the baud rate and parity
            // are set.
            config.BaudRate = 500000;
            config.Parity = (byte)Parity.None;
            return config;
        }

        /// <summary>
        /// 取得讀取註冊資料命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetEnableRegisterCommand(FTDICommandParameter para)
        {
            // 0xFC and 0xDE are the same head and tail bytes (252 and 222) that the other models
            // use. Only the middle byte differs, and the parameter is not used.
            byte[] command = new byte[3];
            command[0] = 0xFC;
            command[1] = 0x11;
            command[2] = 0xDE;
            return command;
        }

        /// <summary>
        /// 取得讀取回答資料命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetEnableAnswerCommand(FTDICommandParameter para)
        {
            byte[] command = new byte[3];
            command[0] = 0xFC;
            command[1] = 0x12;
            command[2] = 0xDE;
            return command;
        }

        /// <summary>
        /// 取得讀取註冊及回答資料命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetEnableAllCommand(FTDICommandParameter para)
        {
            byte[] command = new byte[3];
            command[0] = 0xFC;
            command[1] = 0x13;
            command[2] = 0xDE;
            return command;
        }

        /// <summary>
        /// 取得離線命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetDisableCommand(FTDICommandParameter para)
        {
            byte[] command = new byte[3];
            command[0] = 0xFC;
            // 0x10 is the lowest of the four selector bytes. Register, answer and all use 0x11,
            // 0x12 and 0x13.
            command[1] = 0x10;
            command[2] = 0xDE;
            return command;
        }

        /// <summary>
        /// 取得檢查密碼命令
        /// </summary>
        /// <param name="para">參數</param>
        /// <returns>完整命令</returns>
        public override byte[] GetCheckPasswordCommand(FTDICommandParameter para)
        {
            // Null means this model offers no password command, which matches HasPassword
            // returning false.
            byte[] command = null; // 不提供密碼相關命令
            return command;
        }
        #endregion

        #region Ack building functions in protocol 1x2
        /// <summary>
        /// Step 1 : 建立Group Ack
        /// </summary>
        /// <param name="port"></param>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        protected virtual FTDIPackage BuildGroupAck1x2(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            // 型號一 : 0xFE
            byte groupCode = (byte)(0xfe);
            // Null is the result for a foreign code, for missing input and for any reply whose
            // required fields could not be read.
            FTDIPackage package = null;

            // This guard is what lets several registered builders see the same reply: the builder
            // whose code does not match leaves at once without consuming any bytes from rawReader.
            if (groupCode != code
                || data == null || data.Length == 0
                || rawReader == null
                || port == null)
                return package;

            // Only the method's reflection info is captured here; it is passed to every Info and
            // Err call so that log lines name this builder.
            MethodBase thisMethod = MethodBase.GetCurrentMethod();
            Info("Detect Group ack.", port, thisMethod);

            // Group
            string group = string.Empty;
            try
            {
                // Group is a single byte decoded as ASCII. An end-of-stream or other read error is
                // logged, and the group is left empty, which later stops the package from being
                // built.
                byte g = rawReader.ReadByte();
                group = System.Text.Encoding.ASCII.GetString(new byte[] { g });
            }
            catch (Exception ex)
            {
                Err("Package [0xFE] : Read Group Failed.", ex, port, thisMethod);
                group = string.Empty;
            }

            // Only an empty string counts as unset here. A null Group is not filled in, and a
            // Group that is already set is never overwritten by later replies.
            if (port.Group == string.Empty)
                port.Group = group;

            // Qty
            UInt32 qty = 0;
            try
            {
                // The quantity comes from the next two bytes. These are read after the group byte,
                // so a failed group read shifts nothing, but a short stream lands here as an
                // exception.
                byte HH = rawReader.ReadByte();
                byte LL = rawReader.ReadByte();
                // The high byte comes first. For example, HH 0x01 and LL 0x2C give 256 + 44 = 300.
                qty = ((UInt32)HH << 8 | (UInt32)LL);

            }
            catch (Exception ex)
            {
                Err("Package [0xFE] : Read QTY Failed.", ex, port, thisMethod);
                qty = 0;
            }

            // A zero quantity is treated the same as a failed read, so a reply that reports 0
            // items produces no GroupAck.
            if (group != string.Empty
                && qty != 0)
            {
                GroupAck groupAck = new GroupAck();
                groupAck.DeviceSerialNumber = port.PortSerialNumber;
                groupAck.RawData = data;
                groupAck.GroupName = group;
                groupAck.Qty = qty;
                groupAck.Model = Model;
                groupAck.SubModel = SubModel;

                Info(string.Format("INFO - Group Name : {0}, Qty : {1}", group, qty), port, thisMethod);
                package = groupAck;
            }
            else
            {
                Info("Ack: Some data cannot be read.", port, thisMethod);
            }

            Info("Group ack build finished.", port, thisMethod);
            return package;
        }

        /// <summary>
        /// Step 1 : 建立Register Ack
        /// </summary>
        /// <param name="port"></param>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        protected virtual FTDIPackage BuildRegisterAck1x2(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            // 型號一 : 0xDB
            byte groupCode = (byte)(0xdb);
            FTDIPackage package = null;

            // Same guard as the group builder, but this one only accepts code 0xDB.
            if (groupCode != code
                || data == null || data.Length == 0
                || rawReader == null
                || port == null)
                return package;

            MethodBase thisMethod = MethodBase.GetCurrentMethod();
            Info("Detected Register ack.", port, thisMethod);

            // Group
            string group = string.Empty;
            try
            {
                // The fields are read in a fixed order: group (1 byte), address (2), gender (1),
                // name (14), card ID (5). Each later field depends on the earlier reads having
                // consumed exactly those widths.
                byte g = rawReader.ReadByte();
                group = System.Text.Encoding.ASCII.GetString(new byte[] { g });
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Group Failed.", ex, port, thisMethod);
                group = string.Empty;
            }

            // The port takes this reply's group only if no group has been recorded yet. An empty
            // group from a failed read leaves it empty.
            if (port.Group == string.Empty)
                port.Group = group;

            // Address
            string address = string.Empty;
            try
            {
                // ReadBytes returns fewer bytes rather than throwing when the stream ends early,
                // so the address can be shorter than two characters.
                byte[] add = rawReader.ReadBytes(2);
                address = System.Text.Encoding.ASCII.GetString(add);
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Address Failed.", ex, port, thisMethod);
                address = string.Empty;
            }

            // gender
            byte sex = 0;
            try
            {
                // Gender 0 is used as the "not read" marker. A reply that really carries 0 is
                // therefore rejected below.
                sex = rawReader.ReadByte();
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Gender Failed.", ex, port, thisMethod);
                sex = 0;
            }

            // Name
            string name = string.Empty;
            try
            {
                // The 14 name bytes are decoded with code page 874 and trimmed. If that encoding
                // cannot be obtained, the exception is caught and the name becomes empty.
                byte[] n = rawReader.ReadBytes(14);
                name = System.Text.Encoding.GetEncoding(874).GetString(n).Trim();
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Name Failed.", ex, port, thisMethod);
                name = string.Empty;
            }

            // ID
            byte[] digits = new byte[10];
            string cardId = string.Empty;
            try
            {
                // The 5 bytes hold 10 packed digits, high nibble first. If fewer than 5 bytes
                // arrive, the indexing throws and the card ID ends up empty.
                byte[] id = rawReader.ReadBytes(5);
                digits[0] = (byte)(id[0] >> 4);
                digits[1] = (byte)(id[0] & 0x0F);
                digits[2] = (byte)(id[1] >> 4);
                digits[3] = (byte)(id[1] & 0x0F);
                digits[4] = (byte)(id[2] >> 4);
                digits[5] = (byte)(id[2] & 0x0F);
                digits[6] = (byte)(id[3] >> 4);
                digits[7] = (byte)(id[3] & 0x0F);
                digits[8] = (byte)(id[4] >> 4);
                digits[9] = (byte)(id[4] & 0x0F);

                cardId = string.Empty;
                // A nibble above 9 becomes a space, which keeps every position. For example, 0x12
                // 0x34 0x56 0x78 0xFF becomes "12345678" followed by two spaces.
                foreach (byte digit in digits)
                {
                    if (digit > 9)
                        cardId += " ";
                    else
                        cardId += digit.ToString("D1");
                }
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Card digit Failed.", ex, port, thisMethod);
                cardId = string.Empty;
            }

            // Every field must be present: a non-empty group, an address that is neither empty nor
            // "0", a non-zero gender, a non-empty name and a non-empty card ID. If any of these is
            // missing, no package is returned.
            if (group != string.Empty
                && address != string.Empty
                && address != "0"
                && sex != 0
                && name != string.Empty
                && cardId != string.Empty)
            {
                RegisterAck registerAck = new RegisterAck();
                registerAck.DeviceSerialNumber = port.PortSerialNumber;
                registerAck.RawData = data;
                registerAck.GroupName = group;
                registerAck.Address = address;
                registerAck.Gender = (Gender)sex;
                registerAck.Name = name;
                // The ID is trimmed here, so the example above is stored as "12345678". The log
                // line below still prints the untrimmed form.
                registerAck.ID = cardId.Trim();
                registerAck.Model = Model;
                registerAck.SubModel = SubModel;

                // Gender is logged as its raw byte value, not as the Gender enum name.
                string info = string.Format("INFO - Group Name : {0}, Address : {1}, Gender {2}, Name {3}, CardID {4}", group, address, sex, name, cardId);
                Info(info, port, thisMethod);
                package = registerAck;
            }
            else
            {
                Info("Register: Some data cannot be read.", port, thisMethod);
            }

            Info("Register ack build finished.", port, thisMethod);
            return package;
        }

        /// <summary>
        /// Step 1 : 建立Answer Ack
        /// </summary>
        /// <param name="port"></param>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        protected virtual FTDIPackage BuildAnswerAck1x2(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            // 型號一 : 0xDD
            byte groupCode = (byte)(0xdd);
            FTDIPackage package = null;

            // Same guard, but this one only accepts code 0xDD.
            if (groupCode != code
                || data == null || data.Length == 0
                || rawReader == null
                || port == null)
                return package;

            MethodBase thisMethod = MethodBase.GetCurrentMethod();
            Info("Detected Answer ack.", port, thisMethod);

            // Group
            string group = string.Empty;
            try
            {
                byte g = rawReader.ReadByte();
                group = System.Text.Encoding.ASCII.GetString(new byte[] { g });
            }
            catch (Exception ex)
            {
                Err("Package [0xDD] : Read Group Failed.", ex, port, thisMethod);
                group = string.Empty;
            }

            if (port.Group == string.Empty)
                port.Group = group;

            // Address
            string address = string.Empty;
            try
            {
                byte[] add = rawReader.ReadBytes(2);
                address = System.Text.Encoding.ASCII.GetString(add);
            }
            catch (Exception ex)
            {
                Err("Package [0xDD] : Read Address Failed.", ex, port, thisMethod);
                address = string.Empty;
            }

            // Ans
            string answer = string.Empty;
            try
            {
                // The answer is 5 ASCII bytes, trimmed, then parsed as a decimal with the current
                // culture. For example, "  012" becomes "12".
                byte[] repl = rawReader.ReadBytes(5);
                string ans = System.Text.Encoding.ASCII.GetString(repl);
                // Going through decimal removes leading zeros and surrounding spaces. Text that
                // does not parse, or a blank field, throws and leaves the answer empty.
                answer = Convert.ToDecimal(ans.Trim()).ToString();
            }
            catch (Exception ex)
            {
                Err("Package [0xDD] : Read Answer Failed.", ex, port, thisMethod);
                answer = string.Empty;
            }

            // Only the group and address are required. An unreadable answer still produces an
            // AnswerAck whose Answer is an empty string.
            if (group != string.Empty
                && address != string.Empty
                && address != "0")
            {
                AnswerAck answerAck = new AnswerAck();
                answerAck.DeviceSerialNumber = port.PortSerialNumber;
                answerAck.RawData = data;
                answerAck.GroupName = group;
                answerAck.Address = address;
                answerAck.Answer = answer;
                answerAck.Model = Model;
                answerAck.SubModel = SubModel;

                string info = string.Format("INFO - Group Name : {0}, Address : {1}, Answer {2}", group, address, answer);
                Info(info, port, thisMethod);
                package = answerAck;
            }
            else
            {
                Info("Answer: Some data cannot be read.", port, thisMethod);
            }

            Info("Answer ack build finished.", port, thisMethod);
            return package;
        }
        #endregion
    }
}
