/*
 * Shows a fixed 80×20 label whose text is drawn into a bitmap. Setting `Text` to a new value
 * redraws the label bitmap and then calls `UpdateWindow`. The label has a translucent blue fill,
 * centered white bold text and a semi-transparent border. The floating window shows the `Normal`
 * image whatever the hover state. `DrawCommand` paints the `NormalReflect` image into the command
 * bar and records the x offset that `UpdateWindowPosition` later uses to place the window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SysLib.Forms {

   public class InfoMenuCommand : MenuCommand {
      public InfoMenuCommand() {
      }

      ~InfoMenuCommand() {
         Dispose();
      }

      #region Utility
      /// <summary>
      /// The `_lock` flag makes a nested call return at once instead of redrawing while a rebuild
      /// is already running.
      /// </summary>
      private void RebuildBitmap() {
         // lock
         if (_lock == true) {
            return;
         }
         _lock = true;

         // init
         string text = this.Text;
         //
         if (_menuBitmap == null) {
            // The `MenuBitmap` and `StringFormat` are created on first use and reused afterwards.
            // The format centers the text both ways without trimming.
            _menuBitmap = new MenuBitmap();
         }
         //
         if (_sf == null) {
            //
            _sf = new StringFormat();
            _sf.Alignment = StringAlignment.Center;
            _sf.LineAlignment = StringAlignment.Center;
            _sf.Trimming = StringTrimming.None;
         }
         //
         //
         Size frameWindowSize = GetSize();
         //
         Rectangle rect = new Rectangle(0, 0, frameWindowSize.Width, frameWindowSize.Height);
         // The text is laid out in a box inset 2 pixels on each side: (2, 2, 76, 16) for the 80×20
         // size.
         RectangleF rectf = new RectangleF(2, 2, frameWindowSize.Width - 4, frameWindowSize.Height - 4);
         // text bitmap
         // 
         Bitmap textBmp = new Bitmap(frameWindowSize.Width, frameWindowSize.Height, PixelFormat.Format32bppArgb);
         //
         Graphics g = Graphics.FromImage(textBmp);
         g.SmoothingMode = SmoothingMode.AntiAlias;
         g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
         //
         using (SolidBrush brush = new SolidBrush(Color.FromArgb(230, Color.CornflowerBlue))) {
            // The fill uses alpha 230 of 255.
            g.FillRectangle(brush, rect);
         }
         //
         using (SolidBrush brush = new SolidBrush(Color.White)) {
            g.DrawString(text, _font, brush, rectf, _sf);
         }
         //
         using (Pen p = new Pen(Color.FromArgb(128, Color.RoyalBlue), 3)) {
            p.Alignment = PenAlignment.Center;
            g.DrawRectangle(p, rect);
         }
         //
         g.Flush();
         g.Dispose();
         //
         g = null;
         //
         try {
            // Hands the drawn bitmap to the `MenuBitmap` at opacity 200, together with the frame
            // size. An exception from this call is swallowed. The `finally` always clears `_lock`
            // so later rebuilds can run.
            _menuBitmap.SetBitmap(textBmp, 200, frameWindowSize);
         }
         catch {
         }finally {
            _lock = false;
         }
      }
      #endregion

      /// <summary>
      /// Frees the font, the string format and the bitmap. Each field is set to null after it is
      /// freed.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (_font != null) {
            _font.Dispose();
         }
         _font = null;
         //
         if (_sf != null) {
            _sf.Dispose();
         }
         _sf = null;
         //
         if (_menuBitmap != null) {
            _menuBitmap.Dispose();
         }
         _menuBitmap = null;
         //
         base.Dispose(disposing);
      }

      public override Size GetSize() {
         return new Size(80, 20);
      }

      protected override void UpdateWindowBitmap() {
         if(Window != null && _menuBitmap != null && _menuBitmap.Normal != null) {
            Window.SetBitmap(_menuBitmap.Normal, _menuBitmap.Opacity);
         }
      }

      protected override void UpdateWindowPosition() {
         //
         if (Window != null && Owner != null && Owner.CommandBar != null && Owner.CommandBar.Window != null) {
            if (XRelativePos < 0) {
               return;
            }

            Rectangle clientBounds = Owner.CommandBar.Window.RectangleToScreen(Owner.CommandBar.Window.ClientRectangle);
            Size frameWindowSize = GetSize();

            int frameWindowOffsetY = System.Convert.ToInt32(5 * clientBounds.Height / 6);

            int left = clientBounds.Left + this.XRelativePos;
            // This sits one window height lower than the 40×40 commands. For a 48-pixel bar: top =
            // barTop - 40 + 20 = barTop - 20, so the 20-pixel window ends at the bar's top edge.
            int top = clientBounds.Top - frameWindowOffsetY + System.Convert.ToInt32(frameWindowSize.Height);
            //
            Rectangle frameWindowBounds = new Rectangle(left, top, frameWindowSize.Width, frameWindowSize.Height);

            Window.Left = frameWindowBounds.Left;
            Window.Top = frameWindowBounds.Top;

            Window.Width = frameWindowSize.Width;
            Window.Height = frameWindowSize.Height;
         }
      }

      public override int DrawCommand(Graphics canvas, Rectangle commandBarClientRectangle, int xOffset) {
         //
         this.XRelativePos = xOffset;
         Size frameWindowSize = GetSize();
         //
         int commandTopPadding = Convert.ToInt32(2 * frameWindowSize.Height / 7);

         // draw image
         int left = commandBarClientRectangle.Left + xOffset;
         // The padding is 2*20/7 = 5, and half the height adds 10, so the reflection starts 15
         // pixels below the bar's top.
         int top = commandBarClientRectangle.Top + commandTopPadding + System.Convert.ToInt32(frameWindowSize.Height / 2);
         //
         if (_menuBitmap != null && _menuBitmap != null) {
            // Unlike the hover-dependent commands, the label always draws `NormalReflect`.
            Bitmap bmp = _menuBitmap.NormalReflect;
            if (bmp != null) {
               int height = bmp.Height;
               //
               Rectangle dest = new Rectangle(left, top, bmp.Width, height);
               Rectangle src = new Rectangle(0, 0, bmp.Width, height);
               //
               canvas.DrawImage(bmp, dest, src, GraphicsUnit.Pixel);
            }
         }
         //
         return frameWindowSize.Width;
      }

      #region Fields
      private MenuBitmap _menuBitmap = null;
      private StringFormat _sf = null;
      private bool _lock = false;

      private string _text = string.Empty;
      /// <summary>
      /// The field starts as an empty string, so assigning an empty string does nothing. No bitmap
      /// exists until a different text is set. Equal values skip both the rebuild and
      /// `UpdateWindow`.
      /// </summary>
      public string Text {
         get {
            return _text;
         }
         set {
            if (_text != value) {
               _text = value;
               RebuildBitmap();
               UpdateWindow();
            }
         }
      }

      /// <summary>
      /// The font size is given in pixels rather than points.
      /// </summary>
      private Font _font = new Font(FontFamily.GenericSansSerif, 14.25f, FontStyle.Bold, GraphicsUnit.Pixel);
      #endregion

   }

}
