namespace TelreTor.Networks {
    using System;
    using System.Windows.Forms;
    using SysLib;
    using SysLib.Reflection;


    /// <summary>
    /// Event Service
    /// Summary description for ClassInquiryEventService.
    /// </summary>
    public class ClassInquiryEventService {
        /// <summary>
        /// Item Added Event
        /// </summary>
		public event InquiryItemChangedEventHander OnItemAdded;

        /// <summary>
        /// Item Removed Event
        /// </summary>
		public event InquiryItemChangedEventHander OnItemRemoved;

        /// <summary>
        /// Items Clear Event
        /// </summary>
		public event EventHandler OnItemClear;


        /// <summary>
        /// Field of Current object
        /// </summary>
        private static ClassInquiryEventService _instance;


        /// <summary>
        /// Geting current object
        /// </summary>
        public static ClassInquiryEventService Instance {
            get {
                // Once the instance exists, later calls return it without taking the lock.
                if (_instance == null) {
                    lock (typeof(ClassInquiryEventService)) {
                        // Checked again under the lock because another thread may have created the
                        // instance after the first check failed, so only one shared hub is ever
                        // created.
                        if (_instance == null) {
                            _instance = new ClassInquiryEventService();
                        }
                    }
                }

                return _instance;
            }
        }


        /// <summary>
	   	/// Contructor of ClassInquiryEventService
	   	/// </summary>
        private ClassInquiryEventService() {
		}

        /// <summary>
	   	/// Destructor of ClassInquiryEventService
	   	/// </summary>
		~ClassInquiryEventService() {
		}


        /// <summary>
        /// Item Added Event
        /// </summary>
		internal void RaiseOnItemAdded(ClassInfo value) {
			// With no subscribers the call returns, and the item is not passed on.
			if(this.OnItemAdded == null) return;
			DelegateInvoker.Invoke( this.OnItemAdded, this, value );
		}

        /// <summary>
        /// Item Removed Event
        /// </summary>
		internal void RaiseOnItemRemoved(ClassInfo value) {
			// Same rule as adding: nothing is raised while no handler is attached.
			if(this.OnItemRemoved == null) return;
			DelegateInvoker.Invoke( this.OnItemRemoved, this, value );
		}

        /// <summary>
        /// Items Clear Event
        /// </summary>
		internal void RaiseOnItemClear() {
			if(this.OnItemClear == null) return;
			// Clearing carries no item, so subscribers receive EventArgs.Empty.
			DelegateInvoker.Invoke( this.OnItemClear, this, EventArgs.Empty );
		}
	}
}
