/*
 * Keeps one list of receivers from two sources and turns their acknowledgement packets into
 * events. The sources are USB FTDI devices reported by FTDIDeviceService and a network data
 * service (Phase2DataService). Starting the service loads the stored password settings, resolves
 * the room server host, starts both services and subscribes to them. It then runs the password
 * routine and calls Pause. The password routine sends the password to the USB devices and records
 * a summary entry for each one. It then starts a monitor thread, which starts a second thread to
 * register the room and password with the room server. The two threads communicate only through
 * the shared status fields, which the monitor polls until there is an answer, a timeout or
 * application exit. Progress goes out through events, MessageSenders messages and optional status
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using SysLib.Hardwares.FTDI;
using SysLib.Services;
using SysLib.Utils;
using SysLib.Networks;
using SysLib.Reflection;
using TelreTor.Networks;
using TelreTor.Devices;
using TelreTor.Configs;
using TelreTor.Forms;
using Gender = SysLib.Hardwares.FTDI.Gender;


namespace TelreTor.Services
{
    /// <summary>
    /// Device manager class, use to manage all devices, include read password for Phase 1 and Phase 2,
    /// including connect to network server with room number and password,
    /// use to register/change password for communication via network server
    /// </summary>
    public class DeviceManager : ServiceBase
    {
        #region Class private members
        /// <summary>
        /// Created lazily by the Instance getter and reused for the life of the process.
        /// </summary>
        private static DeviceManager _instance;
        /// <summary>
        /// Merged device list, keyed by serial number: one entry per USB device, plus one entry
        /// under Phase2SerialNumber while the network service runs. Instance_FinishedScanning
        /// rebuilds it on every scan. The Devices property returns this same list object, so
        /// callers see those changes as they happen.
        /// </summary>
        private List<TelreTorDevice> _devices = new List<TelreTorDevice>();
        /// <summary>
        /// Position, from 0 to 4, of the progress dots produced by GetDotString.
        /// </summary>
        private int _dotCount = 0;
        /// <summary>
        /// Starts as Register, so the Pause call at the end of OnStart returns at once. It does not
        /// set the FTDI mode and does not raise USBModeChanged on that first call.
        /// </summary>
        private EnableMode _mode = EnableMode.Register;
        /// <summary>
        /// Written by the registration thread and read by the monitor thread. Check means no answer
        /// has arrived yet; the monitor keeps polling only while the value is still Check.
        /// </summary>
        private ServerRegisterStatus _networkServerRegisterStatus = ServerRegisterStatus.Check;
        /// <summary>
        /// Set to true only when the room server answers Added or HasBeenTaken. SetPassword resets
        /// it to false before each monitor run.
        /// </summary>
        private bool _IsNetworkServerRegistered = false;
        /// <summary>
        /// Thread that makes the register calls to the room server; replaced or aborted by
        /// RunNetworkConnectThread and KillNetworkConnectThread.
        /// </summary>
        private Thread _netThread = null;
        /// <summary>
        /// While this handle is non-null, a registration is treated as in progress, and
        /// IsInRegisteringNetworkProcess and OnUpdatingRoomPassword both report true.
        /// </summary>
        private Thread _monThread = null;
        /// <summary>
        /// Controls whether the USB and network status forms and the summary form are shown at all.
        /// The six-argument SetPassword overwrites it on every call.
        /// </summary>
        private bool _showNotifyForm = false;
        /// <summary>
        /// Created on the UI thread through DelegateInvoker by the monitor thread, and closed and
        /// disposed through DelegateInvoker as well.
        /// </summary>
        private NetworkNotifyStatusForm netNotify = null;
        /// <summary>
        /// Guard against re-entry: while it is true, further SetPassword calls return at once
        /// without doing anything.
        /// </summary>
        private bool _onUpdateRoom = false;
        private string NOTIFY_MSG_CONST = "Connecting TelreTor Receiver";
        /// <summary>
        /// Reset by RunMonitorThread; the monitor loop measures elapsed time from this moment.
        /// </summary>
        private DateTime _startDateTime = DateTime.Now;
        /// <summary>
        /// Time allowed, in milliseconds, for the room server to answer before the monitor loop
        /// gives up; exposed as NetworkTimeout.
        /// </summary>
        private int _timeoutmilisecond = 10000; // minimum 10 second time out.
        /// <summary>
        /// Pause, in milliseconds, passed to Wait between progress steps in both the password
        /// routine and the monitor.
        /// </summary>
        private int waitTime = 400;
        private DeviceSummaryForm _summaryForm = null;
        /// <summary>
        /// Results of the latest password run. SetPassword clears it, adds one entry per USB
        /// device, and the monitor thread then appends one entry for the network.
        /// </summary>
        private List<DeviceSummaryStatus> _deviceSummaryList = new List<DeviceSummaryStatus>();

        #endregion

        #region Events definitions
        /// <summary>
        /// Raised at the end of every scan handler pass, after the device list has been updated.
        /// </summary>
        public event EventHandler FinishedScanning;
        /// <summary>
        /// The USB packet handler and the network arrival handlers both raise this with the same
        /// argument type, so subscribers do not need to know where an acknowledgement came from.
        /// The same holds for the next three events.
        /// </summary>
        public event GroupAckEventHandler OnGroupAck;
        public event RegisterAckEventHandler OnRegisterAck;
        public event AnswerAckEventHandler OnAnswerAck;
        public event ButtonAckEventHandler OnButtonAck;
        /// <summary>
        /// Raised by RaiseGeneratePasswordNotifyEvent during the USB part of SetPassword.
        /// </summary>
        public event USBNotifyEventHandler GeneratePasswordNofify;
        /// <summary>
        /// Raised by RaiseNetworkRegisterNotifyEvent at each stage of the monitor thread.
        /// </summary>
        public event NetworkNotifyEventHandler NetworkRegisterNotify;
        public event EventHandler PasswordChanged;
        public event EventHandler USBModeChanged;
        #endregion

        #region Class Constructor
        /// <summary>
        /// Private, so the only way to get an instance is the Instance property.
        /// </summary>
        private DeviceManager()
        {
        }
        #endregion

        #region Class Destructor
        ~DeviceManager()
        {
            // Runs the service shutdown path when the object is finalized.
            Shutdown();
        }
        #endregion

        #region Singleton access
        /// <summary>
        /// Single instance of the device manager
        /// </summary>
        public static DeviceManager Instance
        {
            get
            {
                // Creates the instance on first access; later reads return the stored reference.
                if (_instance == null)
                {
                    lock (typeof(DeviceManager))
                    {
                        _instance = new DeviceManager();
                    }
                }
                return _instance;
            }
        }
        #endregion

        #region Class private methods

        /// <summary>
        /// Raise information in the respective application domain
        /// </summary>
        private void Info(string msg, MethodBase method)
        {
            // Passes the runtime type so log entries name this class as their source.
            Type type = GetType();
            SysLib.DebugManager.Instance.Info(msg, type, method);
        }

        /// <summary>
        /// Raise exception in the respective application domain
        /// </summary>
        private void Err(string msg, Exception err, MethodBase method)
        {
            Type type = GetType();
            // Reports the error through ExceptionManager in Message mode, tagged with this class
            // and the given method.
            SysLib.ExceptionManager.Instance.Report(msg, err, SysLib.ExceptionMode.Message, type, method);
        }

        /// <summary>
        /// Creat dot in progress status
        /// </summary>
        /// <returns></returns>
        private string GetDotString()
        {
            string str = string.Empty;
            // Returns the suffix for the current count and then advances it, going back to 0 after
            // 4. Successive calls give "", " .", " . .", " . . .", " . . . ." and then "" again.
            switch (_dotCount)
            {
                case 0: str = ""; break;
                case 1: str = " ."; break;
                case 2: str = " . ."; break;
                case 3: str = " . . ."; break;
                case 4: str = " . . . ."; break;
            }
            _dotCount += 1;
            if (_dotCount > 4) _dotCount = 0;
            return str;
        }

        private void CreateSummaryForm()
        {
            // Creates the form only once; later calls keep the existing form for reuse.
            if (_summaryForm == null)
                _summaryForm = new DeviceSummaryForm();
        }

        private void ShowSummaryForm(Form owner, DeviceSummaryStatus[] devSummaries)
        {
            // Does nothing unless showing is turned on and the form still exists. Without a usable
            // owner form, it is shown without one.
            if (_showNotifyForm && _summaryForm != null && !_summaryForm.IsDisposed && !_summaryForm.Disposing)
            {
                _summaryForm.Setup(devSummaries);
                if (owner != null && !owner.IsDisposed && !owner.Disposing)
                    _summaryForm.Show(owner);
                else
                    _summaryForm.Show();
            }
        }

        public void ShowSummaryStatus(Form owner)
        {
            // Passes a copy of the list as an array, so entries the monitor thread adds later do
            // not change what the form was set up with.
            if (_deviceSummaryList != null)
                ShowSummaryForm(owner, _deviceSummaryList.ToArray());
            else
                ShowSummaryForm(owner, null);
        }

        public void HideSummaryStatus()
        {
            // Hides the form instead of closing it, so ShowSummaryStatus can show it again.
            if (_summaryForm != null && !_summaryForm.IsDisposed && !_summaryForm.Disposing)
                _summaryForm.Hide();
        }

        private void FreeSummaryForm()
        {
            if (_summaryForm != null)
            {
                // Any error from Dispose is ignored. The field is cleared either way, so
                // CreateSummaryForm can build a new form later.
                try { _summaryForm.Dispose(); }
                catch { }
            }
            _summaryForm = null;
        }
        #endregion

        #region Class public properties
        /// <summary>
        /// Timeout to waiting room server register room and password
        /// </summary>
        public int NetworkTimeout
        {
            // Value in milliseconds; fixed at 10000.
            get { return _timeoutmilisecond; }
        }

        /// <summary>
        /// Status for register name and password
        /// </summary>
        public ServerRegisterStatus RegisterStatus
        {
            get { return _networkServerRegisterStatus; }
        }

        /// <summary>
        /// Written by the registration thread, so it is only meaningful once RegisterStatus is no
        /// longer Check.
        /// </summary>
        public bool IsRegisterSuccess
        {
            get { return _IsNetworkServerRegistered; }
        }

        public bool IsInRegisteringNetworkProcess
        {
            // Becomes false when KillMonotorThread clears the handle at the end of the monitor
            // run.
            get { return _monThread != null; }
        }

        public bool OnUpdatingRoomPassword
        {
            // Covers both the blocking part of SetPassword and the background monitor run that
            // continues after SetPassword returns.
            get { return _onUpdateRoom || (_monThread != null); }
        }

        public bool ShowNotifyForm
        {
            get { return _showNotifyForm; }
            set { _showNotifyForm = value; }
        }
        #endregion

        #region Register password thread
        /// <summary>
        /// Passed as the start object to both the monitor thread and the registration thread.
        /// </summary>
        private class NetThreadParameter
        {
            public string room = string.Empty;
            public string password = string.Empty;
            public string roomServerHostName = string.Empty;
        }

        private void RunNetworkConnectThread(NetThreadParameter para)
        {
            // Aborts and replaces any registration thread that is still running.
            if (_netThread != null)
            {
                KillNetworkConnectThread();
                _netThread = null;
            }
            ParameterizedThreadStart start = new ParameterizedThreadStart(UpdateNetworkServer);
            _netThread = new Thread(start);
            _netThread.Name = "Network connection creation thread";
            // Background thread, so it does not keep the process alive when the application exits.
            _netThread.IsBackground = true;
            _netThread.Start(para);
        }

        private void KillNetworkConnectThread()
        {
            if (_netThread != null)
            {
                try
                {
                    // Any exception raised while aborting is caught and ignored, and the handle is
                    // cleared afterwards either way.
                    _netThread.Abort();
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                catch
                {
                }
            }
            _netThread = null;
        }

        /// <summary>
        /// Runs on the registration thread. It calls UnregisterPwd and then RegisterPwd with the
        /// same host, room and password, and writes the result into the two shared fields the
        /// monitor polls. For Added or HasBeenTaken it also calls SetPassword on the server manager
        /// and marks the room as registered. Any other status is stored with the registered flag
        /// false.
        /// </summary>
        private void UpdateNetworkServer(object value)
        {
            // If there is no server or the argument is wrong, nothing is written. The status then
            // stays Check, the monitor runs until the timeout, and it reports an unknown network
            // error.
            if (Phase2DataService.Instance.Server != null && value != null && value is NetThreadParameter)
            {
                IPhase2ServerManager mgr = Phase2DataService.Instance.Server;
                NetThreadParameter para = value as NetThreadParameter;
                string roomstr = para.room;
                string password = para.password;
                string hostname = para.roomServerHostName;
                mgr.UnregisterPwd(hostname, roomstr, password);
                ServerRegisterStatus status = mgr.RegisterPwd(hostname, roomstr, password);
                if (status == ServerRegisterStatus.Added || status == ServerRegisterStatus.HasBeenTaken)
                {
                    mgr.SetPassword(password);
                    _networkServerRegisterStatus = status;
                    _IsNetworkServerRegistered = true;
                }
                else
                {
                    if (status == ServerRegisterStatus.TimedOut)
                    {
                        _networkServerRegisterStatus = status;
                        _IsNetworkServerRegistered = false;
                    }
                    else
                    {
                        _networkServerRegisterStatus = status;
                        _IsNetworkServerRegistered = false;
                    }
                }
            }
        }

        private void RunMonitorThread(string room, string password, string roomServerHostName)
        {
            if (_monThread != null)
            {
                KillMonotorThread();
                _monThread = null;
            }
            // Starts the monitor thread and records the start time; the timeout is counted from
            // this moment.
            ParameterizedThreadStart start = new ParameterizedThreadStart(RunConnectWithMonitor);
            _monThread = new Thread(start);
            _monThread.Name = "Network registration monitor thread";
            _monThread.IsBackground = true;
            _startDateTime = DateTime.Now;
            NetThreadParameter para = new NetThreadParameter();
            para.room = room;
            para.password = password;
            para.roomServerHostName = roomServerHostName;
            _monThread.Start(para);
        }

        private void KillMonotorThread()
        {
            // Close and Dispose run on the UI thread through DelegateInvoker, and errors from
            // either are ignored.
            if (netNotify != null)
            {                
                try { DelegateInvoker.Invoke(new MethodInvoker(netNotify.Close)); }
                catch {}
                try { DelegateInvoker.Invoke(new MethodInvoker(netNotify.Dispose)); }
                catch {}
            }
            netNotify = null;
            // Stops the registration thread before the monitor thread itself.
            KillNetworkConnectThread();
            if (_monThread != null)
            {
                try
                {
                    // The monitor thread calls this method at its own end, so this can abort the
                    // calling thread. Catching ThreadAbortException and calling ResetAbort cancels
                    // that abort, which lets RunConnectWithMonitor go on to write its summary
                    // entry.
                    _monThread.Abort();
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                catch
                {
                }
            }
            _monThread = null;
        }

        /// <summary>
        /// Runs on the monitor thread. It shows the optional status form, starts the registration
        /// thread and polls the shared status fields. It then turns the final status into an event,
        /// a message and a success flag, tears down both threads and the form, and appends the
        /// network summary entry.
        /// </summary>
        private void RunConnectWithMonitor(object value)
        {
            bool send_ok = false;
            if (value != null && value is NetThreadParameter)
            {
                NetThreadParameter para = value as NetThreadParameter;
                // Closes any form left over from an earlier run before a new one is created.
                if (netNotify != null)
                {
                    try { DelegateInvoker.Invoke(new MethodInvoker(netNotify.Close)); }
                    catch { }
                    try { DelegateInvoker.Invoke(new MethodInvoker(netNotify.Dispose)); }
                    catch { }
                }
                netNotify = null;
                if (_showNotifyForm)
                {
                    // The form is made and shown on the UI thread, whose message loop keeps it painted.
                    DelegateInvoker.Invoke(new MethodInvoker(delegate
                    {
                        netNotify = new NetworkNotifyStatusForm();
                        if (netNotify != null)
                            netNotify.Show();
                    }));
                }
                RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Start register password to room server", false);
                MessageSenders.Instance.UpdateMessage("Start register password to room server.", LoadState.Success(ModuleType.RegisterToRoomServer));

                // This wait, like each one in the loop, counts against the timeout, because
                // elapsed time is measured from the start time set in RunMonitorThread.
                Wait(waitTime);
                RunNetworkConnectThread(para);
                TimeSpan ts = DateTime.Now - _startDateTime;
                // Keeps polling while time remains, the room is not registered, the status is
                // still Check and the application is not exiting. Each pass waits waitTime, sleeps
                // 50 ms and pumps pending UI events.
                while (ts.TotalMilliseconds < _timeoutmilisecond &&
                    (!_IsNetworkServerRegistered && _networkServerRegisterStatus == ServerRegisterStatus.Check) &&
                    !SysLib.ApplicationManager.Instance.IsExit)
                {
                    RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Registering password to room server", false);
                    MessageSenders.Instance.UpdateMessage("Registering password to room server.", LoadState.Success(ModuleType.RegisterToRoomServer));

                    Wait(waitTime);
                    ts = DateTime.Now - _startDateTime;
                    Thread.Sleep(50);
                    // Processes pending UI events so the status form keeps updating while this
                    // loop runs.
                    SysLib.ApplicationManager.DoEvents();
                }
                // UpdateNetworkServer sets the registered flag for both Added and HasBeenTaken, so
                // either answer takes this success branch.
                if (_IsNetworkServerRegistered)
                {
                    RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Password is registered to room server", false);
                    MessageSenders.Instance.UpdateMessage("Password is registered to room server.", LoadState.Success(ModuleType.RegisterSuccess));
                    send_ok = true;
                }
                else
                {
                    if (_networkServerRegisterStatus == ServerRegisterStatus.HasBeenTaken)
                    {
                        RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Register failed (Room/Password is already assigned)", true);
                        MessageSenders.Instance.UpdateMessage("Register failed (Room/Password is already assigned).", LoadState.Error(ModuleType.RegisterFailed));
                        send_ok = false;
                    }
                    else
                    {
                        // Timeout here means a TimedOut status reported by the server manager; the
                        // loop running out of time leaves the status at Check instead.
                        if (_networkServerRegisterStatus == ServerRegisterStatus.TimedOut)
                        {
                            RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Register failed (Connection timeout)", true);
                            MessageSenders.Instance.UpdateMessage("Register failed (Connection timeout).", LoadState.Error(ModuleType.RegisterFailed));
                            send_ok = false;
                        }
                        else
                        {
                            if (_networkServerRegisterStatus == ServerRegisterStatus.ConnectionError)
                            {
                                RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Register failed (Connection error)", true);
                                MessageSenders.Instance.UpdateMessage("Register failed (Connection error).", LoadState.Error(ModuleType.RegisterFailed));
                                send_ok = false;
                            }
                            else
                            {
                                if (_networkServerRegisterStatus == ServerRegisterStatus.InvalidArgument)
                                {
                                    RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Register failed (Invalid information send to server)", true);
                                    MessageSenders.Instance.UpdateMessage("Register failed (Invalid information send to server).", LoadState.Error(ModuleType.RegisterFailed));
                                    send_ok = false;
                                }
                                else
                                {
                                    // Status still Check means the loop ended on its own timeout
                                    // or on application exit with no answer from the server.
                                    if (_networkServerRegisterStatus == ServerRegisterStatus.Check)
                                    {
                                        RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Register failed (Unknown network error)", true);
                                        MessageSenders.Instance.UpdateMessage("Register failed (Unknown network error).", LoadState.Error(ModuleType.RegisterFailed));
                                        send_ok = false;
                                    }
                                    else
                                    {
                                        // Any other status counts as success: send_ok is true and
                                        // the messages use the success state.
                                        RaiseNetworkRegisterNotifyEvent(para.roomServerHostName, "Register failed but success access to room server", false);
                                        MessageSenders.Instance.UpdateMessage("Register failed but success access to room server.", LoadState.Success(ModuleType.RegisterSuccess));
                                        send_ok = true;
                                    }
                                }
                            }
                        }
                    }
                    Wait(waitTime);
                }
                Wait(waitTime);
            }

            // Closes the form, stops the registration thread and clears the monitor handle, which
            // makes IsInRegisteringNetworkProcess false. The self-abort this causes is cancelled
            // inside KillMonotorThread.
            KillMonotorThread();

            if (_deviceSummaryList == null)
                _deviceSummaryList = new List<DeviceSummaryStatus>();
            // Add network connection status to list.
            if (_deviceSummaryList != null)
            {
                // Uses the same serial number and group name "N" as the network entry in the
                // device list, with phase "2".
                DeviceSummaryStatus summary = new DeviceSummaryStatus();
                summary.SerialNumber = Phase2DataService.Phase2SerialNumber;
                summary.GroupName = "N";
                summary.Phase = "2";
                summary.Success = send_ok;
                if (send_ok)
                {
                    summary.Status = "Successfully connect to network server";
                    MessageSenders.Instance.UpdateMessage("Successfully connect to network server.", LoadState.Success(ModuleType.RegisterSuccess));
                }
                else
                {
                    summary.Status = "Failed to connect to network server";
                    MessageSenders.Instance.UpdateMessage("Failed to connect to network server.", LoadState.Error(ModuleType.RegisterFailed));
                }
                Wait(waitTime);
                // The entry is added only after the final Wait. A summary shown before that moment
                // does not include the network result.
                _deviceSummaryList.Add(summary);
            }
        }

        private void RaiseNetworkRegisterNotifyEvent(string serverName, string status, bool isFailed)
        {
            // Skipped when nothing is subscribed; otherwise raised through DelegateInvoker.
            if (NetworkRegisterNotify != null)
            {
                NetworkNotifyEventArgs args = new NetworkNotifyEventArgs();
                args.ServerName = serverName;
                args.Status = status;
                args.IsFailed = isFailed;
                DelegateInvoker.Invoke(NetworkRegisterNotify, this, args);
            }
        }

        private void RaiseGeneratePasswordNotifyEvent(int devNo, string serial, string status, bool isFailed)
        {
            // Every call in this class passes device number 0 and an empty serial number.
            if (GeneratePasswordNofify != null)
            {
                USBNotifyEventArgs args = new USBNotifyEventArgs();
                args.DeviceNumber = devNo;
                args.SerialNumber = serial;
                args.Status = status;
                args.IsFailed = isFailed;
                DelegateInvoker.Invoke(GeneratePasswordNofify, this, args);
            }
        }
        #endregion

        #region FTD2XX service event handlers
        /// <summary>
        /// Event handler for FTDI 2XX device service FinishedScanning event
        /// </summary>
        private void Instance_FinishedScanning(object sender, EventArgs e)
        {
            // Returns early only when the driver is missing and there is also no network server;
            // if either one is present, the scan goes on.
            if (!FTDIDeviceService.Instance.IsDriverInstalled && Phase2DataService.Instance.Server == null)
                return;

            // The same timestamp is put on every entry seen in this pass, and entries with an
            // older timestamp are then removed. For example, a device last seen at time T1 that is
            // absent from a pass at a later time T2 keeps LastScanTime T1, which is less than T2,
            // so it is removed.
            DateTime now = DateTime.Now;

            FTDIDevice[] devs = null;
            // When the FTDI manager has no device list, the USB part is skipped and existing
            // entries are kept as they are.
            if (FTDIDeviceManager.Instance.Devices != null)
            {
                devs = FTDIDeviceManager.Instance.Devices.ToArray();
                if (devs != null && devs.Length > 0)
                {
                    #region Phase 1 scanning
                    foreach (FTDIDevice dev in devs)
                    {
                        TelreTorDevice item = new TelreTorDevice();
                        item.DeviceSerialNumber = dev.DeviceSerialNumber;
                        // `IndexOf` relies on `TelreTorDevice` equality. The probe object carries
                        // only a serial number, so equality has to match on serial alone for an
                        // existing entry to be found and updated instead of duplicated.
                        int j = _devices.IndexOf(item);
                        if (j == -1)
                        {
                            lock (this)
                            {
                                _devices.Add(item);
                            }
                        }
                        else
                            item = _devices[j];
                        item.Group = dev.Group;
                        item.Model = dev.Model;
                        item.LastScanTime = now;
                        item.HasErrors = dev.HasErrors;
                        item.CallCounter = dev.CallCounter;
                        item.AckCounter = dev.AckCounter;
                        // Any Auto value not listed here leaves the entry's Mode unchanged.
                        if (dev.Mode == Auto.None)
                            item.Mode = EnableMode.None;
                        else if (dev.Mode == Auto.EnableRegisterOnly)
                            item.Mode = EnableMode.Register;
                        else if (dev.Mode == Auto.EnableAll)
                            item.Mode = EnableMode.All;
                    }
                    // Iterates over a copy so that entries can be removed from the live list
                    // during the loop.
                    TelreTorDevice[] current = _devices.ToArray();
                    foreach (TelreTorDevice last in current)
                    {
                        // The network entry still has the timestamp from the previous pass, so it
                        // is removed here too. The network section below then adds a fresh entry
                        // if the service is running.
                        if (last.LastScanTime < now)
                        {
                            int j = _devices.IndexOf(last);
                            if (j != -1)
                            {
                                lock (this)
                                {
                                    _devices.RemoveAt(j);
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // An empty device array clears everything, including the network entry; the
                    // network section below adds it back when needed.
                    lock (this)
                    {
                        _devices.Clear();
                    }
                }
            }

            #region Scanning phase 2
            // Check phase 2
            if (Phase2DataService.Instance.Server != null &&
                Phase2DataService.Instance.State == ServiceState.Running)
            {
                // The network entry gets a fixed group "N" and model "2.0". Its Mode is Register
                // while the server is not enabled and All once it is.
                TelreTorDevice device = new TelreTorDevice();
                device.DeviceSerialNumber = TelreTor.Networks.Phase2DataService.Phase2SerialNumber;
                int j = _devices.IndexOf(device);
                if (j == -1)
                {
                    lock (this)
                    {
                        _devices.Add(device);
                    }
                }
                else
                    device = _devices[j];
                device.Group = "N";
                device.Model = "2.0";
                device.LastScanTime = now;
                if (!Phase2DataService.Instance.Server.IsEnable)
                    device.Mode = EnableMode.Register;
                else
                    device.Mode = EnableMode.All;
            }
            else
            {
                // Removes the network entry whenever the network service is not running or has no
                // server.
                TelreTorDevice device = new TelreTorDevice();
                device.DeviceSerialNumber = TelreTor.Networks.Phase2DataService.Phase2SerialNumber;
                int j = _devices.IndexOf(device);
                if (j != -1)
                {
                    lock (this)
                    {
                        _devices.RemoveAt(j);
                    }
                }
            }
            #endregion

            // Raised through DelegateInvoker after both the USB and the network parts have updated
            // the list.
            if (FinishedScanning != null)
                DelegateInvoker.Invoke(FinishedScanning, this, EventArgs.Empty);
        }

        /// <summary>
        /// Turns each USB packet into the matching event. Times are formatted as "yyyy/MM/dd
        /// HH:mm:ss.fff" with invariant culture. Packet types not listed here are ignored, and each
        /// event is raised only if it has subscribers.
        /// </summary>
        private void Instance_PackageArrived(object sender, FTDIPackageEventArgs e)
        {
            FTDIPackage pkg = e.Package;
            if (pkg == null) return;
            if (pkg.PackageType == Packages.GroupAck)
            {
                GroupAck ack = (GroupAck)pkg;
                if (ack != null && OnGroupAck != null)
                {
                    GroupAckEventArgs args = new GroupAckEventArgs();
                    args.ArrivedDateTime = ack.ArrivedDateTime.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                    args.Group = ack.GroupName;
                    // Address is read through the base package reference, which is the same object
                    // as ack.
                    args.Address = pkg.Address;
                    args.DeviceSerialNumber = ack.DeviceSerialNumber;
                    args.Model = ack.Model;
                    args.SubModel = ack.SubModel;
                    args.Qty = ack.Qty;
                    args.DisplayText = ack.DisplayText;
                    DelegateInvoker.Invoke(OnGroupAck, this, args);
                }
            }
            else if (pkg.PackageType == Packages.RegisterAck)
            {
                RegisterAck ack = (RegisterAck)pkg;
                if (ack != null && OnRegisterAck != null)
                {
                    string gender = string.Empty;
                    // Turns the gender enum into a code string: Male "1", Female "2", Mrs "3",
                    // anything else "0".
                    switch (ack.Gender)
                    {
                        case Gender.Male: gender = "1"; break;
                        case Gender.Female: gender = "2"; break;
                        case Gender.Mrs: gender = "3"; break;
                        default: gender = "0"; break;
                    }
                    RegisterAckEventArgs args = new RegisterAckEventArgs();
                    args.ArrivedDateTime = ack.ArrivedDateTime.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                    args.Group = ack.GroupName;
                    args.Address = ack.Address;
                    args.DeviceSerialNumber = ack.DeviceSerialNumber;
                    args.Model = ack.Model;
                    args.SubModel = ack.SubModel;
                    args.IDCard = ack.ID;
                    args.Gender = gender;
                    args.Name = ack.Name;
                    args.DisplayText = ack.DisplayText;
                    DelegateInvoker.Invoke(OnRegisterAck, this, args);
                }
            }
            else if (pkg.PackageType == Packages.AnswerAck)
            {
                AnswerAck ack = (AnswerAck)pkg;
                if (ack != null && OnAnswerAck != null)
                {
                    AnswerAckEventArgs args = new AnswerAckEventArgs();
                    args.ArrivedDateTime = ack.ArrivedDateTime.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                    args.Group = ack.GroupName;
                    args.Address = ack.Address;
                    args.DeviceSerialNumber = ack.DeviceSerialNumber;
                    args.Model = ack.Model;
                    args.SubModel = ack.SubModel;
                    args.Answer = ack.Answer;
                    args.DisplayText = ack.DisplayText;
                    DelegateInvoker.Invoke(OnAnswerAck, this, args);
                }
            }
            else if (pkg.PackageType == Packages.ButtonAck)
            {
                ButtonAck ack = (ButtonAck)pkg;
                if (ack != null && OnButtonAck != null)
                {
                    ButtonAckEventArgs args = new ButtonAckEventArgs();
                    args.ArrivedDateTime = ack.ArrivedDateTime.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                    args.Group = ack.GroupName;
                    args.Address = ack.Address;
                    args.DeviceSerialNumber = ack.DeviceSerialNumber;
                    args.Model = ack.Model;
                    args.SubModel = ack.SubModel;
                    args.ButtonID = ack.ButtonID;
                    args.DisplayText = ack.DisplayText;
                    DelegateInvoker.Invoke(OnButtonAck, this, args);
                }
            }
        }
        #endregion

        #region Network event handlers
        /// <summary>
        /// Network counterpart of the GroupAck branch above. Address is always empty, and
        /// DisplayText is built here from the group and quantity.
        /// </summary>
        private void Instance_GroupArrived(object sender, GroupArrivedEventArgs e)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            Info("Device Manager Received Phase2 Group Ack", method);
            if (e != null && OnGroupAck != null)
            {
                GroupAckEventArgs args = new GroupAckEventArgs();
                args.ArrivedDateTime = e.ArrivedDateTime;
                args.Group = e.Group;
                args.Address = string.Empty;
                args.DeviceSerialNumber = e.SerialNumber;
                args.Model = e.iModel;
                args.SubModel = e.iSubModel;
                args.Qty = e.Qty;
                args.DisplayText = string.Format("Group : {0}, : Qty : {1}", e.Group, e.Qty);
                DelegateInvoker.Invoke(OnGroupAck, this, args);
            }
        }

        private void Instance_RegisterArrived(object sender, RegisterArrivedEventArgs e)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            Info("Device Manager Received Phase2 Register Ack", method);
            if (e != null && OnRegisterAck != null)
            {
                // Events whose address does not parse as an integer are dropped. The address is
                // padded to three digits, so "7" becomes "007" and "123" stays "123". DisplayText
                // still shows the raw address.
                int addr = 0;
                if (StringUtils.IsInteger(e.Address))
                    addr = Convert.ToInt32(e.Address);
                else
                    return;

                RegisterAckEventArgs args = new RegisterAckEventArgs();
                args.ArrivedDateTime = e.ArrivedDateTime;
                args.Group = e.Group;
                args.Address = addr.ToString("D3");
                args.DeviceSerialNumber = e.SerialNumber;
                args.Model = e.iModel;
                args.SubModel = e.iSubModel;
                args.IDCard = e.ID;
                args.Gender = e.Gender;
                args.Name = e.Name;
                args.DisplayText = string.Format("Group : {0}, Address : {1}, ID {2}, Name : {3}, Gender : {4}", e.Group, e.Address, e.ID, e.Name, e.Gender);
                DelegateInvoker.Invoke(OnRegisterAck, this, args);
            }
        }

        private void Instance_AnswerArrived(object sender, AnswerArrivedEventArgs e)
        {
            MethodBase method = MethodBase.GetCurrentMethod();
            Info("Device Manager Received Phase2 Answer Ack", method);
            if (e != null && OnAnswerAck != null)
            {
                // Uses the same address rule as the register handler: a non-integer address drops
                // the event, and a valid one is padded to three digits.
                int addr = 0;
                if (StringUtils.IsInteger(e.Address))
                    addr = Convert.ToInt32(e.Address);
                else
                    return;
                AnswerAckEventArgs args = new AnswerAckEventArgs();
                args.ArrivedDateTime = e.ArrivedDateTime;
                args.Group = e.Group;
                args.Address = addr.ToString("D3");
                args.DeviceSerialNumber = e.SerialNumber;
                args.Model = e.iModel;
                args.SubModel = e.iSubModel;
                args.Answer = e.Answer;
                args.DisplayText = string.Format("Group : {0}, Address : {1}, Answer : {2}", e.Group, e.Address, e.Answer);
                DelegateInvoker.Invoke(OnAnswerAck, this, args);
            }
        }
        #endregion

        #region ServiceBase methods
        protected override ServiceState GetServiceState()
        {
            // Reports only the USB service's state, so Started and the service state ignore the
            // network service.
            return FTDIDeviceService.Instance.State;
        }

        /// <summary>
        /// Loads the password settings first, because the final SetPassword call reads the current
        /// building, floor, room and password from DataShareProvider. It then resolves the room
        /// server host, starts the USB and network services with their handlers, creates the
        /// summary form, registers the stored password without status forms, and finally calls
        /// Pause.
        /// </summary>
        protected override void OnStart()
        {
            // Load password config
            DataShareProvider.Instance.LoadPwdConfig();

            // Check network config
            bool status_changed = false;
            NetworkConfig cfg = TelreTorConfigManager.Instance.Default.Network;
            string serverHostName = cfg.RoomServerHostName;
            // An empty configured host is replaced by ConfigConsts.DEFAULT_ROOMSERVER, and the
            // updated configuration is saved below.
            if (serverHostName == string.Empty)
            {
                serverHostName = ConfigConsts.DEFAULT_ROOMSERVER;
                cfg.RoomServerHostName = serverHostName;
                status_changed = true;         
            }

            // Check room server
            bool chk = cfg.UsedLocalRoomServer;
            // When the local room server option is on, the shared host name becomes this machine's
            // name, while the configuration keeps the configured name.
            if (!chk)
                DataShareProvider.Instance.RoomServerHostName = serverHostName;
            else
                DataShareProvider.Instance.RoomServerHostName = NetworkUtils.GetLocalHostName();
            if (status_changed)
                TelreTorConfigManager.Instance.SaveNetworkConfig(cfg);

            // Start device manager
            if (FTDIDeviceService.Instance.State != ServiceState.Running)
            {
                // Handlers are attached only when the USB service is not already running, so
                // calling this again while it runs does not subscribe them twice.
                FTDIDeviceService.Instance.PackageArrived += new FTDIPackageEventHandler(Instance_PackageArrived);
                FTDIDeviceService.Instance.FinishedScanning += new EventHandler(Instance_FinishedScanning);
                FTDIDeviceService.Instance.Start();
            }

            // start phase2 only
            if (Phase2DataService.Instance.State != ServiceState.Running)
            {
                // Handlers are attached on the same condition, using the network service's own
                // running state.
                Phase2DataService.Instance.GroupArrived += new GroupArrivedEventHandler(Instance_GroupArrived);
                Phase2DataService.Instance.RegisterArrived += new RegisterArrivedEventHandler(Instance_RegisterArrived);
                Phase2DataService.Instance.AnswerArrived += new AnswerArrivedEventHandler(Instance_AnswerArrived);
                Phase2DataService.Instance.Start();
            }
            // The summary form must exist before SetPassword runs, because ShowSummaryForm does
            // nothing while it is null. SetPassword here runs on the starting thread and blocks it
            // through its Waits.
            CreateSummaryForm(); 

            // Register password for phase 2 network communication
            SetPassword(DataShareProvider.Instance.CurrentBuilding,
                DataShareProvider.Instance.CurrentFloor,
                DataShareProvider.Instance.CurrentRoom,
                DataShareProvider.Instance.CurrentPwd,
                DataShareProvider.Instance.RoomServerHostName, false);

            // Phase 1 must set to pause mode by default, setup from modify config
            Pause();
        }

        /// <summary>
        /// Stops both registration threads and frees the summary form. It then detaches handlers
        /// only from services that are still running, and calls Shutdown on both services
        /// regardless.
        /// </summary>
        protected override void OnShutdown()
        {
            // Kill networking thread
            KillNetworkConnectThread();
            KillMonotorThread();

            FreeSummaryForm(); 

            // Shutdown phase2
            if (Phase2DataService.Instance.Server != null && Phase2DataService.Instance.State == SysLib.Services.ServiceState.Running)
            {
                // Removing a newly created delegate works because delegates compare equal when
                // they have the same target and method.
                Phase2DataService.Instance.GroupArrived -= new GroupArrivedEventHandler(Instance_GroupArrived);
                Phase2DataService.Instance.RegisterArrived -= new RegisterArrivedEventHandler(Instance_RegisterArrived);
                Phase2DataService.Instance.AnswerArrived -= new AnswerArrivedEventHandler(Instance_AnswerArrived);
            }
            Phase2DataService.Instance.Shutdown();

            // shutdown phase1
            if (FTDIDeviceService.Instance.State == ServiceState.Running)
            {
                FTDIDeviceService.Instance.PackageArrived -= new FTDIPackageEventHandler(Instance_PackageArrived);
                FTDIDeviceService.Instance.FinishedScanning -= new EventHandler(Instance_FinishedScanning);
            }
            FTDIDeviceService.Instance.Shutdown();
        }
        #endregion

        #region Class public methods

        /// <summary>
        /// Test if DeviceManager started
        /// </summary>
        public bool Started
        {
            // Only the USB service's state is checked.
            get { return FTDIDeviceService.Instance.State == ServiceState.Running; }
        }

        /// <summary>
        /// Enable all FTDI 2XX device call through for Phase I and Phase2.
        /// This mode will also register the room number and password to device if any change is requested.
        /// </summary>
        public void Play()
        {
            // Does nothing when the mode is already All. Otherwise it switches the USB service to
            // EnableAll, enables answering on the network service if it runs, and raises
            // USBModeChanged.
            if (_mode == EnableMode.All) return;
            _mode = EnableMode.All;
            FTDIDeviceService.Instance.Mode = Auto.EnableAll;
            
            // Phase 2
            if (Phase2DataService.Instance.State == ServiceState.Running)
                Phase2DataService.Instance.EnableAnswering();

            if (USBModeChanged != null)
                DelegateInvoker.Invoke(USBModeChanged, this, EventArgs.Empty);
        }

        /// <summary>
        /// Disable Phase 1 FTDI 2XX device call through;
        /// Disable Phase 2 quiz;
        /// now only provider register functionality.
        /// </summary>
        public void Pause()
        {
            // Mirror of Play: does nothing when the mode is already Register. Otherwise it sets
            // EnableRegisterOnly, disables answering on the network service, and raises
            // USBModeChanged.
            if (_mode == EnableMode.Register) return;
            _mode = EnableMode.Register;
            FTDIDeviceService.Instance.Mode = Auto.EnableRegisterOnly;

            // Phase 2
            if (Phase2DataService.Instance.State == ServiceState.Running)
                Phase2DataService.Instance.DisableAnswering();

            if (USBModeChanged != null)
                DelegateInvoker.Invoke(USBModeChanged, this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs on the caller's thread and blocks through its Waits. It sends the password to the
        /// USB devices, records their status in the summary list, and then hands network
        /// registration to the monitor thread before returning. For example, " 0042 " is trimmed,
        /// accepted as an integer and parsed to 42, and the devices receive "42".
        /// </summary>
        public void SetPassword(string roomNumber, string password, string roomServerHostName)
        {
            if (_onUpdateRoom) return;
            // The password must be a non-empty whole number. Anything else leaves devices and
            // server untouched. After trimming, it is parsed as `uint`, so a value above
            // 4294967295 or a negative number is ignored in the same way.
            if (password.Trim() == string.Empty || !StringUtils.IsInteger(password.Trim())) return;
            uint pwd;
            if (!uint.TryParse(password.Trim(), out pwd)) return;
            // Set before the device work and cleared at the end of this method, while the monitor
            // thread may still be running.
            _onUpdateRoom = true;
            _dotCount = 0;

            if (_deviceSummaryList == null)
                _deviceSummaryList = new List<DeviceSummaryStatus>();
            // Previous results are cleared, so the summary list only ever shows the latest run.
            _deviceSummaryList.Clear();

            FTDIDevice[] devs = null;
            MessageSenders.Instance.UpdateMessage("Auto detected TelreTor devices", LoadState.Success(ModuleType.DetectedDevices));
            Wait(150);
            // If no devices are known yet, waits up to five times for 200 ms each. Once devices
            // appear, the remaining passes skip their wait.
            for (int i = 0; i < 5; i++)
            {
                if (FTDIDeviceManager.Instance.Devices == null || 
                    FTDIDeviceManager.Instance.Devices.Count <= 0)
                    Wait(200);
            }
            if (FTDIDeviceManager.Instance.Devices != null)
            {
                // Sends the parsed number, so leading zeros and surrounding spaces never reach the
                // devices.
                FTDIDeviceManager.Instance.SetPassword(pwd.ToString(), true);
                devs = FTDIDeviceManager.Instance.Devices.ToArray();
            }
            
            if (devs != null && devs.Length > 0)
            {
                MessageSenders.Instance.UpdateMessage("TelreTor devices found.", LoadState.Success(ModuleType.DevicesFound));
                Wait(150);
                MessageSenders.Instance.UpdateMessage("Checks for device(s) malfunctions.", LoadState.Success(ModuleType.CheckMalFunctions));
                Wait(150);
                // The form is always created but shown only when status forms are enabled; it is
                // closed and disposed after the loop.
                USBNotifyStatusForm formPwd = new USBNotifyStatusForm();
                if (formPwd != null && ShowNotifyForm)
                    formPwd.Show();

                RaiseGeneratePasswordNotifyEvent(0, string.Empty, NOTIFY_MSG_CONST + GetDotString(), false);
                Wait(waitTime);

                int currt = 1;
                int total = devs.Length;
                string serialPort = string.Empty;
                bool ok = false;
                int errorCounter = 0;
                foreach (FTDIDevice dev in devs)
                {
                    if (dev != null)
                    {
                        // Polls each device's error flag up to five times per port, with a Wait of
                        // 300 ms each time. A device with 2 ports gets up to 10 polls, and the
                        // loop stops at the first error.
                        int max = dev.PortCount * 5;
                        for (int j = 0; j < max; j++)
                        {
                            string dot = GetDotString();
                            RaiseGeneratePasswordNotifyEvent(0, string.Empty, NOTIFY_MSG_CONST + dot, false);
                            MessageSenders.Instance.UpdateMessage("Checks for device(s) malfunctions." + dot, LoadState.Success(ModuleType.CheckMalFunctions));
                            Wait(300);
                            RaiseGeneratePasswordNotifyEvent(0, string.Empty, NOTIFY_MSG_CONST + GetDotString(), false);
                            if (dev.HasErrors)
                            {
                                errorCounter += 1;
                                break;
                            }
                        }

                        DeviceSummaryStatus status = new DeviceSummaryStatus();
                        status.GroupName = dev.Group;
                        status.SerialNumber = dev.DeviceSerialNumber;
                        // Reads HasErrors again after polling, so the summary records the device
                        // state at that moment.
                        ok = !dev.HasErrors;
                        status.Success = ok;
                        if (ok)
                            status.Status = "Device is successfully connected";
                        else
                            status.Status = "Detected error during open port(s)";
                        _deviceSummaryList.Add(status);

                        RaiseGeneratePasswordNotifyEvent(0, string.Empty, NOTIFY_MSG_CONST + GetDotString(), false);
                        Wait(waitTime);                        
                        currt += 1;
                    }
                }

                // Reports a malfunction if any device showed an error during polling.
                if (errorCounter > 0)
                    MessageSenders.Instance.UpdateMessage("Detected some device(s) is malfunction.", LoadState.Error(ModuleType.DeviceIsMalFunctions));
                else
                    MessageSenders.Instance.UpdateMessage("All devices should work properly.", LoadState.Success(ModuleType.DeviceIsWork));

                Wait(500);               

                if (formPwd != null)
                {
                    try { formPwd.Close(); }
                    catch { }
                    try { formPwd.Dispose(); }
                    catch { }
                }
                formPwd = null;
            }

            // Check network server
            _IsNetworkServerRegistered = false;
            // Resets the shared status before the monitor starts, so its loop cannot pick up the
            // result of an earlier run.
            _networkServerRegisterStatus = ServerRegisterStatus.Check;
            if (Phase2DataService.Instance.Server != null)
            {
                // Passes the password string as given, not the trimmed and parsed form sent to the
                // USB devices. This step is skipped when there is no network server.
                RunMonitorThread(roomNumber, password, roomServerHostName);
                Wait(waitTime);
            }
            // Releasing the guard here still leaves OnUpdatingRoomPassword true while the monitor
            // thread handle is set.
            _onUpdateRoom = false;
        }

        /// <summary>
        /// Stores all the values in DataShareProvider, runs the password routine, saves the
        /// password settings and raises PasswordChanged. The save and the event happen even when
        /// the inner SetPassword returned early on an invalid password or on re-entry.
        /// </summary>
        public void SetPassword(string building, string floor, string room, string pwd, string roomServerName, bool showNotify)
        {
            _showNotifyForm = showNotify;
            DataShareProvider.Instance.CurrentBuilding = building;
            DataShareProvider.Instance.CurrentFloor = floor;
            DataShareProvider.Instance.CurrentRoom = room;
            DataShareProvider.Instance.CurrentPwd = pwd;
            DataShareProvider.Instance.RoomServerHostName = roomServerName;

            string server_used = string.Empty;
            if (LocalRoomServer.Instance.IsUsedLocalRoomServer)
                server_used = LocalRoomServer.Instance.LocalServerName;
            else
                server_used = roomServerName;
            server_used = roomServerName;
            SetPassword(room, pwd, server_used);
            DataShareProvider.Instance.SavePwdConfig();
            if (PasswordChanged != null)
                DelegateInvoker.Invoke(PasswordChanged, this, EventArgs.Empty);
        }

        /// <summary>
        /// Method to call UI to setup room, password and room server
        /// </summary>
        public bool ChangePassword(IWin32Window owner, bool showNotify, string roomServerHostName)
        {
            // Shows the password dialog with the current values. It returns true when the user
            // confirms, even if nothing is applied because the room or password is empty.
            bool bExit = false;
            string building = string.Empty;
            string floor = string.Empty;
            string roomNumber = string.Empty;
            string password = string.Empty;
            // Only a starting value: on confirm it is replaced by the local server name or the
            // form's server, and on cancel it is never used.
            string roomServer = NetworkUtils.GetLocalHostName();
            PwdGenForm pwdForm = new PwdGenForm();            
            pwdForm.Setup(DataShareProvider.Instance.CurrentBuilding, 
                DataShareProvider.Instance.CurrentFloor, DataShareProvider.Instance.CurrentRoom);
            pwdForm.Password = DataShareProvider.Instance.CurrentPwd;
            if (pwdForm.ShowDialog(owner) == DialogResult.OK)
            {
                building = pwdForm.Building;
                floor = pwdForm.Floor;
                roomNumber = pwdForm.RoomNumber;
                password = pwdForm.Password;
                if (LocalRoomServer.Instance.IsUsedLocalRoomServer)
                    roomServer = LocalRoomServer.Instance.LocalServerName;
                else
                    roomServer = pwdForm.Server;

                // A host name given by the caller always overrides the one chosen in the form
                if (roomServerHostName != string.Empty)
                    roomServer = roomServerHostName;
                bExit = false;
            }
            else
                bExit = true;
            if (pwdForm != null)
                pwdForm.Close();
            pwdForm = null;

            // Applies the settings only when the dialog was confirmed and both the room and the
            // password are non-empty.
            if (!bExit && roomNumber != string.Empty && password != string.Empty)
            {
                SetPassword(building, floor, roomNumber, password, roomServer, showNotify);
            }
            return !bExit;
        }

        public void RescanDevices()
        {
            // Starts a new scan; the results come back through Instance_FinishedScanning.
            FTDIDeviceService.Instance.RescanDevices();
        }

        /// <summary>
        /// All TelreTor FTDI 2XX devices.
        /// </summary>
        public List<TelreTorDevice> Devices
        {
            // Returns the live list, which the scan handler changes from whatever thread raises
            // FinishedScanning.
            get { return _devices; }
        }

        /// <summary>
        /// Current mode for FTDI 2XX devices
        /// </summary>
        public EnableMode Mode
        {
            // Mode last set through Play or Pause; it starts as Register.
            get { return _mode; }
        }
        #endregion
    }
}
