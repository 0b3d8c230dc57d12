using System;
using System.ComponentModel;

namespace SysLib.Reflection
{
    /// <summary>
    /// Calls each method of a delegate's invocation list. A target that is a control (an
    /// ISynchronizeInvoke that requires it) is called on its own thread, so events raised from
    /// worker threads may update windows.
    /// </summary>
    public static class DelegateInvoker
    {
        /// <summary>
        /// Invokes every method of the delegate with the given arguments and returns the result of
        /// the last one. A null delegate returns null.
        /// </summary>
        public static object Invoke(Delegate method, params object[] args)
        {
            if (method == null)
                return null;

            object result = null;
            foreach (Delegate d in method.GetInvocationList())
            {
                ISynchronizeInvoke sync = d.Target as ISynchronizeInvoke;
                if (sync != null && sync.InvokeRequired)
                {
                    System.Windows.Forms.Control control = sync as System.Windows.Forms.Control;
                    // A window that is closing or not yet created cannot take the call.
                    if (control != null && (control.IsDisposed || !control.IsHandleCreated))
                        continue;
                    result = sync.Invoke(d, args);
                }
                else
                {
                    result = d.DynamicInvoke(args);
                }
            }
            return result;
        }
    }
}
