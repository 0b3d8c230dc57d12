/*
 * Shows one 40×40 command whose picture is picked from a list of bitmaps. A mouse-down on its
 * window moves to the next picture and wraps to the first after the last. The chosen entry comes
 * from `CurrentBmp`, and several paths clamp `_currentIndex` back into range: `CurrentBmp`,
 * `CurrentIndex` and `AddBitmap`. The window shows the `Small` or `Normal` image depending on
 * mouse hover. `DrawCommand` paints the matching reflection image into the command bar at the x
 * offset it is given, and stores that offset so `UpdateWindowPosition` can place the window above
 * the same spot.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SysLib.Forms {

   public class CycleMenuCommand : MenuCommand {
      #region Design

      public CycleMenuCommand() {
      }

      ~CycleMenuCommand() {
         Dispose();
      }

      /// <summary>
      /// Disposes every bitmap, then drops the list. A later `AddBitmap` call creates a new list,
      /// because it checks for null first.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (_menuBitmaps != null) {
            foreach (MenuBitmap menuBmp in _menuBitmaps) {
               menuBmp.Dispose();
            }
            _menuBitmaps.Clear();
         }
         _menuBitmaps = null;
         //
         base.Dispose(disposing);
      }

      /// <summary>
      /// The fixed size is used both for the floating window and as the width `DrawCommand`
      /// reports.
      /// </summary>
      public override Size GetSize() {
         return new Size(40, 40);
      }

      protected override void UpdateWindowBitmap() {
         // Without hover the window shows the `Small` image and with hover the `Normal` one. Each
         // branch skips the update if the window or the image is missing.
         if (IsMouseHover == false) {
            if (Window != null && CurrentBmp != null && CurrentBmp.Small != null) {
               Window.SetBitmap(CurrentBmp.Small, CurrentBmp.Opacity);
            }
         }
         else {
            if (Window != null && CurrentBmp != null && CurrentBmp.Normal != null) {
               Window.SetBitmap(CurrentBmp.Normal, CurrentBmp.Opacity);
            }
         }
      }

      protected override void UpdateWindowPosition() {
         //
         if (Window != null && Owner != null && Owner.CommandBar != null && Owner.CommandBar.Window != null) {
            // A negative `XRelativePos` means no `DrawCommand` call has placed the command yet, so
            // the window is not moved.
            if (XRelativePos < 0) {
               return;
            }

            Rectangle clientBounds = Owner.CommandBar.Window.RectangleToScreen(Owner.CommandBar.Window.ClientRectangle);
            Size frameWindowSize = GetSize();

            // The integer division happens before `Convert.ToInt32`. For a bar 48 pixels high the
            // offset is 5*48/6 = 40, so the 40-pixel-high window runs from 40 above the bar's top
            // edge down to that edge.
            int frameWindowOffsetY = System.Convert.ToInt32(5 * clientBounds.Height / 6);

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
      /// With three bitmaps, the index steps 0 → 1 → 2 and then wraps back to 0. An empty or null
      /// list leaves the index untouched.
      /// </summary>
      protected override void OnMouseDown(MouseEventArgs e) {
         {
            // handle
            if (_menuBitmaps == null || _menuBitmaps.Count <= 0) {
               return;
            }

            // next
            if (CurrentIndex + 1 < _menuBitmaps.Count) {
               CurrentIndex = CurrentIndex + 1;
            }
            else {
               CurrentIndex = 0;
            }
         }
      }

      /// <summary>
      /// Remembers `xOffset` for window placement and draws the reflection image at that offset. It
      /// returns the command's width of 40 pixels.
      /// </summary>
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
         //
         if (CurrentBmp != null && CurrentBmp != null) {
            // Reading `CurrentBmp` can also clamp `_currentIndex` as a side effect.
            Bitmap bmp = (IsMouseHover == false ? CurrentBmp.SmallReflect : CurrentBmp.NormalReflect);
            if (bmp != null) {
               int height = bmp.Height;
               //
               Rectangle dest = new Rectangle(left, top + offsetY, bmp.Width, height);
               Rectangle src = new Rectangle(0, 0, bmp.Width, height);
               //
               canvas.DrawImage(bmp, dest, src, GraphicsUnit.Pixel);
            }
         }
         //
         return frameWindowSize.Width;
      }

      public void AddBitmap(Bitmap bitmap) {
         //
         AddBitmap(bitmap, 255);
      }

      /// <summary>
      /// Wraps the bitmap in a new `MenuBitmap` with the given opacity and appends it. The overload
      /// above uses full opacity, 255.
      /// </summary>
      public void AddBitmap(Bitmap bitmap, byte opacity) {
         if (_menuBitmaps == null) {
            _menuBitmaps = new System.Collections.Generic.List<MenuBitmap>();
         }
         //
         MenuBitmap menuBmp = new MenuBitmap();
         menuBmp.SetBitmap(bitmap, opacity);
         //
         _menuBitmaps.Add(menuBmp);
         //
         if (_currentIndex <= 0) {
            _currentIndex = 0;
         }
         else if (_currentIndex >= _menuBitmaps.Count) {
            _currentIndex = _menuBitmaps.Count - 1;
         }
      }
      #endregion

      #region Fields
      private System.Collections.Generic.List<MenuBitmap> _menuBitmaps = new System.Collections.Generic.List<MenuBitmap>();

      private int _currentIndex = 0;

      /// <summary>
      /// Returns null for a missing or empty list. Otherwise it clamps `_currentIndex` into [0,
      /// Count-1] in place before indexing, so an out-of-range value never throws here.
      /// </summary>
      internal MenuBitmap CurrentBmp {
         get {
            // error
            if (_menuBitmaps == null || _menuBitmaps.Count <= 0) {
               return null;
            }

            // smaller
            if (_currentIndex <= 0) {
               _currentIndex = 0;
            }
            // bigger
            else if (_currentIndex >= _menuBitmaps.Count) {
               _currentIndex = _menuBitmaps.Count - 1;
            }

            return _menuBitmaps[_currentIndex];
         }
      }

      /// <summary>
      /// Reads -1 when there are no bitmaps.
      /// </summary>
      public int CurrentIndex {
         get {
            // error
            if (_menuBitmaps == null || _menuBitmaps.Count <= 0) {
               return -1;
            }

            return _currentIndex;
         }
         // Writes are ignored while the list is empty. An out-of-range value is clamped: with 3
         // bitmaps, setting 7 stores 2 and setting -4 stores 0. `UpdateWindow` runs only when the
         // incoming value differs from the old index, and that check is made before the clamp.
         set {
            // error
            if (_menuBitmaps == null || _menuBitmaps.Count <= 0) {
               return;
            }

            // update
            if (_currentIndex != value) {
               // target
               this._currentIndex = value;

               // smaller
               if (_currentIndex <= 0) {
                  _currentIndex = 0;
               }
               // bigger
               else if (_currentIndex >= _menuBitmaps.Count) {
                  _currentIndex = _menuBitmaps.Count - 1;
               }
               //
               UpdateWindow();
            }
         }
      }
      #endregion


   }

}
