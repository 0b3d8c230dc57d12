/*
 * Groups small Windows Forms and GDI+ helpers into nested sealed classes: a color picker dialog,
 * rectangle outlines and fills, aligned text, path strokes and fills, small triangle glyphs and
 * aspect-aware image scaling. DrawingUtils creates one instance of each helper when it is first
 * used and hands it out through a static property. None of the helpers keeps state, so calls can
 * be made in any order. Each drawing method creates and disposes its own pens and brushes. The
 * Graphics, paths, brushes and images passed in stay with the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SysLib.Drawing.Utils
{
    /// <summary>
    /// Serves only as a container: the private constructor stops instances, and every helper is
    /// reached through the static properties, e.g. DrawingUtils.Rectangles.Fill(g, r, c).
    /// </summary>
    public sealed class DrawingUtils
    {
        #region  Singleton
        /// <summary>
        /// Each helper is built once during static initialization, and its property returns that
        /// same instance every time. Because the nested constructors are internal, these properties
        /// are the only way code outside this assembly can get a helper.
        /// </summary>
        private static DialogUtils            _dialogs          = new DialogUtils();
        public static DialogUtils Dialogs { get { return _dialogs; } }

        private static ClientRecangleUtils    _clientRectangles = new ClientRecangleUtils();
        public static ClientRecangleUtils ClientRecangles { get { return _clientRectangles; } }

        private static RectangleUtils         _rectangleUtils   = new RectangleUtils();
        public static RectangleUtils Rectangles { get { return _rectangleUtils; } }

        private static TextUtils              _textUtils        = new TextUtils();
        public static TextUtils Texts { get { return _textUtils; } }

        private static PathUtils              _pathUtils        = new PathUtils();
        public static PathUtils Paths { get { return _pathUtils; } }

        private static ColorUtils             _colorUtils       = new ColorUtils();
        public static ColorUtils Colors { get { return _colorUtils; } }

        private static SymbolicUtils          _symbolicUtils    = new SymbolicUtils();
        public static SymbolicUtils Symbolics { get { return _symbolicUtils; } }

        private static ImageUtils             _imageUtils       = new ImageUtils();
        public static ImageUtils Images { get { return _imageUtils; } }
        #endregion  Singleton

        private DrawingUtils()
        {
        }


        #region DialogUtils Class
        public sealed class DialogUtils
        {
            internal DialogUtils()
            {
            }

            /// <summary>
            /// Returns Color.Empty when the user closes the dialog with anything other than OK.
            /// </summary>
            public Color SelectColor()
            {
                return SelectColor(Color.Empty);
            }

            /// <summary>
            /// Shows a modal ColorDialog and returns its Color only on OK; on Cancel the caller
            /// gets defaultColor back. The dialog does not open preset to defaultColor, which
            /// serves only as the fallback result.
            /// </summary>
            public Color SelectColor(Color defaultColor)
            {
                Color color = defaultColor;
                
                ColorDialog dialog = new ColorDialog();

                if (dialog.ShowDialog()==DialogResult.OK)
                    color = dialog.Color;

                // Disposed explicitly rather than with using. The chosen color was already copied
                // into color, a struct, so it stays valid after disposal.
                dialog.Dispose();
                dialog = null;
                
                return color;
            }
        }
        #endregion DialogUtils Class

        #region ClientRecangleUtils Class
        public sealed class ClientRecangleUtils
        {
            internal ClientRecangleUtils()
            {
            }

            /// <summary>
            /// Outlines clientRectangle with a pen made for this call and disposed right after. A
            /// null canvas, the all-zero Rectangle.Empty or a negative penWidth each end the call
            /// without drawing or throwing. A rectangle with zero size but a nonzero position still
            /// gets through. A penWidth of 0 is accepted, and GDI+ draws it as the thinnest line
            /// the device can show.
            /// </summary>
            public void DrawRectangle(Graphics canvas, Color penColor, float penWidth, Rectangle clientRectangle)
            {
                if (canvas==null)
                    return;

                if (clientRectangle==Rectangle.Empty)
                    return;

                if (penWidth<0)
                    return;

                using (Pen pen = new Pen(penColor, penWidth))
                    canvas.DrawRectangle(pen, clientRectangle);
            }
        }
        #endregion ClientRecangleUtils Class

        #region RectangleUtils Class
        public sealed class RectangleUtils
        {
            internal RectangleUtils()
            {
            }

            /// <summary>
            /// Paints rect solid in backColor; a null Canvas or Rectangle.Empty returns without
            /// drawing.
            /// </summary>
            public void Fill(Graphics Canvas, Rectangle rect, Color backColor)
            {
                if (Canvas == null || rect == Rectangle.Empty)
                    return;

                using (SolidBrush b = new SolidBrush(backColor))
                    Canvas.FillRectangle(b, rect);
            }

            public void Fill(Graphics Canvas, RectangleF rect, Color backColor)
            {
                // The Rectangle.Empty operand converts to RectangleF, so this guard skips only the
                // all-zero RectangleF.
                if (Canvas == null || rect == Rectangle.Empty)
                    return;

                using (SolidBrush b = new SolidBrush(backColor))
                    Canvas.FillRectangle(b, rect);
            }

            /// <summary>
            /// Fills rect with a vertical gradient from backColor at the top edge to white at the
            /// bottom. new Rectangle() equals Rectangle.Empty, so this guard matches the other
            /// fills. Callers must still pass a nonzero width and height, because the gradient
            /// brush constructor throws for a zero-sized rectangle.
            /// </summary>
            public void FillGradient(Graphics Canvas, Rectangle rect, Color backColor)
            {
                if (Canvas == null || rect == new Rectangle())
                    return;

                using (System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, backColor, Color.White, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    Canvas.FillRectangle(b, rect);
            }

            /// <summary>
            /// The integer overload defaults to a one-unit border.
            /// </summary>
            public void Draw(Graphics Canvas, Rectangle rect, Color borderColor)
            {
                Draw(Canvas, rect, borderColor, 1f);
            }

            /// <summary>
            /// GDI+ strokes the outline through rect.Right and rect.Bottom, so a 1-unit pen around
            /// a 10x10 rectangle covers 11 pixel columns and rows. Wider pens spread centered on
            /// that line.
            /// </summary>
            public void Draw(Graphics Canvas, Rectangle rect, Color borderColor, float borderSize)
            {
                if (Canvas == null || rect == Rectangle.Empty) return;
                using (Pen p = new Pen(borderColor, borderSize))
                    Canvas.DrawRectangle(p, rect);
            }

            /// <summary>
            /// The float overload defaults to 0.01, a width in the canvas's world units, so its
            /// pixel thickness depends on the page unit and transform of Canvas.
            /// </summary>
            public void Draw(Graphics Canvas, RectangleF rect, Color borderColor)
            {
                Draw(Canvas, rect, borderColor, 0.01f);
            }

            public void Draw(Graphics Canvas, RectangleF rect, Color borderColor, float borderSize)
            {
                // Passes the sides as floats, so a fractional position is kept rather than rounded
                // to whole pixels.
                if (Canvas == null || rect == Rectangle.Empty) return;
                using (Pen p = new Pen(borderColor, borderSize))
                    Canvas.DrawRectangle(p, rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }
        #endregion RectangleUtils Class

        #region TextUtils Class
        public sealed class TextUtils
        {
            internal TextUtils()
            { 
            }

            public void Draw(Graphics Canvas, string drawText, Rectangle rect, ContentAlignment ContentAlign, Font font, Color ForeColor)
            {
                Draw(Canvas, drawText, rect, ContentAlign, font, ForeColor, 0.02f);
            }

            /// <summary>
            /// Draws drawText in ForeColor inside rect, wrapping at the rectangle's width. A null
            /// Canvas, Rectangle.Empty or null font returns without drawing. When the text
            /// overflows the box, whole lines are dropped and the last visible line ends in an
            /// ellipsis.
            /// </summary>
            public void Draw(Graphics Canvas, string drawText, Rectangle rect, ContentAlignment ContentAlign, Font font, Color ForeColor, float penWidth)
            {
                if (Canvas == null || rect == Rectangle.Empty || font == null)
                    return;

                using (Pen pen = new Pen(ForeColor, penWidth))
                {
                    using (SolidBrush brush = new SolidBrush(ForeColor))
                    {
                        StringFormat format = new StringFormat();

                        // Replace [EllipsisCharacter] when the text is too big for the rectangle
                        format.Trimming = StringTrimming.EllipsisCharacter;

                        // Only show whole lines that fit (no partial lines)
                        format.FormatFlags |= StringFormatFlags.LineLimit;

                        // Set the text alignment
                        switch (ContentAlign)
                        {
                            // LineAlignment sets the vertical placement within rect and Alignment
                            // the horizontal one: Near is top or left, Center is the middle, and
                            // Far is bottom or right for left-to-right text. A value outside these
                            // nine cases leaves both at the StringFormat default of Near, so it
                            // draws like TopLeft.
                            case ContentAlignment.TopLeft:
                                format.LineAlignment = StringAlignment.Near;
                                format.Alignment     = StringAlignment.Near;
                                break;
                            case ContentAlignment.TopCenter:
                                format.LineAlignment = StringAlignment.Near;
                                format.Alignment     = StringAlignment.Center;
                                break;
                            case ContentAlignment.TopRight:
                                format.LineAlignment = StringAlignment.Near;
                                format.Alignment     = StringAlignment.Far;
                                break;

                            case ContentAlignment.MiddleLeft:
                                format.LineAlignment = StringAlignment.Center;
                                format.Alignment     = StringAlignment.Near;
                                break;
                            case ContentAlignment.MiddleCenter:
                                format.LineAlignment = StringAlignment.Center;
                                format.Alignment     = StringAlignment.Center;
                                break;
                            case ContentAlignment.MiddleRight:
                                format.LineAlignment = StringAlignment.Center;
                                format.Alignment     = StringAlignment.Far;
                                break;

                            case ContentAlignment.BottomLeft:
                                format.LineAlignment = StringAlignment.Far;
                                format.Alignment     = StringAlignment.Near;
                                break;
                            case ContentAlignment.BottomCenter:
                                format.LineAlignment = StringAlignment.Far;
                                format.Alignment     = StringAlignment.Center;
                                break;
                            case ContentAlignment.BottomRight:
                                format.LineAlignment = StringAlignment.Far;
                                format.Alignment     = StringAlignment.Far;
                                break;
                        }

                        // Draw the text string inside the box
                        Canvas.DrawString(drawText, font, brush, rect, format);
                    }
                }
            }
        }
        #endregion TextUtils Class

        #region PathUtils Class
        public sealed class PathUtils
        {
            internal PathUtils()
            {
            }

            /// <summary>
            /// The default stroke width of 0.25 is in the world units of Canvas.
            /// </summary>
            public void Draw(Graphics Canvas, GraphicsPath path, Color FrameColor)
            {
                Draw(Canvas, path, FrameColor, 0.25f);
            }

            /// <summary>
            /// There is no null check here, so a null Canvas throws NullReferenceException, unlike
            /// the guarded rectangle helpers. Only the pen is disposed; the path stays owned by the
            /// caller.
            /// </summary>
            public void Draw(Graphics Canvas, GraphicsPath path, Color FrameColor, float penSize)
            {
                using (Pen pen = new Pen(FrameColor, penSize))
                {
                    pen.Alignment = PenAlignment.Outset;
                    Canvas.DrawPath(pen, path);
                }
            }

            /// <summary>
            /// Fills the inside of path in BackColor; the path's own fill mode decides how
            /// overlapping figures are filled. A null Canvas throws here as well.
            /// </summary>
            public void Fill(Graphics Canvas, GraphicsPath path, Color BackColor)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                    Canvas.FillPath(brush, path);
            }

            public void Fill(Graphics Canvas, GraphicsPath path, Rectangle rect, Color StartColor, Color BackColor)
            {
                // Defaults the gradient angle to 15 degrees.
                Fill(Canvas, path, rect, StartColor, BackColor, 15);
            }

            /// <summary>
            /// The gradient is laid out across rect, not across the path bounds, and the path then
            /// clips it. Outside rect the brush repeats in its default tile wrap mode. The angle is
            /// measured clockwise from the x-axis, and with isAngleScaleable set to true it also
            /// follows the brush's transform.
            /// </summary>
            public void Fill(Graphics Canvas, GraphicsPath path, Rectangle rect, Color StartColor, Color BackColor, float angle)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, StartColor, BackColor, angle, true))
                    Canvas.FillPath(brush, path);
            }
        }
        #endregion PathUtils Class

        #region ColorUtils Class
        /// <summary>
        /// Declares no members, so DrawingUtils.Colors returns an instance with only the object
        /// methods.
        /// </summary>
        public sealed class ColorUtils
        {
            internal ColorUtils()
            {
            }

        }
        #endregion ColorUtils Class

        #region SymbolicUtils Class
        public sealed class SymbolicUtils
        {
            internal SymbolicUtils()
            {
            }

            /// <summary>
            /// Fills a left-pointing triangle centered in rect, then moved offset units right and
            /// down. Trace for rect (0,0,20,20) with offset 0: pt = ((20-7)/2+1, (20-11)/2) = (7.5,
            /// 4.5), and rt spans x 7.5 to 13.5. The vertical edge sits at x 11.5 from y 4.5 to
            /// 14.5, and the tip is at (5.5, 9.5). The brush belongs to the caller and is not
            /// disposed.
            /// </summary>
            public void DrawLeftTriangle(Graphics gfx, Brush brush, Rectangle rect, int offset)
            {
                PointF pt = new PointF(
                   (rect.Width - 2f - 5f) / 2f + rect.Left + 1f,
                   (rect.Height - 2f - 9f) / 2f + rect.Top);

                pt.X = pt.X + offset;
                pt.Y = pt.Y + offset;

                RectangleF rt = new RectangleF(pt, new SizeF(6, 10));

                GraphicsPath path = new GraphicsPath();
                // The -2 shifts the whole shape two units left within rt, and rt.Top + 5 puts the
                // tip at half of the 10-unit height.
                path.AddLine(rt.Right - 2, rt.Top, rt.Right - 2, rt.Bottom);
                path.AddLine(rt.Right - 2, rt.Bottom, rt.Left - 2, rt.Top + 5);
                path.CloseFigure();
                gfx.FillPath(brush, path);
                path.Dispose();
            }

            /// <summary>
            /// Mirror of DrawLeftTriangle with the same anchor, but the vertical edge stays on
            /// rt.Left and the tip points right. For rect (0,0,20,20) the edge is at x 7.5 from y
            /// 4.5 to 14.5 and the tip at (12.5, 9.5), so the shape is 5 units wide.
            /// </summary>
            public void DrawRightTriangle(Graphics gfx, Brush brush, Rectangle rect, int offset)
            {
                PointF pt = new PointF(
                   (rect.Width - 2f - 5f) / 2f + rect.Left + 1f,
                   (rect.Height - 2f - 9f) / 2f + rect.Top);

                pt.X = pt.X + offset;
                pt.Y = pt.Y + offset;

                RectangleF rt = new RectangleF(pt, new SizeF(6, 10));

                GraphicsPath path = new GraphicsPath();
                path.AddLine(rt.Left, rt.Top, rt.Left, rt.Bottom);
                path.AddLine(rt.Left, rt.Bottom, rt.Right - 1, rt.Top + 5);
                path.CloseFigure();
                gfx.FillPath(brush, path);
                path.Dispose();
            }

            /// <summary>
            /// Fills an upward triangle in a 12x6 box, with the 9 and 5 constants on swapped axes
            /// compared with the horizontal glyphs. For rect (0,0,20,20) with offset 0: pt = (4.5,
            /// 7.5), the base runs along y 12.5 from x 4.5 to 15.5, and the tip is at (9.5, 7.5).
            /// </summary>
            public void DrawUpTriangle(Graphics gfx, Brush brush, Rectangle rect, int offset)
            {
                PointF pt = new PointF(
                   (rect.Width - 2f - 9f) / 2f + rect.Left,
                   (rect.Height - 2f - 5f) / 2f + rect.Top + 1f);

                pt.X = pt.X + offset;
                pt.Y = pt.Y + offset;

                RectangleF rt = new RectangleF(pt, new SizeF(12, 6));

                GraphicsPath path = new GraphicsPath();
                path.AddLine(rt.Left, rt.Bottom - 1, rt.Right - 1, rt.Bottom - 1);
                path.AddLine(rt.Right - 1, rt.Bottom - 1, rt.Left + 5, rt.Top);
                path.CloseFigure();
                gfx.FillPath(brush, path);
                path.Dispose();
            }

            /// <summary>
            /// Vertical flip of DrawUpTriangle with the same anchor. For rect (0,0,20,20) the flat
            /// edge runs along y 7.5 from x 4.5 to 15.5, and the tip is at (9.5, 12.5).
            /// </summary>
            public void DrawDownTriangle(Graphics gfx, Brush brush, Rectangle rect, int offset)
            {
                PointF pt = new PointF(
                   (rect.Width - 2f - 9f) / 2f + rect.Left,
                   (rect.Height - 2f - 5f) / 2f + rect.Top + 1f);

                pt.X = pt.X + offset;
                pt.Y = pt.Y + offset;

                RectangleF rt = new RectangleF(pt, new SizeF(12, 6));

                GraphicsPath path = new GraphicsPath();
                path.AddLine(rt.Left, rt.Top, rt.Right - 1, rt.Top);
                path.AddLine(rt.Right - 1, rt.Top, rt.Left + 5, rt.Bottom - 1);
                path.CloseFigure();
                gfx.FillPath(brush, path);
                path.Dispose();
            }
        }
        #endregion SymbolicUtils Class

        #region ImageUtils Class
        public sealed class ImageUtils
        {
            internal ImageUtils()
            {
            }

            /// <summary>
            /// Keeps the aspect ratio by default.
            /// </summary>
            public Image ScaleImage(Image Original, int Width, int Height)
            {
                return ScaleImage(Original, Width, Height, true);
            }

            /// <summary>
            /// Returns a new image built from Original, which is left unchanged; the caller owns
            /// the result and should dispose it. With bKeepAspectRatio false, the image is
            /// stretched to exactly Width by Height.
            /// </summary>
            public Image ScaleImage(Image Original, int Width, int Height, bool bKeepAspectRatio)
            {
                Image img = null;

                //make sure the image isn't null
                if (Original != null)
                {
                    // get some variables
                    double dblCoef;
                    double d;
                    // Starts from the requested box. The aspect branch below overwrites one side,
                    // or both when the source is smaller on both sides.
                    int nNewWidth = Width;
                    int nNewHeight = Height;
                    int wWidth = Original.Width;
                    int wHeight = Original.Height;

                    //scale it so the aspect ratio is kept
                    if (bKeepAspectRatio == true)
                    {
                        //if the image is smaller 
                        if ((Original.Width < Width) && (Original.Height < Height))
                        {
                            // The source size is kept only when both sides are strictly smaller,
                            // so such images are never enlarged. An image that matches one side
                            // exactly falls through to the calculation; e.g. 200x100 into 200x200
                            // still yields 200x100.
                            nNewWidth = Original.Width;
                            nNewHeight = Original.Height;
                        }
                        else // if it's not let's calc it
                        {
                            // The side that limits the fit is set to the requested box and the
                            // other side is derived from it, so the result stays within the box.
                            // Example: a 400x100 image asked to fit 200x200 becomes
                            // 200x50, but a 100x400 image asked to fit 200x50 becomes 12x50.
                            if ((long)wWidth * Height > (long)wHeight * Width)
                            {
                                // Width limits the fit here. The test above compares
                                // wWidth/wHeight with Width/Height by cross-multiplying in long,
                                // which avoids division and int overflow for large sizes. The
                                // (int) cast truncates: a 300x100 image into 200x200 gives height
                                // 200*(100/300) = 66.67, stored as 66.
                                dblCoef = (double)wHeight / (double)wWidth;
                                d = (double)nNewWidth * dblCoef;
                                nNewHeight = (int)d;
                            }
                            else
                            {
                                // Reached when height limits the fit or both ratios are equal.
                                // Width becomes the requested height times wWidth/wHeight,
                                // truncated the same way; e.g. 400x400 into 200x200 gives 200x200.
                                dblCoef = (double)wWidth / (double)wHeight;
                                d = (double)nNewHeight * dblCoef;
                                nNewWidth = (int)d;
                            }
                        }
                    }

                    // get the image
                    img = Original.GetThumbnailImage(nNewWidth, nNewHeight, null, IntPtr.Zero);
                }
                // img stays null when Original is null. Otherwise it holds the thumbnail from
                // GetThumbnailImage, for which GDI+ may scale an embedded thumbnail if the source
                // image carries one.
                return img;
            }
        }
        #endregion ImageUtils Class
    }
}
