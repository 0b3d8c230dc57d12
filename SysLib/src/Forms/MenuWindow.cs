/*
 * Provides the floating, topmost, borderless-in-taskbar per-pixel-alpha window behind each menu
 * command. It passes pointer events back to that command: entering and leaving toggle the
 * command's `IsMouseHover` flag, and a left-button press is handed to `CallMouseDown`. Other
 * buttons reach only the base handler.
 */
using System;
using System.Windows.Forms;

namespace SysLib.Forms {
   public class MenuWindow : PerPixelAlphaForm {
      #region Design

      protected MenuWindow() {
         //
         // Set PerPixelAlphaForm.
         // 
         this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
         this.SetStyle(ControlStyles.UserPaint, true);
         // `UpdateStyles` applies the two style flags set just above to the window.
         this.UpdateStyles();
         //
         StartPosition = FormStartPosition.Manual;
         TopMost = true;
         ShowInTaskbar = false;
         ShowIcon = false;
         Text = string.Empty;
         //
         this.Cursor = Cursors.Hand;
      }

      public MenuWindow(MenuCommand menu)
         : this() {
         _menu = menu;
      }

      protected override void Dispose(bool disposing) {
         _menu = null;
         base.Dispose(disposing);
      }

      /// <summary>
      /// Returning true lets the window appear without taking focus from the active window.
      /// </summary>
      protected override bool ShowWithoutActivation {
         get { return true; }
      }
      #endregion

      #region Fields
      private MenuCommand _menu = null;
      #endregion

      #region Handler

      protected override void OnMouseEnter(EventArgs e) {
         //
         if (_menu != null) {
            _menu.IsMouseHover = true;
         }
         //
         base.OnMouseEnter(e);
      }


      protected override void OnMouseLeave(EventArgs e) {
         //
         if (_menu != null) {
            _menu.IsMouseHover = false;
         }
         //
         base.OnMouseLeave(e);
      }

      /// <summary>
      /// Only the left button reaches the command; every button still goes to the base handler.
      /// </summary>
      protected override void OnMouseDown(MouseEventArgs e) {
         if (_menu != null && e.Button == MouseButtons.Left) {
            //
            _menu.CallMouseDown(e);
         }

         base.OnMouseDown(e);
      }

      #endregion

   }
}
