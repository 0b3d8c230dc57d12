using System;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;

using SysLib.Reflection;
using SysLib.Hardwares.FTDI;
using FTD2XX_NET;

namespace SysLib.Services
{
	///<summary>
	/// Service that scans the FTDI devices in the background
	/// and dispatches the packages they send.
	///<summary>
	public class FTDIDeviceService: ServiceBase
	{
		#region -----------------------------Singleton-------------------------------
		/// <summary>
		/// Created lazily on first access to Instance and kept for the life of the process.
		/// </summary>
		private static FTDIDeviceService      _instance               = null;
        /// <summary>
        /// Gets the <see cref="FTDIDeviceService"/> instance.
        /// </summary>
        public static FTDIDeviceService Instance
        {
            get
            {
                if(_instance == null)
                {
                    // Double-checked lock: the second null test stops two threads that both passed
                    // the first test from each creating an instance.
                    lock(typeof(FTDIDeviceService))
                    {
                        if(_instance == null)
                        {
                            _instance = new FTDIDeviceService();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion ------------------------End of Singleton------------------------

        #region -------------------------Class Members-----------------------------
        private ErrorInfo    errInfo                = new ErrorInfo();
        private FTDI         ftdi                   = new FTDI();
        private Thread       usbScanThread          = null;
        private Auto         _mode                  = Auto.EnableRegisterOnly;
        #endregion -------------------End of class memebers-------------------------
        #region -----------------------------Events--------------------------------
        /// <summary>
        /// It fired before the service begin the scanning process.
        /// </summary>
        public event EventHandler BeginScanning;
        /// <summary>
        /// It fired after the scanning process was ended.
        /// </summary>
        public event EventHandler FinishedScanning;
        /// <summary>
        /// Arrived when the service receive FTDI package from FTDI device.
        /// </summary>
        public event FTDIPackageEventHandler   PackageArrived;
        #endregion --------------------------End of Events----------------------------
        #region -----------------------------Constructions------------------------------
        ///<summary>
        /// Private constructor to create singleton object.
        ///<summary>
        private FTDIDeviceService()
        {
            // Errors reported through errInfo use ExceptionMode.ThrowException.
            errInfo.Mode       = ExceptionMode.ThrowException;
            errInfo.TypeName   = this.GetType().Name;
        }
        ~FTDIDeviceService()
        {
            // The finalizer runs the shutdown sequence, so devices are disabled and ports closed
            // even if Shutdown was never called explicitly.
            this.Shutdown();
            ftdi          = null;
        }

        #endregion -----------------------------End Of Construction--------------------------
		#region --------------------------------Methods-----------------------------
        #region Common

        /// <summary>
        /// Runs on the scanning thread about every 75 ms, but does real work only when the scan
        /// interval has passed and the port manager is neither scanning nor closing ports.
        /// BeginScanning, Scan and FinishedScanning always run in this order, and reading packages
        /// follows the enable step.
        /// </summary>
        private void CommonScanProcess()
        {
            // Check if scanning process should be initialized
            if(   ((DateTime.Now - FTDIPortManager.Instance.LastScanDateTime).TotalMilliseconds > FTDIPortManager.Instance.ScanInterval)
                && !FTDIPortManager.Instance.IsScanning
                && !FTDIPortManager.Instance.IsClosingPorts
                && !ApplicationManager.Instance.IsExit)
            {
                // Fired BeginScanning event
                if(BeginScanning != null) DelegateInvoker.Invoke(BeginScanning, new object[]{this, EventArgs.Empty});

                // Call scanning method
                FTDIDeviceManager.Instance.Scan();

                // Fired FinishedScanning event
                if(FinishedScanning != null) DelegateInvoker.Invoke(FinishedScanning, new object[]{this, EventArgs.Empty});

                // Reset scanning object
                FTDIPortManager.Instance.ResetScan();
                // Both managers are reset after FinishedScanning is raised, so handlers of that
                // event still see the scan state of this pass.
                FTDIDeviceManager.Instance.ResetScan();

                /////////////////////////////////////////////////////////////////////////////
                // Busy Process
                // -----------------------------
                // Enable feedback for all device
                if(Mode == Auto.EnableAll)
                {
                    // Feedback is enabled only after the scan has finished and the scan state has
                    // been reset, so devices found in this pass are included.
                    FTDIDeviceManager.Instance.EnableAll();
                }
                else if(Mode == Auto.EnableRegisterOnly)
                {
                    FTDIDeviceManager.Instance.EnableRegister();
                }
                else
                {
                    // Any mode other than EnableAll behaves like EnableRegisterOnly.
                    FTDIDeviceManager.Instance.EnableRegister();
                }

                // Reading packages
                FTDIDeviceManager.Instance.Read();

                // Get packages from manager
                FTDIPackage[] packages        = FTDIDeviceManager.Instance.GetPackages();

                // Check if package have been grabbed
                if(packages != null)
                {
                    // An empty array is treated like null: no event is raised.
                    if(packages.Length != 0)
                    {
                        // The null check is made once per batch, so the packages already fetched
                        // are dropped when nobody is subscribed at this moment.
                        if(PackageArrived != null)
                        {
                            // Loop on every packages
                            foreach(FTDIPackage p in packages)
                            {
                                FTDIPackageEventArgs pe  = new FTDIPackageEventArgs(p);
                                // Raised once per package, in array order, on the scanning thread
                                // through DelegateInvoker rather than a direct call.
                                DelegateInvoker.Invoke(PackageArrived, new object[]{this, pe});
                            }// End of looping packages
                        }//End of is event subscribed
                    }// End of Is packages contain packages
                }// End of are there packages
                /////////////////////////////////////////////////////////////////////////////
            }// End of checking scanning process
        }
        #endregion -------------------------------End Common----------------------------
        #region Thread

        ///<summary>
        /// Create an background thread for scanning ftdi device.
        ///<summary>
        private void CreateThread()
        {
            if(usbScanThread != null)
            {
                // An existing thread is always freed first, so at most one scanning thread is held
                // by the service.
                FreeThread();
            }

            // A scan cut short by the last shutdown's abort leaves the busy flags set, and every
            // later scan would return at once; they are cleared before the new thread starts.
            FTDIDeviceManager.Instance.ResetScan();

            // Create a monitor for checking all ports plugged
            usbScanThread             = new Thread(this.ScanProcess);
            usbScanThread.Name        = "FTDI Device scanning thread";
            // Being a background thread, it does not keep the process alive on exit.
            usbScanThread.IsBackground= true;
            usbScanThread.Priority    = ThreadPriority.BelowNormal;
            usbScanThread.Start();
        }

        private void FreeThread()
        {
            // Reset all scanning objects
            FTDIPortManager.Instance.ResetScan();
            // The scan state is reset even when no thread exists, so calling FreeThread twice is
            // harmless.
            FTDIDeviceManager.Instance.ResetScan();

            // If thread exist
            if(usbScanThread != null)
            {
                // Try to abort the thread without throw exception 
                try
                {
                    // Kill thread
                    usbScanThread.Abort();
                }
                catch(System.Threading.ThreadAbortException)
                {
                    // Reset Abort exception
                    System.Threading.Thread.ResetAbort();
                }
                catch(Exception err)
                {
                    // Reset errInfo
                    errInfo.Reset();
                    // Any other exception from Abort is reported, not rethrown, so the field is
                    // still cleared below.
                    errInfo.Exception  = err;
                    // Only the method name is recorded; errInfo is shared, so it is reset first to
                    // drop details of an earlier report.
                    errInfo.MethodName = MethodInfo.GetCurrentMethod().Name;

                    // Handle the exception
                    ExceptionManager.Instance.Report(errInfo);
                }
            }

            // Release it
            usbScanThread = null;
        }

        ///<summary>
        /// Scan the serial port if any data in buffer.
        ///<summary>
        private void ScanProcess()
        {
            // Loop when the thread is alive and application is still running
            while(usbScanThread != null && !ApplicationManager.Instance.IsExit)
            {
                // Permit event to process
                ApplicationManager.DoEvents();

                // Allocate the cpu power
                Thread.Sleep(75);

                // Check all serial ports for data have been received
                CommonScanProcess();
            }// End of loop for scanning port

            // Kill the thread
            FreeThread();
        }
        #endregion ---------------------End Thread-------------------------

        #region Life Cycle
        ///<summary>
        /// Create an thread for scan the FTDI device.
        ///<summary>
        protected override void OnStart()
        {
            // Starting again while running replaces the thread, since CreateThread frees the old
            // one.
            CreateThread();
        }

		///<summary>
		/// Shutdown the service.
		///<summary>
        protected override void OnShutdown()
        {
            // Kill the scanning process thread
            FreeThread();

            // Turn off all devices
            FTDIDeviceManager.Instance.DisableAll();

            // Wait all of them shutdown
            this.Wait(500);

            // Finally close everything
            FTDIDeviceManager.Instance.ClosePorts();
        }
        ///<summary>
        /// Get service current state.
        ///<summary>
        protected override ServiceState GetServiceState()
        {
            // Check if exist thread
            if(this.usbScanThread != null)
            {
                // Busy means only that a thread reference is held, not that a scan is running
                // right now.
                return ServiceState.Busy;
            }
            else
            {
                return ServiceState.Idle;
            }
        }
        #endregion -------------------End Life Cycle--------------------

        #region Protocol
        /// <summary>
        /// Set the password for all devices.
        /// </summary>
        /// <param name="password"> String munerical password consist of A to F and 0 to F.</param>
        /// <param name="force">True then device will be rescan immediatly.</param>
        public void SetPassword(string password, bool force)
        {
            // Forwarded without checking; validation of the password format is left to the device
            // manager.
            FTDIDeviceManager.Instance.SetPassword(password, force);
        }

        /// <summary>
        /// Force the service to rescan all USB device.
        /// </summary>
        public void RescanDevices()
        {
            // Takes effect on the device manager; this service does not wait for the rescan to
            // finish.
            FTDIDeviceManager.Instance.RescanDevices();
        }
        #endregion--------------------End Protocol--------------------
        #endregion--------------------------------End of Methods-------------------
        
        /// <summary>
        /// Check FTDI driver is installed.
        /// </summary>
		public bool IsDriverInstalled
		{
			get
			{
                return FTDIPortManager.Instance.IsDriverInstalled;
			}
		}
        /// <summary>
        /// Get and set service running mode.
        /// </summary>
        public Auto Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                // The comparison only skips a redundant store; a new mode is picked up on the next
                // scanning pass.
                if(_mode != value) _mode = value;
            }
        }
    }
}
