using System;
using System.Windows.Forms;

namespace SysLib.Forms
{
    /// <summary>
    /// Form that shows, hides and raises itself without taking the focus from the window the user
    /// is working in; it is activated only when asked through InternalFocusWindow.
    /// </summary>
    public class NoActivateFormBase : Form
    {
        public NoActivateFormBase()
        {
        }

        /// <summary>
        /// Showing never activates the window.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Shows the window where it is, without activating it.
        /// </summary>
        protected void InternalShowWindow()
        {
            if (this.IsDisposed)
                return;
            if (!this.Visible)
                this.Show();
        }

        protected void InternalHideWindow()
        {
            if (this.IsDisposed)
                return;
            if (this.Visible)
                this.Hide();
        }

        /// <summary>
        /// The one call that does take the focus: the window is shown if hidden, then activated.
        /// </summary>
        protected void InternalFocusWindow()
        {
            if (this.IsDisposed)
                return;
            InternalShowWindow();
            this.Activate();
            this.Focus();
        }

        /// <summary>
        /// Keeps the window above all others and raises it to the top of the z-order, still
        /// without activating it.
        /// </summary>
        protected void InternalBringTopMost()
        {
            if (this.IsDisposed)
                return;
            if (!this.TopMost)
                this.TopMost = true;
            if (this.Visible)
                this.BringToFront();
        }
    }
}
