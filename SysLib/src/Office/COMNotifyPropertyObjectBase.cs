using System;
using System.ComponentModel;

namespace SysLib.Office {
    /// <summary>
    /// COM object base class with INotifyPropertyChanged implementation for dynamic UI bindings.
    /// </summary>
    public abstract class COMNotifyPropertyObjectBase : COMDisposableBase, INotifyPropertyChanged {
        /// <summary> PropertyChanged event handler. </summary>
        private PropertyChangedEventHandler _propertyChangedEventHandler;

        /// <summary>
        /// Raises the property changed event if any subscriber handles the event.
        /// </summary>
        /// <param name= "propertyName"> Consumer defined property name. </param>
        protected void RaisePropertyChanged(string propertyName) {
            // With no subscribers, nothing is raised and no event-args object is created.
            if(_propertyChangedEventHandler != null) {
                /* Create one instance of PropertyChangedEventArg */
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);

                /* Notify subscribers about the property... */
                SysLib.Reflection.DelegateInvoker.Invoke(_propertyChangedEventHandler,new object[] { this, args });
            }
        }

        /// <summary>
        /// Handle PropertyChanged event.
        /// </summary>
        [Category("COM")]
        [Description("PropertyChanged event.")]
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                /* Adds event-handler to the event-chain... */
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler currHdn = _propertyChangedEventHandler;
                // Lock-free add: combine onto a snapshot and publish it only if the field still
                // holds that snapshot. Otherwise retry with the chain another thread stored in
                // between, so concurrent subscriptions are not lost.
                do {
                    handler = currHdn;
                    PropertyChangedEventHandler second = (PropertyChangedEventHandler)Delegate.Combine(handler,value);
                    currHdn = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChangedEventHandler,second,handler);
                }
                while(currHdn != handler);
            }
            remove {
                /* Removes event-handler from the event-chain... */
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler currHdn = _propertyChangedEventHandler;
                // Same compare-and-swap retry as add. Removing a handler that is not subscribed
                // leaves the chain unchanged.
                do {
                    handler = currHdn;
                    PropertyChangedEventHandler second = (PropertyChangedEventHandler)Delegate.Remove(handler,value);
                    currHdn = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChangedEventHandler,second,handler);
                }
                while(currHdn != handler);
            }
        }
    }
}
