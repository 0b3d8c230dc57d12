/*
 * Shows one 40×40 command that switches between `Off` and `On` on each mouse-down. Any change of
 * `Status` calls `UpdateWindow`. The state decides how the command looks: `On` places the floating
 * window lower over the bar and draws the whole reflection. `Off` keeps the window higher and
 * draws only the top third of the reflection, shifted down. A small gradient box at the bar's
 * bottom edge shows lime for `Off` and red for `On`. Hover picks between the `Small` and `Normal`
 * images, as in the other 40×40 command.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SysLib.Forms {

   public class ToggleMenuCommand : MenuCommand {
      public ToggleMenuCommand() {
      }

      ~ToggleMenuCommand() {
         Dispose();
      }

      /// <summary>
      /// The field is set to null after disposal. A later `SetBitmap` call creates a new
      /// `MenuBitmap`.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (_menuBitmap != null) {
            _menuBitmap.Dispose();
         }
         _menuBitmap = null;
         //
         base.Dispose(disposing);
      }

      public override Size GetSize() {
         return new Size(40, 40);
      }

      protected override void UpdateWindowBitmap() {
         if (IsMouseHover == false) {
            if (Window != null && _menuBitmap != null && _menuBitmap.Small != null) {
               Window.SetBitmap(_menuBitmap.Small, _menuBitmap.Opacity);
            }
         }
         else {
            if (Window != null && _menuBitmap != null && _menuBitmap.Normal != null) {
               Window.SetBitmap(_menuBitmap.Normal, _menuBitmap.Opacity);
            }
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
            // For a 48-pixel bar, `Off` gives 5*48/6 = 40 and `On` gives 3*48/5 = 144/5 = 28. The
            // `On` window therefore sits 12 pixels lower and overlaps the bar.
            if (Status == ToggleStatus.Off) {
               frameWindowOffsetY = System.Convert.ToInt32(5 * clientBounds.Height / 6);
            }
            else {
               frameWindowOffsetY = System.Convert.ToInt32(3 * clientBounds.Height / 5);
            }

            // left position + offset
            int left = clientBounds.Left + this.XRelativePos;

            // top position - offset
            int top = clientBounds.Top - frameWindowOffsetY;

            Rectangle frameWindowBounds = new Rectangle(left, top, frameWindowSize.Width, frameWindowSize.Height);

            Window.Left = frameWindowBounds.Left;
            Window.Top = frameWindowBounds.Top;

            Window.Width = frameWindowSize.Width;
            Window.Height = frameWindowSize.Height;
         }
      }

      /// <summary>
      /// Flips the state. The `Status` setter then calls `UpdateWindow`.
      /// </summary>
      protected override void OnMouseDown(MouseEventArgs e) {
         Status = (Status == ToggleStatus.Off ? ToggleStatus.On : ToggleStatus.Off);
      }

      public override int DrawCommand(Graphics canvas, Rectangle commandBarClientRectangle, int xOffset) {
         //
         this.XRelativePos = xOffset;
         Size frameWindowSize = GetSize();
         //
         int commandTopPadding = Convert.ToInt32(2 * frameWindowSize.Height / 7);

         // draw image
         int left = commandBarClientRectangle.Left + xOffset;
         int top = commandBarClientRectangle.Top + commandTopPadding;

         int offsetY = 0;
         int height = 0;
         //
         if (_menuBitmap != null && _menuBitmap != null) {
            Bitmap bmp = (IsMouseHover == false ? _menuBitmap.SmallReflect : _menuBitmap.NormalReflect);
            if (bmp != null) {
               //
               if (Status == ToggleStatus.Off) {
                  offsetY = commandTopPadding;
                  height = Convert.ToInt32(bmp.Height / 3);
               }
               else {
                  offsetY = 0;
                  height = bmp.Height;
               }
               //
               Rectangle dest = new Rectangle(left, top + offsetY, bmp.Width, height);
               Rectangle src = new Rectangle(0, 0, bmp.Width, height);
               //
               canvas.DrawImage(bmp, dest, src, GraphicsUnit.Pixel);
            }
         }
         //
         Color c1;
         Color c2;
         //
         if (Status == ToggleStatus.Off) {
            c1 = Color.Lime;
            c2 = Color.Black;
         }
         else {
            c1 = Color.Red;
            c2 = Color.Black;
         }
         //
         int boxHeight = 8;
         int width = 24;
         int outerY = 1;
         int padding = 8;
         //
         Rectangle boundBox = new Rectangle(left + padding + 2, commandBarClientRectangle.Bottom - boxHeight - outerY, width, boxHeight);
         using (LinearGradientBrush lgBrush = new LinearGradientBrush(boundBox, c1, c2, LinearGradientMode.Vertical)) {
            canvas.FillRectangle(lgBrush, boundBox);
         }
         using (Pen p = new Pen(Color.Black)) {
            // `DrawRectangle` outlines one pixel wider and taller than the filled area, 25×9.
            canvas.DrawRectangle(p, boundBox);
         }
         //
         return frameWindowSize.Width;
      }

      public void SetBitmap(Bitmap bitmap) {
         //
         SetBitmap(bitmap, 255);
      }

      /// <summary>
      /// Replaces the image of the existing `MenuBitmap` and makes a new one only if it was
      /// disposed. The one-argument overload passes opacity 255.
      /// </summary>
      public void SetBitmap(Bitmap bitmap, byte opacity) {
         if (_menuBitmap == null) {
            _menuBitmap = new MenuBitmap();
         }
         //
         _menuBitmap.SetBitmap(bitmap, opacity);
      }

      #region Fields
      private MenuBitmap _menuBitmap = new MenuBitmap();

      private ToggleStatus _status = ToggleStatus.Off;

      public ToggleStatus Status {
         get {
            return _status;
         }
         set {
            if (_status != value) {
               _status = value;
               UpdateWindow();
            }
         }
      }

      #endregion

   }

}
