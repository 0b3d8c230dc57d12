/*
 * Defines the driver profile for a model 1, sub-model 0 controller that is reached through an FTDI
 * serial port. It supplies fixed port settings and fixed byte commands, and it turns incoming
 * packages into acknowledgement objects. The constructor registers two composers with the base
 * processor. Each composer gets the port, the package code, the package data and a reader over the
 * raw bytes, and it returns null when the code is not its own. The group composer sets fixed
 * values and reads nothing more. The button composer reads an address and a button number from the
 * reader.
 */
using System;
using System.Text;
using System.IO;
using SysLib;
using SysLib.Hardwares;
using System.Reflection;

namespace SysLib.Hardwares.FTDI
{
    public class FTDIControlPhase1x0 : FTDIDataProcessor
    {
        #region Singleton
        private static FTDIControlPhase1x0 _instance = null;
        /// <summary>
        /// Creates the instance on first access and returns that same cached object on every later
        /// call.
        /// </summary>
        public static FTDIControlPhase1x0 Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(FTDIControlPhase1x0))
                    {
                        _instance = new FTDIControlPhase1x0();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Registers the 0xFE and 0xDC composers with the base processor. Both take the delegate
        /// shape of FTDIPackageComposer, so they can be registered side by side.
        /// </summary>
        private FTDIControlPhase1x0()
            : base()
        {
            this.Register(new FTDIPackageComposer(this.BuildGroupAck1x0));
            this.Register(new FTDIPackageComposer(this.BuildButtonAck1x0));
        }

        ~FTDIControlPhase1x0()
        {
        }
        #endregion

        public override FTDIProductType ProductType
        {
            get
            {
                return FTDIProductType.TelreTor;
            }
        }
        public override FTDIDeviceType DeviceType
        {
            get
            {
                return FTDIDeviceType.Controller;
            }
        }
        public override int Model
        {
            get
            {
                return 1;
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
                return false;
            }
        }
        /// <summary>
        /// Builds a new config object on each call, set to 500000 baud with Parity set to 0.
        /// </summary>
        public override FTDIPortConfig GetConfig()
        {
            FTDIPortConfig config = new FTDIPortConfig();
            config.BaudRate = 500000;
            config.Parity = 0;
            return config;
        }

        /// <summary>
        /// The register, answer and all-enable commands return identical three-byte arrays, and all
        /// of them ignore para. A fresh array is returned each time, so callers can change it
        /// without affecting later calls.
        /// </summary>
        public override byte[] GetEnableRegisterCommand(FTDICommandParameter para)
        {
            byte[] cmd = new byte[3];
            cmd[0] = 0xFE;
            cmd[1] = 0x11;
            cmd[2] = 0xde;
            return cmd;
        }

        public override byte[] GetEnableAnswerCommand(FTDICommandParameter para)
        {
            byte[] cmd = new byte[3];
            cmd[0] = 0xFE;
            cmd[1] = 0x11;
            cmd[2] = 0xde;
            return cmd;
        }

        public override byte[] GetEnableAllCommand(FTDICommandParameter para)
        {
            byte[] cmd = new byte[3];
            cmd[0] = 0xFE;
            cmd[1] = 0x11;
            cmd[2] = 0xde;
            return cmd;
        }

        /// <summary>
        /// Differs from the enable commands only in the middle byte, 0x10 instead of 0x11.
        /// </summary>
        public override byte[] GetDisableCommand(FTDICommandParameter para)
        {
            byte[] cmd = new byte[3];
            cmd[0] = 0xFE;
            cmd[1] = 0x10;
            cmd[2] = 0xde;
            return cmd;
        }

        /// <summary>
        /// Always returns null, which matches HasPassword being false for this controller.
        /// </summary>
        public override byte[] GetCheckPasswordCommand(FTDICommandParameter para)
        {
            byte[] cmd = null;
            return cmd;
        }

        /// <summary>
        /// Handles code 0xFE only. It returns null for any other code, for null or empty data, or
        /// for a null reader or port. It reads nothing from rawReader, so the group name "#" and
        /// the quantity 1 are the same for every 0xFE package.
        /// </summary>
        protected virtual FTDIPackage BuildGroupAck1x0(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ack = null;
            if (0xFE != code || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ack;
            }

            MethodBase method = MethodInfo.GetCurrentMethod();

            this.Info("Detect Group ack.", port, method);

            string groupName = "#";
            uint qty = 1;

            // Fills in the port's group only when it is exactly String.Empty, so a group that is
            // already set is kept. A null Group is not equal to String.Empty, so it is left as
            // null.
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
        /// Handles code 0xDC. It reads four bytes from rawReader: a three-byte ASCII address and
        /// one button byte. It returns a ButtonAck only when both reads succeed.
        /// </summary>
        protected virtual FTDIPackage BuildButtonAck1x0(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ack = null;
            if (0xDC != code || data == null || data.Length == 0 || rawReader == null || port == null)
            {
                return ack;
            }

            MethodBase method = MethodInfo.GetCurrentMethod();
            this.Info("Detected Button ack.", port, method);

            string groupName = "#";
            string adr = String.Empty;
            string buttonNumber = String.Empty;

            //Detail
            try
            {
                // The three bytes are decoded as ASCII. For example, 0x30 0x31 0x32 gives the
                // address "012". If the stream ends early, ReadByte throws, the error is logged,
                // and the address stays empty.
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

            // The button byte is read even when the address read failed. It is printed in decimal,
            // so a byte of 0x05 gives "5".
            try
            {
                buttonNumber = rawReader.ReadByte().ToString();
            }
            catch (Exception ex)
            {
                this.Err("Package [0xDC] : Read Button ID Failed.", ex, port, method);
                buttonNumber = String.Empty;
            }

            // Both fields must be non-empty. A failed read on either one means this method returns
            // null instead of a partial ack.
            if (adr != String.Empty && buttonNumber != String.Empty)
            {
                ButtonAck aAck = new ButtonAck();
                aAck.DeviceSerialNumber = port.PortSerialNumber;
                aAck.RawData = data;
                aAck.GroupName = groupName;
                aAck.Address = adr;
                aAck.ButtonID = buttonNumber;
                aAck.Model = this.Model;
                aAck.SubModel = this.SubModel;

                string res = String.Format("INFO - Group Name : {0}, Address : {1}, Button ID : {2}",
                                                                        groupName, adr, buttonNumber);
                this.Info(res, port, method);

                ack = aAck;
            }
            else
            {
                this.Info("Button: Some data cannot be read.", port, method);
            }

            this.Info("Button ack build finished.", port, method);
            return ack;
        }
    }
}
