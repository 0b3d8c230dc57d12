/*
 * Paints a rounded face in fixed RGB colors, taking nothing from ThemeColor, BackColor or
 * isControlFocus. DrawBase lays a fill over the full rectangle, and each state method paints
 * inside it at an inset of at least 1: a vertical gradient whose last transition is squeezed into
 * the bottom few pixels, plus single-pixel lines for edge shading. Mouse-over and focused share
 * one structure: an outer gradient ring, top and bottom accent lines, then a square-cornered
 * gradient inset by 3. They differ only in ring and line colors. Several line endpoints use bare
 * Width and Height rather than Left + Width and Top + Height, so they are measured from the canvas
 * origin, not from the rectangle.
 */
namespace SysLib.Drawing.Themes
{
    public class WindowsXP : RoundRectDrawing
    {
        public WindowsXP()
        {
        }

        /// <summary>
        /// As in SoftGlassXP, this empty finalizer still puts each instance on the finalization
        /// queue.
        /// </summary>
        ~WindowsXP()
        {
        }


        /// <summary>
        /// Fills the whole rectangle with one of two fixed colors, chosen only by whether state is
        /// Disabled. Every later layer is inset by at least 1, so this color stays visible as the
        /// outermost ring.
        /// </summary>
        protected override void DrawBase(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, States state, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color BaseColor_gColor;

            if ((state == States.Disabled))
                BaseColor_gColor = System.Drawing.Color.FromArgb(201, 199, 186);
            else
                BaseColor_gColor = System.Drawing.Color.FromArgb(0, 60, 116);

            using (System.Drawing.SolidBrush gBackgroundBrush = new System.Drawing.SolidBrush(BaseColor_gColor))
            {
                FillRoundRect(Canvas, gBackgroundBrush, 2, new System.Drawing.Rectangle(drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Width, drawingRectangle.Height));
            }
        }

        /// <summary>
        /// With Height = 23, the middle stop sits at (23 - 5) / 23 ≈ 0.783 of the 21-row span
        /// starting at Top + 1, about 16 rows down. The face therefore blends only between the
        /// first two colors until the last few rows, where it turns to gHighlightColor2. The middle
        /// position lies between 0 and 1 only when Height is 5 or more.
        /// </summary>
        protected override void DrawNormalState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color baseColor_gColor = System.Drawing.Color.FromArgb(255, 255, 255);
            System.Drawing.Color gHighlightColor = System.Drawing.Color.FromArgb(244, 242, 232);
            System.Drawing.Color gHighlightColor2 = System.Drawing.Color.FromArgb(220, 215, 203);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();

            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), baseColor_gColor, gHighlightColor2))
            {
                gBlend.Colors = new System.Drawing.Color[] { baseColor_gColor, gHighlightColor, gHighlightColor2 };
                gBlend.Positions = new float[] { 0.0F, (drawingRectangle.Height - 5.0f) / drawingRectangle.Height, 1.0F };
                gBrush.InterpolationColors = gBlend;
                gBrush.GammaCorrection = true;
                FillRoundRect(Canvas, gBrush, 1, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            using (System.Drawing.Pen gBorderPen = new System.Drawing.Pen(gHighlightColor2))
            {
                // The x coordinate is Width - 2 with no Left term, and the end y is Height - 2
                // with no Top term. With Left = Top = 0 and Width = 75, the line occupies column
                // 73, the last column of the inset-1 fill (1 + 73 = 74 exclusive), shading its
                // right edge with the gradient's bottom color.
                Canvas.DrawLine(gBorderPen, drawingRectangle.Width - 2, drawingRectangle.Top + 2, drawingRectangle.Width - 2, drawingRectangle.Height - 2);
            }
        }

        /// <summary>
        /// Draws three steps whose order matters: the ring gradient first, then the top and bottom
        /// lines over its inset-1 rows, then a plain FillRectangle inset 3 over the center. With
        /// Width = 75 the ring spans columns 1 to 73 and the center columns 3 to 71, leaving a
        /// 2-pixel band of ring on each side. The center gets square corners.
        /// </summary>
        protected override void DrawMouseOverState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color baseColor_gColor = System.Drawing.Color.FromArgb(255, 255, 255);
            System.Drawing.Color gHighlightColor = System.Drawing.Color.FromArgb(244, 242, 232);
            System.Drawing.Color gHighlightColor1 = System.Drawing.Color.FromArgb(220, 215, 203);
            System.Drawing.Color outterLine_gColor = System.Drawing.Color.FromArgb(255, 218, 140);
            System.Drawing.Color outterLine_HighlightColor2 = System.Drawing.Color.FromArgb(255, 184, 52);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();
            using (System.Drawing.Drawing2D.LinearGradientBrush gOutterLineBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), outterLine_gColor, outterLine_HighlightColor2))
            {
                // No ColorBlend is set here, so the ring uses only the two constructor colors,
                // from top to bottom.
                gOutterLineBrush.GammaCorrection = true;
                FillRoundRect(Canvas, gOutterLineBrush, 1, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            using (System.Drawing.Pen gOutterLinePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 240, 207)))
            {
                using (System.Drawing.Pen gOutterLineHighlightPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(229, 151, 0)))
                {
                    // The top line runs along row Top + 1 from Left + 2 to Width - 3, and the
                    // bottom line along row Height - 2. Each line's right end uses bare Width, and
                    // the bottom row uses bare Height.
                    Canvas.DrawLine(gOutterLinePen, drawingRectangle.Left + 2, drawingRectangle.Top + 1, drawingRectangle.Width - 3, drawingRectangle.Top + 1);
                    Canvas.DrawLine(gOutterLineHighlightPen, drawingRectangle.Left + 2, drawingRectangle.Height - 2, drawingRectangle.Width - 3, drawingRectangle.Height - 2);
                }
            }

            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), baseColor_gColor, gHighlightColor1))
            {
                gBlend.Colors = new System.Drawing.Color[] { baseColor_gColor, gHighlightColor, gHighlightColor1 };
                // Same stop arithmetic as DrawNormalState, so the center keeps the normal face's
                // colors while only the ring and lines change on hover.
                gBlend.Positions = new float[] { 0.0F, (drawingRectangle.Height - 5.0f) / drawingRectangle.Height, 1.0F };
                gBrush.InterpolationColors = gBlend;
                gBrush.GammaCorrection = true;
                Canvas.FillRectangle(gBrush, drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 6, drawingRectangle.Height - 6);
            }
        }

        /// <summary>
        /// Uses four stops with gHighlightColor repeated, so the face is flat between 4 / Height
        /// and (Height - 5) / Height and graded only near the top and bottom. With Height = 23 the
        /// stops are 0, about 0.174, about 0.783 and 1. They stay in ascending order only while 4
        /// &lt; Height - 5, that is, for Height above 9.
        /// </summary>
        protected override void DrawMouseDownState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color gColor = System.Drawing.Color.FromArgb(209, 204, 193);
            System.Drawing.Color gHighlightColor = System.Drawing.Color.FromArgb(227, 226, 218);
            System.Drawing.Color gHighlightColor2 = System.Drawing.Color.FromArgb(239, 238, 234);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();

            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), gColor, gHighlightColor2))
            {
                gBlend.Colors = new System.Drawing.Color[] { gColor, gHighlightColor, gHighlightColor, gHighlightColor2 };
                gBlend.Positions = new float[] { 0.0F, 4.0f / drawingRectangle.Height, (drawingRectangle.Height - 5.0f) / drawingRectangle.Height, 1.0F };
                gBrush.InterpolationColors = gBlend;
                gBrush.GammaCorrection = true;
                FillRoundRect(Canvas, gBrush, 1, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            using (System.Drawing.Pen gBorderPen = new System.Drawing.Pen(gColor))
            {
                // A vertical line in gColor, the gradient's top color, runs on column Left + 1
                // from Top + 2 to Height - 3 to shade the left edge. Like the other edge lines,
                // its end y uses bare Height.
                Canvas.DrawLine(gBorderPen, drawingRectangle.Left + 1, drawingRectangle.Top + 2, drawingRectangle.Left + 1, drawingRectangle.Height - 3);
            }
        }

        /// <summary>
        /// Same three-step structure as DrawMouseOverState, with a different ring gradient and
        /// different top and bottom line colors. The center fill uses DrawNormalState's colors and
        /// stops.
        /// </summary>
        protected override void DrawFocusedState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color gColor = System.Drawing.Color.FromArgb(255, 255, 255);
            System.Drawing.Color gHighlightColor = System.Drawing.Color.FromArgb(244, 242, 232);
            System.Drawing.Color gHighlightColor2 = System.Drawing.Color.FromArgb(220, 215, 203);
            System.Drawing.Color outterLine_gColor = System.Drawing.Color.FromArgb(194, 219, 255);
            System.Drawing.Color outterLine_HighlightColor = System.Drawing.Color.FromArgb(140, 180, 242);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();

            using (System.Drawing.Drawing2D.LinearGradientBrush gOutterLineBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), outterLine_gColor, outterLine_HighlightColor))
            {
                gOutterLineBrush.GammaCorrection = true;
                FillRoundRect(Canvas, gOutterLineBrush, 1, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            using (System.Drawing.Pen gOutterLinePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(206, 231, 255)))
            {
                using (System.Drawing.Pen gOutterLineHighlightPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(105, 130, 238)))
                {
                    Canvas.DrawLine(gOutterLinePen, drawingRectangle.Left + 2, drawingRectangle.Top + 1, drawingRectangle.Width - 3, drawingRectangle.Top + 1);
                    Canvas.DrawLine(gOutterLineHighlightPen, drawingRectangle.Left + 2, drawingRectangle.Height - 2, drawingRectangle.Width - 3, drawingRectangle.Height - 2);
                }
            }

            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), gColor, gHighlightColor2))
            {
                gBlend.Colors = new System.Drawing.Color[] { gColor, gHighlightColor, gHighlightColor2 };
                gBlend.Positions = new float[] { 0.0F, (drawingRectangle.Height - 5.0f) / drawingRectangle.Height, 1.0F };
                gBrush.InterpolationColors = gBlend;
                gBrush.GammaCorrection = true;
                Canvas.FillRectangle(gBrush, drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 6, drawingRectangle.Height - 6);
            }
        }
	
        /// <summary>
        /// One flat fill inset by 1 in a fixed color, with no gradient or edge lines.
        /// </summary>
        protected override void DrawDisableState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            using (System.Drawing.SolidBrush gBackgroundBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(245, 244, 234)))
            {
                FillRoundRect(Canvas, gBackgroundBrush, 1, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
        }
    }
}
