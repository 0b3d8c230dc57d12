/*
 * Base user control that lets a view follow a ConnectionManager. Setting Manager moves the view's
 * event subscriptions from the old manager to the new one. Each manager event is relayed to a
 * protected virtual hook that is empty here, so a subclass overrides only the hooks it needs.
 * After each real change of Manager, OnManagerChanged runs and then the ManagerChanged subscribers
 * stored in dl are raised. Null is an accepted manager and leaves the view unsubscribed.
 */
namespace SysLib.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using SysLib.Components;
    using SysLib.DataAccess;

	public partial class ConnectionManagerBaseView : UserControl
	{
		public ConnectionManagerBaseView()
		{
			InitializeComponent();
        }

        #region Fields

        /// <summary>
        /// Hook and Unhook act on whatever this field holds, so it is only replaced between an
        /// Unhook and a Hook, as the Manager setter does.
        /// </summary>
        private SysLib.Components.ConnectionManager _manager;


        /// <summary>
        /// Invocation list behind ManagerChanged, updated lock-free by the event accessors; it
        /// stays null while no one is subscribed.
        /// </summary>
        private System.EventHandler dl;

        #endregion

        #region Methods

        /// <summary>
        /// Subscribes the relay handlers to the current manager and does nothing when it is null;
        /// it runs once per assignment, so handlers are not doubled.
        /// </summary>
        private void Hook()
        {
            if (_manager == null)
            {
                return;
            }

            _manager.Connected              += new System.EventHandler(_manager_Connected);
            _manager.ConnectFailed          += new System.EventHandler(_manager_ConnectFailed);
            _manager.ConnectionAlive        += new System.EventHandler(_manager_ConnectionAlive);
            _manager.ConnectionBroken       += new System.EventHandler(_manager_ConnectionBroken);
            _manager.Disconnected           += new System.EventHandler(_manager_Disconnected);
            _manager.OnException            += new ExecuteExceptionEventHandler(_manager_OnException);
        }

        private void Unhook()
        {
            if (_manager == null)
            {
                return;
            }

            // Removing by method group matches the handlers added in Hook, because delegates to
            // the same method on the same instance compare equal.
            _manager.Connected              -= _manager_Connected;
            _manager.ConnectFailed          -= _manager_ConnectFailed;
            _manager.ConnectionAlive        -= _manager_ConnectionAlive;
            _manager.ConnectionBroken       -= _manager_ConnectionBroken;
            _manager.Disconnected           -= _manager_Disconnected;
            _manager.OnException            -= _manager_OnException;
        }

        void _manager_OnException(object sender, ExecuteExceptionEventArgs e)
        {
            this.OnException(e);
        }

        private void _manager_Connected(object sender, System.EventArgs e)
        {
            OnConnected();
        }

        private void _manager_Disconnected(object sender, System.EventArgs e)
        {
            OnDisconnected();
        }

        private void _manager_ConnectFailed(object sender, System.EventArgs e)
        {
            OnConnectFailed();
        }

        private void _manager_ConnectionBroken(object sender, System.EventArgs e)
        {
            OnBroken();
        }

        private void _manager_ConnectionAlive(object sender, System.EventArgs e)
        {
            OnAlive();
        }
        
        /// <summary>
        /// The default is empty; an override receives the manager's events after they pass through
        /// the private relay handlers above.
        /// </summary>
        protected virtual void OnException(ExecuteExceptionEventArgs e)
        {
        }

        protected virtual void OnConnected()
        {
        }

        protected virtual void OnDisconnected()
        {
        }

        protected virtual void OnConnectFailed()
        {
        }

        protected virtual void OnAlive()
        {
        }

        protected virtual void OnBroken()
        {

        }

        protected virtual void OnManagerChanged()
        { 
            
        }

        #endregion

        #region Properties

        [Category("Connection")]
        [Description("Get/Set Connection Manager.")]
        public SysLib.Components.ConnectionManager Manager
        {
            get { return _manager; }
            set
            {
                // Assigning the same instance does nothing, which keeps Hook from subscribing the
                // same handlers a second time.
                if (_manager != value)
                {
                    // Unhook runs while _manager still holds the old instance, so the old manager
                    // stops calling into this view before the new one is attached.
                    Unhook();
                    _manager = value;
                    Hook();

                    // The subclass hook runs before the external ManagerChanged subscribers.
                    OnManagerChanged();

                    if (dl != null)
                    {
                        dl(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        #endregion

        #region Event

        [Category("Connection")]
        [Description("ManagerChanged Event. Occur when Manager Property is changed.")]
        public event System.EventHandler ManagerChanged
        {
            add
            {
                System.EventHandler pMethod;
                System.EventHandler prevHandler;
                do
                {
                    prevHandler = dl;
                    // Combine with a null list returns just the new handler; if another thread
                    // changed dl between the read and CompareExchange, the swap fails and the loop
                    // retries with the fresh list.
                    pMethod = (System.EventHandler)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref dl, pMethod, prevHandler) !=
                    prevHandler);
            }
            remove
            {
                System.EventHandler pMethod;
                System.EventHandler prevHandler;
                do
                {
                    prevHandler = dl;
                    // Remove leaves the list unchanged when the handler is absent and returns null
                    // once the last handler goes.
                    pMethod = (System.EventHandler)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref dl, pMethod, prevHandler) !=
                    prevHandler);
            }
        }
        #endregion
    }
}
