/*
 * Paints a themed control as a pill shape: a bar with half-circle ends, or a single circle when
 * the area is square. DrawBase fills the full rectangle with a dark mix of ThemeColor, or a fixed
 * color when disabled. Each state method then fills a pill inset by one pixel, so when both layers
 * are drawn a one-pixel ring of the base color frames the result. Normal and mouse-over add a
 * second pill inset by four pixels with a white-topped gradient as a highlight, mouse-down uses
 * one symmetric gradient, and disabled uses one flat color. Every shape is filled through
 * FillPill.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SysLib.Drawing.Utils;

namespace SysLib.Drawing.Themes
{
    public class Aqua : ThemeDrawing
    {
        public Aqua()
        {
        }

        ~Aqua()
        {
        }

        /// <summary>
        /// Fills rect as two end circles joined by a rectangle along the longer side. For a 100x20
        /// rect at (0,0) the circles are (0,0,20,20) and (80,0,20,20), and the middle rectangle is
        /// (10,0,80,20), running between the circle centers. Smoothing is set to HighQuality only
        /// for the ellipses and restored before the rectangle, so the caller's mode is back in
        /// place on return. With an odd short side, Height / 2 rounds down, so 21 gives 10.
        /// </summary>
        private void FillPill(Graphics Canvas, Brush b, Rectangle rect)
        {
            //draw the "rounded rect"
            SmoothingMode old = Canvas.SmoothingMode;
            if (rect.Width > rect.Height)
            {
                Canvas.SmoothingMode = SmoothingMode.HighQuality;
                Canvas.FillEllipse(b, new Rectangle(rect.Left, rect.Top, rect.Height, rect.Height));
                Canvas.FillEllipse(b, new Rectangle(rect.Left + rect.Width - rect.Height, rect.Top, rect.Height, rect.Height));
                Canvas.SmoothingMode = old;
                Canvas.FillRectangle(b, new Rectangle(rect.Left + rect.Height / 2, rect.Top, rect.Width - rect.Height, rect.Height));
            }
            else if (rect.Width < rect.Height)
            {
                Canvas.SmoothingMode = SmoothingMode.HighQuality;
                Canvas.FillEllipse(b, new Rectangle(rect.Left, rect.Top, rect.Width, rect.Width));
                Canvas.FillEllipse(b, new Rectangle(rect.Left, rect.Top + rect.Height - rect.Width, rect.Width, rect.Width));
                Canvas.SmoothingMode = old;
                Canvas.FillRectangle(b, new Rectangle(rect.Left, rect.Top + rect.Width / 2, rect.Width, rect.Height - rect.Width));
            }
            else if (rect.Width == rect.Height)
            {
                Canvas.SmoothingMode = SmoothingMode.HighQuality;
                Canvas.FillEllipse(b, rect);
                Canvas.SmoothingMode = old;
            }
        }

        protected override void DrawBase(Graphics Canvas, Rectangle drawingRectangle, States state, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            //we paint over the "transparent" pixels
            Color c;
            // Disabled uses a fixed color that ignores ThemeColor; any other state passes black,
            // ThemeColor and 70 to OpacityMix.
            if (state == States.Disabled)
            {
                c = Color.FromArgb(201, 199, 186);
            }
            else
            {
                c = ColorFunctions.OpacityMix(Color.Black, ThemeColor, 70);
            }
            // This fill covers the whole drawingRectangle with no inset, unlike the state methods,
            // so its outermost pixels stay visible around their one-pixel-inset fills.
            using (SolidBrush b = new SolidBrush(c))
            {
                FillPill(Canvas, b, drawingRectangle);
            }
        }

        protected override void DrawNormalState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // These are five gradient stops from top (c1) to bottom (c5). c1 and c2 combine white
            // with soft-light mixes of ThemeColor against black and dark gray, c3 and c4 use mid
            // and light gray, and c5 is a soft-light mix with white passed through OverlayMix.
            Color c1 = ColorFunctions.OpacityMix(Color.White, ColorFunctions.SoftLightMix(ThemeColor, Color.Black, 100), 40);
            Color c2 = ColorFunctions.OpacityMix(Color.White, ColorFunctions.SoftLightMix(ThemeColor, Color.FromArgb(64, 64, 64), 100), 20);
            Color c3 = ColorFunctions.SoftLightMix(ThemeColor, Color.FromArgb(128, 128, 128), 100);
            Color c4 = ColorFunctions.SoftLightMix(ThemeColor, Color.FromArgb(192, 192, 192), 100);
            Color c5 = ColorFunctions.OverlayMix(ColorFunctions.SoftLightMix(ThemeColor, Color.White, 100), Color.White, 75);
            //ColorBlend is the way to go
            ColorBlend c = new ColorBlend();
            c.Colors = new Color[] { c1, c2, c3, c4, c5 };
            // Colors and Positions must have the same length and run from 0 to 1, or GDI+ rejects
            // the blend when it is assigned to InterpolationColors.
            c.Positions = new float[] { 0, 0.25f, 0.50f, 0.75f, 1 };
            // The gradient is vertical, since both points share x and run from Top to Top + Height
            // - 1. The two end colors given here are replaced once InterpolationColors is set.
            using (LinearGradientBrush b = new LinearGradientBrush(new Point(drawingRectangle.Left + 1, drawingRectangle.Top), new Point(drawingRectangle.Left + 1, drawingRectangle.Top + drawingRectangle.Height - 1), c1, c5))
            {
                b.InterpolationColors = c;
                b.GammaCorrection = true;
                // The outer pill is inset one pixel on each side, so a 60x24 control gives
                // (Left+1, Top+1, 58, 22).
                FillPill(Canvas, b, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
            // The second pass reuses the blend with white at the top and no c2 stop. The first
            // brush is already disposed, so changing c affects only the next brush.
            c1 = Color.White;
            c.Colors = new Color[] { c1, c3, c4, c5 };
            c.Positions = new float[] { 0, 0.5f, 0.75f, 1 };
            using (LinearGradientBrush b = new LinearGradientBrush(new Point(drawingRectangle.Left + 1, drawingRectangle.Top), new Point(drawingRectangle.Left + 1, drawingRectangle.Top + drawingRectangle.Height - 1), c1, c5))
            {
                b.InterpolationColors = c;
                b.GammaCorrection = true;
                // This pill is inset four pixels per side, so 8 comes off each dimension. A 60x24
                // control gets a 52x16 highlight, leaving a three-pixel band of the first gradient
                // around it.
                FillPill(Canvas, b, new Rectangle(drawingRectangle.Left + 4, drawingRectangle.Top + 4, drawingRectangle.Width - 8, drawingRectangle.Height - 8));
            }
            
        }

        protected override void DrawMouseOverState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // This uses the same two-pass layout as DrawNormalState, but every stop is derived
            // from c0 instead of ThemeColor. c0 is ThemeColor soft-light mixed with white at 60.
            Color c0 = ColorFunctions.SoftLightMix(ThemeColor, Color.White, 60);
            Color c1 = ColorFunctions.OpacityMix(Color.White, ColorFunctions.SoftLightMix(c0, Color.Black, 100), 40);
            Color c2 = ColorFunctions.OpacityMix(Color.White, ColorFunctions.SoftLightMix(c0, Color.FromArgb(64, 64, 64), 100), 20);
            Color c3 = ColorFunctions.SoftLightMix(c0, Color.FromArgb(128, 128, 128), 100);
            Color c4 = ColorFunctions.SoftLightMix(c0, Color.FromArgb(192, 192, 192), 100);
            Color c5 = ColorFunctions.OverlayMix(ColorFunctions.SoftLightMix(c0, Color.White, 100), Color.White, 75);
            //ColorBlend is the way to go
            ColorBlend c = new ColorBlend();
            c.Colors = new Color[] { c1, c2, c3, c4, c5 };
            c.Positions = new float[] { 0, 0.25f, 0.50f, 0.75f, 1 };
            using (LinearGradientBrush b = new LinearGradientBrush(new Point(drawingRectangle.Left + 1, drawingRectangle.Top), new Point(drawingRectangle.Left + 1, drawingRectangle.Top + drawingRectangle.Height - 1), c1, c5))
            {
                b.InterpolationColors = c;
                b.GammaCorrection = true;
                FillPill(Canvas, b, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
            // Here c2 is the variable reset to white; c1 keeps its computed value, and only c2
            // through c5 feed the highlight pass.
            c2 = Color.White;
            c.Colors = new Color[] { c2, c3, c4, c5 };
            c.Positions = new float[] { 0, 0.5f, 0.75f, 1 };
            using (LinearGradientBrush b = new LinearGradientBrush(new Point(drawingRectangle.Left + 1, drawingRectangle.Top), new Point(drawingRectangle.Left + 1, drawingRectangle.Top + drawingRectangle.Height - 1), c2, c5))
            {
                b.InterpolationColors = c;
                b.GammaCorrection = true;
                FillPill(Canvas, b, new Rectangle(drawingRectangle.Left + 4, drawingRectangle.Top + 4, drawingRectangle.Width - 8, drawingRectangle.Height - 8));
            }
        }

        protected override void DrawMouseDownState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // A single pass with no highlight. Both end stops are the same black mix of
            // ThemeColor, with ThemeColor itself at the midpoint, so the gradient is symmetric
            // about the center line.
            ColorBlend c = new ColorBlend();
            c.Colors = new Color[] { ColorFunctions.OpacityMix(Color.Black, ThemeColor, 25), ThemeColor, ColorFunctions.OpacityMix(Color.Black, ThemeColor, 25) };
            c.Positions = new float[] { 0, 0.5f, 1 };
            using (LinearGradientBrush b = new LinearGradientBrush(new Point(drawingRectangle.Left + 1, drawingRectangle.Top), new Point(drawingRectangle.Left + 1, drawingRectangle.Top + drawingRectangle.Height - 1), ColorFunctions.OpacityMix(Color.Black, ThemeColor, 25), ColorFunctions.OpacityMix(Color.Black, ThemeColor, 25)))
            {
                b.InterpolationColors = c;
                b.GammaCorrection = true;
                FillPill(Canvas, b, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
        }

        protected override void DrawFocusedState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // The focused state looks identical to the normal state; isControlFocus is passed on,
            // but DrawNormalState does not read it.
            DrawNormalState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
        }

        protected override void DrawDisableState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor,bool isControlFocus)
        {
            // A flat fill in a fixed color, inset by one pixel like the other states; ThemeColor
            // is not used.
            using (SolidBrush b = new SolidBrush(Color.FromArgb(245, 244, 234)))
            {
                FillPill(Canvas, b, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
        }

        public override bool SupportBlink()
        {
            return true;
        }
    }
}
