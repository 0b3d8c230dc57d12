/*
 * Tracks one FTDI device made of FTDIPort objects and fans each command (open, enable, set
 * password, read, disable, close, cycle) out to every port it holds. Packages raised by a port's
 * PackageArrived event go into a shared queue that GetPackages drains. The _onClosing and
 * _hasError flags gate most commands: while ports are closing, or after HasErrors has found a
 * failing port, enable, password and read calls return without touching the ports. HasErrors
 * rechecks the ports only every 250 ticks of its interval and closes them on failure; CyclePorts
 * is what clears the error flag and the counters again.
 */
using System;
using System.Collections.Generic;
using SysLib.Reflection;

namespace SysLib.Hardwares.FTDI
{
    /// <summary>Represents a FTDI device.</summary>
    public class FTDIDevice : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>On closing Ftdi device</summary>
        private bool _onClosing;
        /// <summary>cycle port</summary>
        private bool _onClclePorts;
        /// <summary>The data communication Setting Mode</summary>
        private Auto _lastSettingMode;
        /// <summary>Saved Call Counter</summary>
        private ulong _callCounter;
        /// <summary>Saved Ack Counter</summary>
        private ulong _ackCounter;
        /// <summary>The last Time of FTDI Device scan.</summary>
        private DateTime _lastScanTime = DateTime.Now;
        /// <summary>If has error, then system will stop to call FTDI</summary>
        private bool _hasError;
        /// <summary>FTID device Serial number</summary>
        private string _deviceSerialNumber = string.Empty;
        /// <summary>Ports</summary>
        private List<FTDIPort> _ports = new List<FTDIPort>();
        /// <summary>Last password</summary>
        private string _lastPassword = String.Empty;
        /// <summary>Package queue </summary>
        private List<FTDIPackage> _packageQueue = new List<FTDIPackage>();
        /// <summary>Last error check Time</summary>
        private DateTime _lastCheckError = DateTime.Now;
        /// <summary>Interval Time of checking error</summary>
        private int _checkErrorInterval = 250;

        /// <summary>PropertyChanged event</summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>Initial class.</summary>
        public FTDIDevice()
        {
        }
        /// <summary>
        /// Finalizer tears down in order: unhook every port's PackageArrived handler, empty the
        /// queue, close the ports, then drop the queue and port list references.
        /// </summary>
        ~FTDIDevice()
        {
            this.Release();
            this.ClearQueue();
            this.ClosePorts();
            this._packageQueue = null;
            if (this._ports != null)
            {
                this._ports.Clear();
            }
            this._ports = null;
        }
        /// <summary>
        /// Hash code comes only from the serial number, so it changes whenever DeviceSerialNumber
        /// is set.
        /// </summary>
        public override int GetHashCode()
        {
            return this._deviceSerialNumber.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Equality compares hash codes only, so two devices with the same serial number count
            // as equal.
            return this.GetHashCode().Equals(obj.GetHashCode());
        }
        /// <summary>Notify property changed</summary>
        private void RaiseProperyChangedEvent(string propertyName)
        {
            // The event fires only when someone subscribed and the name is not blank after
            // trimming, so a whitespace-only name raises nothing.
            if (this.PropertyChanged != null)
            {
                if (propertyName.Trim() != string.Empty)
                {
                    DelegateInvoker.Invoke(this.PropertyChanged, new object[] { this, new System.ComponentModel.PropertyChangedEventArgs(propertyName) });
                }
            }
        }
        /// <summary>Hook port package received event</summary>
        /// <param name="port">FTDI port.</param>
        private void HookPortEvents(FTDIPort port)
        {
            if (port == null)
            {
                return;
            }
            // Each added port feeds its received packages into this device's queue through
            // port_PackageArrived.
            port.PackageArrived += new FTDIPackageEventHandler(this.port_PackageArrived);
        }
        /// <summary>Unhook port package received event</summary>
        /// <param name="port">FTDI port.</param>
        private void UnhookPortEvents(FTDIPort port)
        {
            if (port == null)
            {
                return;
            }
            // Removing a new delegate built from the same method detaches the handler that
            // HookPortEvents attached.
            port.PackageArrived -= new FTDIPackageEventHandler(this.port_PackageArrived);
        }
        /// <summary>Received package callback.</summary>
        private void port_PackageArrived(object sender, FTDIPackageEventArgs e)
        {
            // Events without a package are dropped here; AddPackage also drops them if called
            // directly.
            if (e.Package == null)
            {
                return;
            }
            this.AddPackage(e.Package);
        }
        /// <summary>Add package to queue.</summary>
        private void AddPackage(FTDIPackage package)
        {
            if (package == null)
            {
                return;
            }
            // While ClosePorts is running, packages still arriving from ports are discarded
            // instead of queued.
            if (this._onClosing)
            {
                return;
            }
            if (this._packageQueue == null)
            {
                this._packageQueue = new List<FTDIPackage>();
            }
            // Queue writes, reads and clears all lock on this instance, the same lock used for the
            // port list.
            lock (this)
            {
                this._packageQueue.Add(package);
            }
        }
        /// <summary>Clear package queue.</summary>
        private void ClearQueue()
        {
            if (this._packageQueue == null)
            {
                return;
            }
            lock (this)
            {
                this._packageQueue.Clear();
            }
        }
        /// <summary>Get packages from queue.</summary>
        /// <returns>Return the queued packages. If there is no queue, return null.</returns>
        public FTDIPackage[] GetPackages()
        {
            FTDIPackage[] packages = null;
            if (this._packageQueue != null)
            {
                lock (this)
                {
                    // Copy and clear happen inside one lock, so each package is handed out by
                    // exactly one call; an empty queue yields an empty array, and null comes back
                    // only when the queue reference itself is null.
                    packages = this._packageQueue.ToArray();
                    this._packageQueue.Clear();
                }
            }
            return packages;
        }
        /// <summary>Update last scan Time.</summary>
        /// <param name="dateTime">Scan Time.</param>
        internal void UpdateScanTime(DateTime dateTime)
        {
            // Only LastScanTime reports the new value; the property change event lets bound views
            // refresh.
            this._lastScanTime = dateTime;
            this.RaiseProperyChangedEvent("LastScanTime");
        }
        /// <summary>Release resource.</summary>
        public void Release()
        {
            // Only detaches event handlers; ports stay in the list and stay open.
            if (this._ports != null)
            {
                foreach (FTDIPort port in this._ports)
                {
                    this.UnhookPortEvents(port);
                }
            }
        }
        /// <summary>Add port</summary>
        /// <param name="port">Add port.</param>
        public void Add(FTDIPort port)
        {
            if (port == null)
            {
                return;
            }
            // Duplicate ports are ignored, so a port's handler is never hooked twice by this
            // method.
            if (!this._ports.Contains(port))
            {
                this.HookPortEvents(port);
                lock (this)
                {
                    this._ports.Add(port);
                }
            }
        }
        /// <summary>Remove port</summary>
        /// <param name="port">Remove port.</param>
        public void Remove(FTDIPort port)
        {
            if (port == null)
            {
                return;
            }
            // Ports not in the list are ignored, leaving their event handlers untouched.
            if (this._ports.Contains(port))
            {
                this.UnhookPortEvents(port);
                lock (this)
                {
                    this._ports.Remove(port);
                }
            }
        }
        /// <summary>Get ports</summary>
        /// <returns>Return ports.</returns>
        public FTDIPort[] GetPorts()
        {
            // A null list, as left by the finalizer, is replaced by an empty one so callers always
            // get an array.
            if (this._ports == null)
            {
                lock (this)
                {
                    this._ports = new List<FTDIPort>();
                }
            }
            FTDIPort[] ports = null;
            lock (this)
            {
                // Returns a copy, so callers can iterate while ports are added or removed.
                ports = this._ports.ToArray();
            }
            return ports;
        }
        /// <summary>Get port</summary>
        /// <param name="index">Port index zero based</param>
        /// <returns>If port index found then return it. Otherwise, return null.</returns>
        public FTDIPort GetPort(int index)
        {
            FTDIPort port = null;
            // Out-of-range indexes return null; with two ports, index 2 or -1 gives null.
            if (this._ports != null && index >= 0 && index < this._ports.Count)
            {
                port = this._ports[index];
            }
            return port;
        }
        /// <summary>Close all ports</summary>
        public void ClosePorts()
        {
            if (this._ports == null)
            {
                return;
            }
            // Reentry guard: a second call made while closing is in progress returns at once.
            if (this._onClosing)
            {
                return;
            }
            // Setting this flag first makes AddPackage, EnableRegister, EnableAll, SetPassword and
            // Read skip their work until the ports are closed.
            this._onClosing = true;
            lock (this)
            {
                foreach (FTDIPort port in this._ports)
                {
                    port.ClosePort();
                }
            }
            // Queue clearing runs after ports close so packages already queued are discarded; any
            // exception from it is ignored.
            try
            {
                this.ClearQueue();
            }
            catch
            {
            }
            // Reset afterward so the device accepts commands and packages again.
            this._onClosing = false;
        }
        /// <summary>Cycle ports</summary>
        public void CyclePorts()
        {
            if (this._ports == null)
            {
                return;
            }
            // Reentry guard: a cycle already in progress makes further calls return at once.
            if (this._onClclePorts)
            {
                return;
            }
            this._onClclePorts = true;
            try
            {
                // Exceptions from cycling a port are swallowed, and the ports after the failing
                // one are not cycled.
                lock (this)
                {
                    foreach (FTDIPort port in this._ports)
                    {
                        port.CyclePort();
                    }
                }
            }
            catch
            {
            }
            this._onClclePorts = false;

            // Clearing the error flag and both totals lets enable, password and read calls run
            // again after HasErrors blocked them.
            this._hasError = false;
            this._callCounter = 0;
            this.RaiseProperyChangedEvent("CallCounter");
            this._ackCounter = 0;
            this.RaiseProperyChangedEvent("AckCounter");
        }
        /// <summary>Register-only enablement for configured equipment.</summary>
        public void EnableRegister()
        {
            if (this._ports == null)
            {
                return;
            }
            if (this._onClosing)
            {
                return;
            }
            // A set error flag, updated by HasErrors, blocks all enable commands until CyclePorts
            // clears it.
            if (this._hasError)
            {
                return;
            }
            // Works on a copy so the loop is not disturbed by ports added or removed meanwhile.
            FTDIPort[] ports = this._ports.ToArray();
            foreach (FTDIPort port in ports)
            {
                // Closed ports are opened first; a port that still fails to open is skipped.
                if (!port.IsPortOpened)
                {
                    port.OpenPort();
                }
                if (port.IsPortOpened)
                {
                    // Resend when the port reports a comm error or sits in another mode;
                    // ApplicationManager.Wait(50) runs before each send.
                    if (port.HasCommError || port.Mode != Auto.EnableRegisterOnly)
                    {
                        ApplicationManager.Wait(50);
                        port.EnableRegister();
                        this._lastSettingMode = Auto.EnableRegisterOnly;
                    }
                    else if ((port.LastGroupAck - port.LastEnableRegisterCall).TotalMilliseconds < 0)
                    {
                        // Branch taken when LastGroupAck is earlier than LastEnableRegisterCall,
                        // meaning no group ack arrived since the last call; an ack at 10:00:01
                        // against a call at 10:00:02 gives -1000 ms, so the command is sent again.
                        ApplicationManager.Wait(50);
                        port.EnableRegister();
                        this._lastSettingMode = Auto.EnableRegisterOnly;
                    }
                }
            }
        }
        /// <summary>Full enablement for configured equipment.</summary>
        public void EnableAll()
        {
            if (this._ports == null)
            {
                return;
            }
            if (this._onClosing)
            {
                return;
            }
            if (this._hasError)
            {
                return;
            }
            FTDIPort[] ports = this._ports.ToArray();
            foreach (FTDIPort port in ports)
            {
                if (!port.IsPortOpened)
                {
                    port.OpenPort();
                }
                if (port.IsPortOpened)
                {
                    // Same decision as EnableRegister, but for the EnableAll mode and its
                    // LastEnableAllCall time.
                    if (port.HasCommError || port.Mode != Auto.EnableAll)
                    {
                        ApplicationManager.Wait(50);
                        port.EnableAll();
                        this._lastSettingMode = Auto.EnableAll;
                    }
                    else if ((port.LastGroupAck - port.LastEnableAllCall).TotalMilliseconds < 0)
                    {
                        // Resend when the last group ack is older than the last EnableAll call, as
                        // in EnableRegister.
                        ApplicationManager.Wait(50);
                        port.EnableAll();
                        this._lastSettingMode = Auto.EnableAll;
                    }
                }
            }
        }
        /// <summary>Set Password for configured equipment.</summary>
        /// <param name="pwd">Password.</param>
        /// <param name="force">Force.</param>
        public void SetPassword(string pwd, bool force)
        {
            // An empty password is ignored and does not overwrite the stored last password.
            if (pwd == string.Empty)
            {
                return;
            }
            if (this._ports == null)
            {
                return;
            }
            if (this._onClosing)
            {
                return;
            }
            if (this._hasError)
            {
                return;
            }
            // Stored before any port is reached, even if no port can be opened.
            this._lastPassword = pwd;
            FTDIPort[] ports = this._ports.ToArray();
            foreach (FTDIPort port in ports)
            {
                if (!port.IsPortOpened)
                {
                    port.OpenPort();
                }
                if (port.IsPortOpened)
                {
                    // The non-short-circuit OR sends the password when it differs from the port's
                    // current one or when force is true.
                    if (port.CurrentDevicePassword != pwd | force)
                    {
                        port.SetPassword(pwd, force);
                    }
                }
            }
        }
        /// <summary>Disable all opened ports of configured equipment.</summary>
        public void DisableAll()
        {
            // Unlike the other commands, this runs even while closing or after an error, and it
            // skips null entries and ports that are not open.
            if (this._ports == null)
            {
                return;
            }
            FTDIPort[] ports = this._ports.ToArray();
            foreach (FTDIPort port in ports)
            {
                if (port != null)
                {
                    if (port.IsPortOpened)
                    {
                        // Pause via ApplicationManager.Wait(50) before each port is disabled.
                        ApplicationManager.Wait(50);
                        port.Disable();
                    }
                }
            }
        }
        /// <summary>Read.</summary>
        public void Read()
        {
            if (this._ports == null)
            {
                return;
            }
            if (this._onClosing)
            {
                return;
            }
            if (this._hasError)
            {
                return;
            }
            // Totals are rebuilt from scratch on every call rather than accumulated across calls.
            this._callCounter = 0;
            this._ackCounter = 0;
            FTDIPort[] ports = this._ports.ToArray();
            foreach (FTDIPort port in ports)
            {
                // Port counters are added before the port is read, so the totals reflect each
                // port's values as of the start of this pass.
                this._callCounter += port.CallCounter;
                this._ackCounter += port.AckCounter;
                if (!port.IsPortOpened)
                {
                    port.OpenPort();
                }
                if (port.IsPortOpened)
                {
                    // Ports with a comm error stay open but are not read.
                    if (!port.HasCommError)
                    {
                        port.Read();
                    }
                }
            }

            // Change events fire only for non-zero totals, so a reset to zero here is not
            // reported.
            if (this._callCounter > 0)
            {
                this.RaiseProperyChangedEvent("CallCounter");
            }
            if (this._ackCounter > 0)
            {
                this.RaiseProperyChangedEvent("AckCounter");
            }
        }
        /// <summary>Has erros</summary>
        public bool HasErrors
        {
            get
            {
                // With no port list the device always reports an error.
                if (this._ports == null)
                {
                    return true;
                }
                // Ports are rechecked at most once per 250 ms interval; a call 100 ms after the
                // last check returns the stored flag.
                if ((DateTime.Now - this._lastCheckError).TotalMilliseconds >= this._checkErrorInterval)
                {
                    int sum = 0;
                    FTDIPort[] ports = this._ports.ToArray();
                    foreach (FTDIPort port in ports)
                    {
                        // A port counts as failing when it is closed, has a comm error, or has
                        // more than five unanswered calls.
                        if (!port.IsPortOpened)
                        {
                            sum++;
                        }
                        else
                        {
                            if (port.HasCommError)
                            {
                                sum++;
                            }
                            else
                            {
                                // Example: 12 calls against 6 acks is 12 > 11, a failure; 7 acks
                                // gives 12 > 12, which passes.
                                if (port.CallCounter > port.AckCounter + 5)
                                {
                                    sum++;
                                }
                            }
                        }
                    }
                    // One failing port is enough to mark the whole device as in error.
                    this._hasError = (sum > 0);
                    if (this._hasError)
                    {
                        // On error all ports are closed; the flag then stays set until CyclePorts
                        // clears it, so later checks find the closed ports and keep reporting
                        // failure.
                        this.ClosePorts();
                    }
                    // Time is stamped after the check, and after closing when ports failed.
                    this._lastCheckError = DateTime.Now;
                }
                return this._hasError;
            }
        }
        /// <summary>Group</summary>
        public string Group
        {
            get
            {
                if (this._ports != null)
                {
                    if (this._ports.Count > 0)
                    {
                        if (this._ports[0] != null)
                        {
                            // Only the first port's group is used; an empty group or no usable
                            // first port gives "-".
                            if (this._ports[0].Group != string.Empty)
                            {
                                return this._ports[0].Group;
                            }
                        }
                    }
                }
                return "-";
            }
        }
        /// <summary>FTDI Device model string</summary>
        public string Model
        {
            get
            {
                if (this._ports != null)
                {
                    if (this._ports.Count > 0)
                    {
                        if (this._ports[0].Processor != null)
                        {
                            // Built from the first port's processor; Model 3 and SubModel 1 give
                            // "3.1", and no processor gives "X.X".
                            return string.Format("{0}.{1}", this._ports[0].Processor.Model, this._ports[0].Processor.SubModel);
                        }
                    }
                }
                return "X.X";
            }
        }
        /// <summary>FTDI device serial number</summary>
        public string DeviceSerialNumber
        {
            get { return this._deviceSerialNumber; }
            set
            {
                // Setting the same value raises no event; a new value also changes GetHashCode and
                // Equals results.
                if (this._deviceSerialNumber != value)
                {
                    this._deviceSerialNumber = value;
                    this.RaiseProperyChangedEvent("DeviceSerialNumber");
                }
            }
        }
        /// <summary>Port count</summary>
        public int PortCount
        {
            get
            {
                if (this._ports == null)
                {
                    return 0;
                }
                return this._ports.Count;
            }
        }
        /// <summary>Last scan Time</summary>
        public DateTime LastScanTime { get { return this._lastScanTime; } }
        /// <summary>Last enablement mode</summary>
        public Auto Mode
        {
            // Last mode sent by EnableRegister or EnableAll; until one of them sends a command it
            // is the default Auto value.
            get { return this._lastSettingMode; }
        }
        /// <summary>Call counter</summary>
        public ulong CallCounter { get { return this._callCounter; } }
        /// <summary>Ack counter</summary>
        public ulong AckCounter { get { return this._ackCounter; } }
    }
}
