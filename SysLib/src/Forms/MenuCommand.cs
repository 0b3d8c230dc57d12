/*
 * Abstract base for one command on a menu command bar. Subclasses supply the drawing, sizing and
 * positioning, and the base owns the MenuWindow that shows the command. Show creates that window
 * lazily, then redraws the command, refreshes the owning bar and positions the window. The window
 * becomes visible only when the owner's command bar already has a window. Hover changes trigger
 * the same redraw sequence, and Dispose tears the window down.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SysLib.Drawing;

namespace SysLib.Forms
{
    public abstract class MenuCommand : IDisposable
    {
        protected abstract void UpdateWindowBitmap();
        protected abstract void UpdateWindowPosition();
        public abstract System.Drawing.Size GetSize();
        public abstract int DrawCommand(Graphics canvas, Rectangle commandBarClientRectangle, int xOffset);
        private MenuWindow _window;
        private MenuCommandCollection _owner;
        /// <summary>
        /// Set and read by other code; -1 is the initial value before anything assigns it.
        /// </summary>
        private int _xRelativePos =-1;
        private bool _isMouseHover;

        public MenuCommand()
        {
        }

        ~MenuCommand()
        {
            // Only the subclass hook runs from the finalizer; the window is closed only by an
            // explicit Dispose.
            this.Dispose(false);
        }

        protected internal void SetOwner(MenuCommandCollection value)
        {
            _owner= value;
        }

        protected internal MenuCommandCollection Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Converts the screen cursor position into the window's client coordinates and tests it
        /// against the client area. Returns false while no window exists.
        /// </summary>
        protected internal bool IsMouseContains()
        {
            if (_window == null) return false;
            Point pos = _window.PointToClient(Cursor.Position);
            return _window.ClientRectangle.Contains(pos);
        }

        protected internal bool IsMouseHover
        {
            get { return _isMouseHover; }
            // Redraws only on a real change, so setting the same value repeatedly costs nothing.
            set
            {
                if (_isMouseHover != value)
                {
                    _isMouseHover = value;
                    UpdateWindow();
                }
            }
        }

        /// <summary>
        /// Internal entry point that lets collection or bar code raise the protected OnMouseDown
        /// hook.
        /// </summary>
        internal void CallMouseDown(MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        protected virtual void OnMouseDown(MouseEventArgs e) { }

        protected internal int XRelativePos
        {
            get
            {
                return _xRelativePos;
            }
            set
            {
                _xRelativePos = value;
            }
        }

        protected internal MenuWindow Window
        {
            get
            {
                return _window;
            }
        }

        private void RefreshCommandBar()
        {
            if (_owner != null && _owner.CommandBar != null)
                _owner.CommandBar.Show(false, false);
        }

        /// <summary>
        /// Order matters: the bitmap is redrawn first, then the command bar is refreshed, and only
        /// then is the window repositioned, presumably against the refreshed bar.
        /// </summary>
        protected void UpdateWindow()
        {
            this.UpdateWindowBitmap();
            this.RefreshCommandBar();
            this.UpdateWindowPosition();
        }

        internal void UpdateWindowPositionInternal()
        {
            UpdateWindowPosition();
        }

        protected internal void BringToFront()
        {
            if (_window != null && _window.Visible)
                _window.BringToFront();
        }

        #region IDisposable Members

        /// <summary>
        /// Runs the subclass cleanup first, then closes and disposes the window, ignoring any
        /// exception so that disposal always finishes. It also clears the owner link.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            if (_window != null)
            {
                try
                {
                    _window.Close();
                    _window.Dispose();
                }
                catch
                {
                }
            }
            _window = null;
            _owner = null;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        /// <summary>
        /// Creates the window on first call and keeps it afterwards. The window is shown only when
        /// the owner, its command bar and the bar's window all exist; otherwise it stays hidden.
        /// </summary>
        public void Show()
        {
            if (_window == null) _window = new MenuWindow(this);
            if (_window != null)
            {
                this.UpdateWindow();
                this.UpdateWindowPosition();
                if (_window != null && _owner != null && _owner.CommandBar != null  && _owner.CommandBar.Window != null)
                {
                    _window.Show();
                    return;
                }
                _window.Hide();
            }
        }

        public void Hide()
        {
            if (_window != null)
            {
                _window.Hide();
            }
        }
    }
}
