/*
 * Defines a window that is shown without taking focus, can be dragged with the left mouse button,
 * and holds a MenuCommandBar that it refreshes as it moves. A left press records the cursor's
 * client position. Each move during the drag shifts Location by how far the cursor has drifted
 * from that point. The release applies one last shift and clears the drag state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTor.Forms
{
    public class CommandBarWindowBase : TelreTorPNGWindowBase
    {
        private MenuCommandBar _commandBar;
        protected MenuCommandBar CommandBar
        {
            get { return _commandBar; }
        }



        private bool _mouseDown = false;
        private Point _mouseDownPt = Point.Empty;


        #region (De)Constructor

        /// <summary>
        /// Private, so every instance is built through the overload that takes the command bar.
        /// </summary>
        private CommandBarWindowBase()
            : base()
        {
        }

        public CommandBarWindowBase(MenuCommandBar commandBar)
            : this()
        {
            _commandBar = commandBar;
        }

        protected override void Dispose(bool disposing)
        {
            // Only drops the reference; the command bar itself is not disposed here.
            _commandBar = null;
            base.Dispose(disposing);
        }

        #endregion

        #region ProtecteD (Over)Ride

        protected override bool ShowWithoutActivation
        {
            get
            {
                // Showing the window leaves focus with whichever window was already active.
                return true;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _mouseDownPt = new Point (e.X, e.Y);
                _mouseDown = true;
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_mouseDown)
            {
                // The grab point stays under the cursor: pressing at (10, 5) and moving to (14, 7)
                // moves the window 4 right and 2 down.
                Location = new Point(this.Location.X + (e.X - _mouseDownPt.X),
                                     this.Location.Y + (e.Y - _mouseDownPt.Y));

                // Refresh the command bar locations/sizes.
                if (_commandBar != null)
                    _commandBar.Refresh();
            }

            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Location = new Point(this.Location.X + (e.X - _mouseDownPt.X),
                                     this.Location.Y + (e.Y - _mouseDownPt.Y));

                // Refresh command bar.
                if (_commandBar != null)
                    _commandBar.Refresh();

                // Ends the drag, so later plain mouse moves no longer relocate the window.
                _mouseDown = false;
                _mouseDownPt = Point.Empty;
            }
            base.OnMouseUp(e);
        }

        #endregion
    }
}
