/*
 * Draws a flat button that shows a frame only on pointer or focus activity; base, normal and
 * disabled draw nothing. Mouse-over draws light top and left edges and dark bottom and right
 * edges. Mouse-down swaps those sides, and both states then lay a very faint black wash over the
 * whole area. Focused draws the mouse-over arrangement more faintly, with no wash. The dotted
 * outline from DrawFocusRectangle is always drawn when focused, and in mouse-over and mouse-down
 * only when isControlFocus is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SysLib.Drawing.Utils;

namespace SysLib.Drawing.Themes
{
    public class Hover3D : ThemeDrawing
    {
        public Hover3D()
        {
        }

        ~Hover3D()
        {
        }

        /// <summary>
        /// Draws a dotted black outline at alpha 128, because Convert.ToInt32(127.5) rounds half to
        /// even. DrawRectangle covers Width + 1 pixels, so a +3 offset with Width - 7 leaves equal
        /// three-pixel gaps: at x 0 with width 50 the outline spans x 3 to 46, and the last column
        /// is 49.
        /// </summary>
        private void DrawFocusRectangle(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor)
        {
            using (Pen b = new Pen(Color.FromArgb(Convert.ToInt32(127.5), Color.Black)))
            {
                b.DashStyle = DashStyle.Dot;
                Canvas.DrawRectangle(b, drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 7, drawingRectangle.Height - 7);
            }
        }

        protected override void DrawBase(Graphics Canvas, Rectangle drawingRectangle, States state, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
        }

        protected override void DrawNormalState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
        }

        protected override void DrawMouseOverState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // The focus outline is drawn first here, so the edges and wash below paint over it. In
            // DrawMouseDownState it is drawn last and stays on top.
            if (isControlFocus) DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
            // The (int) cast truncates, giving alpha 191 for the white pen and 89 for the black
            // one.
            using (Pen p1 = new Pen(Color.FromArgb((int)191.25, Color.White)))
            {
                using (Pen p2 = new Pen(Color.FromArgb((int)89.25, Color.Black)))
                {
                    // The top and left lines run along the first row and column and reach Left +
                    // Width, one past the last column. The bottom and right lines use Height - 1
                    // and Width - 1, so they land on the last row and column.
                    Canvas.DrawLine(p1, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top);
                    Canvas.DrawLine(p1, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height);
                    Canvas.DrawLine(p2, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top + drawingRectangle.Height - 1);
                    Canvas.DrawLine(p2, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top + drawingRectangle.Height);
                }
            }
            // (int)6.375 truncates to alpha 6, a barely visible darkening. It is drawn after the
            // edges, so it also covers them.
            using (SolidBrush b = new SolidBrush(Color.FromArgb((int)6.375, Color.Black)))
            {
                Canvas.FillRectangle(b, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Width, drawingRectangle.Height);
            }
        }

        protected override void DrawMouseDownState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // The colors swap sides relative to mouse-over: black at alpha 38 on the top and left,
            // white at Convert.ToInt32(165.75) = 166 on the bottom and right.
            using (Pen p1 = new Pen(Color.FromArgb((int)38.25, Color.Black)))
            {
                using (Pen p2 = new Pen(Color.FromArgb(Convert.ToInt32(165.75), Color.White)))
                {
                    Canvas.DrawLine(p1, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top);
                    Canvas.DrawLine(p1, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height);
                    Canvas.DrawLine(p2, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top + drawingRectangle.Height - 1);
                    Canvas.DrawLine(p2, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top + drawingRectangle.Height);
                }
            }
            using (SolidBrush b = new SolidBrush(Color.FromArgb((int)6.375, Color.Black)))
            {
                Canvas.FillRectangle(b, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Width, drawingRectangle.Height);
            }
            if (isControlFocus) DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
        }

        protected override void DrawFocusedState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // Convert.ToInt32 turns 63.75 and 25.5 into 64 and 26, since 25.5 rounds half to even.
            // That gives a fainter copy of the mouse-over frame.
            DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
            using (Pen p1 = new Pen(Color.FromArgb(Convert.ToInt32(63.75), Color.White)))
            {
                using (Pen p2 = new Pen(Color.FromArgb(Convert.ToInt32(25.5), Color.Black)))
                {
                    Canvas.DrawLine(p1, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top);
                    Canvas.DrawLine(p1, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height);
                    Canvas.DrawLine(p2, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top + drawingRectangle.Height - 1);
                    Canvas.DrawLine(p2, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top + drawingRectangle.Height);
                }
            }
        }

        protected override void DrawDisableState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
        }
    }
}
