/*
 * Event argument types that carry text for an external process: one holds text that was received
 * and is read-only, and the other holds an input command together with an exit flag that handlers
 * may change.
 */
namespace SysLib.Components {
    using System.Diagnostics;
    using System.ComponentModel;

    #region < ExternalProcess Arguments >
    public class ProcessReceivedEventArgs {
        // Declare
        private string _text = string.Empty;

        #region < Constructor & Destructors >
        /// <summary>
        /// Being private, this constructor forces outside callers to supply the text through the
        /// public overload, which chains here first.
        /// </summary>
        private ProcessReceivedEventArgs() {
        }
        public ProcessReceivedEventArgs(string text) : this() {
            _text = text;
        }
        ~ProcessReceivedEventArgs() {
        }
        #endregion

        #region < Properties >
        [Description("Get Received Text."), Category("Process")]
        public string ReceivedText { get { return _text; } }
        #endregion
    }
    public class ProcessVerifyEventArgs {
        // Declare
        private bool    _isExit;
        private string  _text = string.Empty;

        #region < Constructor & Destructors >
        private ProcessVerifyEventArgs() { 
        }
        public ProcessVerifyEventArgs(string text) : this() {
            _text = text;
        }
        ~ProcessVerifyEventArgs() { 
        }
        #endregion

        #region < Properties >
        [Description("Get Input Command Text to verify."), Category("Process")]
        public string InputCommandText { get { return _text; } }
        /// <summary>
        /// The only writable member of either class, so a handler can record whether the command
        /// means exit.
        /// </summary>
        [Description("Get/Set Is Input command is Exit command."), Category("Process")]
        public bool IsExit { get { return _isExit; } set { _isExit = value; } }
        #endregion
    }
    #endregion
}
