using System;
using System.Collections.Generic;
using System.IO;

using SysLib;
using SysLib.Services;
using SysLib.Reflection;

using TelreTor.Models;

namespace TelreTor.Services
{
    /// <summary>
    /// Question and answer service: owns the QA mode plug-ins (one QAServiceEntryPoint per mode
    /// DLL in the program's folder), the manager the designer works with, and the play state of
    /// the current question slide. The design calls are in QAService.Design.cs.
    /// </summary>
    public partial class QAService : ServiceBase
    {
        #region Members declaration

        /// <summary>
        /// The mode plug-ins, in the order of their module ids: Standard (1), Opened End (2) and
        /// 2D (3). They are loaded from the program's folder by file name.
        /// </summary>
        private static readonly string[] ModeLibraries = new string[] { "StandardMode.dll", "OpenedMode.dll", "PiorityMode.dll" };

        private static QAService _instance = null;
        private List<QAServiceEntryPoint> _entryPoints = null;
        private IQAServiceManager _currentManager = null;
        private RuntimeStatus _runtimeStatus = RuntimeStatus.Pause;
        private bool _started = false;
        private Dictionary<WindowType, bool> _windowStates = null;

        #endregion

        #region Events

        public event EventHandler CurrentManagerChanged;
        public event QAModelEventHandler DesignTimeModelUpdated;
        public event EventHandler ModelChanged;
        public event EventHandler RuntimeStatusChanged;
        public event EventHandler OnSetStatisticParameters;
        public event EventHandler OnSlideReordered;

        #endregion

        #region Constructor

        private QAService()
        {
        }

        ~QAService()
        {
            this.Shutdown();
        }

        /// <summary>
        /// Gets the unique instance of QAService.
        /// </summary>
        public static QAService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(QAService))
                    {
                        if (_instance == null)
                        {
                            _instance = new QAService();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region Raise

        private void RaiseCurrentManagerChanged()
        {
            if (CurrentManagerChanged != null)
            {
                DelegateInvoker.Invoke(CurrentManagerChanged, this, EventArgs.Empty);
            }
        }

        private void RaiseDesignTimeModelUpdated(QuestionSlide model)
        {
            if (DesignTimeModelUpdated != null)
            {
                DelegateInvoker.Invoke(DesignTimeModelUpdated, this, new QAModelEventArgs(model));
            }
        }

        private void RaiseModelChanged()
        {
            if (ModelChanged != null)
            {
                DelegateInvoker.Invoke(ModelChanged, this, EventArgs.Empty);
            }
        }

        private void RaiseRuntimeStatusChanged()
        {
            if (RuntimeStatusChanged != null)
            {
                DelegateInvoker.Invoke(RuntimeStatusChanged, this, EventArgs.Empty);
            }
        }

        private void RaiseOnSetStatisticParameters()
        {
            if (OnSetStatisticParameters != null)
            {
                DelegateInvoker.Invoke(OnSetStatisticParameters, this, EventArgs.Empty);
            }
        }

        private void RaiseOnSlideReordered()
        {
            if (OnSlideReordered != null)
            {
                DelegateInvoker.Invoke(OnSlideReordered, this, EventArgs.Empty);
            }
        }

        #endregion

        #region Plug-ins

        /// <summary>
        /// Loads each mode DLL found in the program's folder once. Only entry points whose manager
        /// was created are kept; the others are disposed.
        /// </summary>
        private void LoadEntryPoints()
        {
            if (_entryPoints != null)
                return;

            List<QAServiceEntryPoint> entryPoints = new List<QAServiceEntryPoint>();
            string directory = SysLib.IO.Paths.Assemblies.ApplicationDirectory;
            foreach (string library in ModeLibraries)
            {
                string fileName = Path.Combine(directory, library);
                if (!File.Exists(fileName))
                    continue;

                QAServiceEntryPoint entryPoint = new QAServiceEntryPoint(fileName);
                try
                {
                    entryPoint.Init();
                }
                catch (Exception ex)
                {
                    DebugManager.Instance.Error("QA mode plug-in " + library + " failed to load: " + ex.Message, this.GetType(), System.Reflection.MethodBase.GetCurrentMethod());
                }
                if (entryPoint.Status == QAServiceStatus.Success && entryPoint.Manager != null)
                {
                    entryPoints.Add(entryPoint);
                }
                else
                {
                    entryPoint.Dispose();
                }
            }
            lock (this)
            {
                _entryPoints = entryPoints;
            }
        }

        /// <summary>
        /// Returns the manager whose module id is the question type, or null.
        /// </summary>
        public IQAServiceManager GetManager(short questionType)
        {
            foreach (QAServiceEntryPoint entryPoint in this.EntryPoints)
            {
                IQAServiceManager manager = entryPoint.Manager;
                if (manager != null && manager.Info != null && manager.Info.Id == questionType)
                {
                    return manager;
                }
            }
            return null;
        }

        /// <summary>
        /// The loaded mode plug-ins; loading happens on first use.
        /// </summary>
        public List<QAServiceEntryPoint> EntryPoints
        {
            get
            {
                LoadEntryPoints();
                return _entryPoints;
            }
        }

        /// <summary>
        /// The manager marked as default (the Standard mode), else the first one loaded.
        /// </summary>
        public IQAServiceManager DefaultManager
        {
            get
            {
                IQAServiceManager first = null;
                foreach (QAServiceEntryPoint entryPoint in this.EntryPoints)
                {
                    IQAServiceManager manager = entryPoint.Manager;
                    if (manager == null || manager.Info == null)
                        continue;
                    if (manager.Info.IsDefault)
                        return manager;
                    if (first == null)
                        first = manager;
                }
                return first;
            }
        }

        /// <summary>
        /// The manager the designer works with; it starts as the default manager. Setting another
        /// one raises CurrentManagerChanged.
        /// </summary>
        public IQAServiceManager CurrentManager
        {
            get
            {
                if (_currentManager == null)
                {
                    _currentManager = this.DefaultManager;
                }
                return _currentManager;
            }
            set
            {
                if (_currentManager != value)
                {
                    _currentManager = value;
                    RaiseCurrentManagerChanged();
                }
            }
        }

        #endregion

        #region Runtime

        private void SetRuntimeStatus(RuntimeStatus status)
        {
            if (_runtimeStatus != status)
            {
                _runtimeStatus = status;
                RaiseRuntimeStatusChanged();
            }
        }

        /// <summary>
        /// Starts collecting answers for the current question slide: it becomes the last played slide, the
        /// model enters play mode and the status turns to Play. The timer window is shown unless
        /// hideTime; the receiver window is hidden when hideId.
        /// </summary>
        public void Play(bool hideTime, bool hideId)
        {
            QuestionSlide slide = QAModel.Instance.CurrentSlide;
            if (slide == null || !slide.IsQuestionSlide)
                return;

            QAModel.Instance.LastPlaySlide = slide;
            QAModel.Instance.EnterPlayMode();

            if (hideTime)
                WindowService.Instance.HideWindow(WindowType.TimeCounter);
            else
                WindowService.Instance.ShowWindow(WindowType.TimeCounter);
            if (hideId)
                WindowService.Instance.HideWindow(WindowType.Receiver);

            SetRuntimeStatus(RuntimeStatus.Play);
        }

        /// <summary>
        /// Stops collecting answers: the model leaves play mode and the status turns to Pause.
        /// </summary>
        public void Pause()
        {
            QAModel.Instance.ExitPlayMode();
            SetRuntimeStatus(RuntimeStatus.Pause);
        }

        /// <summary>
        /// Drops a play request (licence expired or overwrite refused): the model leaves play mode
        /// and the status stays or turns to Pause.
        /// </summary>
        public void CancelPlay()
        {
            QAModel.Instance.ExitPlayMode();
            SetRuntimeStatus(RuntimeStatus.Pause);
        }

        public RuntimeStatus RuntimeStatus
        {
            get { return _runtimeStatus; }
        }

        /// <summary>
        /// Records which of the windows that could cover a dialog are visible and hides them;
        /// RestoreWindowStates shows them again.
        /// </summary>
        public void BackupWindowStates()
        {
            Dictionary<WindowType, bool> states = new Dictionary<WindowType, bool>();
            foreach (WindowType windowType in new WindowType[] { WindowType.Receiver, WindowType.Options, WindowType.Graph })
            {
                if (WindowService.Instance.IsVisible(windowType))
                {
                    states[windowType] = true;
                    WindowService.Instance.HideWindow(windowType);
                }
            }
            _windowStates = states;
        }

        public void RestoreWindowStates()
        {
            Dictionary<WindowType, bool> states = _windowStates;
            _windowStates = null;
            if (states == null)
                return;
            foreach (KeyValuePair<WindowType, bool> state in states)
            {
                if (state.Value)
                {
                    WindowService.Instance.ShowWindow(state.Key);
                }
            }
        }

        #endregion

        #region service overrides

        partial void OnStartDesignTime();
        partial void OnShutdownDesignTime();

        protected override ServiceState GetServiceState()
        {
            return _started ? ServiceState.Running : ServiceState.Stopped;
        }

        /// <summary>
        /// Loads the plug-ins and starts their managers; repeated starts are ignored.
        /// </summary>
        protected override void OnStart()
        {
            if (_started)
                return;
            _started = true;

            foreach (QAServiceEntryPoint entryPoint in this.EntryPoints)
            {
                if (entryPoint.Manager != null)
                {
                    entryPoint.Manager.Start();
                }
            }
            OnStartDesignTime();
        }

        protected override void OnShutdown()
        {
            if (!_started)
                return;
            _started = false;

            OnShutdownDesignTime();
            if (_entryPoints != null)
            {
                foreach (QAServiceEntryPoint entryPoint in _entryPoints)
                {
                    if (entryPoint.Manager != null)
                    {
                        entryPoint.Manager.Shutdown();
                    }
                }
            }
        }

        #endregion
    }
}
