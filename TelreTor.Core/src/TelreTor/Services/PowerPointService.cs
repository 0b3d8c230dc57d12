/*
 * Runs a single monitoring service over the PPTApplication automation singleton. OnStart
 * subscribes to its FinishedRefresh and OnScanningSlide events and then starts it. Each refresh
 * runs Scanning, which builds a new snapshot, compares it with the stored _status, copies it into
 * _status, and raises mode-changed, slide-changed and completed events. A lock counter mutes all
 * of this while it is above zero. Per-slide scan notifications are passed on to this service's
 * subscribers, and their IsIgnore choice is written back.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SysLib;
using SysLib.Services;
using SysLib.Reflection;
using SysLib.Office.PowerPoint;

namespace TelreTor.Services
{
    public class PowerPointService : ServiceBase
    {
        #region Events
        public event EventHandler PowerPointDisplayModeChanged;
        public event EventHandler ActiveSlideChanged;
        public event EventHandler ScanningError;
        public event EventHandler ScanningCompleted;
        /// <summary>
        /// Occurs while the PowerPointMonitor is scanning a power point slide.
        /// </summary>
        public event PowerPointScaningSlideEventHandler OnScanningSlide;
        #endregion

        #region declarations
        private static PowerPointService _instance;
        /// <summary>
        /// Set after each refresh handler finishes, whether the scan succeeded or failed.
        /// </summary>
        private DateTime _lastUpdate = DateTime.Now;
        /// <summary>
        /// The same object is kept for the service's lifetime and updated in place by Scanning, so
        /// Status always returns this instance.
        /// </summary>
        private PowerPointMonitorStatus _status = new PowerPointMonitorStatus();
        /// <summary>
        /// Time of the previous mode change. It is logged before it is replaced, so the log shows
        /// the earlier time.
        /// </summary>
        private DateTime _lastDisplayModeChangeTime = DateTime.Now;
        #endregion

        #region properties
        /// <summary>
        /// Gets the unique instance of PowerPointService.
        /// </summary>
        public static PowerPointService Instance
        {
            // Creates the service on first access.
            get 
            {
                if (_instance== null)
                    lock(typeof(PowerPointService))
                        _instance = new PowerPointService();
                return _instance; 
            }
        }
        #endregion

        #region Raise
        /// <summary>
        /// Each Raise method returns early while events are locked, then invokes the event through
        /// DelegateInvoker with this as sender and EventArgs.Empty.
        /// </summary>
        private void RaisePowerPointDisplayModeChanged()
        {
            if (IsLockEvents)
                return;
            if (PowerPointDisplayModeChanged != null)
                DelegateInvoker.Invoke(PowerPointDisplayModeChanged, new object[] { this, EventArgs.Empty });
        }
        private void RaiseActiveSlideChanged()
        {
            if (IsLockEvents)
                return;
            if (ActiveSlideChanged != null)
                DelegateInvoker.Invoke(ActiveSlideChanged, new object[] { this, EventArgs.Empty });
        }
        private void RaiseScanningError()
        {
            if (IsLockEvents)
                return;
            if (ScanningError != null)
                DelegateInvoker.Invoke(ScanningError, new object[] { this, EventArgs.Empty });
        }
        private void RaiseScanningCompleted()
        {
            if (IsLockEvents)
                return;
            if (ScanningCompleted != null)
                DelegateInvoker.Invoke(ScanningCompleted, new object[] { this, EventArgs.Empty });
        }
        #endregion

        #region Private methods
        private void Info(string msg, MethodBase method)
        {
            Type type = this.GetType();
            DebugManager.Instance.Info(msg, type, method);
        }
        private void Err(string msg, Exception err, MethodBase method)
        {
            Type type = this.GetType();
            ExceptionManager.Instance.Report(msg, err, ExceptionMode.ThreadException, type, method);
        }
        /// <summary>
        /// A null source clears the target, a null target does nothing, and otherwise the target
        /// copies the source.
        /// </summary>
        private void Clone(PowerPointMonitorStatus source, PowerPointMonitorStatus target)
        {
            if (source != null || target != null)
            {
                if (source == null && target != null)
                    target.Clear();
                else if (source != null && target != null)
                    target.Clone(source);
            }
        }

        /// <summary>
        /// Re-entrancy flag checked and set by Instance_FinishedRefresh so scans do not overlap.
        /// </summary>
        private bool _onScanning = false;
        /// <summary>
        /// Keeps the last exception thrown by Scanning; ScanningError itself passes only
        /// EventArgs.Empty.
        /// </summary>
        private Exception _lastException = null;
        /// <summary>
        /// Gets powerpoint state.
        /// </summary>
        private void Scanning()
        {
            // While locked the whole scan is skipped, so _status keeps its old values until a
            // refresh after unlocking.
            if (IsLockEvents)
                return;
            MethodBase method = MethodBase.GetCurrentMethod();
            // active marks a slide change and mode marks a display mode change; each one decides
            // whether its event fires.
            bool active = false, mode = false;
            PowerPointMonitorStatus icurrent = null;
            // ilast is the same object as _status, not a copy, so every comparison must happen
            // before _status is cleared below.
            PowerPointMonitorStatus ilast = _status;

            Info("PowerPointMonitor Begin Scanning.", method);
            // With no automation instance, icurrent stays null. Because _status is created at
            // construction, ilast is non-null here, so both events fire and the Clone call below
            // empties _status.
            if (!PPTApplication.Instance.IsExists)
            {
                Info(" - No PPT automation instance.", method);
                if (ilast != null)
                {
                    active = true;
                    mode = true;
                }
                else
                {
                    active = false;
                    mode = false;
                }
            }
            else
            {
                Info(" - PPT Automation instance exist.", method);
                // A fresh snapshot is built on every scan.
                icurrent = new PowerPointMonitorStatus();
                icurrent.DisplayMode = PPTApplication.Instance.DisplayMode;
                // With no current presentation window the slide is null, and shapes are gathered
                // only when a slide exists.
                icurrent.Slide = PPTApplication.Instance.Current != null ? PPTApplication.Instance.Current.Slide : null;
                if (icurrent.Slide != null)
                {
                    PPTShapes shapes = PPTApplication.Instance.GetShapes();
                    icurrent.Shapes = shapes;
                    if (shapes != null && shapes.Items != null)
                        icurrent.ActiveShapes.AddRange(shapes.Items);
                }
                if (ilast != null)
                {
                    // Negating IsSameSlide makes a null slide on either side count as a change.
                    // Example: the previous slide A and the current slide A with equal properties
                    // give active false, so no event fires.
                    active = !ilast.IsSameSlide(icurrent);
                    if (ilast.DisplayMode != icurrent.DisplayMode)
                        mode = true;
                }
                else
                {
                    active = true;
                    // Treats the first scan as a mode change only when PowerPoint reports a mode
                    // other than None.
                    if (icurrent.DisplayMode != DisplayMode.None)
                        mode = true;
                }
            }
            // Re-scan completed. Now update values.
            _status.Clear();
            _status.Clone(icurrent);
            if (mode)
            {
                RaisePowerPointDisplayModeChanged();

                string msg = "Last Display mode changed at : " + _lastDisplayModeChangeTime.ToString("HH:mm:ss.ffff");
                Info(msg, method);

                _lastDisplayModeChangeTime = DateTime.Now;
            }
            // Events fire in this order: mode change, then slide change, then scan completed.
            if (active)
                RaiseActiveSlideChanged();
            RaiseScanningCompleted();

            Info("PowerPointMonitor Finished Scanning.", method);
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Copies PPTApplication's arguments into this service's own type. Whatever IsIgnore the
        /// handlers leave is written back into e.
        /// </summary>
        private void Instance_OnScanningSlide(object sender, PPTScaningSlideEventArgs e)
        {
            if (OnScanningSlide != null)
            {
                PowerPointScaningSlideEventArgs args = new PowerPointScaningSlideEventArgs();
                args.IsIgnore = e.IsIgnore;
                args.FileName = e.PPTFileName;
                args.SlideName = e.SlideName;
                DelegateInvoker.Invoke(OnScanningSlide, new object[] { this, args });
                e.IsIgnore = args.IsIgnore;
            }
        }
        /// <summary>
        /// Skips the scan if one is already running or PowerPoint is not running. An exception from
        /// Scanning is stored and reported through ScanningError, and the flag is cleared
        /// afterwards on both paths.
        /// </summary>
        private void Instance_FinishedRefresh(object sender, EventArgs e)
        {
            if (_onScanning)
                return;
            if (_onScanning || !PPTApplication.Instance.IsRunning)
                return;

            _onScanning = true;
            try
            {
                this.Scanning();
            }
            catch (Exception ex)
            {
                _lastException = ex;
                RaiseScanningError();
            }
            _lastUpdate = DateTime.Now;
            _onScanning = false;
        }
        #endregion

        #region service overrides
        /// <summary>
        /// Reports the state of PPTApplication rather than a flag of its own.
        /// </summary>
        protected override ServiceState GetServiceState()
        {
            if (PPTApplication.Instance.IsRunning)
                return ServiceState.Running;
            else
                return ServiceState.Stopped;
        }

        /// <summary>
        /// The handlers are attached before Start so that the first refresh is not missed.
        /// </summary>
        protected override void OnStart()
        {
            PPTApplication.Instance.OnScanningSlide += 
                new PPTScaningSlideEventHandler(Instance_OnScanningSlide);
            PPTApplication.Instance.FinishedRefresh +=
                new EventHandler(Instance_FinishedRefresh);
            PPTApplication.Instance.Start();
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares target and
        /// method.
        /// </summary>
        protected override void OnShutdown()
        {
            PPTApplication.Instance.Shutdown();
            PPTApplication.Instance.FinishedRefresh -= 
                new EventHandler(Instance_FinishedRefresh);
            PPTApplication.Instance.OnScanningSlide -=
                new PPTScaningSlideEventHandler(Instance_OnScanningSlide);
        }
        #endregion

        /// <summary>
        /// Nesting count for LockEvents and UnlockEvents; events and scans are muted while it is
        /// above zero.
        /// </summary>
        private int _lockCounter = 0;
        public PowerPointService() { }

        /// <summary>
        /// Method to lock eventis for reparsing without raise events.
        /// </summary>
        public void LockEvents()
        {
            // No onscanning PPT state.
            if (!PPTApplication.Instance.IsRunning)
                return;

            // LockEvents returns before this point when PowerPoint is not running, so locking then
            // does not change the count.
            lock (this)
            {
                _lockCounter += 1; 
            }
        }
        /// <summary>
        /// Method to unlock events.
        /// </summary>
        public void UnlockEvents()
        {
            // No onscanning PPT state.
            if (!PPTApplication.Instance.IsRunning)
                return;

            lock (this)
            {
                _lockCounter -= 1;
                // Clamped so an extra unlock cannot drive the count below zero.
                if (_lockCounter < 0)
                    _lockCounter = 0;
            }
        }
        /// <summary>
        /// Sets the count back to zero whether or not PowerPoint is running.
        /// </summary>
        public void ResetLocks()
        {
            lock (this)
                _lockCounter = 0;
        }

        /// <summary>
        /// Gets the current lock counter.
        /// </summary>
        [Browsable(false)]
        public int LockCounter
        {
            get { return _lockCounter; }
        }
        /// <summary>
        /// Gets a value indicate whether the monitor is locking.
        /// </summary>
        [Browsable(false)]
        public bool IsLockEvents
        {
            get { return _lockCounter > 0; }
        }

        /// <summary>
        /// Gets the power point application display mode.
        /// </summary>
        public DisplayMode DisplayMode
        {
            // Reads the live mode from PPTApplication, so between scans it can differ from
            // Status.DisplayMode.
            get
            {
                if (PPTApplication.Instance == null)
                    return DisplayMode.None;
                else
                    return PPTApplication.Instance.DisplayMode;
            }
        }
        /// <summary>
        /// Gets the current status of the monitor.
        /// </summary>
        [Browsable(false)]
        public PowerPointMonitorStatus Status
        {
            get { return _status; }
        }
    }
}
