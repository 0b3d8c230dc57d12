using System;
using System.Windows.Forms;
using SysLib.Dde.Foundation.Advanced.Monitor;

namespace SysLib.Dde.Advanced.Monitor {
    /// <summary>
    /// Wraps a DdemlActivityEventArgs. TaskHandle is read from it on each access.
    /// </summary>
    public abstract class DdeActivityEventArgs : DdeEventArgs {
        DdemlActivityEventArgs _DdemlObject;
        internal DdeActivityEventArgs(DdemlActivityEventArgs args) {
            this._DdemlObject = args;
        }
        public IntPtr TaskHandle {
            get { return _DdemlObject.TaskHandle; }
        }
    }
    public sealed class DdeMessageActivityEventArgs : DdeActivityEventArgs {
        DdemlMessageActivityEventArgs _DdemlObject;
        internal DdeMessageActivityEventArgs(DdemlMessageActivityEventArgs args)
            : base(args) {
            this._DdemlObject = args;
        }
        public DdeMessageActivityKind Kind {
            // Cast by numeric value, so both enums must keep matching values.
            get { return (DdeMessageActivityKind)_DdemlObject.Kind; }
        }

        public Message Message {
            get { return _DdemlObject.Message; }
        }
    }
}
