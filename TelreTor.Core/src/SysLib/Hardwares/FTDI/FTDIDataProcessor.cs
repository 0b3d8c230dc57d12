using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>
    /// Data Parameter for FTDI
    /// </summary>
    /// <remarks>
    /// Create this Class for data variable sharing
    /// </remarks>
    public class FTDICommandParameter
    {
        private uint _hardwareAddress = 0;

        /// <summary>
        /// Hardware Address of device. Must be 0 ~ 99
        /// </summary>
        public uint HardwareAddress
        {
            get
            {
                return _hardwareAddress;
            }
            // The setter stores any value, and no range check happens here.
            set
            {
                _hardwareAddress = value;
            }
        }
    }

    /// <summary>
    /// FTDI - Data Processor
    /// </summary>
    public abstract class FTDIDataProcessor
    {
        /// <summary>
        /// Collection Of Package composers
        /// </summary>
        private List<FTDIPackageComposer> _composers = new List<FTDIPackageComposer>();

        /// <summary>
        /// Destructor
        /// </summary>
        ~FTDIDataProcessor()
        {
            if (_composers != null)
            {
                _composers.Clear();
            }

            _composers = null;
        }

        public abstract int Model { get; }

        public abstract int SubModel { get; }

        #region Config / Device Type / Has Password

        /// <summary>
        /// Product type
        /// </summary>
        public virtual FTDIProductType ProductType
        {
            get
            {
                return FTDIProductType.TelreTor;
            }
        }

        /// <summary>
        /// Device type
        /// </summary>
        public virtual FTDIDeviceType DeviceType
        {
            get
            {
                return FTDIDeviceType.Receiver;
            }
        }

        /// <summary>
        /// Has Password
        /// </summary>
        public abstract bool HasPassword { get; }

        /// <summary>
        /// Get COM port config
        /// </summary>
        /// <returns></returns>
        public abstract FTDIPortConfig GetConfig();

        #endregion

        #region Command

        /// <summary>
        /// Enable - Register only
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetEnableRegisterCommand(FTDICommandParameter para);
        /// <summary>
        /// Enable - Answer only
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetEnableAnswerCommand(FTDICommandParameter para);
        /// <summary>
        /// Enable - Register &amp; Answer
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetEnableAllCommand(FTDICommandParameter para);
        /// <summary>
        /// Disable
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetDisableCommand(FTDICommandParameter para);
        /// <summary>
        /// Get check password command
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public abstract byte[] GetCheckPasswordCommand(FTDICommandParameter para);

        #endregion

        #region Internal Use

        /// <summary>
        /// Send log
        /// </summary>
        /// <param name="message"></param>
        /// <param name="port"></param>
        /// <param name="callingMethod"></param>
        protected void Info(string message, FTDIPort port, MethodBase callingMethod)
        {
            // Without a port there is no serial number to tag the entry with, so the message is
            // dropped and nothing is logged.
            if (port == null)
            {
                return;
            }

            // GetType returns the concrete subclass, so log entries name the derived processor
            // rather than this base class.
            Type callingType = this.GetType();
            DebugManager.Instance.Info(string.Format("SN:[{0}] - {1}", port.PortSerialNumber, message)
                    , callingType, callingMethod);
        }



        /// <summary>
        /// Send Error
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="port"></param>
        /// <param name="callingMethod"></param>
        protected void Err(Exception ex, FTDIPort port, MethodBase callingMethod)
        {
            if (port == null)
            {
                return;
            }

            Type callingType = this.GetType();
            ExceptionManager.Instance.Report(string.Format("SN:[{0}]", port.PortSerialNumber)
                    , ex, ExceptionMode.NO_WINDOW, callingType, callingMethod);
        }



        /// <summary>
        /// Send Error
        /// </summary>
        /// <param name="message"></param>
        /// <param name="port"></param>
        /// <param name="callingMethod"></param>
        protected void Err(string message, FTDIPort port, MethodBase callingMethod)
        {
            if (port == null)
            {
                return;
            }

            Type callingType = this.GetType();
            ExceptionManager.Instance.Report(string.Format("SN:[{0}] - {1}", port.PortSerialNumber, message)
                    , ExceptionMode.NO_WINDOW, callingType, callingMethod);
        }



        /// <summary>
        /// Send Error
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <param name="port"></param>
        /// <param name="callingMethod"></param>
        protected void Err(string message, Exception ex, FTDIPort port, MethodBase callingMethod)
        {
            if (port == null)
            {
                return;
            }

            Type callingType = this.GetType();
            ExceptionManager.Instance.Report(string.Format("SN:[{0}] - {1}", port.PortSerialNumber, message)
                    , ex, ExceptionMode.NO_WINDOW, callingType, callingMethod);
        }

        /// <summary>
        /// Build Unknown package
        /// </summary>
        /// <param name="port"></param>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        protected FTDIPackage BuilUnknownPackage(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage package = null;

            // 1. Handling parem
            if (data == null || data.Length == 0 || rawReader == null || port == null)
            {
                // Returns null for empty input, so BuildPackage also returns null in that case.
                return package;
            }

            // 2. read and compose package
            MethodBase mb = MethodBase.GetCurrentMethod();
            Info(@"Detected Other package.", port, mb);

            // 2-1. Print Debug
            string debugMsg = string.Empty;
            debugMsg += Environment.NewLine;
            debugMsg += "[SN:" + port.PortSerialNumber + "] : Unsupported format data dump.";
            debugMsg += Environment.NewLine;
            debugMsg += "==== DATA DUMP ====" + Environment.NewLine;

            int count = 0;
            foreach (byte b in data)
            {
                // Wraps the dump every 8 bytes. For example, 10 bytes give one line of 8 and a
                // second line of 2.
                if (count >= 8)
                {
                    debugMsg += Environment.NewLine;
                    count = 0;
                }

                // Each byte prints as two upper-case hex digits and a space, so 0x0A becomes "0A
                // ".
                debugMsg += string.Format("{0:X2} ", b);
                count++;
            }

            debugMsg += Environment.NewLine;
            debugMsg += @"==== DATA DUMP ====";
            Info(debugMsg, port, mb);

            // 2-2. compose unknown package
            UnknownPackage utk = new UnknownPackage();
            // Keeps the whole packet and ignores code, and it never reads from rawReader, so the
            // reader position is left as the composers left it.
            utk.RawData = data;
            utk.Model = this.Model;
            utk.SubModel = this.SubModel;

            Info(@"Other package build finished.", port, mb);
            package = utk;

            return package;
        }
        #endregion

        #region Build Package

        /// <summary>
        /// Register Package Composer to contain collection
        /// </summary>
        /// <param name="composer"></param>
        protected void Register(FTDIPackageComposer composer)
        {
            // Duplicates, as judged by Equals, are skipped, so a composer runs at most once per
            // packet. Registration order is the order composers are tried in.
            if (!_composers.Contains(composer))
            {
                _composers.Add(composer);
            }
        }

        /// <summary>
        /// Select a suitable composer to invoke and compose package
        /// </summary>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="rawReader"></param>
        /// <returns></returns>
        public virtual FTDIPackage BuildPackage(FTDIPort port, byte code, byte[] data, BinaryReader rawReader)
        {
            FTDIPackage ret = null;

            // 1. Handling parem
            if (data == null || data.Length == 0 || rawReader == null || port == null)
            {
                // Null or empty input returns null before any composer runs and without building
                // an unknown package.
                return ret;
            }

            // 2. handling registered package composers
            foreach (FTDIPackageComposer composer in _composers)
            {
                // All composers share one reader. A composer that reads bytes and then returns
                // null leaves the position moved for the next one, so each composer should check
                // code before it reads.
                ret = composer.Invoke(port, code, data, rawReader);

                // break the loop when composing package is success
                if (ret != null)
                {
                    // The first non-null result wins, and later composers are not tried.
                    break;
                }
            }
            
            // 2-2. unknown package compose
            if (ret == null)
            {
                // With valid input the result is never null, because anything no composer accepts
                // becomes an UnknownPackage.
                ret = BuilUnknownPackage(port, code, data, rawReader);            
            }           
            return ret;
        }
        #endregion
    }
}
