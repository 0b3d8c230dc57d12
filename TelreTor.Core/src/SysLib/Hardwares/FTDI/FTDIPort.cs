using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Security.Permissions;
using System.IO;
using System.Windows.Forms;

namespace SysLib.Hardwares.FTDI
{
    using FTDI = FTD2XX_NET.FTDI;

    /// <summary>
    /// FTDIPort
    /// </summary>
    public class FTDIPort : INotifyPropertyChanged
    {
        #region " Private variables "

        /// <summary>
        /// Variable to hold class reflection type.
        /// </summary>
        private Type classType = typeof(FTDIPort);

        /// <summary>
        /// Variable to hold FTDI object.
        /// </summary>
        private FTDI ftdi;

        /// <summary>
        /// Variable to hold FTDIDataProcessor object.
        /// </summary>
        private FTDIDataProcessor _processer;

        /// <summary>
        /// Variable to hold data queue.
        /// </summary>
        private List<byte> _dataQueue = new List<byte>();

        /// <summary>
        /// Variable to hold the port serial number.
        /// </summary>
        private string _portSerialNumber = string.Empty;

        /// <summary>
        /// Variable to hold the port description.
        /// </summary>
        private string _portDescription = string.Empty;

        /// <summary>
        /// Variable to hold the port characteristic status.
        /// </summary>
        private bool _characteristicOK = false;

        /// <summary>
        /// Variable to hold the port closing flag.
        /// </summary>
        private bool _isClosing = false;

        /// <summary>
        /// Variable to hold the last packet arrived time.
        /// </summary>
        private DateTime _lastDT = DateTime.Now;

        /// <summary>
        /// Variable to hold last DateTime when start Read() method in controller.
        /// </summary>
        private DateTime _lastScanTime = DateTime.Now;

        /// <summary>
        /// Variable to hold last access mode.
        /// </summary>
        private PortAccessStatus _lastMode = PortAccessStatus.None;

        /// <summary>
        /// Variable to hold call counter.
        /// </summary>
        private ulong __callCounter = 0UL;

        /// <summary>
        /// Reset call and ack counters.
        /// </summary>
        private void ResetCounters()
        {
            lock (this)
            {
                // Both counters are always cleared together, so resetting one resets the other.
                this.__callCounter = 0UL;
                this.__ackCounter = 0UL;
            }
        }

        /// <summary>
        /// Increase call counter.
        /// </summary>
        private void IncreaseCallCounter()
        {
            // Detect if cannot increase any more, set to zero.
            if ((this.__callCounter + (ulong)1) > ulong.MaxValue)
            {
                // When this branch is taken, the call is not counted and the ack counter is
                // cleared along with it.
                this.ResetCounters();

                return;
            }

            lock (this)
            {
                this.__callCounter++;
            }
        }
        /// <summary>
        /// A counter of the FTDIPort object.
        /// </summary>
        /// <remarks>Call: Enabled, Disable, Set password, UpdateSerialNumberPassword</remarks>
        private ulong _callCounter
        {
            get
            {
                return this.__callCounter;
            }
        }

        /// <summary>
        /// Variable to hold ack counter.
        /// </summary>
        private ulong __ackCounter = 0UL;
        /// <summary>
        /// Increate ack counter.
        /// </summary>
        private void IncreaseAckCounter()
        {
            
            // Detect if cannot increase any more, set to zero.
            if ((this.__ackCounter + (ulong)1) > ulong.MaxValue)
            {
                // When this branch is taken, the ack is not counted and the call counter is
                // cleared along with it.
                this.ResetCounters();

                return;
            }

            lock (this)
            {
                this.__ackCounter++;
            }
        }
        /// <summary>
        /// Variable to ack counter of the FTDIPort object.
        /// </summary>
        /// <remarks>Receive ACK only</remarks>
        private ulong _ackCounter
        {
            get
            {
                return this.__ackCounter;
            }
        }

        /// <summary>
        /// Variable to hold last DateTime when call Open() method.
        /// </summary>
        private DateTime __lastOpenSuccess = DateTime.Now;

        /// <summary>
        /// Variable to hold last DateTime when call Open() method.
        /// </summary>
        private DateTime _lastOpenSuccess
        {
            get
            {
                return this.__lastOpenSuccess;
            }
            // Like the other timestamp setters, this notifies only on a change, and nothing is
            // raised while events are locked.
            set
            {
                if (this.__lastOpenSuccess != value)
                {

                    this.__lastOpenSuccess = value;
                    this.RaiseProperyChangedEvent("LastOpenSuccess");
                }
            }
        }

        /// <summary>
        /// Variable to hold last DateTime when call Close() method.
        /// </summary>
        private DateTime __lastCloseSuccess = DateTime.Now;
        /// <summary>
        /// Variable to hold last DateTime when call Close() method.
        /// </summary>
        private DateTime _lastCloseSuccess
        {
            get
            {
                return this.__lastCloseSuccess;
            }
            set
            {
                if (this.__lastCloseSuccess != value)
                {
                    this.__lastCloseSuccess = value;
                    this.RaiseProperyChangedEvent("LastCloseSuccess");
                }
            }
        }

        /// <summary>
        /// Variable to hold last DateTime when call WriteData() method and success.
        /// </summary>
        private DateTime __lastWriteSuccess = DateTime.Now;
        /// <summary>
        /// Variable to hold last DateTime when call WriteData() method and success.
        /// </summary>
        private DateTime _lastWriteSuccess
        {
            get
            {
                return this.__lastWriteSuccess;
            }
            set
            {
                if (this.__lastWriteSuccess != value)
                {
                    this.__lastWriteSuccess = value;
                    this.RaiseProperyChangedEvent("LastWriteSuccess");
                }
            }
        }

        /// <summary>
        /// Variable to hold last DateTime when call ReadData() method and success.
        /// </summary>
        private DateTime __lastReadSuccess = DateTime.Now;
        /// <summary>
        /// Variable to hold last DateTime when call ReadData() method and success.
        /// </summary>
        private DateTime _lastReadSuccess
        {
            get
            {
                return this.__lastReadSuccess;
            }
            set
            {
                if (this.__lastReadSuccess != value)
                {
                    this.__lastReadSuccess = value;
                    this.RaiseProperyChangedEvent("LastReadSuccess");
                }
            }
        }

        /// <summary>
        /// Variable to hold last DateTime when call EnableRegister() method.
        /// </summary>
        private DateTime __lastEnableRegisterCall = DateTime.Now;
        /// <summary>
        /// Variable to hold last DateTime when call EnableRegister() method.
        /// </summary>
        private DateTime _lastEnableRegisterCall
        {
            get
            {
                return this.__lastEnableRegisterCall;
            }
            set
            {
                if (this.__lastEnableRegisterCall != value)
                {
                    this.__lastEnableRegisterCall = value;
                    this.RaiseProperyChangedEvent("LastEnableRegisterCall");
                }
            }
        }

        /// <summary>
        /// Variable to hold last DateTime when call EnableAll() method.
        /// </summary>
        private DateTime __lastEnableAllCall = DateTime.Now;
        /// <summary>
        /// Variable to hold last DateTime when call EnableAll() method.
        /// </summary>
        private DateTime _lastEnableAllCall
        {
            get
            {
                return this.__lastEnableAllCall;
            }
            set
            {
                if (this.__lastEnableAllCall != value)
                {
                    this.__lastEnableAllCall = value;
                    this.RaiseProperyChangedEvent("LastEnableAllCall");
                }
            }
        }
        
        /// <summary>
        /// Variable to hold last DateTime when call Disable() method.
        /// </summary>
        private DateTime __lastDisableCall = DateTime.Now;
        /// <summary>
        /// Variable to hold last DateTime when call Disable() method.
        /// </summary>
        private DateTime _lastDisableCall
        {
            get
            {
                return this.__lastDisableCall;
            }
            set
            {
                if (this.__lastDisableCall != value)
                {
                    this.__lastDisableCall = value;
                    this.RaiseProperyChangedEvent("LastDisableCall");
                }
            }
        }

        /// <summary>
        /// Variable to hold last GroupAck package DateTime.
        /// </summary>
        private DateTime __lastGroupAck = DateTime.Now;
        /// <summary>
        /// Variable to hold last GroupAck package DateTime.
        /// </summary>
        private DateTime _lastGroupAck
        {
            get
            {
                return this.__lastGroupAck;
            }
            set
            {
                if (this.__lastGroupAck != value)
                {
                    this.__lastGroupAck = value;
                    this.RaiseProperyChangedEvent("LastGroupAck");
                }
            }
        }

        /// <summary>
        /// Variable to hold true if Packages has Comm Error.
        /// </summary>
        private bool __commError = false;
        private bool _commError
        {
            get
            {
                return this.__commError;
            }
            set
            {
                // Only a real change does anything here. Setting true raises OnCommError and
                // forces the mode to None. Setting false raises nothing but HasCommError. Both
                // notifications are suppressed while _lockEvents is set, but the field and mode
                // still change.
                if (this.__commError != value)
                {
                    this.__commError = value;
                    if (this.__commError)
                    {
                        this.RaiseCommErrorEvent();

                        this._mode = Auto.None;
                        this.RaiseProperyChangedEvent("Mode");
                    }

                    this.RaiseProperyChangedEvent("HasCommError");
                }
            }
        }

        /// <summary>
        /// Variable to hold current serial number password.
        /// </summary>
        private string _currPwd = string.Empty;

        /// <summary>
        /// Varialbe to hold the controller mode:
        /// EnableRegisterOnly
        /// EnableAll
        /// and None
        /// Register Type should use this mode.
        /// </summary>
        private Auto __mode = Auto.EnableRegisterOnly;

        /// <summary>
        /// Access the controller mode.
        /// </summary>
        private Auto _mode
        {
            get
            {
                return this.__mode;
            }
            // No notification is raised here. Callers raise "Mode" themselves where they want
            // listeners told.
            set
            {
                if (this.__mode != value)
                {
                    this.__mode = value;
                }
            }
        }

        /// <summary>
        /// Varialbe to hold the controller group.
        /// </summary>
        private string _group = string.Empty;

        /// <summary>
        /// Variable to hold the controller hardware address.
        /// </summary>
        private uint _hardwareAddress = 1;
        #endregion

        #region " Constructor & Destructor "

        /// <summary>
        /// FTDIPort private constructor.
        /// </summary>
        private FTDIPort()
        {
        }

        /// <summary>
        /// FTDIPort constructor.
        /// </summary>
        /// <param name="portSerialNumber">FTDI port serial number.</param>
        /// <param name="portDescription">FTDI port description.</param>
        /// <param name="processer">FTDIDataProcessor object used to process data.</param>
        public FTDIPort(string portSerialNumber, string portDescription, FTDIDataProcessor processer)
            : this()
        {
            // A null serial number or description throws here, because Trim is called on it.
            this._portSerialNumber = portSerialNumber.Trim();
            this._portDescription = portDescription.Trim();
            this._processer = processer;
        }

        /// <summary>
        /// FTDIPort class destructor.
        /// </summary>
        ~FTDIPort()
        {
            // The finalizer closes the port, so property change events can be raised from the
            // finalizer thread.
            this.ClosePort();
            this._processer = null;
            this.ftdi = null;
        }
        #endregion

        #region " Padding Methods & Functions "
        /// <summary>
        /// Get the object hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The serial number is trimmed in the constructor and never reassigned, so this hash
            // stays stable for the object's life.
            return this._portSerialNumber.GetHashCode();
        }

        /// <summary>
        /// Compare the object with other object.
        /// If the hash codes are equal then the objects are also equal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Two ports compare equal exactly when their serial-number hash codes match, whatever
            // type obj is.
            return this.GetHashCode().Equals(obj.GetHashCode());
        }
        #endregion

        #region " Private Event Invoker "

        /// <summary>
        /// Raise event when package arrived from controller.
        /// </summary>
        /// <param name="package">FTDIPackage object.</param>
        private void RaisePackageArrivedEvent(FTDIPackage package)
        {
            FTDIPackageEventArgs e = new FTDIPackageEventArgs(package);

            // A null package is never forwarded to listeners.
            if (this.PackageArrived != null && package != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(this.PackageArrived, this, e);
            }
        }

        /// <summary>
        /// Raise event to notify the write error has occured.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="ex">Exception object if has one.</param>
        private void RaiseWriteErrorEvent(string message, Exception ex)
        {
            FTDIErrorEventArgs e = new FTDIErrorEventArgs();
            e.Message = message;
            e.Exception = ex;
            if (this.WriteError != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(this.WriteError, this, e);
            }
        }

        /// <summary>
        /// Rase event to notify the read error has occured.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="ex">Exception object if has one.</param>
        private void RaiseReadErrorEvent(string message, Exception ex)
        {
            FTDIErrorEventArgs e = new FTDIErrorEventArgs();
            e.Message = message;
            e.Exception = ex;
            if (this.ReadError != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(this.ReadError, this, e);
            }
        }

        /// <summary>
        /// Variable to hold the event lock status.
        /// </summary>
        private bool _lockEvents = false;

        /// <summary>
        /// Raise commerror event.
        /// </summary>
        private void RaiseCommErrorEvent()
        {
            // Suppressed while OpenPort holds events locked.
            if (this._lockEvents) return ;

            if (this.OnCommError != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(this.OnCommError, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raise PropertyChanged event when property changed.
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaiseProperyChangedEvent(string propertyName)
        {
            if (this._lockEvents) return ;

            // Blank property names are ignored. A null name would throw at Trim.
            if (this.PropertyChanged != null && propertyName.Trim() != string.Empty)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region " Private Class Methods "
        
        /// <summary>
        /// Information log.
        /// </summary>
        /// <param name="message">Log message.</param>
        /// <param name="callingMethod">Current method name.</param>
        private void Info(string message, MethodBase callingMethod)
        {
            DebugManager.Instance.Info(string.Format("SN:[{0}] - {1}", this.PortSerialNumber, message), this.classType, callingMethod);
        }

        /// <summary>
        /// Detailed error log.
        /// </summary>
        /// <param name="ex">Expection object.</param>
        /// <param name="callingMethod">Current method name.</param>
        private void Err(Exception ex, MethodBase callingMethod)
        {
            ExceptionManager.Instance.Report(string.Format("SN:[{0}]", this.PortSerialNumber), ex, ExceptionMode.Log, this.classType, callingMethod);
        }

        /// <summary>
        /// Error log with message.
        /// </summary>
        /// <param name="message">Log message.</param>
        /// <param name="callingMethod">Current mehtod name.</param>
        private void Err(string message, MethodBase callingMethod)
        {
            ExceptionManager.Instance.Report(string.Format("SN:[{0}] - {1}", this.PortSerialNumber, message), ExceptionMode.Log, this.classType, callingMethod);
        }

        /// <summary>
        /// Error log with message and exception object.
        /// </summary>
        /// <param name="message">Log message.</param>
        /// <param name="ex">Exception object.</param>
        /// <param name="callingMethod">Current method name.</param>
        private void Err(string message, Exception ex, MethodBase callingMethod)
        {
            ExceptionManager.Instance.Report(string.Format("SN:[{0}] - {1}", this.PortSerialNumber, message), ex, ExceptionMode.Log, this.classType, callingMethod);
        }

        /// <summary>
        /// Set the FTDI port characteristic.
        /// </summary>
        /// <returns>True if characteristics are defined. False otherwise.</returns>
        private bool SetPortCharacteristics()
        {
            bool blnSuccess = false;

            FTDIPortConfig binCfg = null;

            // Returns false when there is no processor, no FTDI handle, or no config.
            if (this._processer != null && this.ftdi != null)
            {
                binCfg = this._processer.GetConfig();
            }

            if (binCfg == null) return blnSuccess;

            FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OK;
            bool blnBaudRate = false;
            // Each setting is tried even if an earlier one failed. The result is true only if all
            // four returned FT_OK.
            try
            {
                status = this.ftdi.SetBaudRate(binCfg.BaudRate);
                blnBaudRate = status == FTDI.FT_STATUS.FT_OK;
            }
            catch
            {
                blnBaudRate = false;
            }
            
            bool blnDataChar = false;
            try
            {
                status = this.ftdi.SetDataCharacteristics(binCfg.DataBits, binCfg.StopBits, binCfg.Parity);
                blnDataChar = status == FTDI.FT_STATUS.FT_OK;
            }
            catch
            {
                blnDataChar = false;
            }

            bool blnFlowCtrl = false;
            try
            {
                status = this.ftdi.SetFlowControl(binCfg.FlowControl, binCfg.XOn, binCfg.XOff);
                blnFlowCtrl = status == FTDI.FT_STATUS.FT_OK;
            }
            catch
            {
                blnFlowCtrl = false;
            }

            bool blnTimeout = false;
            try
            {
                status = this.ftdi.SetTimeouts(binCfg.ReadTimeout, binCfg.WriteTimeout);
                blnTimeout = status == FTDI.FT_STATUS.FT_OK;
            }
            catch (Exception)
            {
                blnTimeout = false;
            }

            blnSuccess = blnBaudRate && blnDataChar && blnFlowCtrl && blnTimeout;

            return blnSuccess;
        }

        /// <summary>
        /// Detected data in queue can generate a proper packet.
        /// </summary>
        /// <param name="data">Data from controller which in queue.</param>
        /// <returns>Length of the possible size in bytes which can generate a proper packet.</returns>
        /// <remarks>If data in queue cannot generate a package, returns -1.</remarks>
        private int MeasureDataToProcess(byte[] data)
        {
            #region " --- Advance Process --- "

            MethodBase callingMethod = MethodInfo.GetCurrentMethod();

            this.Info("Measure data in buffers.", callingMethod);

            int length = -1;
            int i = 0;
            bool found = false;

            string strData = string.Empty;

            strData += "==== DATA DUMP ====" + Environment.NewLine;
            int len = 0;
            for (; !found && i < data.Length; i++)
            {
                if (len >= 8) { strData += Environment.NewLine; len = 0; }

                strData += string.Format("{0:X2} ", data[i]);                                
                len++;

                // Ends the scan at the first 0xDE, so the length includes the terminator. For
                // example, 02 10 DE 05 gives 3, and with no 0xDE anywhere the result is -1.
                if (data[i] == 0xDE)
                {
                    length = i + 1;
                    found = true;

                    break;
                }
            }

            strData += Environment.NewLine;

            strData += "==== DATA DUMP ====" + Environment.NewLine;

            if (!found) 
            {
                this.Info("Detected cannot format data into proper package.", callingMethod);
                length = -1;
            }
            else
            {
                this.Info("Detected can format data into proper package.", callingMethod);
            }

            #endregion

            return length;
        }

        /// <summary>
        /// Process the data from controller.
        /// </summary>
        /// <param name="data">Byte data from controller.</param>
        private void InternalProcess(byte[] data)
        {
            MethodBase callingMethod = MethodInfo.GetCurrentMethod();

            // Null or empty input does nothing and logs nothing.
            if (data == null || data.Length == 0) return;

            this.Info(string.Format("Start Internal Process. Data size : {0}", data.Length), callingMethod);

            MemoryStream ms = new MemoryStream(data);
            BinaryReader reader = new BinaryReader(ms);
            byte b0 = 0;
            try
            {
                b0 = reader.ReadByte(); // Read Start Of String.
            }
            catch
            {
                b0 = 0;
            }

            // A leading 0x00 byte, or a failed first read, means nothing is built or raised for
            // this chunk. The chunk is still dropped, because the caller has already removed it
            // from the queue.
            if (b0 != 0x00) // Is not NULL data
            {
                // The reader is handed over already positioned past the first byte, and b0 carries
                // that byte separately.
                FTDIPackage package = this._processer.BuildPackage(this, b0, data, reader);

                if (package != null)
                {
                    DateTime dt = DateTime.Now;
                    TimeSpan span = dt - this._lastDT;
                    // Spins until at least 15 ms have passed since the previous package's stamp.
                    // Consecutive packages therefore always get distinct, increasing
                    // ArrivedDateTime values at least 15 ms apart. For example, if the last
                    // package was stamped at 10:00:00.000 and this one is built at .004, it waits
                    // and is stamped at about .016. The loop blocks the calling thread while it
                    // waits.
                    while (span.TotalMilliseconds <= 15f)
                    {
                        dt = DateTime.Now;
                        span = dt - this._lastDT;
                    }

                    package.ArrivedDateTime = dt;
                    // Becomes the reference point for the 15 ms spacing of the next package.
                    this._lastDT = package.ArrivedDateTime;

                    // Only GroupAck packages advance the ack counter and LastGroupAck.
                    if (package.PackageType == Packages.GroupAck)
                    {
                        // This uses the current time, not the spun arrival stamp.
                        this._lastGroupAck = DateTime.Now;
                        this.IncreaseAckCounter();
                    }

                    this.RaisePackageArrivedEvent(package);
                }
            }

            // Close resource.
            if (reader != null)
            {
                try
                {
                    reader.Close();
                }
                catch
                {
                }
            }
            reader = null;

            if (ms != null)
            {
                try
                {
                    ms.Close();
                }
                catch
                {
                }

                try
                {
                    ms.Dispose();
                }
                catch
                {
                }
            }
            ms = null;

            this.Info("Finished Internal Process.", callingMethod);

        }

        /// <summary>
        /// Write data to controller through FTDI port.
        /// </summary>
        /// <param name="dataToWrite">Byte data to write to controller.</param>
        /// <returns>True if write data success. False otherwise.</returns>
        private bool WriteDataToDevice(byte[] dataToWrite)
        {
            MethodBase callingMethod = MethodInfo.GetCurrentMethod();
            bool blnSuccess = false;

            if (this.IsClosing)
            {
                this.Info("Skip write data to port because in closing process.", callingMethod);
                return blnSuccess;
            }

            // Null or empty data is not written and raises no error event.
            if (dataToWrite == null || dataToWrite.Length == 0) return blnSuccess;

            if (this.ftdi != null && this.ftdi.IsOpen)
            {
                uint bytesWritten = 0;
                int dataLength = dataToWrite.Length;

                FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OK;

                try
                {
                    byte[] chr = new byte[1];
                    // Sends one byte per Write call and waits 50 ms after each one, so a 10-byte
                    // command takes at least 500 ms. The loop stops at the first failing status,
                    // and any bytes already sent are not recalled.
                    for (int i = 0; i < dataLength; i++)
                    {
                        chr[0] = dataToWrite[i];
                        status = ftdi.Write(chr, 1, ref bytesWritten);
                        ApplicationManager.Wait(50);
                        
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            // Break out the loop
                            break;
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    string strMsg = "Detected error during write port.";
                    this.Err(strMsg, ex, callingMethod);
                    this.RaiseWriteErrorEvent(strMsg, ex);
                    try
                    {
                        // Only an exception purges the transmit buffer. A failing status just ends
                        // the loop.
                        this.ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_TX);
                    }
                    catch (Exception purgeEx)
                    {
                        this.Err("Purge TX error.", purgeEx, callingMethod);
                    }
                    status = FTDI.FT_STATUS.FT_OTHER_ERROR;
                }
                
                if (status == FTDI.FT_STATUS.FT_OK) 
                {
                    this.Info("Write data success.", callingMethod);

                    string strWrite = string.Empty;
                    strWrite += Environment.NewLine;
                    strWrite += "==== WRITE DUMP ====";
                    strWrite += Environment.NewLine;
                    int i = 0;
                    foreach (byte b in dataToWrite)
                    {
                        if (i >= 8) { strWrite += Environment.NewLine; i = 0; }

                        strWrite += string.Format("{0:X2} ", b);
                        i++;
                    }
                    strWrite += Environment.NewLine;
                    strWrite += "==== WRITE DUMP ====";
                    this.Info(strWrite, callingMethod);

                    blnSuccess = true;
                    this._lastWriteSuccess = DateTime.Now;
                }
                else 
                {
                    string strMsg = string.Format("Write data error. - status : {0}", status);
                    this.Err(strMsg, callingMethod);
                    this.RaiseWriteErrorEvent(strMsg, null);
                }
            }
            else 
            {
                this.Info("Port is not opened.", callingMethod);
            }

            return blnSuccess;

        }

        /// <summary>
        /// Read data from FTDI controller.
        /// </summary>
        private void ReadDataFromDevice()
        {
            MethodBase callingMethod = MethodInfo.GetCurrentMethod();

            // The checks run in order closing, handle, open. Each one only logs and returns.
            if (this.IsClosing) { this.Info("Skip read data from port because in closing process.", callingMethod); return; }

            if (this.ftdi == null) { this.Info("Skip read data from port because FTDI object is null.", callingMethod); return; }

            if (this.IsPortOpened == false) { this.Info("Skip read data from port bacause port is not opened.", callingMethod); return; }

            uint bytesRead = 0;
            uint bytesAvailable = 0;

            FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OK;
            byte[] inData = new byte[0];

            try
            {
                // A successful query fills bytesAvailable. If the call throws, status keeps its
                // initial FT_OK.
                status = this.ftdi.GetRxBytesAvailable(ref bytesAvailable);
            }
            catch (Exception ex)
            {
                string strMsg = "Detected error when call GetRxBytesAvailable.";
                this.Err(strMsg, ex, callingMethod);
                this.RaiseReadErrorEvent(strMsg, ex);
            }

            // A successful query with nothing waiting returns quietly, leaving the queue and
            // timestamps untouched. If the query threw, status is still FT_OK and bytesAvailable
            // still 0, so the method also returns here, after the ReadError above.
            if (status == FTDI.FT_STATUS.FT_OK && bytesAvailable <= 0) return ;
            
            if (status == FTDI.FT_STATUS.FT_OK)
            {
                try
                {
                    // Allocates exactly what the driver reported, but only bytesRead bytes are
                    // queued below.
                    inData = new byte[bytesAvailable];
                    status = this.ftdi.Read(inData, bytesAvailable, ref bytesRead);
                }
                catch (Exception ex)
                {
                    string strMsg = "Detected error during read data from port.";
                    this.Err(strMsg, ex, callingMethod);
                    this.RaiseReadErrorEvent(strMsg, ex);
                    status = FTDI.FT_STATUS.FT_OTHER_ERROR;
                }

                if (status == FTDI.FT_STATUS.FT_OK)
                {
                    // Recreates the queue after ClosePort has set it to null.
                    if (this._dataQueue == null)
                    {
                        lock (this)
                        {
                            this._dataQueue = new List<byte>();
                        }
                    }
                    this.Info(string.Format("GetRxBytesAvailable detect avaliable data {0} bytes.", bytesRead), callingMethod);

                    lock (this._dataQueue)
                    {
                        int len = 0;
                        this.Info("Read data success.", callingMethod);

                        string strRead = string.Empty;
                        strRead += Environment.NewLine;
                        strRead += "==== READ DUMP ====";
                        strRead += Environment.NewLine;
                        for (int i = 0; i < bytesRead; i++)
                        {
                            this._dataQueue.Add(inData[i]);

                            if (len >= 8) { strRead += Environment.NewLine; len = 0; }

                            strRead += string.Format("{0:X2} ", inData[i]);
                            len++;
                        }
                        strRead += Environment.NewLine;
                        strRead += "==== READ DUMP ====";
                        this.Info(strRead, callingMethod);
                    }

                    // Process data in queue, To check if data in queue can generate a package.
                    int sizeCanToProcess = -1;

                    // Drains every complete packet from the queue, each one ending at its first
                    // 0xDE byte. A trailing partial packet stays queued until a later read
                    // completes it. For example, queue 01 DE 02 DE 03 yields packets [01 DE] and
                    // [02 DE] and leaves [03]. The loop stops as soon as no terminator is found or
                    // the queue is empty.
                    do
                    {
                        byte[] dataToProcess = this._dataQueue.ToArray();
                        sizeCanToProcess = this.MeasureDataToProcess(dataToProcess);
                        
                        if (sizeCanToProcess != -1)
                        {
                            lock (this._dataQueue)
                            {
                                // Copies and removes under the same queue lock, so the bytes
                                // handed on are exactly the bytes taken out of the queue.
                                dataToProcess = new byte[sizeCanToProcess];
                                this._dataQueue.CopyTo(0, dataToProcess, 0, sizeCanToProcess);
                                this._dataQueue.RemoveRange(0, sizeCanToProcess);
                            }

                            this.InternalProcess(dataToProcess);
                        }

                    } while (sizeCanToProcess != -1 && this._dataQueue.Count > 0);

                    // LastReadSuccess is stamped only after the queued data has been handed to
                    // processing.
                    if (bytesAvailable > 0) 
                    { 
                        // Something read.
                        this._lastReadSuccess = DateTime.Now;
                    }
                }
                else
                {
                    string strMsg = string.Format("Read Data from port failed. status : {0}", status);
                    this.Err(strMsg, callingMethod);
                    this.RaiseReadErrorEvent(strMsg, null);
                    try
                    {
                        this.ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                    }
                    catch (Exception purgeEx)
                    {
                        this.Err("Purge RX error.", purgeEx, callingMethod);
                    }
                    // Every receive failure path purges RX, flags a comm error and sets LastMode
                    // to Error. Read then closes the port.
                    this._commError = true;
                    this.LastMode = PortAccessStatus.Error;
                }
            }
            else if (status == FTDI.FT_STATUS.FT_IO_ERROR)
            {
                string strMsg = "GetRxBytesAvailable detect hardware IO error.";
                this.Err(strMsg, callingMethod);
                this.RaiseReadErrorEvent(strMsg, null);
                try
                {
                    this.ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                }
                catch (Exception purgeEx)
                {
                    this.Err("Purge RX error.", purgeEx, callingMethod);
                }
                this._commError = true;
                this.LastMode = PortAccessStatus.Error;
            }
            else
            {
                string strMsg = string.Format("GetRxBytesAvailable detect error. status : {0}", status);
                this.Err(strMsg, callingMethod);
                this.RaiseReadErrorEvent(strMsg, null);
                try
                {
                    this.ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                }
                catch (Exception purgeEx)
                {
                    this.Err("Purge RX error.", purgeEx, callingMethod);
                }
                this._commError = true;
                this.LastMode = PortAccessStatus.Error;
            }

            inData = null;
        }
        #endregion
        
        #region " Public Class Methods "

        /// <summary>
        /// Open FTDI port.
        /// </summary>
        /// <returns>True if success. False otherwise.</returns>
        public bool OpenPort()
        {
            // Events are held back for the whole open sequence, so listeners see no LastMode,
            // HasCommError or OnCommError raised during the open. The flag must be cleared again
            // before the notifications below, or they would be dropped too.
            this._lockEvents = true;
            bool retValue = this.OpenPortEx();
            this._lockEvents = false;
            this.RaiseProperyChangedEvent("IsPortOpened");
            // Whether or not the open succeeded, the mode ends as None. The controller has to be
            // enabled again through EnableRegister or EnableAll after every open.
            this._mode = Auto.None;
            this.RaiseProperyChangedEvent("Mode");
            return retValue;
        }

        /// <summary>
        /// Open FTDI port ex.
        /// </summary>
        /// <returns></returns>
        private bool OpenPortEx()
        {
            MethodBase callingMethod = MethodInfo.GetCurrentMethod();
            bool blnSuccess  = false;

            // Counters and LastMode are reset at the start of every open attempt, before any
            // checks.
            this.LastMode = PortAccessStatus.None;

            this.ResetCounters();

            this.Info("Openning port.", callingMethod);

            // With no serial number, only a log entry is written and the method returns false.
            if (this.PortSerialNumber.Trim() == string.Empty)
            {
                this.Info("No serial number assigned.", callingMethod);
            }
            else
            {
                if (this.ftdi == null)
                {
                    lock (this)
                    {
                        this.ftdi = new FTDI();
                    }
                }

                // These early returns skip logging and leave LastMode at None and the comm error
                // flag unchanged. An already open handle also returns false, so OpenPort is not
                // idempotent.
                if (this.ftdi.IsDriverInstall == false)
                {
                    return false;
                }

                if (this.ftdi.IsOpen)
                {
                    return false;
                }

                // Repeats the serial-number check on the untrimmed field.
                if (this._portSerialNumber == string.Empty)
                {
                    return false;
                }

                FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OK;
                if (this.ftdi != null)
                {                                       
                    if (!this.ftdi.IsOpen || this._commError) 
                    {

                        try
                        {
                            status = this.ftdi.OpenBySerialNumber(this._portSerialNumber.Trim());
                        }
                        catch (Exception ex)
                        {
                            this.Err("Detected error when call OpenBySerialNumber.", ex, callingMethod);
                            status = FTDI.FT_STATUS.FT_OTHER_ERROR;
                            this._commError = true;
                            this.LastMode = PortAccessStatus.Error;
                        }

                        if (status == FTDI.FT_STATUS.FT_OK) 
                        {
                            // A port that opened but could not be fully configured counts as a
                            // failure and sets the comm error. The handle itself stays open.
                            this._characteristicOK = this.SetPortCharacteristics();
                            blnSuccess = this._characteristicOK;
                            // Open status and comm error are kept as opposites after a
                            // configuration attempt.
                            this._commError = !blnSuccess;

                            if (this._commError)
                            {
                                LastMode = PortAccessStatus.Error;
                            }
                            else
                            {
                                // Only a fully configured open stamps LastOpenSuccess and sets
                                // LastMode to OK.
                                this._lastOpenSuccess = DateTime.Now;
                                LastMode = PortAccessStatus.OK;
                            }
                        }
                        else 
                        {
                            string msg = string.Format("Open port failed. status : {0}", status);
                            this.Err(msg, null, callingMethod);
                            this._commError = true;
                            LastMode = PortAccessStatus.Error;
                        }
                    }
                    else
                    {
                        // The port counts as open and clear of comm errors without any
                        // reconfiguration.
                        DebugManager.Instance.Info("[SN:" + this.PortSerialNumber + "]:Port is already openned or device manager is null.", this.classType, callingMethod);
                        blnSuccess = true;
                        this._commError = false;
                    }
                }
            }
            
            return blnSuccess;
        }

        /// <summary>
        /// Close FTDI port.
        /// </summary>
        /// <returns>True if close port success. False otherwise.</returns>
        public bool ClosePort()
        {
            MethodBase callingMethod = MethodInfo.GetCurrentMethod();

            // Re-entrant calls, for example from a handler raised during closing, return true at
            // once without touching the device.
            if (this._isClosing) return true;

            // While this flag is set, WriteDataToDevice and ReadDataFromDevice skip their work.
            this._isClosing = true;

            bool blnSuccess = false;

            if (this.ftdi != null && this.ftdi.IsOpen)
            {
                this.Info("Closing port.", callingMethod);
                FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OK;

                try
                {
                    this.Info("Purge RX/TX.", callingMethod);
                    status = this.ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
                    // Both purges run before Close. Their statuses are overwritten, so only the
                    // Close result decides success.
                    status = this.ftdi.Purge(FTDI.FT_PURGE.FT_PURGE_TX);
                }
                catch (Exception ex)
                {
                    this.Err("Detected error during Purge RX/TX.", ex, callingMethod);
                }

                try
                {
                    status = this.ftdi.Close();
                }
                catch (Exception ex)
                {
                    this.Err("Detected error during close port.", ex, callingMethod);
                    status = FTDI.FT_STATUS.FT_OTHER_ERROR;
                }

                if (status == FTDI.FT_STATUS.FT_OK) 
                {
                    this.Info("Port is successfully closed.", callingMethod);
                    blnSuccess = true;
                    this._lastCloseSuccess = DateTime.Now;
                }
                else 
                {
                    string msg = string.Format("Port is failed to close. status : {0}", status);
                    this.Err(msg, callingMethod);
                }
            }
            else 
            {
                // Having no handle, or a handle that is not open, still counts as a successful
                // close and stamps LastCloseSuccess.
                this.Info("Port is already closed or No device manager instance.", callingMethod);
                blnSuccess = true;
                this._lastCloseSuccess = DateTime.Now;
            }

            if (this._dataQueue != null)
            {
                lock (this)
                {
                    this._dataQueue.Clear();
                }
            }
            // The queue and handle are dropped, and later calls rebuild them. OpenPortEx creates a
            // new FTDI and ReadDataFromDevice recreates the queue. Bytes of an unfinished packet
            // are lost here.
            this._dataQueue = null;
            this.ftdi = null;

            this._isClosing = false;
            // After a close, LastMode is always None and Mode is None, even when Close failed.
            this.LastMode = PortAccessStatus.None;
            this.RaiseProperyChangedEvent("IsPortOpened");
            this._mode = Auto.None;
            this.RaiseProperyChangedEvent("Mode");

            return blnSuccess;
        }

        /// <summary>
        /// Reload the device driver to reset all devices and connections.
        /// </summary>
        public void CyclePort()
        {
            // Closes first so this object's own handle is released. A separate handle is then
            // opened only long enough to cycle the device. Every step ignores its errors, and each
            // 200 ms pause blocks the caller.
            this.ClosePort();

            if (this.ftdi == null)
            {
                this.ftdi = new FTDI();
            }

            if (this.ftdi != null && this._portSerialNumber != string.Empty) 
            {
                // The serial number is used untrimmed here, unlike in OpenPortEx.
                try { this.ftdi.OpenBySerialNumber(this._portSerialNumber); } catch { }
                ApplicationManager.Wait(200);
                try { this.ftdi.CyclePort(); } catch { }
                ApplicationManager.Wait(200);
                try { this.ftdi.Close(); } catch { }
                ApplicationManager.Wait(200);
            }

            // The handle used for cycling is discarded, so the next OpenPort starts with a new
            // FTDI object.
            this.ftdi = null;

            // Counters restart from zero after a cycle.
            this.ResetCounters();
        }

        /// <summary>
        /// Enable controller and set it to read register status only.
        /// </summary>
        public void EnableRegister()
        {
            if (this._processer != null)
            {
                FTDICommandParameter cmdParameter = new FTDICommandParameter();
                cmdParameter.HardwareAddress = this.HardwareAddress;
                
                bool blnSuccess = this.WriteDataToDevice(this._processer.GetEnableRegisterCommand(cmdParameter));
                // The counter counts only successful writes, but the call time and mode are
                // updated even when the write fails.
                if (blnSuccess)
                {
                    this.IncreaseCallCounter();
                }
                // Mode is set to EnableRegisterOnly and the call time is stamped even when the
                // write fails.
                this._lastEnableRegisterCall = DateTime.Now;
                this._mode = Auto.EnableRegisterOnly;
                this.RaiseProperyChangedEvent("Mode");
            }
        }

        /// <summary>
        /// Enable controller and set it to read all status.
        /// </summary>
        public void EnableAll()
        {
            if (this._processer != null)
            {
                FTDICommandParameter cmdParameter = new FTDICommandParameter();
                cmdParameter.HardwareAddress = this.HardwareAddress;
                
                bool blnSuccess = this.WriteDataToDevice(this._processer.GetEnableAllCommand(cmdParameter));
                if (blnSuccess)
                {
                    this.IncreaseCallCounter();
                }
                this._lastEnableAllCall = DateTime.Now;
                // Mode is set to EnableAll even when the write fails.
                this._mode = Auto.EnableAll;
                this.RaiseProperyChangedEvent("Mode");
            }
        }

        /// <summary>
        /// Disable controller.
        /// </summary>
        public void Disable()
        {
            if (this._processer != null)
            {
                FTDICommandParameter cmdParameter = new FTDICommandParameter();
                cmdParameter.HardwareAddress = this.HardwareAddress;
                bool blnSuccess = this.WriteDataToDevice(this._processer.GetDisableCommand(cmdParameter));
                if (blnSuccess)
                {
                    this.IncreaseCallCounter();
                }
                // Unlike the enable methods, no Mode change notification is raised here.
                this._mode = Auto.None;
                this._lastDisableCall = DateTime.Now;
            }
        }

        /// <summary>
        /// Update the serial number password respect to arrived-packages.
        /// </summary>
        /// <param name="password">Password of the controller.</param>
        internal void UpdateCurrentPassword(string password)
        {
            // Raises CurrentDevicePassword only when the value actually changes.
            if (this._currPwd != password)
            {
                this._currPwd = password;
                this.RaiseProperyChangedEvent("CurrentDevicePassword");
            }
        }

        /// <summary>
        /// Update the controller password.
        /// </summary>
        /// <param name="password">Password to change.</param>
        /// <param name="force">Force to change password even this is the same password.</param>
        public void SetPassword(string password, bool force)
        {
            if (this._processer != null)
            {
                // An empty password is ignored. A password equal to the current one is sent only
                // when force is true. The | operator evaluates both sides, which is harmless here.
                if (password != string.Empty && ((this._currPwd != password) | force))
                {
                    FTDICommandParameter cmdParameter = new FTDICommandParameter();
                    uint tmp = 0;
                    try
                    {
                        // The password must parse as a positive unsigned number, and that number
                        // is sent as the hardware address. For example, "12" gives address 12.
                        // Text that does not parse, or "0", leaves everything unchanged.
                        tmp = Convert.ToUInt32(password);
                    }
                    catch
                    {
                        tmp = 0;
                    }

                    if (tmp > 0)
                    {
                        cmdParameter.HardwareAddress = tmp;
                        bool blnSuccess = false;
                        if (this._mode == Auto.EnableAll)
                        {
                            blnSuccess = this.WriteDataToDevice(this._processer.GetEnableAllCommand(cmdParameter));
                            if (blnSuccess)
                            {
                                this.IncreaseCallCounter();
                            }
                        }
                        else if (this._mode == Auto.EnableRegisterOnly)
                        {
                            blnSuccess = this.WriteDataToDevice(this._processer.GetEnableRegisterCommand(cmdParameter));
                            if (blnSuccess)
                            {
                                this.IncreaseCallCounter();
                            }
                        }
                        else
                        {
                            blnSuccess = true;
                        }

                        // The address and password are adopted only after the command was written,
                        // or when no write was needed.
                        if (blnSuccess)
                        {
                            this.HardwareAddress = tmp;
                            this.UpdateCurrentPassword(password);
                        }
                    }
                }
            }
        }

        public void Read()
        {
            MethodBase callingMethod = MethodInfo.GetCurrentMethod();

            try
            {
                this.ReadDataFromDevice();
            }
            catch (Exception ex)
            {
                // An exception escaping the read marks a comm error, which raises OnCommError and
                // resets the mode before the close below.
                this.Err("Detected error. Cannot read data from port.", ex, callingMethod);
                this._commError = true; 
            }           

            // Any comm error, whether from a failed read or from an exception, closes the port.
            // Reads are then skipped until the port is reopened.
            if (this._commError)
            {
                ClosePort();
            }
        }

        public void UpdateScanTime(DateTime dateTime)
        {
            // The time is supplied by the caller and stored as given, whether or not it has
            // changed.
            this._lastScanTime = dateTime;
            this.RaiseProperyChangedEvent("LastScanTime");
        }
        #endregion

        #region " Public Event And Delegate "

        /// <summary>
        /// Handle when package arrived from controller.
        /// </summary>
        public event FTDIPackageEventHandler PackageArrived;

        /// <summary>
        /// Handle when write operation failed.
        /// </summary>
        public event FTDIErrorEventHandler WriteError;

        /// <summary>
        /// Handle when read operation failed.
        /// </summary>
        public event FTDIErrorEventHandler ReadError;

        /// <summary>
        /// Handle when comm error.
        /// </summary>
        public event EventHandler OnCommError;

        /// <summary>
        /// Handle when NotifyStatus.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region " Public Properties "
        /// <summary>
        /// Check if port is opened and it can access.
        /// </summary>
        public bool IsPortOpened
        {
            get
            {
                // Open means a handle exists, the driver is installed and the handle reports open.
                if (this.ftdi == null)
                {
                    return false;
                }

                if (this.ftdi.IsDriverInstall == false)
                {
                    return false;
                }

                if (this.ftdi.IsOpen == false)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Return True if port is in closing state. False otherwise.
        /// </summary>
        public bool IsClosing
        {
            get { return this._isClosing; }
        }

        /// <summary>
        /// Access last access mode.
        /// </summary>
        public PortAccessStatus LastMode
        {
            get
            {
                return this._lastMode;
            }
            internal set
            {
                // Notifies only on a real change. While events are locked the value still changes
                // silently.
                if (this._lastMode != value)
                {
                    this._lastMode = value;
                    this.RaiseProperyChangedEvent("LastMode");
                }
            }
        }

        /// <summary>
        /// Return True if Packages has Comm Error. False otherwise.
        /// </summary>
        public bool HasCommError
        {
            get { return this._commError; }
        }

        /// <summary>
        /// Return the controller mode.
        /// </summary>
        public Auto Mode
        {
            get { return this._mode; }
        }

        /// <summary>
        /// Call WriteDataToDevice() method and success.
        /// </summary>
        public System.DateTime LastWriteSuccess
        {
            get { return this._lastWriteSuccess; }
        }

        /// <summary>
        /// Call ReadDataFromDevice() method and success.
        /// </summary>
        public System.DateTime LastReadSuccess
        {
            get { return this._lastReadSuccess; }
        }

        /// <summary>
        /// Return last DateTime when call Open() method.
        /// </summary>
        public System.DateTime LastOpenSuccess
        {
            get { return this._lastOpenSuccess; }
        }

        /// <summary>
        /// Return last DateTime when call Close() method.
        /// </summary>
        public System.DateTime LastCloseSuccess
        {
            get { return this._lastCloseSuccess; }
        }
        
        /// <summary>
        /// Return last DateTime when call EnableRegister() method.
        /// </summary>
        public System.DateTime LastEnableRegisterCall
        {
            get { return this._lastEnableRegisterCall; }
        }

        /// <summary>
        /// Return last DateTime when call EnableAll() method.
        /// </summary>
        public System.DateTime LastEnableAllCall
        {
            get { return this._lastEnableAllCall; }
        }

        /// <summary>
        /// Return last DateTime when call Disable() method.
        /// </summary>
        public System.DateTime LastDisableCall
        {
            get { return this._lastDisableCall; }
        }

        /// <summary>
        /// Return last DateTime when start Read() method in controller.
        /// </summary>
        public System.DateTime LastScanTime
        {
            get { return this._lastScanTime; }
        }

        /// <summary>
        /// Return last GroupAck package DateTime.
        /// </summary>
        public System.DateTime LastGroupAck
        {
            get { return this._lastGroupAck; }
        }

        /// <summary>
        /// A counter of the FTDIPort object.
        /// </summary>
        /// <remarks>Call: Enabled, Disable, Set password, UpdateSerialNumberPassword</remarks>
        public ulong CallCounter
        {
            get
            {
                return this._callCounter;
            }
        }

        /// <summary>
        /// Variable to ack counter of the FTDIPort object.
        /// </summary>
        /// <remarks>Receive ACK only</remarks>
        public ulong AckCounter
        {
            get
            {
                return this._ackCounter;
            }
        }

        /// <summary>
        /// Return FTDI port serial number.
        /// </summary>
        public string PortSerialNumber
        {
            get
            {
                return this._portSerialNumber;
            }
        }

        /// <summary>
        /// Return FTDI portdescription.
        /// </summary>
        public string PortDescription
        {
            get
            {
                return this._portDescription;
            }
        }

        /// <summary>
        /// Access the current controller group.
        /// </summary>
        public string Group
        {
            get { return this._group; }
            set
            {
                // Notifies only when the group really changes.
                if (this._group != value)
                {
                    this._group = value;
                    this.RaiseProperyChangedEvent("Group");
                }
            }
        }

        /// <summary>
        /// Access the current controller hardware address.
        /// </summary>
        public uint HardwareAddress
        {
            get { return _hardwareAddress; }
            set 
            {
                // Notifies only when the address really changes. SetPassword also writes through
                // here.
                if (this._hardwareAddress != value)
                {
                    this._hardwareAddress = value;
                    this.RaiseProperyChangedEvent("HardwareAddress");
                }
            }
        }

        /// <summary>
        /// Return the current serial number password.
        /// </summary>
        public string CurrentDevicePassword
        {
            get { return this._currPwd; }
        }

        public FTDIDataProcessor Processor
        {
            get { return _processer; }
        }

        #endregion
    }
}
