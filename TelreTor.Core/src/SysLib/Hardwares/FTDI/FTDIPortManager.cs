/*
 * A singleton that polls the FTDI D2XX driver, through the FTD2XX_NET wrapper, for attached
 * devices and keeps a list of FTDIPort objects that mirrors them. Scan is the entry point. Once
 * the adaptive interval has passed, it stamps a new scan time, raises BeginScanning and calls
 * GetAvalialePorts. That method counts and lists the devices, wraps each one in a port whose
 * processor is chosen by GetDataProcessor from the serial prefix, adds unseen ports and restamps
 * known ones, and then calls CheckRemovePorts. CheckRemovePorts drops every port still carrying an
 * older stamp. Changes to the list are made under lock(this), and reads work on array snapshots.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using FTD2XX_NET;
using SysLib.Reflection;


namespace SysLib.Hardwares.FTDI
{
    public class FTDIPortManager : Services.SynchronizeBase
    {
        private static FTDIPortManager _instance;
        /// <summary>
        /// The instance is created on first access inside a lock on the type object; the
        /// constructor is private, so this property is the only way to get one.
        /// </summary>
        public static FTDIPortManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(FTDIPortManager))
                    {
                        _instance = new FTDIPortManager();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// The driver wrapper used for every device query; GetAvalialePorts recreates it if it has
        /// been set to null.
        /// </summary>
        private FTD2XX_NET.FTDI ftdi = new FTD2XX_NET.FTDI();
        /// <summary>
        /// The live port list shared with callers through Ports; additions, removals and clears
        /// happen under lock(this).
        /// </summary>
        private List<FTDIPort> _ports = new List<FTDIPort>();

        /// <summary>
        /// The scan stamp. Scan sets it before enumerating, GetAvalialePorts copies it onto each
        /// port seen, and CheckRemovePorts compares ports against it.
        /// </summary>
        private DateTime _lastScanTime = DateTime.Now;

        /// <summary>
        /// The minimum gap between enumerations, starting at 350 ms until the first timed
        /// GetDeviceList recalculates it.
        /// </summary>
        private int _interval_ms = 350;
        private DateTime _beginScanDate = DateTime.Now;
        private DateTime _finishedScanDate = DateTime.Now;
        private TimeSpan _scanTime = new TimeSpan(0, 0, 0);
        private TimeSpan _getDeviceTime = new TimeSpan(0, 0, 0);

        /// <summary>
        /// Cached so the Info and Err helpers can tag their reports with this class.
        /// </summary>
        private Type classType;

        private uint ftDeviceCount = 0;
        /// <summary>
        /// The status of the latest driver call, shared between the count and the list steps and
        /// quoted in the error report.
        /// </summary>
        private FTD2XX_NET.FTDI.FT_STATUS ftStatus = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;

        private FTDIPortManager()
        {
            this.classType = this.GetType();
        }
        /// <summary>
        /// The finalizer clears the list under the lock and then drops the reference, so Ports
        /// returns null afterwards.
        /// </summary>
        ~FTDIPortManager()
        {
            if (_ports != null)
            {
                lock (this)
                {
                    _ports.Clear();
                }
            }
            _ports = null;
        }

        #region Info & Err

        /// <summary>
        /// These helpers forward to DebugManager and ExceptionManager with this class and the
        /// calling method; Err reports in DBExceptionMode.
        /// </summary>
        private void Info(string message, MethodBase callingMethod) { DebugManager.Instance.Info(message, this.classType, callingMethod); }

        private void Err(Exception ex, MethodBase callingMethod) { ExceptionManager.Instance.Report(ex, ExceptionMode.DBExceptionMode, this.classType, callingMethod); }
        private void Err(string message, MethodBase callingMethod) { ExceptionManager.Instance.Report(message, ExceptionMode.DBExceptionMode, this.classType, callingMethod); }
        private void Err(string message, Exception ex, MethodBase callingMethod) { ExceptionManager.Instance.Report(message, ex, ExceptionMode.DBExceptionMode, this.classType, callingMethod); }

        #endregion Info & Err

        /// <summary>
        /// Picks the processor singleton from the serial number's prefix after trimming and
        /// upper-casing it, so SN must not be null. For example, " fc11abc" becomes "FC11ABC" and
        /// maps to FTDIPhase1x1. A serial that matches no listed prefix falls back to FTDIPhase1x0.
        /// </summary>
        public FTDIDataProcessor GetDataProcessor(string SN)
        {
            FTDIDataProcessor ret = null;
            string tmpSN = SN.Trim().ToUpper();
            if (tmpSN.StartsWith("FC10"))
            {
                ret = FTDIPhase1x0.Instance;
            }
            else if (tmpSN.StartsWith("FC11"))
            {
                ret = FTDIPhase1x1.Instance;
            }
            else if (tmpSN.StartsWith("FC12"))
            {
                ret = FTDIPhase1x2.Instance;
            }
            else if (tmpSN.StartsWith("FC15"))
            {
                ret = FTDIPhase1x5.Instance;
            }
            else if (tmpSN.StartsWith("FC30"))
            {
                ret = FTDIPhase3x0.Instance;
            }
            else if (tmpSN.StartsWith("MC10"))
            {
                ret = FTDIControlPhase1x0.Instance;
            }
            else
            {
                ret = FTDIPhase1x0.Instance;
            }

            return ret;
        }

        /// <summary>
        /// Returns - none
        /// </summary>
        private void CheckRemovePorts()
        {
            List<FTDIPort> removePorts = new List<FTDIPort>();

            List<FTDIPort> listPorts = null;
            {
                // The ports are copied to an array under the lock so the loop below reads a fixed
                // snapshot while other threads may change _ports.
                FTDIPort[] ports = (this._ports != null) ? new FTDIPort[this._ports.Count] : new FTDIPort[0];
                if ((this._ports != null) && (this._ports.Count > 0))
                {
                    lock (this)
                    {
                        ports = this._ports.ToArray();
                    }
                }
                listPorts = (ports != null) ? new List<FTDIPort>(ports) : new List<FTDIPort>();
            }

            foreach (FTDIPort port in listPorts)
            {
                if (port != null)
                {
                    // A port seen in this scan carries exactly _lastScanTime, so only ports
                    // missing from the latest enumeration have an older stamp.
                    if (port.LastScanTime < this._lastScanTime)
                    {
                        removePorts.Add(port);
                    }
                }
            }

            foreach (FTDIPort rport in removePorts)
            {
                if ((rport != null) && (this._ports.Contains(rport)))
                {
                    lock (this)
                    {
                        this._ports.Remove(rport);
                    }
                }
            }

            if (removePorts != null)
            {
                removePorts.Clear();
            }
            removePorts = null;

            if (listPorts != null)
            {
                listPorts.Clear();
            }
            listPorts = null;
        }

        /// <summary>
        /// Returns - none
        /// </summary>
        private void GetAvalialePorts()
        {
            // This is a re-entry guard: a call made while an enumeration is already running
            // returns at once, and IsBusy reports the flag.
            if (this._onGetPort)
            {
                return;
            }
            this._onGetPort = true;

            if (this.ftdi == null)
            {
                this.ftdi = new FTD2XX_NET.FTDI();
            }

            // Without the driver, all ports are cleared and the method returns before
            // CheckRemovePorts runs.
            if ((this.ftdi == null) || (!this.ftdi.IsDriverInstall))
            {
                if (this._ports != null)
                {
                    lock (this)
                    {
                        this._ports.Clear();
                    }
                }
                this._onGetPort = false;
                return;
            }

            bool onErrorHandler = false;
            uint deviceCount = 0;
            MethodBase callingMethod = MethodInfo.GetCurrentMethod();

            try
            {
                // A driver exception is turned into FT_OTHER_ERROR, so the count failure takes the
                // same path as a bad status.
                this.ftStatus = this.ftdi.GetNumberOfDevices(ref deviceCount);
            }
            catch (FTD2XX_NET.FTDI.FT_EXCEPTION)
            {
                this.ftStatus = FTD2XX_NET.FTDI.FT_STATUS.FT_OTHER_ERROR;
            }
            catch (Exception)
            {
                this.ftStatus = FTD2XX_NET.FTDI.FT_STATUS.FT_OTHER_ERROR;
            }

            List<FTDIPort> getPorts = new List<FTDIPort>();
            if (this.ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                lock (this)
                {
                    this.ftDeviceCount = deviceCount;
                }

                // With zero devices no list is fetched. CheckRemovePorts then removes every port,
                // since none of them is restamped.
                if (this.ftDeviceCount > 0)
                {
                    FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] ftNode = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[this.ftDeviceCount];

                    try
                    {
                        // The interval is three times the time GetDeviceList took, clamped to
                        // 400–1500 ms. For example, 200 ms gives 600, 100 ms gives 300 and is
                        // raised to 400, and 700 ms gives 2100 and is capped at 1500.
                        DateTime beginGetDeviceTime = DateTime.Now;
                        this.ftStatus = this.ftdi.GetDeviceList(ftNode);

                        this._getDeviceTime = DateTime.Now - beginGetDeviceTime;
                        this._interval_ms = Convert.ToInt32(this._getDeviceTime.TotalMilliseconds * 3);
                        if (this._interval_ms < 400)
                        {
                            this._interval_ms = 400;
                        }
                        if (this._interval_ms > 1500)
                        {
                            this._interval_ms = 1500;
                        }
                    }
                    catch (FTD2XX_NET.FTDI.FT_EXCEPTION)
                    {
                    }
                    catch (Exception)
                    {
                    }

                    if ((this.ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) && (ftNode != null))
                    {
                        for (uint i = 0; i < ftDeviceCount; i++)
                        {
                            FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE node = ftNode[i];
                            if (node != null)
                            {
                                // Each node becomes a new FTDIPort; whether it matches a tracked
                                // port is decided below.
                                FTDIDataProcessor dp = GetDataProcessor(node.SerialNumber.Trim());
                                FTDIPort port = new FTDIPort(node.SerialNumber, node.Description, dp);

                                getPorts.Add(port);
                            }
                        }

                        int indexof = -1;

                        FTDIPort[] ports = (this._ports != null) ? new FTDIPort[this._ports.Count] : new FTDIPort[0];

                        if ((this._ports != null) && (this._ports.Count > 0))
                        {
                            lock (this)
                            {
                                ports = this._ports.ToArray();
                            }
                        }
                        List<FTDIPort> tmpPorts = (ports != null) ? new List<FTDIPort>(ports) : new List<FTDIPort>();

                        List<FTDIPort> newPorts = new List<FTDIPort>();
                        foreach (FTDIPort getport in getPorts)
                        {
                            // Ports with an empty serial number are neither added nor restamped.
                            if (getport.PortSerialNumber != string.Empty)
                            {
                                // IndexOf compares through FTDIPort's Equals, so a freshly built
                                // port can match one already tracked. The tracked object is kept
                                // and only its stamp is refreshed.
                                indexof = tmpPorts.IndexOf(getport);
                                if (indexof == -1)
                                {
                                    getport.UpdateScanTime(this._lastScanTime);
                                    newPorts.Add(getport);
                                }
                                else
                                {
                                    FTDIPort port = tmpPorts[indexof];
                                    if (port != null)
                                    {
                                        port.UpdateScanTime(this._lastScanTime);
                                    }
                                }
                            }
                        }
                        if (tmpPorts != null)
                        {
                            tmpPorts.Clear();
                        }
                        tmpPorts = null;

                        foreach (FTDIPort newport in newPorts)
                        {
                            // Contains is checked again before each add, so a port that matches
                            // one already in _ports is not added a second time.
                            if (!(this._ports.Contains(newport)))
                            {
                                lock (this)
                                {
                                    this._ports.Add(newport);
                                }
                            }
                        }
                        if (newPorts != null)
                        {
                            newPorts.Clear();
                        }
                        newPorts = null;
                    }
                    else
                    {
                        onErrorHandler = true;
                    }
                }
            }
            else
            {
                onErrorHandler = false;
            }

            // Only a failing or throwing device count skips this report; a bad list status after a
            // good count is reported.
            if (onErrorHandler)
            {
                string msg = string.Format("Detected error : {0}", this.ftStatus);
                Err(msg, callingMethod);
            }

            // This runs after the count step whether it succeeded or not, so a failed count also
            // removes every port.
            CheckRemovePorts();
            this._onGetPort = false;
        }

        /// <summary>
        /// Returns - none
        /// </summary>
        public void Scan()
        {
            // A call made while closing or during another Scan returns without doing anything;
            // ResetScan can clear a stuck _isScanning flag.
            if (this._onClosing)
            {
                return;
            }
            if (this._isScanning)
            {
                return;
            }

            this._isScanning = true;
            if (!this._onClosing && (!ApplicationManager.Instance.IsExit))
            {
                // Enumeration runs only when more than _interval_ms has passed since the last scan
                // time, which is reset when an enumeration finishes.
                if ((DateTime.Now - this._lastScanTime).TotalMilliseconds > this._interval_ms)
                {
                    // The stamp is set before enumeration so that ports restamped during this pass
                    // equal it and survive CheckRemovePorts.
                    this._lastScanTime = DateTime.Now; ;
                    this._beginScanDate = DateTime.Now;
                    if (this.BeginScanning != null)
                    {
                        DelegateInvoker.Invoke(this.BeginScanning, this, EventArgs.Empty);
                    }

                    GetAvalialePorts();

                    this._finishedScanDate = DateTime.Now;
                    // The measured time includes the BeginScanning handlers and GetAvalialePorts
                    // but not the FinishedScanning handlers.
                    this._scanTime = this._finishedScanDate - this._beginScanDate;

                    if (this.FinishedScanning != null)
                    {
                        DelegateInvoker.Invoke(this.FinishedScanning, this, EventArgs.Empty);
                    }
                    // The scan time is reset only when the ports were enumerated, so a caller
                    // that polls Scan more often than the interval still gets a scan.
                    this._lastScanTime = DateTime.Now;
                }

                // The message pump and the 50 ms pause run on every call that gets past the
                // guards, even when the interval has not passed. DoEvents could deliver another
                // Scan call here, which the _isScanning flag turns away.
                ApplicationManager.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            this._isScanning = false;
        }

        /// <summary>
        /// Returns - none
        /// </summary>
        public void ResetScan()
        {
            this._isScanning = false;
        }

        public bool IsScanning { get { return this._isScanning; } }

        public bool IsClosingPorts { get { return this._isScanning; } }

        public bool IsBusy { get { return this._onGetPort; } }

        public bool IsDriverInstalled { get { return (this.ftdi != null) ? this.ftdi.IsDriverInstall : false; } }

        /// <summary>
        /// This is the last successful driver count, which can differ from Ports.Count when serials
        /// are empty or duplicated.
        /// </summary>
        public uint NoOfPorts { get { return this.ftDeviceCount; } }

        public int ScanInterval { get { return this._interval_ms; } }

        public TimeSpan ScanTime { get { return this._scanTime; } }

        public DateTime LastScanDateTime { get { return this._lastScanTime; } }

        /// <summary>
        /// This returns the live list, not a copy; callers iterating it can collide with changes
        /// made under lock(this).
        /// </summary>
        public List<FTDIPort> Ports { get { return this._ports; } }

        /// <summary>
        /// When true, Scan returns at once.
        /// </summary>
        private bool _onClosing = false;
        private bool _isScanning = false;
        private bool _onGetPort = false;

        public event EventHandler BeginScanning;
        public event EventHandler FinishedScanning;
    }
}
