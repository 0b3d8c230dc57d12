/*
 * Paints a rounded, glass-style control face whose colors all come from the caller's ThemeColor,
 * except for the fixed colors used when disabled. DrawBase fills the whole rectangle, and each
 * state method then paints three layers inside it: an outer fill inset by 1 pixel, an inner fill
 * inset by 2, and a vertical three-stop gradient inset by 2. The inner fill keeps its right and
 * bottom edges where the outer fill ends. Every color is built by nesting Utils.ColorFunctions
 * mixes of ThemeColor with black, white or a fixed gray. Each brush is disposed right after its
 * single FillRoundRect call.
 */
namespace SysLib.Drawing.Themes
{
    /// <summary>
    /// Declares no fields of its own, so every color is computed again from the arguments on each
    /// call.
    /// </summary>
    public class SoftGlassXP : RoundRectDrawing
    {
        public SoftGlassXP()
        {
        }

        /// <summary>
        /// The finalizer body is empty, but its presence alone makes the runtime queue every
        /// instance for finalization before its memory is reclaimed.
        /// </summary>
        ~SoftGlassXP()
        {
        }

        /// <summary>
        /// Fills the full rectangle with no inset, so the state layers drawn later at insets of 1
        /// and 2 leave this color showing as the outermost pixel ring. Disabled picks a fixed
        /// color, and every other state takes black and ThemeColor combined by OpacityMix at 45.
        /// </summary>
        protected override void DrawBase(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, States state, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color BaseColor_gColor;

            if ((state == States.Disabled))
                BaseColor_gColor = System.Drawing.Color.FromArgb(201, 199, 186);
            else
                BaseColor_gColor = Utils.ColorFunctions.OpacityMix(System.Drawing.Color.Black, ThemeColor, 45);

            using (System.Drawing.SolidBrush gBackgroundBrush = new System.Drawing.SolidBrush(BaseColor_gColor))
            {
                // Passes 4, where the inset layers pass 3 and then 2 as their rectangles shrink.
                FillRoundRect(Canvas, gBackgroundBrush, 4, new System.Drawing.Rectangle(drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Width, drawingRectangle.Height));
            }
        }

        /// <summary>
        /// Draws three stacked fills from ThemeColor alone. With Left = 0 and Width = 20, the outer
        /// fill covers columns 1 to 18, the inner fill columns 2 to 18 and the gradient columns 2
        /// to 17. The outer color therefore remains only as a 1-pixel strip on the top and left,
        /// and the inner color only on the right and bottom. Rows follow the same arithmetic with
        /// Top and Height.
        /// </summary>
        protected override void DrawNormalState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            // gColor is the gradient's top stop: ThemeColor soft-light mixed with black at 60,
            // then with white at 100. outterLine_gColor below repeats this exact chain and adds
            // one more white mix at 60.
            System.Drawing.Color gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.Black, 60), System.Drawing.Color.White, 100);
            System.Drawing.Color gHighlightColor = Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.FromArgb(52, 52, 52), 60);
            System.Drawing.Color gHighlightColor2 = Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 60);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Color outterLine_gColor;
            System.Drawing.Color innerLine_gColor;
            
            outterLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.Black, 60), System.Drawing.Color.White, 100), System.Drawing.Color.White, 60);
            using (System.Drawing.SolidBrush outterLine_pen = new System.Drawing.SolidBrush(outterLine_gColor))
            {
                // Outer layer, inset 1 on all sides; it is painted first because the next two
                // fills overlap it.
                FillRoundRect(Canvas, outterLine_pen, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
            
            // This reverses the order of gColor's mixes, white first at 60 and then black at 60,
            // giving the color of the right and bottom strip.
            innerLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 60), System.Drawing.Color.Black, 60);
            using (System.Drawing.SolidBrush outterLineBackground_pen = new System.Drawing.SolidBrush(innerLine_gColor))
            {
                // Offset +2 with size -3 keeps the right and bottom edges at the outer layer's, so
                // this layer trims the outer color back to its top and left strip only.
                FillRoundRect(Canvas, outterLineBackground_pen, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }
            
            // Both gradient points share one x and run from Top + 1 to Top + Height - 1, so the
            // color changes only from row to row.
            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), gColor, gHighlightColor2))
            {
                // Assigning gBlend to InterpolationColors replaces the two colors given to the
                // brush constructor, so this array alone sets the gradient.
                gBlend.Colors = new System.Drawing.Color[] { gColor, gHighlightColor, gHighlightColor2 };
                // The stops are gColor at the top, gHighlightColor a quarter of the way down and
                // gHighlightColor2 at the bottom. For Height = 22 the span is 20 rows, and the
                // middle stop lands 5 rows below Top + 1.
                gBlend.Positions = new float[] { 0.0F, 0.25F, 1.0F };
                gBrush.InterpolationColors = gBlend;
                // GammaCorrection makes GDI+ interpolate in gamma-corrected space, which shifts
                // the in-between shades but not the stop colors themselves.
                gBrush.GammaCorrection = true;
                // Width - 4 stops one pixel short of the inner layer on the right and bottom,
                // leaving that layer's color as a visible edge there.
                FillRoundRect(Canvas, gBrush, 2, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }
        }

        /// <summary>
        /// Every color here is the DrawNormalState recipe applied to ThemeColor after it is first
        /// soft-light mixed with white at 50. Geometry, stops and layer order are identical, so a
        /// change to the normal recipe needs the same change here to keep the two states in step.
        /// </summary>
        protected override void DrawMouseOverState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 50), System.Drawing.Color.Black, 60), System.Drawing.Color.White, 100);
            System.Drawing.Color gHighlightColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 50), System.Drawing.Color.FromArgb(52, 52, 52), 60);
            System.Drawing.Color gHighlightColor2 = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 50), System.Drawing.Color.White, 60);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Color outterLine_gColor;
            System.Drawing.Color innerLine_gColor;
            
            // Four nested mixes: the white-50 premix, then the same three steps outterLine_gColor
            // uses in DrawNormalState.
            outterLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 50), System.Drawing.Color.Black, 60), System.Drawing.Color.White, 100), System.Drawing.Color.White, 60);
            using (System.Drawing.SolidBrush outterLine_pen = new System.Drawing.SolidBrush(outterLine_gColor))
            {
                FillRoundRect(Canvas, outterLine_pen, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
            
            // Premix as above, then DrawNormalState's inner-line chain of white at 60 followed by
            // black at 60.
            innerLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 50), System.Drawing.Color.White, 60), System.Drawing.Color.Black, 60);
            using (System.Drawing.SolidBrush outterLineBackground_pen = new System.Drawing.SolidBrush(innerLine_gColor))
            {
                FillRoundRect(Canvas, outterLineBackground_pen, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }

            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), gColor, gHighlightColor2))
            {
                gBlend.Colors = new System.Drawing.Color[] { gColor, gHighlightColor, gHighlightColor2 };
                gBlend.Positions = new float[] { (0.0F), (0.25F), (1.0F) };
                gBrush.InterpolationColors = gBlend;
                gBrush.GammaCorrection = true;
                FillRoundRect(Canvas, gBrush, 2, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }
        }

        /// <summary>
        /// Uses the same three layers and insets as the other states, with a different color set.
        /// The outer fill is gColor mixed once more with black at 50. The inner fill reuses the
        /// exact color DrawNormalState uses as its gradient top. The gradient puts the fixed gray
        /// 203 at the quarter stop and a black mix at the bottom.
        /// </summary>
        protected override void DrawMouseDownState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            // ThemeColor is premixed with white at 40 and then mixed with black at 100. This value
            // seeds both the gradient's top stop and the outer fill below.
            System.Drawing.Color gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 40), System.Drawing.Color.Black, 100);
            System.Drawing.Color gHighlightColor = Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.FromArgb(203, 203, 203), 60);
            System.Drawing.Color gHighlightColor2 = Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.Black, 60);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Color outterLine_gColor;
            System.Drawing.Color innerLine_gColor;

            outterLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 40), System.Drawing.Color.Black, 100), System.Drawing.Color.Black, 50);
            using (System.Drawing.SolidBrush outterLine_pen = new System.Drawing.SolidBrush(outterLine_gColor))
            {
                FillRoundRect(Canvas, outterLine_pen, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            // Same chain as DrawNormalState's gColor, used here as a solid fill under the
            // gradient.
            innerLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.Black, 60), System.Drawing.Color.White, 100);
            using (System.Drawing.SolidBrush gBackgroundBrush = new System.Drawing.SolidBrush(innerLine_gColor))
            {
                FillRoundRect(Canvas, gBackgroundBrush, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }

            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), gColor, gHighlightColor2))
            {
                gBlend.Colors = new System.Drawing.Color[] { gColor, gHighlightColor, gHighlightColor2 };
                gBlend.Positions = new float[] { (0.0F), (0.25F), (1.0F) };
                gBrush.InterpolationColors = gBlend;
                gBrush.GammaCorrection = true;
                FillRoundRect(Canvas, gBrush, 2, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }
        }
        
        /// <summary>
        /// Repeats DrawNormalState line for line, with the same mixes, insets and stops, so the
        /// focused face matches the normal one until either method is changed.
        /// </summary>
        protected override void DrawFocusedState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            System.Drawing.Color gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.Black, 60), System.Drawing.Color.White, 100);
            System.Drawing.Color gHighlightColor = Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.FromArgb(52, 52, 52), 60);
            System.Drawing.Color gHighlightColor2 = Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 60);
            System.Drawing.Drawing2D.ColorBlend gBlend = new System.Drawing.Drawing2D.ColorBlend();
            System.Drawing.Color outterLine_gColor;
            System.Drawing.Color innerLine_gColor;
            
            outterLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.Black, 60), System.Drawing.Color.White, 100), System.Drawing.Color.White, 60);
            using (System.Drawing.SolidBrush outterLine_pen = new System.Drawing.SolidBrush(outterLine_gColor))
            {
                FillRoundRect(Canvas, outterLine_pen, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
            
            innerLine_gColor = Utils.ColorFunctions.SoftLightMix(Utils.ColorFunctions.SoftLightMix(ThemeColor, System.Drawing.Color.White, 60), System.Drawing.Color.Black, 60);
            using (System.Drawing.SolidBrush outterLineBackground_pen = new System.Drawing.SolidBrush(innerLine_gColor))
            {
                FillRoundRect(Canvas, outterLineBackground_pen, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }
            
            using (System.Drawing.Drawing2D.LinearGradientBrush gBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + 1), new System.Drawing.Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), gColor, gHighlightColor2))
            {
                gBlend.Colors = new System.Drawing.Color[] { gColor, gHighlightColor, gHighlightColor2 };
                gBlend.Positions = new float[] { 0.0F, 0.25F, 1.0F };
                gBrush.InterpolationColors = gBlend;
                gBrush.GammaCorrection = true;
                FillRoundRect(Canvas, gBrush, 2, new System.Drawing.Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }
        }

        /// <summary>
        /// Paints one flat fill inset by 1 in a fixed color, with no gradient. ThemeColor is not
        /// consulted here or in DrawBase's disabled branch, so the disabled look is the same for
        /// every theme color.
        /// </summary>
        protected override void DrawDisableState(System.Drawing.Graphics Canvas, System.Drawing.Rectangle drawingRectangle, System.Drawing.Color BackColor, System.Drawing.Color ThemeColor, bool isControlFocus)
        {
            using (System.Drawing.SolidBrush gBackgroundBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(245, 244, 234)))
            {
                FillRoundRect(Canvas, gBackgroundBrush, 3, new System.Drawing.Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
        }
    }
}
