/*
 * Draws a flat highlight box only on mouse-over and mouse-down. Each of these fills the whole
 * rectangle with ThemeColor, then fills an area inset by one pixel with another color, leaving a
 * one-pixel ThemeColor border. Base, normal and disabled draw nothing. Focused draws only the
 * dotted focus outline, which the two active states also add last when isControlFocus is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SysLib.Drawing.Utils;

namespace SysLib.Drawing.Themes
{
    public class OfficeXP : ThemeDrawing
    {
        public OfficeXP()
        {
        }

        ~OfficeXP()
        {
        }

        /// <summary>
        /// Draws a dotted black outline at alpha 128, because Convert.ToInt32 rounds 127.5 half to
        /// even. It sits three pixels inside each edge; the -7 allows for DrawRectangle covering
        /// one pixel more than its width.
        /// </summary>
        private void DrawFocusRectangle(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor)
        {
            using (Pen b = new Pen(Color.FromArgb(Convert.ToInt32(127.5), Color.Black)))
            {
                b.DashStyle = DashStyle.Dot;
                Canvas.DrawRectangle(b, drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 7, drawingRectangle.Height - 7);
            }
        }

        protected override void DrawBase(Graphics Canvas, Rectangle drawingRectangle, States state, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
        }

        protected override void DrawNormalState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
        }

        protected override void DrawMouseOverState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            using (SolidBrush b1 = new SolidBrush(ThemeColor))
            {
                Canvas.FillRectangle(b1, drawingRectangle);
            }
            // White at alpha 191 ((int)191.25 truncates) is blended over the ThemeColor fill,
            // lightening the interior. The one-pixel inset keeps the unblended ThemeColor border.
            using (SolidBrush b2 = new SolidBrush(Color.FromArgb((int)191.25, Color.White)))
            {
                Canvas.FillRectangle(b2, drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2);
            }
            if (isControlFocus) DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
        }

        protected override void DrawMouseDownState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            using (SolidBrush b1 = new SolidBrush(ThemeColor))
            {
                Canvas.FillRectangle(b1, drawingRectangle);
            }
            // The inner color combines white and ThemeColor through OpacityMix with 75, then
            // passes the result and black through OverlayMix with 50. It is drawn inside the same
            // one-pixel ThemeColor border.
            using (SolidBrush b2 = new SolidBrush(ColorFunctions.OverlayMix(ColorFunctions.OpacityMix(Color.White, ThemeColor, 75), Color.Black, 50)))
            {
                Canvas.FillRectangle(b2, drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2);
            }
            if (isControlFocus) DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
        }

        protected override void DrawFocusedState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
        }

        protected override void DrawDisableState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
        }
    }
}
