/*
 * Implements ISynchronizeInvoke by forwarding to the main form of an ApplicationContext, which
 * starts as ApplicationManager.Instance and can be replaced through Context. MainForm yields null
 * when there is no context, no main form, or when that form is disposed or being disposed; each
 * ISynchronizeInvoke member then returns null or false instead of forwarding. Wait loops until the
 * given time has passed and calls ApplicationManager.DoEvents on each pass.
 */
using System;
using System.ComponentModel  ;
using System.Windows.Forms;

namespace SysLib.Services
{
    /// <summary>
    /// Marshals calls to the thread of the application's main form.
    /// </summary>
    public abstract class SynchronizeBase : ISynchronizeInvoke
    {
        #region ISynchronizeInvoke Members

        /// <summary>
        /// Set from ApplicationManager.Instance when each instance is constructed.
        /// </summary>
        ApplicationContext _context = ApplicationManager.Instance;


        IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
        {
            if (MainForm == null)
            {
                // With no usable main form nothing is queued, and the caller gets a null
                // IAsyncResult.
                return null ;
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
                return MainForm.InvokeRequired ;
            }
        }

        /// <summary>
        /// Application Context 
        /// </summary>
        public ApplicationContext Context
        {
            get { return _context; }
            set 
            {
                if ( _context != value )
                {
                    _context = value ;
                }
            }
        }

        /// <summary>
        /// Wait a period.
        /// </summary>
        /// <param name="ms"></param>
        public void Wait(int ms)
        {
            // Elapsed time counts from this moment; ms of zero or less skips the loop, and
            // Wait(500) loops until at least 500 ms have passed.
            DateTime dt = DateTime.Now;
            TimeSpan ts = DateTime.Now - dt;
            int sum = 0;

            while (ts.TotalMilliseconds < ms )
            {
                sum = 0;
                for (int i = 0; i < 100; i++)
                {
                    sum = sum + i;
                }
                // Called on every pass, so the time spent waiting depends on both the clock and
                // how long this call takes.
                ApplicationManager.DoEvents();
                ts = DateTime.Now - dt;
            }

        }

        #endregion
        #region Getter Setter

        public Form MainForm
        {
            get 
            {
                // The checks run in this order so that a null context or form is never
                // dereferenced.
                if (_context == null || _context.MainForm == null ||  
                    _context.MainForm.IsDisposed || _context.MainForm.Disposing)
                {
                    return null;
                }

                return _context.MainForm ; 

            } 
        }
        #endregion
        #region Conscturctors
        /// <summary>
        /// Constructor
        /// </summary>
        protected SynchronizeBase() { }
        #endregion

    }
}
