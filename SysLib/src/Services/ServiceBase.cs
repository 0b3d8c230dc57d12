using System;

namespace SysLib.Services
{
    /// <summary>
    /// Base for services that wrap the abstract OnStart and OnShutdown with start and stop events.
    /// Subclasses supply the work and report the state.
    /// </summary>
    public abstract class ServiceBase : SynchronizeBase, IApplicationService
    {
        #region Properties/Accessors
        [System.ComponentModel.Category("Services")]
        [System.ComponentModel.Description("OnStarting event. Occur when Start method is being call.")]
        public event EventHandler OnStarting;
        [System.ComponentModel.Category("Services")]
        [System.ComponentModel.Description("OnStarted event. Occur when Start method is finished.")]
        public event EventHandler OnStarted;
        [System.ComponentModel.Category("Services")]
        [System.ComponentModel.Description("OnStarting event. Occur when Shutdown method is being call.")]
        public event EventHandler OnStopping;
        [System.ComponentModel.Category("Services")]
        [System.ComponentModel.Description("OnStarted event. Occur when Shutdown method is finished.")]
        public event EventHandler OnStopped;
        #endregion

        #region Methods/Services
        /// <summary>
        /// Request to start the service.
        /// </summary>
        protected abstract void OnStart();
        /// <summary>
        /// Notifies the service that it should exit.
        /// </summary>
        protected abstract void OnShutdown();
        #endregion

        #region Methods/Internal
        /// <summary>
        /// Retrieves the current state of the service.
        /// </summary>
        protected abstract ServiceState GetServiceState();
        /// <summary>
        /// Raises the OnStarting event
        /// </summary>
        private void RaiseStartingEvent()
        {
            if (OnStarting != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(
                    OnStarting,
                    new object[] { this, EventArgs.Empty }
                    );
            }
        }
        /// <summary>
        /// Raises the OnStarted event
        /// </summary>
        private void RaiseStartedEvent()
        {
            if (OnStarted != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(
                    OnStarted,
                    new object[] { this, EventArgs.Empty }
                    );
            }
        }
        /// <summary>
        /// Raises the OnStopping event
        /// </summary>
        private void RaiseStoppingEvent()
        {
            if (OnStopping != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(
                    OnStopping,
                    new object[] { this, EventArgs.Empty }
                    );
            }
        }
        /// <summary>
        /// Raises the OnStopped event
        /// </summary>
        private void RaiseStoppedEvent()
        {
            if (OnStopped != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(
                    OnStopped,
                    new object[] { this, EventArgs.Empty }
                    );
            }
        }
        #endregion

        #region IApplicationService Members
        /// <summary>
        /// Requests to start the service.
        /// </summary>
        public void Start()
        {
            // Once the application has begun to exit, Start does nothing: no events are raised and
            // OnStart is not called.
            if (SysLib.ApplicationManager.Instance.IsExit)
            {
                return;
            }
            // OnStarting fires before OnStart runs and OnStarted after it returns. If OnStart
            // throws, OnStarted is not raised.
            RaiseStartingEvent();
            OnStart();
            RaiseStartedEvent();

        }
        /// <summary>
        /// Notifies the service that it should exit.
        /// </summary>
        public void Shutdown()
        {
            // Unlike Start, Shutdown has no exit check. It raises both events even while the
            // application is exiting or when the service never started.
            RaiseStoppingEvent();
            OnShutdown();
            RaiseStoppedEvent();
        }

        /// <summary>
        /// Retrieves the current state of the service.
        /// </summary>
        public ServiceState State
        {
            // The state is asked of the subclass on every read and is not cached here.
            get { return GetServiceState(); }
        }
        #endregion

    }
}
