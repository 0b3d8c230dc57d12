/*
 * Paints a themed button face in a flat, layered style, where every layer is a solid fill drawn
 * through FillPlate so that each one has clipped corners. The colors come from ThemeColor, a
 * darkened shade of it, and white. Later fills cover earlier ones, so the insets and sizes of the
 * stacked rectangles decide which one-pixel edges stay visible. The pressed state moves the dark
 * lines to the top-left. Mouse-over, focused and disabled states repaint exactly like the normal
 * state, and neither BackColor nor isControlFocus changes any output here.
 */
using System.Drawing;
using System.Windows.Forms;
using SysLib.Drawing.Utils;

namespace SysLib.Drawing.Themes
{
    public class Macintosh : ThemeDrawing
    {
        public Macintosh()
        {
        }

        ~Macintosh ()
        {
        }

        /// <summary>
        /// Fills the rectangle as two overlapping bands, one a pixel shorter at top and bottom and
        /// one a pixel narrower at left and right, so only the four corner pixels stay unpainted.
        /// For (0,0,10,6) the first band covers x 0..9, y 1..4 and the second covers x 1..8, y
        /// 0..5, which leaves (0,0), (9,0), (0,5) and (9,5) untouched.
        /// </summary>
        private void FillPlate(Graphics Canvas, Brush b, Rectangle rect)
        {
            Canvas.FillRectangle(b, rect.Left, rect.Top + 1, rect.Width, rect.Height - 2);
            Canvas.FillRectangle(b, rect.Left + 1, rect.Top, rect.Width - 2, rect.Height);
        }

        protected override void DrawBase(Graphics Canvas, Rectangle drawingRectangle, States state, Color BackColor, Color ThemeColor,
            bool isControlFocus)
        {

            // Covers the whole rectangle, corners clipped, with a darkened shade of ThemeColor;
            // the state argument does not affect what is drawn.
            using (SolidBrush b = new SolidBrush(ColorFunctions.OpacityMix(Color.Black, ColorFunctions.SoftLightMix(ThemeColor, Color.Black, 100), 50)))
            {
                FillPlate(Canvas, b, drawingRectangle);
            }

        }

        /// <summary>
        /// Draws four stacked plates and then two shadow lines. For a 20x20 rectangle at the
        /// origin, the dark background covers x 1..18, the ThemeColor border x 1..17, the white
        /// plate x 2..17 and the inner ThemeColor plate x 3..17, with the same ranges on y.
        /// </summary>
        protected override void DrawNormalState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Fundo
            using (SolidBrush b = new SolidBrush(ColorFunctions.OpacityMix(Color.Black, ColorFunctions.SoftLightMix(ThemeColor, Color.Black, 100), 30)))
            {
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            // Borda interna da caixa
            using (SolidBrush b = new SolidBrush(ThemeColor))
            {
                // One pixel narrower than the background plate, so the background shade stays
                // visible as a single column on the right and a single row at the bottom.
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }

            // Fundo da caixa
            using (SolidBrush b = new SolidBrush(Color.White))
            {
                // Covered by the next plate everywhere except its left column and top row, which
                // remain as a one-pixel white highlight.
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }

            // Interna da caixa
            using (SolidBrush b = new SolidBrush(ThemeColor))
            {
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 5, drawingRectangle.Height - 5));
            }

            // Borda externa da caixa
            Color c4 = ColorFunctions.SoftLightMix(ThemeColor, Color.Black, 50);
            using (Pen p = new Pen(c4))
            {
                // Bottom shadow on row Top+Height-3, the last row of the ThemeColor border plate,
                // running from Left+1 to Left+Width-4; the next line adds the matching right
                // shadow on column Left+Width-3.
                Canvas.DrawLine(p, drawingRectangle.Left + 1, drawingRectangle.Top + drawingRectangle.Height - 3, drawingRectangle.Left + drawingRectangle.Width - 4, drawingRectangle.Top + drawingRectangle.Height - 3);
                Canvas.DrawLine(p, drawingRectangle.Left + drawingRectangle.Width - 3, drawingRectangle.Top + 1, drawingRectangle.Left + drawingRectangle.Width - 3, drawingRectangle.Top + drawingRectangle.Height - 4);
            }

        }

        protected override void DrawMouseOverState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Hovering gives no visual change in this theme.
            DrawNormalState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
        }

        /// <summary>
        /// Uses the same layer order as the normal state, but shifted so the highlight falls on the
        /// right and bottom and the shadow on the top and left. For 20x20, the c1 plate covers x
        /// 2..18, the tinted plate x 2..17 and the inner c1 plate x 2..16.
        /// </summary>
        protected override void DrawMouseDownState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Fundo
            Color c1 = ColorFunctions.OpacityMix(Color.Black, ColorFunctions.SoftLightMix(ThemeColor, Color.Black, 100), 30);
            // A further-darkened c1, so the pressed background is deeper than the normal one.
            using (SolidBrush b = new SolidBrush(ColorFunctions.SoftLightMix(c1, Color.Black, 75)))
            {
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            // Borda interna da caixa
            using (SolidBrush b = new SolidBrush(c1))
            {
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }

            // Fundo da caixa
            using (SolidBrush b = new SolidBrush(ColorFunctions.OpacityMix(Color.White, c1, 15)))
            {
                // Only the right column and bottom row of this white-tinted plate stay visible,
                // because the next plate covers the rest.
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }

            // Interna da caixa
            using (SolidBrush b = new SolidBrush(c1))
            {
                FillPlate(Canvas, b, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 5, drawingRectangle.Height - 5));
            }

            Color c4 = ColorFunctions.SoftLightMix(c1, Color.Black, 25);
            using (Pen p = new Pen(c4))
            {
                // Shadow down the left edge at column Left+2 and across the top at row Top+2, each
                // starting one pixel past the corner; together they invert the bottom-right shadow
                // used in the normal state.
                Canvas.DrawLine(p, drawingRectangle.Left + 2, drawingRectangle.Top + 3, drawingRectangle.Left + 2, drawingRectangle.Top + drawingRectangle.Height - 2);
                Canvas.DrawLine(p, drawingRectangle.Left + 3, drawingRectangle.Top + 2, drawingRectangle.Left + drawingRectangle.Width - 2, drawingRectangle.Top + 2);
            }

        }

        protected override void DrawFocusedState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Focus gets no visual change in this theme.
            DrawNormalState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
        }
        
        protected override void DrawDisableState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Disabled controls are drawn the same as normal ones here.
            DrawNormalState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
        }
    }
}
