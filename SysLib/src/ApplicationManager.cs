/*
 * Acts as the process-wide WinForms application context. It is a lazily created single instance
 * that runs the main form's message loop, swaps the main form, and keeps run and exit flags that
 * other code polls through IsExit. Its constructor subscribes to the Application exit events and
 * the GarbageCollector out-of-memory event according to the static Hook flags, which stop
 * accepting changes as soon as the instance exists. Shutdown with autokill starts a foreground
 * thread that waits out the requested delay, writes an embedded helper executable to the local
 * application data folder if it is absent, and starts it with the current process name. Text
 * passed to UpdateMessage is broadcast to OnBoardcastMessage subscribers through DelegateInvoker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using SysLib.IO;
using SysLib.Utils;
using SysLib.Reflection;
using SysLib.Threads;

namespace SysLib
{
    /// <summary>
    /// Handles application level events and application level behaviors.
    /// </summary>
    public class ApplicationManager : System.Windows.Forms.ApplicationContext
    {

        #region Singleton
        /// <summary>
        /// Created on the first read of Instance and kept for the life of the process; the private
        /// constructor makes Instance the only way to get one.
        /// </summary>
        private static ApplicationManager _instance;

        /// <summary>
        /// ApplicationEntry singleton instance
        /// </summary>
        public static ApplicationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(ApplicationManager))
                    {
                        // Constructing the instance also locks the Hook properties and subscribes
                        // the handlers, so the first caller of Instance fixes which events are
                        // hooked.
                        _instance = new ApplicationManager();
                    }
                }
                return _instance;
            }
        }
        #endregion
        #region class Args

        /// <summary>
        /// Static wrappers over the kernel32 short and long path conversions; the public
        /// constructor adds nothing because every member is static.
        /// </summary>
        public sealed class Args
        {
            /// <summary>
            /// CharSet.Auto binds the wide-character entry points on NT-based Windows, so the
            /// StringBuilder capacities below count characters, not bytes.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
            static extern int GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer);

            [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
            static extern int GetLongPathName([MarshalAs(UnmanagedType.LPTStr)]string path,
                    [MarshalAs(UnmanagedType.LPTStr)]StringBuilder longPath, int longPathLength);

            public static string GetShortPathName(string longName)
            {
                // The buffer holds the long name's length plus one for the terminator, so
                // "C:\Program Files" (16 characters) gets 17; the API's return value is not
                // checked, so the result is whatever text the call left in the builder.
                int cchBuffer = longName.Length + 1;
                StringBuilder sb = new StringBuilder(cchBuffer);
                GetShortPathName(longName, sb, cchBuffer);
                return sb.ToString();
            }
            public static string GetLongPathName(string shortName)
            {
                string result;
                try
                {
                    // Uses a fixed 256-character buffer; the catch only covers exceptions thrown
                    // by the call itself and then returns the input unchanged, while a Win32
                    // failure code raises no exception and is not detected.
                    StringBuilder sb = new StringBuilder(256);
                    ApplicationManager.Args.GetLongPathName(shortName, sb, sb.Capacity);
                    result = sb.ToString();
                }
                catch
                {
                    result = shortName;
                }
                return result;
            }
            public Args()
            {
            }
        }

        #endregion

        #region class members
        /// <summary>
        /// True while Run has a message loop going; Run refuses to start another loop while it is
        /// set, and ExitThreadCore and Shutdown clear it.
        /// </summary>
        private bool _isAppRun;
        /// <summary>
        /// Thread that called Run; once set, DoEvents pumps only on this thread, and the field is
        /// never cleared afterwards.
        /// </summary>
        private Thread _loopThread;
        /// <summary>
        /// Set by ExitThreadCore or by a refused Run and cleared by a successful Run; Wait stops
        /// early and ServiceBase.Start returns without starting while it is set.
        /// </summary>
        private bool _isExit;
        /// <summary>
        /// When false, closing the main form does not end the message loop; SwitchForm clears it
        /// only while closing the old form.
        /// </summary>
        private bool _exitOnClose;
        private ShareManager _share;
        private NotifyIcon _sysTray;
        /// <summary>
        /// Delay in milliseconds before the helper process is launched; values of 100 or less keep
        /// the monitor thread from starting, and only Shutdown(bool, uint) changes it.
        /// </summary>
        private uint __AUTOKILL = 0;
        /// <summary>
        /// The monitor thread started by StartProcessMonThread, or null when none is pending.
        /// </summary>
        private System.Threading.Thread _thClose;
        #endregion

        /// <summary>
        /// Set by the constructor, after which the Hook setters silently ignore assignments, so
        /// those flags must be set before the first read of Instance.
        /// </summary>
        private static bool _lockHook = false;
        private static bool _HookApplicatinExit = true;
        /// <summary>
        /// Gets or sets a Boolean value indicating whether program to hock Application ExitThread event.
        /// </summary>
        public static bool HookApplicatinExit
        {
            get { return ApplicationManager._HookApplicatinExit; }
            set
            {
                if (_lockHook) return;
                ApplicationManager._HookApplicatinExit = value;
            }
        }

        private static bool _HookThreadExit = true;
        /// <summary>
        /// Gets or sets a Boolean value indicating whether program to hock ThreadExit event.
        /// </summary>
        public static bool HookThreadExit
        {
            get { return ApplicationManager._HookThreadExit; }
            set
            {
                if (_lockHook) return;
                ApplicationManager._HookThreadExit = value;
            }
        }

        private static bool _HookOutOfMemory = true;
        /// <summary>
        /// Gets or sets a Boolean value indicating whether program to hock OnOutOfMemory event.
        /// </summary>
        public static bool HookOutOfMemory
        {
            get { return ApplicationManager._HookOutOfMemory; }
            set
            {
                if (_lockHook) return;
                ApplicationManager._HookOutOfMemory = value;
            }
        }

        /// <summary>
        /// Wait consume thread cpu cycle
        /// </summary>
        public static void Wait(int ms)
        {
            // Loops until ms milliseconds have passed or an exit is requested, pumping messages on
            // each pass; the inner 100-step loop only burns CPU between pumps, so the caller stays
            // busy instead of sleeping, and a zero or negative ms returns at once.
            DateTime dt1 = DateTime.Now;
            TimeSpan ts = DateTime.Now - dt1;
            int runtimes = 0;
            // Reading Instance here creates the singleton if it does not exist yet, along with the
            // event hooking that implies.
            while (ts.TotalMilliseconds < ms && !ApplicationManager.Instance.IsExit)
            {
                runtimes = 0;
                for (int i = 0; i < 100; i++)
                {
                    runtimes += i;
                    if (ApplicationManager.Instance.IsExit) break;
                }
                ApplicationManager.DoEvents();
                ts = DateTime.Now - dt1;
            }
        }

        /// <summary>
        /// Application.DoEvents for code that may run on any thread: once Run has started the
        /// application's message loop, only that loop's thread, which holds the windows, pumps, and
        /// any other thread returns at once. Under Mono, Application.DoEvents on another thread
        /// would handle the UI thread's window messages at the same time as the UI thread.
        /// </summary>
        public static void DoEvents()
        {
            // The field is read once so the null test and the thread comparison use the same
            // value.
            Thread loop = Instance._loopThread;
            if (loop == null || loop == Thread.CurrentThread)
                System.Windows.Forms.Application.DoEvents();
        }
        #region Class Constructor, Desstructors
        private ApplicationManager()
        {
            _exitOnClose = true;
            _share = new ShareManager();

            #region Hook Default Event Handler
            // The flags are locked before they are read, so the later reads in the finalizer see
            // the same values that chose the subscriptions made here.
            _lockHook = true;
            if (HookApplicatinExit)
            {
                System.Windows.Forms.Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            }
            if (HookThreadExit)
            {
                System.Windows.Forms.Application.ThreadExit += new EventHandler(Application_ThreadExit);
            }
            if (HookOutOfMemory)
            {
                GarbageCollector.OnOutOfMemory += new EventHandler(GarbageCollector_OnOutOfMemory);
            }
            #endregion
        }

        /// <summary>
        /// Shutdown here disposes the NETWorkerMonitor singleton and clears _isAppRun; each
        /// unsubscription uses a new delegate that equals the one added in the constructor because
        /// it has the same target and method.
        /// </summary>
        ~ApplicationManager()
        {
            Dispose(true);
            Shutdown();
            #region UnHook Default Event Handler
            if (HookOutOfMemory)
            {
                GarbageCollector.OnOutOfMemory -= new EventHandler(GarbageCollector_OnOutOfMemory);
            }
            if (HookThreadExit)
            {
                System.Windows.Forms.Application.ThreadExit -= new EventHandler(Application_ThreadExit);
            }
            if (HookApplicatinExit)
            {
                System.Windows.Forms.Application.ApplicationExit -= new EventHandler(Application_ApplicationExit);
            }

            #endregion
            _sysTray = null;
        }
        #endregion

        #region Event handler

        /// <summary>
        /// ThreadExit
        /// </summary>
        private void Application_ThreadExit(object sender, EventArgs e)
        {
            _isAppRun = true;
        }

        /// <summary>
        /// Occurs when the Application is closed.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            _isAppRun = true;
        }

        /// <summary>
        /// Occurs when the CLR is not able to allocate contiguous memory.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void GarbageCollector_OnOutOfMemory(object sender, EventArgs e)
        {
        }
        #endregion

        #region Process monitor
        private void RunProcessMon()
        {
            // Delays of 100 ms or less launch nothing and leave the thread at once.
            if (this.__AUTOKILL <= 100) return;
            DateTime dt1 = DateTime.Now;
            TimeSpan ts = DateTime.Now - dt1;
            // Waits out the delay on this thread, sleeping 50 ms per pass, then launches the helper.
            while (ts.TotalMilliseconds < this.__AUTOKILL)
            {
                ts = DateTime.Now - dt1;
                ApplicationManager.DoEvents();
                Thread.Sleep(50);
            }
            // If the helper cannot be produced, nothing is launched, but the thread still ends by
            // clearing _thClose.
            bool init = InitProcessMonitorCommandLine();
            if (init)
            {

                try
                {
                    // This path must match the one InitProcessMonitorCommandLine writes to.
                    string mon = Paths.Apps.LocalApplicationDataDirectory + "\\CPM.20.exe";
                    Process p = System.Diagnostics.Process.GetCurrentProcess();
                    ProcessStartInfo psInfo = new ProcessStartInfo();
                    psInfo.FileName = mon;
                    string appname = string.Empty;
                    if (p != null)
                    {
                        appname += p.ProcessName + " ";
                    }
                    // The only argument is the current process name, with the trailing space
                    // appended above trimmed off; the empty catch drops any launch failure.
                    psInfo.Arguments = appname.Trim();
                    System.Diagnostics.Process.Start(psInfo);
                }
                catch
                {
                }
            }
            Console.WriteLine("Process killer lanch.");
            // Here _thClose is the running thread itself, so the Abort issued by
            // KillProcessMonThread is raised on this thread and handled by that method's catch
            // before the field is cleared.
            KillProcessMonThread();
        }

        /// <summary>
        /// StartProcessMonThread calls this first, so a new Shutdown replaces a monitor that is
        /// still waiting instead of adding a second one.
        /// </summary>
        private void KillProcessMonThread()
        {
            if (_thClose != null)
            {
                try
                {
                    _thClose.Abort();
                }
                catch
                {
                    Thread.ResetAbort();
                }
            }
            _thClose = null;
        }
        private void StartProcessMonThread()
        {
            KillProcessMonThread();
            if (this.__AUTOKILL <= 100) return;
            _thClose = new Thread(new ThreadStart(RunProcessMon));
            _thClose.Name = "Close Application Process monitor thread";
            _thClose.Priority = ThreadPriority.Lowest;
            // As a foreground thread it keeps the process alive until the helper is launched, even
            // after the message loop and main form are gone.
            _thClose.IsBackground = false;
            _thClose.Start();
        }

        /// <summary>
        /// Generate Process Monitor file for close after application quit.
        /// </summary>
        private bool InitProcessMonitorCommandLine()
        {
            // The embedded helper is written only when no file exists at this path, and an
            // existing file is reused as it is; FileMode.CreateNew makes the write throw rather
            // than overwrite if a file appears in between.
            string appLocalPath = Paths.Apps.LocalApplicationDataDirectory + "\\CPM.20.exe";
            //create process monitor
            if (!File.Exists(appLocalPath))
            {
                // The resource is looked up in the assembly that defines ResourceConsts; a null
                // stream means it is absent, and false tells RunProcessMon not to launch anything.
                Assembly asm = Assembly.GetAssembly(typeof(ResourceConsts));
                Stream resouce = asm.GetManifestResourceStream("SysLib.Resource.Process.CPM.20.exe");
                if (resouce == null)
                {
                    return false;
                }
                FileStream fs = new FileStream(appLocalPath, FileMode.CreateNew);
                // Copies one byte at a time until the stream's full Length has been written.
                for (int i = 0; i < resouce.Length; i++)
                {
                    fs.WriteByte((byte)resouce.ReadByte());
                }
                fs.Flush();
                fs.Close();
                fs = null;
                resouce.Close();
                resouce = null;
                return true;
            }
            return true;
        }
        #endregion

        #region override base form implemation
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void ExitThreadCore()
        {
            // Exit is flagged before disposal so code polling IsExit, such as Wait, stops; the
            // base call then ends the loop started by Run, and both Exit and OnMainFormClosed come
            // through here.
            _isExit = true;
            this.Dispose(true);
            _isAppRun = false;

            base.ExitThreadCore();
        }

        protected override void OnMainFormClosed(object sender, EventArgs e)
        {
            // When SwitchForm has cleared the flag, closing the old form neither ends the loop nor
            // reaches the base handler.
            if (_exitOnClose)
            {
                this.ExitThreadCore();

                base.OnMainFormClosed(sender, e);
            }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Request to shutdown the application.
        /// </summary>
        public void Exit()
        {
            this.ExitThreadCore();
        }
        /// <summary>
        /// Requests to begin running a standard application message loop on the current thread, and makes a form visible.
        /// </summary>
        public void Run(Form form)
        {
            // A null form, or a call while a loop is running, is refused and sets the flags to not
            // running and exit requested, which also makes later ServiceBase.Start calls return
            // early.
            if (form!=null && !_isAppRun)
            {
                _isAppRun = true;
                _isExit = false;
                // Recorded before the loop starts, so from here on DoEvents called from other
                // threads returns without pumping.
                _loopThread = Thread.CurrentThread;
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.DoEvents();
                // Setting MainForm lets the base context report this form's closing through
                // OnMainFormClosed; Application.Run blocks until the loop ends.
                this.MainForm = form;
                this.MainForm.Show();
                System.Windows.Forms.Application.Run(this);
            }
            else
            {
                _isAppRun = false;
                _isExit = true;
            }
        }
        /// <summary>
        /// Requests to switch a mainform
        /// </summary>
        public void SwitchForm(Form form)
        {
            // Disposed or disposing forms are ignored and the current main form stays.
            if (form == null || form.Disposing || form.IsDisposed)
            {
                return;
            }
            if (this.MainForm != null)
            {
                // The flag is cleared only while the old form closes, so OnMainFormClosed does not
                // end the loop as it goes away.
                _exitOnClose = false;
                this.MainForm.Close();
                _exitOnClose = true;
            }
            this.MainForm = form;
            this.MainForm.Show();
        }

        /// <summary>
        /// Shutdown the application
        /// </summary>
        public void Shutdown()
        {
            // No monitor is started because autokill is false, so the 0 delay is never used.
            Shutdown(false, 0);
        }
        /// <summary>
        /// Shutdown the applicatin with force close if process do not exit after a delay
        /// </summary>
        public void Shutdown(bool autokill)
        {
            // Shutdown(true) sets a 1000 ms delay, above the 100 ms floor, so the helper launches
            // about one second later.
            Shutdown(autokill, 1000);
        }
        /// <summary>
        /// Shutdown the applicatin with force close if process do not exit after a delay
        /// </summary>
        public void Shutdown(bool autokill, uint autoKillInMs)
        {
            // Does not end the message loop itself; it disposes the NETWorkerMonitor singleton,
            // optionally arms the monitor, and clears _isAppRun so a later Run is accepted.
            NETWorkerMonitor.Instance.Dispose();
            if (autokill)
            {
                // A delay of 100 ms or less is still stored, but StartProcessMonThread then only
                // stops any pending monitor without starting a new one.
                if (this.__AUTOKILL != autoKillInMs)
                {
                    this.__AUTOKILL = autoKillInMs;
                }
                StartProcessMonThread();
            }

            _isAppRun = false;
        }

        /// <summary>
        /// update application message
        /// </summary>
        public void UpdateMessage(string message)
        {
            UpdateMessage(message, null);
        }
        /// <summary>
        /// update application message
        /// </summary>
        public void UpdateMessage(string message, object tag)
        {
             // Does nothing when there are no subscribers; otherwise the handlers run through
             // DelegateInvoker with this manager as the sender.
             if (_messageAction!=null)
             {
                 ApplicationMessageEventArgs args = new ApplicationMessageEventArgs(message, tag);
                 DelegateInvoker.Invoke(_messageAction, new object[] { this, args });
             }
        }
        #endregion

        #region public class properties
        /// <summary>
        /// Gets a value indicating whether the shutdown application is request.
        /// </summary>
        [System.ComponentModel.Category("Application")]
        [System.ComponentModel.Browsable(false)]
        public bool IsExit
        {
            get { return _isExit; }
        }
        /// <summary>
        /// Gets shared memory manager
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Application")]
        public ShareManager Shares
        {
            get { return _share; }
        }
        /// <summary>
        /// Gets or Sets tray icon
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Application")]
        public NotifyIcon SystemTray
        {
            get { return _sysTray; }
            set { _sysTray = value; }
        }
        #endregion

        #region public events
        /// <summary>
        /// Backing delegate for OnBoardcastMessage, replaced only through the compare-and-swap
        /// loops in its accessors.
        /// </summary>
        ApplicationMessageEventHandler _messageAction;
        [System.ComponentModel.Category("Application")]
        [System.ComponentModel.Description("OnMessageNotify event. Occur when Update Message is called.")]
        public event ApplicationMessageEventHandler OnBoardcastMessage
        {
            // Combines the new handler into a snapshot and stores the result only if the field
            // still holds that snapshot, retrying with the newer value otherwise, so concurrent
            // subscriptions are not lost.
            add
            {
                ApplicationMessageEventHandler reg;
                ApplicationMessageEventHandler reg0 = _messageAction;
                do
                {
                    reg = reg0;
                    ApplicationMessageEventHandler handler = (ApplicationMessageEventHandler)Delegate.Combine(reg, value);
                    reg0 = Interlocked.CompareExchange<ApplicationMessageEventHandler>(ref _messageAction, handler, reg);
                }
                while (reg0 != reg);
            }
            // The same compare-and-swap loop with Delegate.Remove; removing a handler that was
            // never added leaves the list as it was.
            remove
            {
                ApplicationMessageEventHandler reg;
                ApplicationMessageEventHandler reg0 = _messageAction;
                do
                {
                    reg = reg0;
                    ApplicationMessageEventHandler handler = (ApplicationMessageEventHandler)Delegate.Remove(reg, value);
                    reg0 = Interlocked.CompareExchange<ApplicationMessageEventHandler>(ref _messageAction, handler, reg);
                }
                while (reg0 != reg);
            }
        }
        #endregion
    }

}
