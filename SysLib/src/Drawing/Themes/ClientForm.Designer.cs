#region 命名空间 「Base Imports」

using System.Web;
using System.Windows.Forms;

//数据库DataTable操作
using System.Data.OracleClient;
using System.Data.SqlClient;

//图形
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data.Common;
using System.Management;
using System.Web.UI;
using System.Web.UI.WebControls;
using SysLib;
#endregion

namespace SysLib.Drawing.Themes
{
    #region-- Class RoundRectDrawing

    public abstract class RoundRectDrawing : ThemeDrawing
    {
        public RoundRectDrawing()
        {
        }
        ~RoundRectDrawing()
        {
        }
        protected void FillRoundRect(Graphics Canvas, Brush b, int Radius, Rectangle Rect)
        {
            // The border rect is made up of four strait-lines and four arcs 
            //     Arc1  Line1  Arc2
            //  **************************
            //  **                      **
            //  * *                    * * 
            //L *|*                    *|* R
            // i*|*                    *|* i 
            // n*|*  		    *|* n
            // e*|*		    *|* e
            //4 *|*  		    *|* 2 
            //  * *                    * *
            //  **                      **
            //  **************************
            //     Line3          Line4
            //     Arc3           Arc4
            Point TopLeft = new Point(Rect.Left, Rect.Top);
            Point TopRight = new Point(Rect.Left + Rect.Width, Rect.Top);
            Point LeftBottom = new Point(Rect.Left, Rect.Top + Rect.Height);
            Point RightBottom = new Point(Rect.Left + Rect.Width, Rect.Top + Rect.Height);

            System.Drawing.Drawing2D.SmoothingMode OldSmoothMode = Canvas.SmoothingMode;
            Canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            //Paint rounded edge
            Canvas.FillEllipse(b, new Rectangle(TopLeft.X, TopLeft.Y, Radius * 2, Radius * 2));
            Canvas.FillEllipse(b, new Rectangle(LeftBottom.X, LeftBottom.Y - (Radius * 2 + 1), Radius * 2, Radius * 2));
            Canvas.FillEllipse(b, new Rectangle(TopRight.X - (Radius * 2 + 1), TopRight.Y, Radius * 2, Radius * 2));
            Canvas.FillEllipse(b, new Rectangle(RightBottom.X - (Radius * 2 + 1), RightBottom.Y - (Radius * 2 + 1), Radius * 2, Radius * 2));

            Canvas.SmoothingMode = OldSmoothMode;

            //Paint polygon edge
            //Line2 + Line4
            Canvas.FillRectangle(b, new Rectangle(TopLeft.X, TopLeft.Y + Radius, Rect.Width, Rect.Height - (Radius * 2)));
            //Line1 + Line3
            Canvas.FillRectangle(b, new Rectangle(TopLeft.X + Radius, TopLeft.Y, Rect.Width - (Radius * 2), Rect.Height));
        }
    }
    #endregion

    public class LiquidChromeXP : RoundRectDrawing
    {
        public LiquidChromeXP()
        {
        }

        ~LiquidChromeXP()
        {
        }

        protected override void DrawBase(Graphics Canvas, Rectangle drawingRectangle, States state, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            Color DarkOutlineColor;
            if (state == States.Disabled)
            {
                DarkOutlineColor = Color.FromArgb(201, 199, 186);
            }
            else
            {
                DarkOutlineColor = Color.FromArgb(35, 55, 85);
            }

            using (SolidBrush b = new SolidBrush(DarkOutlineColor))
            {
                FillRoundRect(Canvas, b, 4, new Rectangle(drawingRectangle.Left, drawingRectangle.Top, drawingRectangle.Width, drawingRectangle.Height));
            }
        }

        protected override void DrawNormalState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            Color OpaqueColor = Color.FromArgb(238, 240, 241);
            Color SemiTransparentColor = Color.FromArgb(206, 209, 214);
            Color TransparentColor = Color.White;
            ColorBlend cb = new ColorBlend();

            using (SolidBrush b = new SolidBrush(Color.White))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            using (SolidBrush b = new SolidBrush(Color.FromArgb(185, 185, 185)))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }

            using (LinearGradientBrush lgb = new LinearGradientBrush(new Point(drawingRectangle.Left, drawingRectangle.Top + 1), new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), OpaqueColor, TransparentColor))
            {
                cb.Colors = new Color[] { OpaqueColor, SemiTransparentColor, TransparentColor };
                cb.Positions = new float[] { 0.0f, 0.75f, 1.0f };
                lgb.InterpolationColors = cb;
                lgb.GammaCorrection = true;
                FillRoundRect(Canvas, lgb, 2, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }
        }

        protected override void DrawMouseOverState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            Color OpaqueColor = Color.FromArgb(243, 244, 245);
            Color SemiTransparentColor = Color.FromArgb(218, 221, 224);
            Color TransparentColor = Color.White;
            ColorBlend cb = new ColorBlend();

            using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 214, 153)))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            using (SolidBrush b = new SolidBrush(Color.FromArgb(204, 122, 0)))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }

            using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 153, 0)))
            {
                FillRoundRect(Canvas, b, 2, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }

            using (LinearGradientBrush lgb = new LinearGradientBrush(new Point(drawingRectangle.Left, drawingRectangle.Top + 1), new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), OpaqueColor, SemiTransparentColor))
            {
                cb.Colors = new Color[] { OpaqueColor, SemiTransparentColor, TransparentColor };
                cb.Positions = new float[] { 0.0f, 0.75f, 1.0f };
                lgb.InterpolationColors = cb;
                lgb.GammaCorrection = true;
                FillRoundRect(Canvas, lgb, 2, new Rectangle(drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 6, drawingRectangle.Height - 6));
            }
        }

        protected override void DrawMouseDownState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            Color OpaqueColor = Color.FromArgb(170, 175, 185);
            Color SemiTransparentColor = Color.FromArgb(230, 232, 234);

            using (SolidBrush b = new SolidBrush(Color.FromArgb(137, 141, 146)))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
            using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 255, 255)))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }
            using (LinearGradientBrush lgb = new LinearGradientBrush(new Point(drawingRectangle.Left, drawingRectangle.Top + 1), new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), OpaqueColor, SemiTransparentColor))
            {
                lgb.GammaCorrection = true;
                FillRoundRect(Canvas, lgb, 1, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }
        }

        protected override void DrawFocusedState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            Color OpaqueColor = Color.FromArgb(238, 240, 241);
            Color SemiTransparentColor = Color.FromArgb(206, 209, 214);
            Color TransparentColor = Color.White;
            ColorBlend cb = new ColorBlend();

            using (SolidBrush b = new SolidBrush(Color.FromArgb(153, 214, 255)))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }

            using (SolidBrush b = new SolidBrush(Color.FromArgb(0, 122, 204)))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 3, drawingRectangle.Height - 3));
            }

            using (SolidBrush b = new SolidBrush(Color.FromArgb(0, 153, 255)))
            {
                FillRoundRect(Canvas, b, 2, new Rectangle(drawingRectangle.Left + 2, drawingRectangle.Top + 2, drawingRectangle.Width - 4, drawingRectangle.Height - 4));
            }

            using (LinearGradientBrush lgb = new LinearGradientBrush(new Point(drawingRectangle.Left, drawingRectangle.Top + 1), new Point(drawingRectangle.Left, drawingRectangle.Top + drawingRectangle.Height - 1), OpaqueColor, SemiTransparentColor))
            {
                cb.Colors = new Color[] { OpaqueColor, SemiTransparentColor, TransparentColor };
                cb.Positions = new float[] { 0.0f, 0.75f, 1.0f };
                lgb.InterpolationColors = cb;
                lgb.GammaCorrection = true;
                FillRoundRect(Canvas, lgb, 1, new Rectangle(drawingRectangle.Left + 3, drawingRectangle.Top + 3, drawingRectangle.Width - 6, drawingRectangle.Height - 6));
            }
        }


        protected override void DrawDisableState(Graphics Canvas, Rectangle drawingRectangle, Color BackColor, Color ThemeColor, bool isControlFocus)
        {
            Color OpaqueColor = Color.FromArgb(245, 244, 234);

            using (SolidBrush b = new SolidBrush(OpaqueColor))
            {
                FillRoundRect(Canvas, b, 3, new Rectangle(drawingRectangle.Left + 1, drawingRectangle.Top + 1, drawingRectangle.Width - 2, drawingRectangle.Height - 2));
            }
        }
    }    
}
