/*
 * Paints a themed button face from vertical linear gradients, thin translucent edge lines and a
 * dotted focus rectangle. The normal and focused states share a three-stop gradient from lighter
 * to darker ThemeColor tints, with a light top-left edge and a dark bottom-right edge. The hover
 * and pressed states instead derive their color from the inverted ThemeColor. Hover runs light to
 * dark, pressed runs dark to light, and both get a solid outline. The focus rectangle appears on
 * hover and press only when isControlFocus is set, is always drawn in the focused state, and the
 * base and disabled steps paint nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SysLib.Drawing.Utils;

namespace SysLib.Drawing.Themes
{
    public class Office2003 : ThemeDrawing
    {
        public Office2003()
        {
        }

        ~Office2003()
        {
        }

        /// <summary>
        /// Draws a dotted black outline inset three pixels on every side; BackColor and ThemeColor
        /// do not affect it.
        /// </summary>
        private void DrawFocusRectangle(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor)
        {
            // 1280 / 10 is integer division giving 128, so the dots use alpha 128 of 255, about
            // half opaque.
            using (Pen p = new Pen(Color.FromArgb(Convert.ToInt32(1280 / 10), Color.Black)))
            {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                // DrawRectangle covers Width+1 pixels, so Width-7 puts the right edge at
                // Left+Width-4, three pixels in from the last column, which matches the left
                // inset.
                Canvas.DrawRectangle(p, drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 7, drawingRectangle.Height - 7);
            }
        }

        /// <summary>
        /// Paints nothing, so any background comes from the state methods.
        /// </summary>
        protected override void DrawBase(Graphics Canvas, Rectangle drawingRectangle, States state, Color BackColor, Color ThemeColor,
            bool isControlFocus)
        {

        }

        protected override void DrawNormalState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            Color c1 = ColorFunctions.OverlayMix(ColorFunctions.OpacityMix(Color.White, ThemeColor, 55), Color.White, 60);
            Color c2 = ColorFunctions.OpacityMix(Color.White, ThemeColor, 55);
            Color c3 = ColorFunctions.OpacityMix(Color.Black, c2, 15);

			System.Drawing.Drawing2D.ColorBlend myColors = new System.Drawing.Drawing2D.ColorBlend();
			myColors.Colors = new Color[3] { c1, c2, c3};
			// c1 at the top, c2 at the middle and c3 at the bottom; these stops replace the two
			// colors passed to the brush constructor.
			myColors.Positions = new float[3] { 0, 0.5f, 1 };

            // The gradient runs from Top to Top+Height with equal X values, so color changes only
            // vertically.
            using (System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(drawingRectangle.Left, drawingRectangle.Top), new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height), c1, c3))
			{
                lgb.InterpolationColors = myColors;
                // Gamma correction is enabled here but not in DrawFocusedState, so the two
                // gradients can blend slightly differently.
                lgb.GammaCorrection = true;
                Canvas.FillRectangle(lgb, drawingRectangle);
			}

            // Convert.ToInt32 rounds 89.25 to 89 and 25.5 to the even value 26, giving a faint
            // white top-left edge and a fainter black bottom-right edge.
            using (Pen PenBorderTopLeft = new Pen(Color.FromArgb(Convert.ToInt32(89.25), Color.White)))
            using (Pen PenBorderBottomRight = new Pen(Color.FromArgb(Convert.ToInt32(25.5), Color.Black)))
            {
                // Linha para cima
                Canvas.DrawLine(PenBorderTopLeft, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top);

                // Linha para esquerda
                Canvas.DrawLine(PenBorderTopLeft, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height);

                // Linha para baixo
                Canvas.DrawLine(PenBorderBottomRight, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top + drawingRectangle.Height - 1);

                // Linha para direita
                Canvas.DrawLine(PenBorderBottomRight, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top + drawingRectangle.Height);
            }
        }

        protected override void DrawMouseOverState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Starts from the inverted ThemeColor, so the hover tint contrasts with the theme
            // color rather than following it.
            Color cL = ColorFunctions.OpacityMix(Color.White, ColorFunctions.OverlayMix(ColorFunctions.InvertColor(ThemeColor), Color.White, 25), 50);
            Color cL1 = ColorFunctions.OverlayMix(cL, Color.White, 50);
            Color cL2 = ColorFunctions.OverlayMix(cL, Color.Black, 15);
			using (System.Drawing.Drawing2D.LinearGradientBrush lg = new System.Drawing.Drawing2D.LinearGradientBrush(
				new Point(drawingRectangle.Left, drawingRectangle.Top), 
				new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height), 
				cL1, cL2))
			{
                // cL1 is overlaid with white and cL2 with black, so the fill is lighter at the top
                // and darker at the bottom.
                Canvas.FillRectangle(lg, drawingRectangle);
			}

			using (Pen p = new Pen(ColorFunctions.OpacityMix(Color.Black, ColorFunctions.OverlayMix(ThemeColor, Color.Black, 75), 50)))
			{
                // Width-1 and Height-1 keep the outline on the rectangle's last column and row,
                // since DrawRectangle covers one extra pixel.
                Canvas.DrawRectangle(p, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Width - 1, drawingRectangle.Height - 1);
			}

            // The dotted rectangle goes on top of the gradient and outline.
            if (isControlFocus)
                DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
        }

        protected override void DrawMouseDownState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Same construction as hover, but with a weaker white overlay on the inverted color
            // and the gradient reversed, dark top (black 35) to light bottom (white 25), so the
            // face looks pressed in.
            Color cL = ColorFunctions.OpacityMix(Color.White, ColorFunctions.OverlayMix(ColorFunctions.InvertColor(ThemeColor), Color.White, 10), 50);
            Color cL1 = ColorFunctions.OverlayMix(cL, Color.Black, 35);
            Color cL2 = ColorFunctions.OverlayMix(cL, Color.White, 25);
			using (System.Drawing.Drawing2D.LinearGradientBrush lg = new System.Drawing.Drawing2D.LinearGradientBrush(
				new Point(drawingRectangle.Left, drawingRectangle.Top), 
				new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height), 
				cL1, cL2))
			{
				Canvas.FillRectangle(lg, drawingRectangle);
			}

			using (Pen p = new Pen(ColorFunctions.OpacityMix(Color.Black, ColorFunctions.OverlayMix(ThemeColor, Color.Black, 75), 50)))
			{
				Canvas.DrawRectangle(p, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Width - 1, drawingRectangle.Height - 1);
			}
			if (isControlFocus)
                DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);
        }

        protected override void DrawFocusedState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            // Same colors and three-stop gradient as the normal state.
            Color c1 = ColorFunctions.OverlayMix(ColorFunctions.OpacityMix(Color.White, ThemeColor, 55), Color.White, 60);
            Color c2 = ColorFunctions.OpacityMix(Color.White, ThemeColor, 55);
            Color c3 = ColorFunctions.OpacityMix(Color.Black, c2, 15);

			System.Drawing.Drawing2D.ColorBlend myColors = new System.Drawing.Drawing2D.ColorBlend();
			myColors.Colors = new Color[3] { c1, c2, c3};
			myColors.Positions = new float[3] { 0, 0.5f, 1 };

            using (System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(drawingRectangle.Left, drawingRectangle.Top), new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height), c1, c3))
			{
                lgb.InterpolationColors = myColors;
                Canvas.FillRectangle(lgb, drawingRectangle);
			}

            // Drawn whatever isControlFocus is, and before the edge lines, so the lines paint over
            // it where they cross.
            DrawFocusRectangle(Canvas, drawingRectangle, BackColor, ThemeColor);

            // Convert.ToInt32(63.75) gives 64, a weaker white edge than the 89 of the normal
            // state; the black edge keeps alpha 26.
            using (Pen PenBorderTopLeft = new Pen(Color.FromArgb(Convert.ToInt32(63.75), Color.White)))
            using (Pen PenBorderBottomRight = new Pen(Color.FromArgb(Convert.ToInt32(25.5), Color.Black)))
            {
                // Linha para cima
                Canvas.DrawLine(PenBorderTopLeft, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top);

                // Linha para esquerda
                Canvas.DrawLine(PenBorderTopLeft, drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height);

                // Linha para baixo
                Canvas.DrawLine(PenBorderBottomRight, drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1, drawingRectangle.Left + drawingRectangle.Width, drawingRectangle.Top + drawingRectangle.Height - 1);

                // Linha para direita
                Canvas.DrawLine(PenBorderBottomRight, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top, drawingRectangle.Left + drawingRectangle.Width - 1, drawingRectangle.Top + drawingRectangle.Height);
            }
        }

        /// <summary>
        /// Paints nothing, so a disabled control gets no face from this theme.
        /// </summary>
        protected override void DrawDisableState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
        }

    }
}
