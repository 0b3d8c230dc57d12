/*
 * Keeps a single registry that maps each WindowType to one ITelreTorWindow. Show, hide, refresh
 * and visibility queries look a window up by type and act only while the service is not Stopped.
 * Show and hide raise WindowVisibleChanged only when visibility actually flips. On shutdown every
 * registered window saves its settings and is closed, and the registry is emptied.
 */
using System;
using System.Collections.Generic;

using SysLib;
using SysLib.Forms;
using SysLib.Services;
using SysLib.Reflection;

using TelreTor.Forms;

namespace TelreTor.Services
{
    /// <summary>
    /// TelreTor Windows Manager.
    /// </summary>
    public sealed class WindowService : ServiceBase
    {
        /// <summary>
        /// Holds one window per type; RegisterWindow keeps the first one added for each type.
        /// </summary>
        private Dictionary<WindowType, ITelreTorWindow> _windows = new Dictionary<WindowType, ITelreTorWindow>();
        private static WindowService _instance;
        /// <summary>
        /// OnStart sets this and OnShutdown clears it; GetServiceState turns it into Running or
        /// Stopped.
        /// </summary>
        private bool _processing = false;

        private WindowService() 
        { }
        /// <summary>
        /// Calls Shutdown on the base service when the object is finalized.
        /// </summary>
        ~WindowService()
        {
            this.Shutdown();
        }
        /// <summary>
        /// Gets the unique instance of WindowService.
        /// </summary>
        public static WindowService Instance
        {
            get 
            {
                if (_instance == null)
                    lock (typeof(WindowService))
                        _instance = new WindowService();
                return _instance;
            }
        }

        /// <summary>
        /// The windows are copied out and the map is cleared under the lock. Saving and closing
        /// then happen outside it, so window code runs without the lock held. Each window saves its
        /// settings before it closes.
        /// </summary>
        private void FreeWindows()
        {
            if (_windows != null && _windows.Count>0)
            {
                ITelreTorWindow[] windowList = new ITelreTorWindow[_windows.Count];
                lock (this)
                {
                    _windows.Values.CopyTo(windowList, 0);
                    _windows.Clear();
                }
                if (windowList != null && windowList.Length> 0)
                {
                    foreach (ITelreTorWindow item in windowList)
                    {
                        item.SaveWindowSetting();
                        item.CloseWindow();
                    }
                }
            }
        }

        #region Events
        public event WindowVisibleChangedEventHandler WindowVisibleChanged;
        #endregion
        #region Raise
        /// <summary>
        /// The arguments carry the window type and its new visibility.
        /// </summary>
        private void RaiseVisibleChanged(WindowType windowType, bool visible)
        {
            if (WindowVisibleChanged != null)
            {
                WindowVisibleChangedEventArgs arg =
                    new WindowVisibleChangedEventArgs(windowType, visible);
                DelegateInvoker.Invoke(WindowVisibleChanged, new object[] { this, arg });
            }
        }
        #endregion
        #region Service overrides
        protected override ServiceState GetServiceState()
        {
            if (_processing)
                return ServiceState.Running;
            else
                return ServiceState.Stopped;
        }

        protected override void OnStart()
        {
            _processing = true;
        }

        /// <summary>
        /// The flag is cleared before the windows are freed.
        /// </summary>
        protected override void OnShutdown()
        {
            _processing = false;
            FreeWindows();
        }
        #endregion

        /// <summary>
        /// Method to register a window for a window type.
        /// </summary>
        /// <param name="windowType"></param>
        public void RegisterWindow(WindowType windowType, ITelreTorWindow window)
        {
            // Null windows are ignored. A second window for a type that is already registered is
            // dropped without error.
            if (window == null)
                return;

            if (!_windows.ContainsKey(windowType))
                _windows.Add(windowType, window);
        }

        /// <summary>
        /// Gets the Window that associated with the window type.
        /// </summary>
        /// <param name="windowType">The window type.</param>
        /// <returns></returns>
        public ITelreTorWindow this[WindowType windowType]
        {
            // Returns null for an unregistered type instead of throwing.
            get 
            {
                if (_windows.ContainsKey(windowType))
                    return _windows[windowType]; 
                else
                    return null;
            }
        }

        public void ShowWindow(WindowType windowType)
        {
            if (this.State == ServiceState.Stopped)
                return;
            if (_windows.ContainsKey(windowType) && _windows[windowType]!=null)
            {
                ITelreTorWindow window = _windows[windowType];
                // An already visible window is left alone, so neither ShowWindow nor the event
                // runs twice.
                if (window.IsVisible)
                    return;
                window.ShowWindow();
                RaiseVisibleChanged(windowType, true);
            }
        }
        public void HideWindow(WindowType windowType)
        {
            if (this.State == ServiceState.Stopped)
                return;
            if (_windows.ContainsKey(windowType) && _windows[windowType] != null)
            {
                ITelreTorWindow window = _windows[windowType];
                // The same rule applies here: only a visible window is hidden and reported.
                if (!window.IsVisible)
                    return;
                window.HideWindow();
                RaiseVisibleChanged(windowType, false);
            }
        }

        /// <summary>
        /// Refreshing does not change visibility, so no event is raised.
        /// </summary>
        public void RefreshWindow(WindowType windowType)
        {
            if (this.State == ServiceState.Stopped)
                return;
            if (_windows.ContainsKey(windowType) && _windows[windowType] != null)
            {
                ITelreTorWindow window = _windows[windowType];
                window.RefreshWindow();
            }
        }

        /// <summary>
        /// Returns false when the service is stopped, the type is unregistered, or its entry is
        /// null.
        /// </summary>
        public bool IsVisible(WindowType windowType)
        {
            if (this.State == ServiceState.Stopped)
                return false;
            if (_windows.ContainsKey(windowType))
            {
                if (_windows[windowType] == null)
                    return false;
                return _windows[windowType].IsVisible;
            }
            else
                return false;
        }

    }
}
