/*
 * Implements ISynchronizeInvoke explicitly by forwarding each call to the main form of an
 * ApplicationContext, so delegates run on that form's thread. The context defaults to
 * ApplicationManager.Instance. MainForm yields null when the context or its form is missing,
 * disposed or disposing. In that case each interface member skips the form and returns null, or
 * false for InvokeRequired.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Office
{
    public abstract class COMSynchronizeInvokeBase : COMLogableBase, ISynchronizeInvoke
    {
        #region ISynchronizeInvoke 멤버

        IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
        {
            if (MainForm == null)
            {
                // With no usable form the delegate is never queued, and null is returned in place
                // of an IAsyncResult.
                return null;
            }

            return MainForm.BeginInvoke(method, args);
        }

        object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
        {
            if (MainForm == null)
            {
                return null;
            }

            return MainForm.EndInvoke(result);
        }

        object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
        {
            if (MainForm == null)
            {
                return null;
            }

            return MainForm.Invoke(method, args);
        }

        bool ISynchronizeInvoke.InvokeRequired
        {
            get 
            {
                if (MainForm == null)
                {
                    return false;
                }
                
                return MainForm.InvokeRequired;
            }
        }
        #endregion


        /// <summary>
        /// Starts as the shared ApplicationManager instance; the Context setter can replace it,
        /// including with null.
        /// </summary>
        private ApplicationContext _context = ApplicationManager.Instance;

        [Browsable(false)]
        public ApplicationContext Context
        {
            get { return _context; }
            set
            {
                if (_context != value)
                {
                    _context = value;
                }
            }
        }

        [Browsable(false)]
        public Form MainForm
        {
            get
            {
                if (_context == null || _context.MainForm == null ||
                    _context.MainForm.IsDisposed || _context.MainForm.Disposing)
                {
                    return null;
                }

                return _context.MainForm;
            }
        }
    }
}
