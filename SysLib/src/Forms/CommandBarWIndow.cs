/*
 * Hosts a menu command bar in a topmost window that has no taskbar entry, does not take focus when
 * shown, and can be dragged with the left mouse button. Mouse down records the grab point. Each
 * mouse move while held shifts the window by the cursor's offset from that point and refreshes the
 * bar. Mouse up applies a last shift and clears the drag state.
 */
using System.Windows.Forms;
using System.Drawing;

namespace SysLib.Forms
{
    public class CommandBarWIndow : PerPixelAlphaForm
    {
        MenuCommandBar _commandBar;
        bool _mouseDown;
        /// <summary>
        /// Grab point in client coordinates, reset to empty on release.
        /// </summary>
        Point _mouseDownPt = Point.Empty;
        private CommandBarWIndow()
        {
            // Owner painting done only in WM_PAINT avoids a separate background erase, which
            // reduces flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            UpdateStyles();

            // Manual placement keeps whatever Location the caller assigns.
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            ShowInTaskbar = false;
        }

        /// <param name="commandBar"></param>
        public CommandBarWIndow(MenuCommandBar commandBar)
            :this()
        {
            _commandBar = commandBar;
        }

        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            _commandBar = null;
            base.Dispose(disposing);
        }

        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _mouseDownPt = new Point(e.X, e.Y);
                _mouseDown = true;
            }
            base.OnMouseDown(e);
        }

        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_mouseDown)
            {
                // Grabbed at (10,5), cursor now at client (25,5): the window moves 15 pixels
                // right, which puts the grab point back under the cursor.
                Location = new Point(Location.X + (e.X - _mouseDownPt.X), Location.Y + (e.Y - _mouseDownPt.Y));
                if (_commandBar != null)
                {
                    _commandBar.Refresh();
                }
            }
            base.OnMouseMove(e);
        }

        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Location = new Point(Location.X + (e.X - _mouseDownPt.X), Location.Y + (e.Y - _mouseDownPt.Y));
                if (_commandBar != null)
                {
                    _commandBar.Refresh();
                }
                // Ending the drag stops later mouse moves from shifting the window.
                _mouseDown = false;
                _mouseDownPt = Point.Empty;
            }
            base.OnMouseUp(e);
        }
    }
}
