/*
 * A Windows Forms base control that turns events from the DataBroker, QAService and DeviceManager
 * singletons into protected virtual hooks for subclasses to override. Start attaches a private
 * forwarder to each event and then calls OnStart. Stop calls OnStop and then detaches the same
 * forwarders in reverse order. Each hook is empty here, so a subclass overrides only the ones it
 * reacts to. Calls to Start and Stop must be paired: each Start adds another subscription, so
 * calling it twice without Stop makes every hook run twice per event.
 */
using System;
using System.ComponentModel;

using System.Drawing;

using System.Windows.Forms;

using TelreTor.Services;
using TelreTor.Devices;


namespace TelreTor.Controls
{
    public class BaseBrokerControl : UserControl, IBrokerControl
    {
        /// <summary>
        /// When Broker is null the ten broker subscriptions are skipped, but the QAService and
        /// DeviceManager subscriptions are still added. OnStart runs last, so a subclass's start
        /// code runs with every event already wired.
        /// </summary>
        public void Start()
        {
            if (Broker != null)
            {
                Broker.PasswordChanged += new EventHandler(Broker_PasswordChanged);
                Broker.StatisticChanged += new EventHandler(Broker_StatisticChanged);
                Broker.GroupCollectionChanged += new EventHandler(Broker_GroupCollctionChanged);
                Broker.RegisterPropertyChanged += new EventHandler(Broker_RegisterPropertyChanged);
                Broker.RegisterCollectionChanged += new EventHandler(Broker_RegisterCollectionChanged);
                Broker.RegisterFlushing += new EventHandler(Broker_RegisterFlushing);
                Broker.ModelChanged += new EventHandler(Broker_ModelChanged);
                Broker.BeginSyncModel += new EventHandler(Broker_BeginSyncModel);
                Broker.FinishedSyncModel += new EventHandler(Broker_FinishedSyncModel);
                Broker.StatisticModelChanged += new EventHandler(Broker_StatisticModelChanged);
            }
            QAService.Instance.OnSetStatisticParameters += new EventHandler(Instance_OnSetStatisticParameters);
            QAService.Instance.OnSlideReordered += new EventHandler(Instance_OnSlideReordered);
            DeviceManager.Instance.OnButtonAck += new ButtonAckEventHandler(Instance_OnButtonAck);
            OnStart();
        }

        /// <summary>
        /// OnStop runs first, while all subscriptions are still attached, so events raised during a
        /// subclass's stop code still reach the hooks.
        /// </summary>
        public void Stop()
        {
            OnStop();
            // Removing a freshly created delegate works because delegates compare equal when their
            // target and method match, so this detaches the handler that Start added for this
            // control.
            DeviceManager.Instance.OnButtonAck -= new ButtonAckEventHandler(Instance_OnButtonAck);
            QAService.Instance.OnSlideReordered -= new EventHandler(Instance_OnSlideReordered);
            QAService.Instance.OnSetStatisticParameters -= new EventHandler(Instance_OnSetStatisticParameters);
            // This null check mirrors the one in Start, so broker handlers are detached only when
            // they could have been attached.
            if (Broker != null)
            {
                Broker.StatisticModelChanged -= new EventHandler(Broker_StatisticModelChanged);
                Broker.FinishedSyncModel -= new EventHandler(Broker_FinishedSyncModel);
                Broker.BeginSyncModel -= new EventHandler(Broker_BeginSyncModel);
                Broker.ModelChanged -= new EventHandler(Broker_ModelChanged);
                Broker.RegisterFlushing -= new EventHandler(Broker_RegisterFlushing);
                Broker.RegisterCollectionChanged -= new EventHandler(Broker_RegisterCollectionChanged);
                Broker.RegisterPropertyChanged -= new EventHandler(Broker_RegisterPropertyChanged);
                Broker.GroupCollectionChanged -= new EventHandler(Broker_GroupCollctionChanged);
                Broker.StatisticChanged -= new EventHandler(Broker_StatisticChanged);
                Broker.PasswordChanged -= new EventHandler(Broker_PasswordChanged);
            }
        }

        /// <summary>
        /// RefreshScreen only forwards to the OnRefreshScreen hook and leaves every subscription
        /// unchanged.
        /// </summary>
        public void RefreshScreen()
        {
            OnRefreshScreen();
        }

        /// <summary>
        /// The control keeps no copy of the broker. Each read returns the current
        /// DataBroker.Instance, so Start and Stop both use whatever Instance holds at the moment
        /// they run.
        /// </summary>
        public TelreTor.Services.DataBroker Broker
        {
            get
            {
                return TelreTor.Services.DataBroker.Instance;
            }
        }

        /// <summary>
        /// Each broker forwarder drops its sender and EventArgs and calls the matching hook with no
        /// arguments.
        /// </summary>
        private void Broker_RegisterCollectionChanged(object sender, EventArgs e)
        {
            OnRegisterCollectionChanged();
        }

        private void Broker_RegisterPropertyChanged(object sender, EventArgs e)
        {
            OnRegisterPropertyChanged();
        }

        private void Broker_PasswordChanged(object sender, EventArgs e)
        {
            OnPasswordChanged();
        }

        private void Broker_GroupCollctionChanged(object sender, EventArgs e)
        {
            OnGroupCollctionChanged();
        }

        private void Broker_StatisticChanged(object sender, EventArgs e)
        {
            OnStatisticChanged();
        }

        private void Broker_RegisterFlushing(object sender, EventArgs e)
        {
            OnRegisterFlushing();
        }

        private void Broker_ModelChanged(object sender, EventArgs e)
        {
            OnModelChanged();
        }

        private void Broker_BeginSyncModel(object sender, EventArgs e)
        {
            OnBeginSyncModel();
        }

        private void Broker_FinishedSyncModel(object sender, EventArgs e)
        {
            OnFinishedSyncModel();
        }

        private void Broker_StatisticModelChanged(object sender, EventArgs e)
        {
            OnStatisticModelChanged();
        }

        void Instance_OnSetStatisticParameters(object sender, EventArgs e)
        {
            OnStatisticParametersChanged();
        }

        void Instance_OnSlideReordered(object sender, EventArgs e)
        {
            OnSlideReordered();
        }

        /// <summary>
        /// This is the only forwarder that passes its event data on, handing the DeviceManager's
        /// ButtonAckEventArgs to the hook unchanged.
        /// </summary>
        void Instance_OnButtonAck(object sender, ButtonAckEventArgs e)
        {
            OnOnButtonAck(e);
        }

        #region EVENT PROCESS

        /// <summary>
        /// All hooks below are empty defaults, so an override does not need to call the base
        /// version.
        /// </summary>
        protected virtual void OnStart()
        { }

        protected virtual void OnStop()
        { }

        protected virtual void OnRefreshScreen()
        { }

        protected virtual void OnPasswordChanged()
        { }

        protected virtual void OnStatisticChanged()
        { }

        protected virtual void OnGroupCollctionChanged()
        { }

        protected virtual void OnRegisterCollectionChanged()
        { }

        protected virtual void OnRegisterPropertyChanged()
        { }

        protected virtual void OnRegisterFlushing()
        { }

        protected virtual void OnModelChanged()
        { }

        protected virtual void OnBeginSyncModel()
        { }

        protected virtual void OnFinishedSyncModel()
        { }

        protected virtual void OnStatisticModelChanged()
        { }

        protected virtual void OnStatisticParametersChanged()
        { }

        protected virtual void OnSlideReordered()
        { }

        /// <summary>
        /// This hook receives the same ButtonAckEventArgs object that DeviceManager raised with
        /// OnButtonAck.
        /// </summary>
        protected virtual void OnOnButtonAck(ButtonAckEventArgs e)
        { }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseBrokerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseBrokerControl";
            this.Size = new System.Drawing.Size(173, 158);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
