namespace TelreTor.Networks {
    using System;
    using System.Windows.Forms;
    using SysLib;
    using SysLib.Reflection;


    /// <summary>
    /// Event Service
    /// Summary description for TelreTorPhase2EventService.
    /// </summary>
    public class TelreTorPhase2EventService {
        /// <summary>
        /// Job Title Register Event
        /// </summary>
        public event TelreTorPhase2ItemChangedEventHander OnRegister;

        /// <summary>
        /// Job Title Answer Event
        /// </summary>
        public event TelreTorPhase2ItemChangedEventHander OnAnswer;

        /// <summary>
        /// Items Clear Event
        /// </summary>
        public event EventHandler OnItemClear;


        /// <summary>
        /// Field of Current object
        /// </summary>
        private static TelreTorPhase2EventService _instance;


        /// <summary>
        /// Geting current object
        /// </summary>
        public static TelreTorPhase2EventService Instance {
            get {
                // The lock is only taken until the first instance exists.
                if (_instance == null) {
                    lock (typeof(TelreTorPhase2EventService)) {
                        // Second check under the lock: a thread that waited here finds the
                        // instance made by the thread ahead of it and returns that one, so every
                        // caller shares a single hub.
                        if (_instance == null) {
                            _instance = new TelreTorPhase2EventService();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private TelreTorPhase2EventService() {
        }


        /// <summary>
        /// Destructor
        /// </summary>
        ~TelreTorPhase2EventService() {
        }


        /// <summary>
        /// Job Title Register Event
        /// </summary>
        internal void RaiseOnRegister(TelreTorPhase2Info value) {
            // A registration with no attached handler is dropped here without calling the invoker.
            if (this.OnRegister == null) return;
            DelegateInvoker.Invoke(this.OnRegister, this, value);
        }


        /// <summary>
        /// Job Title Answer Event
        /// </summary>
        internal void RaiseOnAnswer(TelreTorPhase2Info value) {
            // Answers follow the same rule as registrations.
            if (this.OnAnswer == null) return;
            DelegateInvoker.Invoke(this.OnAnswer, this, value);
        }

        /// <summary>
        /// Items Clear Event
        /// </summary>
        internal void RaiseOnItemClear() {
            if (this.OnItemClear == null) return;
            // Clearing has no item to report, so the shared EventArgs.Empty is passed.
            DelegateInvoker.Invoke(this.OnItemClear, this, EventArgs.Empty);
        }
    }
}
