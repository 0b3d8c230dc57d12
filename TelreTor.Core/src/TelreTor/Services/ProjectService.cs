/*
 * Keeps the tray application in step with one database file and the presentation stored in it, and
 * shows in the tray what PowerPoint is doing. OnStart starts a background thread that runs
 * Processing about every 50 ms, and each pass calls Scanning. Scanning compares the shared
 * "DatabaseFileName" value with the connected database. When they differ, it moves to the UI
 * thread, opens the new file through OpenDatabaseFile and launches PowerPoint. When they match and
 * more than 200 ms have passed, it refreshes the tray icon and raises Tick. The open, new and
 * save-as paths set _onOpenningDatabase, which holds scanning back while a database is being
 * switched.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Reflection;

namespace TelreTor.Services
{
    using SysLib;
    using SysLib.Office;
    using SysLib.Office.PowerPoint;
    using SysLib.Reflection;
    using SysLib.Services;

    using TelreTor.Domains;
    using TelreTor.Forms;
    using TelreTor.Resources.TrayIcons;

    public class ProjectService: ServiceBase
    {
        private static ProjectService _instance;
        /// <summary>
        /// Time of the last icon refresh. Scanning refreshes only when more than 200 ms have passed
        /// since this value.
        /// </summary>
        private DateTime _lastUpdate = DateTime.Now;
        /// <summary>
        /// True between OnStart and OnShutdown. Processing loops only while it holds, and
        /// GetServiceState reports Running from it.
        /// </summary>
        private bool _started = false;
        /// <summary>
        /// Background thread that runs Processing. Scanning does nothing while this is null, and
        /// OnStart creates it only when it is null.
        /// </summary>
        private Thread th = null;
        /// <summary>
        /// Set while Scanning refreshes the icon. Processing skips its call and a nested Scanning
        /// call returns while it is set.
        /// </summary>
        private bool _onScanning = false;
        /// <summary>
        /// Last state chosen by ChangeDisplayIcon. It stays Invalid until the first refresh picks
        /// another mode.
        /// </summary>
        private DisplayIcons _iconMode = DisplayIcons.Invalid;
        /// <summary>
        /// Backing store for the _currentPresentation property, whose setter also forwards the file
        /// name to PowerPoint monitoring. Assign through the property so the monitored name stays
        /// in step.
        /// </summary>
        private Presentation __currentPresentation;
        /// <summary>
        /// True while a database is being opened, created or connected after save-as. Scanning
        /// starts no open while it is set, and OpenDatabaseFile returns at once if it is already
        /// set.
        /// </summary>
        private bool _onOpenningDatabase = false;

        /// <summary>
        /// Returns the one shared service and creates it on first read. ChangeDisplayIcon and
        /// Scanning reach the current presentation and RunPPT through it.
        /// </summary>
        public static ProjectService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(ProjectService))
                    {
                        _instance = new ProjectService();
                    }
                }
                return _instance;
            }
        }

        public ProjectService()
        { }

        ~ProjectService()
        {
            Shutdown();
        }

        /// <summary>
        /// Writes a log entry tagged with this class and the calling method. Callers get that
        /// method from MethodBase.GetCurrentMethod.
        /// </summary>
        private void Info(string message, MethodBase callingMethod)
        {
            DebugManager.Instance.Info(message, typeof(ProjectService), callingMethod);
        }

        /// <summary>
        /// Runs one pass of the background loop. It returns at once if a pass is already running,
        /// the service is stopped or no thread exists. While no database switch is in progress, it
        /// either opens a database named by another process or, at most about every 200 ms,
        /// refreshes the tray icon and raises Tick.
        /// </summary>
        private void Scanning()
        {
            // Measured on entry, so the 200 ms throttle below uses the time at which the pass
            // began.
            TimeSpan ts = DateTime.Now - _lastUpdate;

            if (_onScanning || !_started || th == null)
                return;

            if (!OnOpenningDatabase)
            {

                // Another process may write a new file name into this shared value. A difference
                // from the connected file is treated as a request to open that file.
                string strFileName = ApplicationManager.Instance.Shares["DatabaseFileName"];

                if (strFileName != DatabaseFileName)
                {
                    // Opening a database shows windows, so it is done on the UI thread.
                    if (((ISynchronizeInvoke)this).InvokeRequired)
                    {
                        ((ISynchronizeInvoke)this).Invoke(new MethodInvoker(Scanning), null);
                        // The UI-thread call has already done the work, so the background pass
                        // ends here.
                        return;
                    }

                    MethodBase mb = System.Reflection.MethodBase.GetCurrentMethod();

                    Info("Detected open file from external process", mb);

                    Info(string.Format("Current Database : {0}", DatabaseFileName), mb);
                    Info(string.Format("Opening Database : {0}", strFileName), mb);


                    // With an empty or missing name nothing is opened. The refresh sits in the
                    // else branch, so the icon is not refreshed either while the names differ.
                    if (strFileName != string.Empty && File.Exists(strFileName))
                    {
                        Info("The database file assigned from external process is exist. Try to open database.", mb);
                        bool isSupport = false;
                        // isSupport tells whether the file was accepted. A false value leads to
                        // the version message below.
                        OpenDatabaseFile(strFileName, out isSupport);
                        if (isSupport)
                        {
                            Info("The new database seem to be OK to open.", mb);

                            this.Wait(250);

                            // Launches PowerPoint with the stored presentation of the newly opened
                            // database.
                            Instance.RunPPT();

                        }
                        else
                        {
                            Info("The new database is outdate.", mb);

                            string strMessage = string.Empty;
                            strMessage += "Detected pre production database version." + Environment.NewLine;
                            strMessage += "The pre production database version 2.0 is not supports.";
                            string strTitle = "TelreTor Manager";
                            // The dialog result is not used; the box only informs the user.
                            DialogResult dlg = MessageBox.Show(strMessage, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        }

                        this.Wait(250);

                        // Ends this pass without an icon refresh.
                        return;
                    }
                }
                else if (ts.TotalMilliseconds > 200)
                {
                    // Marks the pass busy so the refresh is not entered twice. The catch swallows
                    // every exception, so the flag is cleared even when the refresh throws.
                    _onScanning = true;
                    try
                    {
                        ChangeDisplayIcon();
                        RaiseTickEvent();
                    }
                    catch
                    { ; }
                    _onScanning = false;

                    // Restarting the clock here keeps refreshes more than 200 ms apart. With 50 ms
                    // ticks, a refresh ending at 0 ms is followed by the next one near 250 ms,
                    // because 200 ms is not greater than 200.
                    _lastUpdate = DateTime.Now;
                }

            }
        }

        /// <summary>
        /// Body of the background thread. It calls Scanning about every 50 ms until the service
        /// stops or the application exits, and swallows any exception so one failed pass does not
        /// end the loop.
        /// </summary>
        private void Processing()
        {
            while (_started && !ApplicationManager.Instance.IsExit)
            {
                if (!_onScanning)
                {
                    try
                    {
                        Scanning();
                    }
                    catch
                    { ; }
                }
                Thread.Sleep(50);
                ApplicationManager.DoEvents();
            }
        }

        /// <summary>
        /// Shortcut to the shared database object; every database call in this class goes through
        /// it.
        /// </summary>
        public TelreTorDatabase Manager
        {
            get { return TelreTorDatabase.Instance; }
        }

        /// <summary>
        /// Setting this also updates the file that PowerPoint monitoring watches. It uses the
        /// presentation's file name, or empty when there is no presentation or its name is empty.
        /// </summary>
        private Presentation _currentPresentation
        {
            get
            {
                return __currentPresentation;
            }
            set
            {
                __currentPresentation = value;
                if (__currentPresentation != null && __currentPresentation.PPTFullFileName != string.Empty)
                {
                    PPTApplication.Instance.MonitorFileName = __currentPresentation.PPTFullFileName;
                }
                else
                {
                    PPTApplication.Instance.MonitorFileName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns null when the database is not connected, so callers must accept having no
        /// presentation.
        /// </summary>
        private Presentation LoadPresentation()
        {
            Presentation pres = null;
            if (Manager != null && Manager.IsConnected)
            {
                pres = Manager.GetPresentation();
            }
            return pres;
        }

        private void DeletePresentations()
        {
            if (Manager != null && Manager.IsConnected)
            {
                Manager.DeletePresentations();
            }
        }

        /// <summary>
        /// This method and UpdatePresentation return null or false instead of touching a
        /// disconnected database.
        /// </summary>
        private Presentation InsertPresentation(string presentationFileName)
        {
            if (Manager == null || !Manager.IsConnected)
                return null;
            return Manager.AddPresentation(presentationFileName);
        }

        private bool UpdatePresentation(Presentation pres)
        {
            if (Manager == null || !Manager.IsConnected)
                return false;
            return Manager.SavePresentation(pres);
        }

        /// <summary>
        /// On connect, the presentation is reloaded from the new database and listeners are told,
        /// so the monitored file follows the open database.
        /// </summary>
        private void Manager_OnConnected(object sender, EventArgs e)
        {
            _currentPresentation = LoadPresentation();
            RaisePresentationChanged();
        }

        private void Manager_OnDisconnected(object sender, EventArgs e)
        {
            // Clearing the presentation through the property also clears the monitored file name.
            _currentPresentation = null;
            RaisePresentationChanged();
        }

        /// <summary>
        /// Raised after OpenDatabaseFile switches to a different file name, after a new database is
        /// created, and after a successful save-as.
        /// </summary>
        public event EventHandler ProjectChanged;

        private void RaiseProjectChanged()
        {
            if (ProjectChanged != null)
            {
                DelegateInvoker.Invoke(ProjectChanged, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised when the stored presentation is loaded, added, changed, removed or cleared on
        /// disconnect.
        /// </summary>
        public event EventHandler PresentationChanged;

        private void RaisePresentationChanged()
        {
            if (PresentationChanged != null)
            {
                DelegateInvoker.Invoke(PresentationChanged, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised by the background scan after each icon refresh, at most about every 200 ms.
        /// </summary>
        public event EventHandler Tick;

        private void RaiseTickEvent()
        {
            if (Tick != null)
            {
                DelegateInvoker.Invoke(Tick, this, EventArgs.Empty);
            }
        }


        [System.ComponentModel.Browsable(false)]
        public DisplayIcons CurrentIconMode
        {
            get
            {

                return _iconMode;
            }
        }

        /// <summary>
        /// Falls back to the invalid-mode icon when no tray exists.
        /// </summary>
        public Icon CurrentIcon
        {
            get
            {
                if (ApplicationManager.Instance.SystemTray != null)
                {
                    return ApplicationManager.Instance.SystemTray.Icon;
                }
                return TrayIcons.InvalidMode;
            }
        }

        /// <summary>
        /// Chooses the tray icon and icon mode from what PowerPoint shows. It polls the active
        /// objects for up to one second until a presentation appears, and with none it shows the
        /// default icon with mode Invalid. Otherwise design or slide-show mode gives Design or Run
        /// only when the active file equals the stored presentation's file. A different open file
        /// gives NotMatchFile, and having no stored presentation gives Invalid.
        /// </summary>
        public void ChangeDisplayIcon()
        {
            PPTActive objs = PPTApplication.Instance.ActiveObjects;
            DateTime dtStart = DateTime.Now;
            TimeSpan ts = DateTime.Now - dtStart;
            // The loop has no pause. When there is no active presentation, the caller spends the
            // full 1000 ms here before the default icon is shown.
            while (ts.TotalMilliseconds < 1000.0 && (objs == null || objs.Presentation == null))
            {
                objs = PPTApplication.Instance.ActiveObjects;
                ts = DateTime.Now - dtStart;
            }

            if (objs == null || objs.Presentation == null)
            {
                ShowTrayIcon(TrayIcons.TelreTorDefaultIcon);
                _iconMode = DisplayIcons.Invalid;
                return;
            }

            // A display mode not listed in this switch leaves both the icon and _iconMode as they
            // were.
            switch (PPTApplication.Instance.DisplayMode)
            {
                case SysLib.Office.PowerPoint.DisplayMode.NoPPT:
                    ShowTrayIcon(TrayIcons.TelreTorDefaultIcon);
                    _iconMode = DisplayIcons.Invalid;
                    break;

                case SysLib.Office.PowerPoint.DisplayMode.Design:
                    // The file names are compared with ==, an exact, case-sensitive string match.
                    if (ProjectService.Instance.CurrentPresentation != null &&
                        objs.Presentation.FileName == ProjectService.Instance.CurrentPresentation.PPTFullFileName)
                    {
                        ShowTrayIcon(TrayIcons.DesignMode);
                        _iconMode = DisplayIcons.Design;

                    }
                    else if (ProjectService.Instance.CurrentPresentation != null &&
                        objs.Presentation.FileName != ProjectService.Instance.CurrentPresentation.PPTFullFileName)
                    {
                        ShowTrayIcon(TrayIcons.TelreTorDefaultIcon);
                        _iconMode = DisplayIcons.NotMatchFile;

                    }
                    else
                    {
                        ShowTrayIcon(TrayIcons.TelreTorDefaultIcon);
                        _iconMode = DisplayIcons.Invalid;
                    }
                    break;

                case SysLib.Office.PowerPoint.DisplayMode.Presentation:
                    if (ProjectService.Instance.CurrentPresentation != null &&
                        objs.Presentation.FileName == ProjectService.Instance.CurrentPresentation.PPTFullFileName)
                    {
                        ShowTrayIcon(TrayIcons.RunMode);
                        _iconMode = DisplayIcons.Run;
                    }
                    else if (ProjectService.Instance.CurrentPresentation != null &&
                        objs.Presentation.FileName != ProjectService.Instance.CurrentPresentation.PPTFullFileName)
                    {
                        ShowTrayIcon(TrayIcons.TelreTorDefaultIcon);
                        _iconMode = DisplayIcons.NotMatchFile;
                    }
                    else
                    {
                        ShowTrayIcon(TrayIcons.TelreTorDefaultIcon);
                        _iconMode = DisplayIcons.Invalid;
                    }
                    break;
            }
        }

        /// <summary>
        /// The tray icon is painted by the UI thread, so a change made from the project timer
        /// thread is handed to that thread.
        /// </summary>
        private void ShowTrayIcon(Icon icon)
        {
            ISynchronizeInvoke sync = this;
            // BeginInvoke does not wait, so the icon may change after ChangeDisplayIcon has
            // already set _iconMode.
            if (sync.InvokeRequired)
                sync.BeginInvoke(new Action<Icon>(ShowTrayIcon), new object[] { icon });
            else
                ApplicationManager.Instance.SystemTray.Icon = icon;
        }

        protected override ServiceState GetServiceState()
        {
            if (this._started)
            {
                return ServiceState.Running;
            }
            return ServiceState.Stopped;
        }

        /// <summary>
        /// Does the work once per start; a second call while running returns early. It subscribes
        /// to the database connect and disconnect events and starts the below-normal thread. The
        /// thread is marked as background so it does not keep the process alive.
        /// </summary>
        protected override void OnStart()
        {
            if (_started)
                return;
            _started = true;

            if (Manager != null)
            {
                Manager.OnConnected += new EventHandler(Manager_OnConnected);
                Manager.OnDisconnected += new EventHandler(Manager_OnDisconnected);
            }

            if (th == null)
            {
                ThreadStart ts = new ThreadStart(Processing);
                th = new System.Threading.Thread(ts);

                th.Name = "Project Timer thread";
                th.Priority = System.Threading.ThreadPriority.BelowNormal;
                th.IsBackground = true;
                th.Start();
            }

        }

        /// <summary>
        /// Clears _started first so the loop condition in Processing fails, then aborts the thread.
        /// The new delegates used to unsubscribe compare equal to those added in OnStart, because
        /// they wrap the same methods on the same object.
        /// </summary>
        protected override void OnShutdown()
        {
            _started = false;

            if (th != null)
            {
                try
                {
                    th.Abort();
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
            }
            // Clearing th lets a later OnStart create a new thread.
            th = null;

            if (Manager != null)
            {
                Manager.OnConnected -= new EventHandler(Manager_OnConnected);
                Manager.OnDisconnected -= new EventHandler(Manager_OnDisconnected);
            }
        }

        /// <summary>
        /// Opens a database file and returns the name actually connected. A re-entrant call or a
        /// missing file returns the given name unchanged with isSupport false. A .mcdb file is
        /// converted first, and the converted name is used from then on. If that name differs from
        /// the connected one, the current database is closed, the new one is connected, and its
        /// version is checked. On a supported version the shared name is updated; otherwise the
        /// shared name and the returned name become empty.
        /// </summary>
        public string OpenDatabaseFile(string databaseFileName, out bool isSupport)
        {
            isSupport = false;
            if (_onOpenningDatabase)
                return databaseFileName;

            _onOpenningDatabase = true;
            MethodBase mb = System.Reflection.MethodBase.GetCurrentMethod();

            Info("Try to open database...", mb);

            string newFileName = databaseFileName;
            if (!File.Exists(newFileName))
            {
                _onOpenningDatabase = false;
                Info("Database file not found.", mb);
                return newFileName;
            }

            // Lower-cased so that .MCDB and .mcdb are handled alike; the test then checks only the
            // end of the extension.
            string ext = Path.GetExtension(newFileName).Trim().ToLower();

            Info("Checking extension.", mb);

            if(ext.EndsWith("mcdb"))
            {

                Info("Detected database file is v.1.7.", mb);
                DbLoadWait wf = new DbLoadWait();
                wf.SetMessage("Convert database. Please wait...");
                // A wait window stays open during the conversion and is closed on both the failure
                // and the success path.
                wf.Show();
                this.Wait(100);
                isSupport = true;
                
                Info("Converting database.", mb);
                try
                {
                    newFileName = TelreTorDatabase.Instance.ConvertFrom(newFileName);
                }
                catch
                {
                    // Cleared before rethrowing, so a failed conversion does not block later
                    // opens.
                    _onOpenningDatabase = false;
                    try
                    {
                        wf.Hide();
                        wf.Close();
                    }
                    catch
                    { }
                    throw;
                }

                Info(string.Format("Convert completed. File Name : {0}", newFileName), mb);
                this.Wait(500);

                if (wf != null)
                {
                    try
                    {
                        wf.Hide();
                        wf.Close();
                    }
                    catch
                    { }
                }
                wf = null;

            }

            // Reconnects only when the file differs from the connected one. The same file needs no
            // reconnect and is reported as supported by the else branch.
            if (Manager != null && Manager.DatabaseFullFileName != newFileName)
            {
                Info("Database File Name is changed.", mb);

                DbLoadWait wf = null;
                try
                {
                    Info(string.Format("Disconnect from database file : {0}", Manager.DatabaseFullFileName), mb);
                    Manager.Disconnect();

                    wf = new DbLoadWait();
                    wf.SetMessage("Connect to database. Please wait...");
                    wf.Show();
                    this.Wait(500);

                    Info(string.Format("Connect from database file : {0}", newFileName), mb);
                    Manager.Connect(newFileName);
                    this.Wait(100);
                    if (TelreTorDatabase.Instance.IsSupportVersion())
                    {
                        isSupport = true;
                        // Writing the name here keeps the shared value equal to the file just
                        // connected, which Scanning compares against.
                        ApplicationManager.Instance.Shares["DatabaseFileName"] = newFileName;
                        Info(string.Format("Sync current database file name : {0}", newFileName), mb);
                    }
                    else
                    {
                        // An unsupported version clears the shared name, makes the method return
                        // empty, and closes the connection again.
                        isSupport = false;
                        newFileName = string.Empty;
                        ApplicationManager.Instance.Shares["DatabaseFileName"] = newFileName;
                        Info(string.Format("Sync current database file name : {0}", newFileName), mb);

                        _onOpenningDatabase = false;
                        Manager.Disconnect(true);

                    }
                }
                catch (Exception ex)
                {
                    // A failure while switching is shown to the user rather than thrown. isSupport
                    // keeps whatever value it had before the failure.
                    MessageBox.Show("Cannot create new database", "TelreTor Manager");
                    MessageBox.Show(ex.ToString(), "TelreTor Manager");

                }
                finally
                {
                    if (wf != null)
                    {
                        try
                        {
                            wf.Hide();
                            wf.Close();
                        }
                        catch
                        { ; }
                    }
                    wf = null;
                }

                // Raised even when the switch failed, because the connected database may have
                // changed or closed.
                RaiseProjectChanged();


            }
            else if (Manager != null && newFileName != string.Empty && Manager.DatabaseFullFileName == newFileName)
            {
                isSupport = true;
            }
            // Cleared on every normal exit so Scanning can open databases again.
            _onOpenningDatabase = false;
            return newFileName;
        }

        /// <summary>
        /// Creates a database at the given path and connects to it, unless that path is already the
        /// connected file. The shared name is set before connecting, so the background scan sees no
        /// pending open. Errors are shown in message boxes, and ProjectChanged is raised either
        /// way.
        /// </summary>
        public void NewDatabaseFile(string databaseFileName)
        {

            if (Manager != null && Manager.DatabaseFullFileName != databaseFileName)
            {
                _onOpenningDatabase = true;
                DbLoadWait wf = null;
                try
                {
                    Manager.Disconnect();
                    wf = new DbLoadWait();
                    wf.SetMessage("Create database. Please wait...");
                    wf.Show();
                    this.Wait(100);
                    Manager.CreateNewDatabase(databaseFileName);
                    this.Wait(100);
                    ApplicationManager.Instance.Shares["DatabaseFileName"] = databaseFileName;

                    Manager.Disconnect();
                    this.Wait(100);

                    Manager.Connect(databaseFileName);




                }
                catch (Exception ex)
                {
                    MessageBox.Show("Cannot create new database", "TelreTor Manager");
                    MessageBox.Show(ex.ToString(), "TelreTor Manager");
                }
                finally
                {
                    if (wf != null)
                    {
                        try
                        {
                            wf.Hide();
                            wf.Close();
                        }
                        catch
                        { ; }
                    }
                    wf = null;
                }
                _onOpenningDatabase = false;
                RaiseProjectChanged();


            }
        }

        /// <summary>
        /// Copies the connected database file to a new path and switches to the copy. It stops
        /// without a message when the source is missing, an existing target cannot be deleted, or
        /// the copy fails; the wait window still appears for the copy in every case. On success the
        /// shared name is updated before connecting, so the background scan does not treat the copy
        /// as an external open.
        /// </summary>
        public void SaveDatabaseFileAs(string databaseFileName)
        {

            if (Manager != null && Manager.DatabaseFullFileName != databaseFileName)
            {
                string oldFileName = Manager.DatabaseFullFileName;
                bool succeed = true;

                if (succeed && (!File.Exists(oldFileName)))
                {
                    succeed = false;
                }

                if (succeed && File.Exists(databaseFileName))
                {
                    try
                    {
                        File.Delete(databaseFileName);
                    }
                    catch
                    {
                        succeed = false;
                    }
                }
                DbLoadWait wf = new DbLoadWait();
                wf.SetMessage("Save database. Please wait...");
                wf.Show();

                this.Wait(100);
                try
                {
                    File.Copy(oldFileName, databaseFileName, true);

                }
                catch
                {
                    succeed = false;
                }
                wf.Hide();
                wf.Close();
                wf = null;


                if (!succeed)
                    return;
                // Set only after a successful copy. The finally clears it even if connecting
                // throws, and such an exception leaves the method without raising ProjectChanged.
                _onOpenningDatabase = true;
                try
                {
                    Manager.Disconnect();
                    ApplicationManager.Instance.Shares["DatabaseFileName"] = databaseFileName;
                    wf = new DbLoadWait();
                    wf.SetMessage("Connect to database. Please wait...");
                    wf.Show();
                    this.Wait(100);

                    Manager.Connect(databaseFileName);

                    wf.Hide();
                    wf.Close();
                    wf = null;
                }
                finally
                {
                    _onOpenningDatabase = false;
                }


                RaiseProjectChanged();


            }
        }

        /// <summary>
        /// Deletes all stored presentations, then stores the given file as a new one. On a
        /// disconnected database the current presentation becomes null.
        /// </summary>
        public void AddPresentation(string presentationFileName)
        {
            DeletePresentations();
            Presentation pres = InsertPresentation(presentationFileName);
            _currentPresentation = pres;
            RaisePresentationChanged();

        }

        /// <summary>
        /// Points the stored presentation at another file and saves it. PowerPoint events are
        /// locked while the monitored name changes. Listeners are told only when the save succeeds,
        /// and nothing happens when there is no current presentation.
        /// </summary>
        public void ChangePresentation(string presentationFileName)
        {
            if (_currentPresentation != null)
            {
                _currentPresentation.PPTFullFileName = presentationFileName;

                PPTApplication.Instance.LockEvents();
                PPTApplication.Instance.MonitorFileName = presentationFileName;
                PPTApplication.Instance.UnlockEvents();

                bool ret = UpdatePresentation(_currentPresentation);
                if (ret)
                {
                    RaisePresentationChanged();
                }

            }
        }

        public void RemovePresentation()
        {
            DeletePresentations();
            _currentPresentation = null;
            RaisePresentationChanged();
        }

        public void ShowFileProperties(string fileName)
        {
            ShellHelper.ShowFileProperties(fileName);
        }

        /// <summary>
        /// Starts PowerPoint with the stored presentation when a database is connected and holds
        /// one. Otherwise it passes an empty name to ShellHelper.RunPPT.
        /// </summary>
        public void RunPPT()
        {
            string openingFileName = string.Empty;

            MethodBase mb = System.Reflection.MethodBase.GetCurrentMethod();

            // A non-empty connected file name counts as having a database.
            bool exts = this.DatabaseFileName != string.Empty;

            if (exts && CurrentPresentation != null)
            {
                openingFileName = CurrentPresentation.PPTFullFileName;
                Info(string.Format("Run PPT file name : {0}", openingFileName), mb);
                ShellHelper.RunPPT(openingFileName);

            }
            else
            {
                Info(string.Format("Run PPT file name : {0}", openingFileName), mb);
                ShellHelper.RunPPT(string.Empty);
            }
        }
   
        /// <summary>
        /// Empty when there is no database object. Scanning compares this with the shared name to
        /// detect opens requested by another process.
        /// </summary>
        public string DatabaseFileName
        {
            get
            {
                if (Manager != null)
                {
                    return Manager.DatabaseFullFileName;
                }
                return string.Empty;
            }
        }

        public bool OnOpenningDatabase
        {
            get
            {
                return _onOpenningDatabase;
            }
        }

        public Presentation CurrentPresentation
        {
            get
            {
                return _currentPresentation;
            }
        }

    }
}
