/*
 * Parses three device reply packages: group ack (code 0xFE), register ack (0xDB) and answer ack
 * (0xDC). Model is fixed at 1 and there is no password. Each builder takes the arguments
 * BuildPackage passes to its composers, and returns null at once for any other code, so the
 * composer loop moves on to the next one. Fields are read strictly in order from the shared
 * rawReader, so the read order is the wire layout. A failed read is reported through Err and
 * leaves that field empty or zero. A typed package comes back only when its required fields
 * survived; otherwise null lets BuildPackage fall back to an unknown package.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>
    /// 1V1p, 1V3p, 2V2p(RX) A.k.s Color series R.x/9.x
    /// </summary>
    public abstract class FTDIPhase1xBase : FTDIDataProcessor
    {
        #region Model
        /// <summary>
        /// Model
        /// </summary>
        public override int Model
        {
            // Every package built below copies this value into its Model field.
            get { return 1; }
        }

        public override bool HasPassword
        {
            get
            {
                return false;
            }
        }

        #endregion Model

        #region Build Ack

        #region Build GroupAck

        /// <summary>
        /// Build a GroupAck if data is 0xFE
        /// </summary>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        protected virtual FTDIPackage BuildGroupAck(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            // Only this code is accepted; any other code returns null so the next registered
            // composer can try the same data.
            byte GROUP_ACK = 0xFE;
            FTDIPackage ret = null;

            // 1. Handling parem
            if (GROUP_ACK != code
                || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ret;
            }

            // 2. read and compose package
            MethodBase mb = MethodBase.GetCurrentMethod();
            Info(@"Detect Group ack.", port, mb);

            // 2-1. Group
            string group = string.Empty;
            UInt32 qty = 0;
            // The group is a single byte decoded as one ASCII character. If the stream has ended,
            // ReadByte throws, the error is logged and group stays empty, which later blocks the
            // package.
            try
            {
                byte g = rawReader.ReadByte();
                group = Encoding.ASCII.GetString(new Byte[] { g });
            }
            catch (Exception ex)
            {
                Err("Package [0xFE] : Read Group Failed.", ex, port, mb);
                group = string.Empty;
            }

            // 2-1.1 Store Group
            if (port.Group == string.Empty)
            {
                // Only the first group seen on the port is kept, and later packages never
                // overwrite it. A failed read writes an empty string, which leaves an empty Group
                // unchanged.
                port.Group = group;
            }

            // 2-2. Quantity
            try
            {
                byte q_H = rawReader.ReadByte();
                byte q_L = rawReader.ReadByte();
                // Quantity is a big-endian 16-bit count: a high byte of 0x01 and a low byte of
                // 0x2C give 1 * 256 + 44 = 300.
                qty = Convert.ToUInt32(q_H) * 256 + Convert.ToUInt32(q_L);
            }
            catch (Exception ex)
            {
                Err(@"Package [0xFE] : Read QTY Failed.", ex, port, mb);
                qty = 0;
            }

            // 2-2.2 Compose
            if (group != string.Empty && qty != 0)
            {
                // Built only when both a group and a nonzero quantity were read. A genuine
                // quantity of 0 is treated like a failed read and yields null.
                GroupAck pk = new GroupAck();
                pk.DeviceSerialNumber = port.PortSerialNumber;
                pk.RawData = data;
                pk.GroupName = group;
                pk.Qty = qty;
                pk.Model = this.Model;                
                pk.SubModel = this.SubModel;
                Info(string.Format(@"INFO - Group Name : {0}, Qty : {1}", group, qty), port, mb);
                ret = pk;
            }
            else
            {
                Info(@"Ack: Some data cannot be read.", port, mb);
            }

            // Logged on both paths, so the log marks the end of every 0xFE attempt that passed the
            // input checks.
            Info(@"Group ack build finished.", port, mb);
            return ret;
        }
        #endregion Build GroupAck

        #region Build Register Ack

        /// <summary>
        /// Build a RegisterAck if data is 0xDB
        /// </summary>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        protected virtual FTDIPackage BuildRegisterAck(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            // The reads below expect group (1 byte), address (2), gender (1), name (10) and card
            // (5), which is 19 bytes from the reader's current position.
            byte REGISTER_ACK = 0xDB;
            FTDIPackage ret = null;

            // 1. Handling parem
            if (REGISTER_ACK != code
                || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ret;
            }

            // 2. read and compose package
            MethodBase mb = MethodBase.GetCurrentMethod();
            Info(@"Detected Register ack.", port, mb);

            // 2-1. Group
            string group = string.Empty;
            string address = string.Empty;
            byte gender = 0;
            string name = string.Empty;
            // Receives the ten decimal digits unpacked from the five card bytes.
            byte[] digit = new byte[10];
            string card = string.Empty;
            try
            {
                byte g = rawReader.ReadByte();    // 1 byte. 62
                group = Encoding.ASCII.GetString(new Byte[] { g });
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Group Failed.", ex, port, mb);
                group = string.Empty;
            }

            // 2-1.1 Store group
            if (port.Group == string.Empty)
            {
                port.Group = group;
            }

            // 2-2. Address
            try
            {
                byte a_H = rawReader.ReadByte();    // 2 byte. a_h, a_l
                byte a_L = rawReader.ReadByte();    //         0, 1 for 1~2 chanel
                // The address is big-endian and padded to at least two digits: 0x00,0x05 gives
                // "05", and 0x01,0x00 gives "256".
                address = Convert.ToUInt32(a_H * 256 + a_L).ToString("D2");
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Address Failed.", ex, port, mb);
                address = string.Empty;
            }

            // 2-3. Gender - 0x00: Not define(Card not exist).0x01 Lady.0x02 Gentleman
            try
            {
                // Gender must be nonzero for the package to be built. The raw byte is cast
                // straight to Gender below.
                gender = rawReader.ReadByte();      // 1 byte. 0 ~ 1 for 1~2 chanel
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Gender Failed.", ex, port, mb);
                gender = 0;
            }

            // 2-4. Name
            try
            {
                byte[] name_unicode = rawReader.ReadBytes(10);      // 10 byte. name 10 HEX Code 0 ~ 9 for 1~2 chanel
                // The ten name bytes are decoded with code page 874 and trimmed of surrounding
                // spaces. If the code page cannot be loaded, the call throws and the name stays
                // empty, which blocks the package.
                name = Encoding.GetEncoding(874).GetString(name_unicode).Trim();
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Name Failed.", ex, port, mb);
                name = string.Empty;
            }

            // 2-5. Card ID
            try
            {
                // The card ID is packed as two decimal digits per byte, high nibble first. At the
                // end of the stream, ReadBytes returns fewer than five bytes, and indexing the
                // short array throws into the catch below.
                byte[] cardHex = rawReader.ReadBytes(5);          // 5 byte
                digit[0] = (byte)((cardHex[0] & 0xF0) / 16);
                digit[1] = (byte)(cardHex[0] & 0x0F);
                digit[2] = (byte)((cardHex[1] & 0xF0) / 16);
                digit[3] = (byte)(cardHex[1] & 0x0F);
                digit[4] = (byte)((cardHex[2] & 0xF0) / 16);
                digit[5] = (byte)(cardHex[2] & 0x0F);
                digit[6] = (byte)((cardHex[3] & 0xF0) / 16);
                digit[7] = (byte)(cardHex[3] & 0x0F);
                digit[8] = (byte)((cardHex[4] & 0xF0) / 16);
                digit[9] = (byte)(cardHex[4] & 0x0F);

                card = string.Empty;
                foreach (byte b in digit)
                {
                    // A nibble above 9 becomes a space instead of a digit: 0x12 0x34 0x56 0x78
                    // 0x9F gives "123456789 ".
                    if (b > 9)
                    {
                        card += @" ";
                    }
                    else
                    {
                        card += b.ToString(@"D1");
                    }
                }
            }
            catch (Exception ex)
            {
                Err("Package [0xDB] : Read Card digit Failed.", ex, port, mb);
                card = string.Empty;
            }          

            // 2-6. Compose
            if (group != string.Empty
                && address != string.Empty && address != "0"
                && gender != 0
                && name != string.Empty
                && card != string.Empty)
            {
                // Every field is required here, so a single failed or zero read drops the whole
                // package.
                RegisterAck pk = new RegisterAck();
                pk.DeviceSerialNumber = port.PortSerialNumber;
                pk.RawData = data;
                pk.GroupName = group;
                pk.Address = address;
                pk.Gender = (Gender)gender;
                pk.Name = name;
                // Trim removes only leading and trailing blanks from filler nibbles; blanks in the
                // middle of the ID stay. For example, "123456789 " becomes "123456789".
                pk.ID = card.Trim();
                pk.Model = this.Model;
                pk.SubModel = this.SubModel;

                string msg = string.Format(@"INFO - Group Name : {0}, Address : {1}, Gender {2}, Name {3}, CardID {4}",
                    group, address, gender, name, card);
                Info(msg, port, mb);
                ret = pk;
            }
            else
            {
                Info(@"Register: Some data cannot be read.", port, mb);
            }

            Info(@"Register ack build finished.", port, mb);
            return ret;
        }
        #endregion Build Register Ack

        #region Build Answer Ack

        /// <summary>
        /// Build a AnswerAck if data is 0xDC
        /// </summary>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        protected virtual FTDIPackage BuildAnswerAck(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            // The reads below expect group (1 byte), address (2) and answer (2).
            byte ANSWER_ACK = 0xDC;
            FTDIPackage ret = null;

            // 1. Handling parem
            if (ANSWER_ACK != code
                || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ret;
            }

            // 2. read and compose package
            MethodBase mb = MethodBase.GetCurrentMethod();
            Info(@"Detected Answer ack.", port, mb);

            // 2-1. Group
            string group = string.Empty;
            string address = string.Empty;
            string answer = string.Empty;
            try
            {
                byte g = rawReader.ReadByte();              // 1 byte. 62
                group = Encoding.ASCII.GetString(new Byte[] { g });
            }
            catch (Exception ex)
            {
                Err("Package [0xDC] : Read Group Failed.", ex, port, mb);
                group = string.Empty;
            }

            // 2-1.1 Store Group
            if (port.Group == string.Empty)
            {
                port.Group = group;
            }

            // 2-2. Address
            try
            {
                byte a_H = rawReader.ReadByte();            // 2 byte. a_h, a_l, 0, 1 for 1~2 chanel
                byte a_L = rawReader.ReadByte();            // a2a1a0, Las address = 999
                // Same big-endian, two-digit-minimum form as the register ack address.
                address = Convert.ToUInt32(a_H * 256 + a_L).ToString("D2");
            }
            catch (Exception ex)
            {
                Err("Package [0xDC] : Read Address Failed.", ex, port, mb);
                address = string.Empty;
            }

            // 2-3. Answer
            try
            {
                byte a1a2 = rawReader.ReadByte();           // 1 byte. Ans1, Ans2 0 ~ 9 for 1~2 chanel
                byte a3a4 = rawReader.ReadByte();           // Ans3, Ans4 0 ~ 9 for 1~2 chanel
                // Each answer byte holds two digits, high nibble first.
                byte a1 = (byte)((a1a2 & 0xF0) / 16);
                byte a2 = (byte)(a1a2 & 0x0F);
                byte a3 = (byte)((a3a4 & 0xF0) / 16);
                byte a4 = (byte)(a3a4 & 0x0F);

                string answerDigits = string.Format(@"{0:D1}{1:D1}{2:D1}{3:D1}", a1, a2, a3, a4);
                // The four digits are parsed as a number, so leading zeros are dropped: bytes
                // 0x00,0x25 give "0025" and then "25". A nibble above 9 prints as two digits,
                // which can produce a number too large for UInt16 and land in the catch with an
                // empty answer.
                answer = Convert.ToUInt16(answerDigits).ToString();
            }
            catch (Exception ex)
            {
                Err("Package [0xDC] : Read Answer Failed.", ex, port, mb);
                answer = string.Empty;
            }

            // 2-4. Compose
            if (group != string.Empty
                && address != string.Empty && address != "0")
            {
                // The answer is not required, so an AnswerAck can carry an empty Answer when only
                // that read failed.
                AnswerAck pk = new AnswerAck();
                pk.DeviceSerialNumber = port.PortSerialNumber;
                pk.RawData = data;
                pk.GroupName = group;
                pk.Address = address;
                pk.Answer = answer;
                pk.Model = this.Model;
                pk.SubModel = this.SubModel;

                string msg = string.Format(@"INFO - Group Name : {0}, Address : {1}, Answer {2}", group, address, answer);
                Info(msg, port, mb);
                ret = pk;
            }
            else
            {
                Info(@"Answer: Some data cannot be read.", port, mb);
            }

            Info(@"Answer ack build finished.", port, mb);
            return ret;
        }
        #endregion Build Answer Ack

        #endregion Build Ack
    }
}
