/*
 * Embeds one control, usually a form, inside another control and keeps it sized to a chosen dock
 * edge. Assigning ParentControl hooks the parent's SizeChanged and GotFocus events. Once both a
 * parent and an active control are set, in either order, UpdateLinkControl records the child's
 * client size, turns it into a child window of the parent and runs UpdateLayout. On Windows NT
 * this goes through user32 style bits, SetParent and SetWindowPos; elsewhere it uses WinForms
 * TopLevel, Parent and Bounds. UpdateLayout runs again on every parent resize and every Dock
 * change.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace SysLib.Controls {
  class NativeChildControl {

    /// <summary>
    /// Win32 window style bits, each listed under its API name and a camelCase alias with the same
    /// value. The underlying type is uint because WS_POPUP is 0x80000000, beyond Int32; callers
    /// cast members to Int32 before passing them to SetWindowLong.
    /// </summary>
    private enum ParamStyle : uint {
      WS_OVERLAPPED = 0,
      overlapped = 0,

      WS_MAXIMIZEBOX = 0x10000,
      maximizeBox = 0x10000,

      WS_TABSTOP = 0x10000,
      tabStop = 0x10000,

      WS_MINIMIZEBOX = 0x20000,
      minimizeBox = 0x20000,

      WS_GROUP = 0x20000,
      group = 0x20000,

      WS_THICKFRAME = 0x40000,
      thickFrame = 0x40000,

      WS_SYSMENU = 0x80000,
      sysMenu = 0x80000,

      WS_VSCROLL = 0x200000,
      vScroll = 0x200000,

      WS_HSCROLL = 0x100000,
      hScroll = 0x100000,

      WS_DLGFRAME = 0x400000,
      dlgFrame = 0x400000,

      WS_BORDER = 0x800000,
      border = 0x800000,

      WS_CAPTION = 0xC00000,
      caption = 0xC00000,

      WS_MAXIMIZE = 0x1000000,
      maximize = 0x1000000,

      WS_CLIPCHILDREN = 0x2000000,
      clipChildren = 0x2000000,

      WS_CLIPSIBLINGS = 0x4000000,
      clipSiblings = 0x4000000,

      WS_DISABLED = 0x8000000,
      disabled = 0x8000000,

      WS_VISIBLE = 0x10000000,
      visible = 0x10000000,

      WS_MINIMIZE = 0x20000000,
      minimize = 0x20000000,

      WS_CHILD = 0x40000000,
      child = 0x40000000,

      WS_POPUP = 0x80000000,
      popup = 0x80000000,

      WS_TILED = 0x00000000,
      tiled = 0x00000000,

      WS_ICONIC = 0x20000000,
      iconic = 0x20000000,

      WS_SIZEBOX = 0x40000,
      sizeBox = 0x40000,

      WS_TILEDWINDOW = 0xCF0000,
      tiledWindow = 0xCF0000,

      WS_OVERLAPPEDWINDOW = 0xCF0000,
      overlappedWindow = 0xCF0000,

      WS_POPUPWINDOW = 0x80880000,
      popupWindow = 0x80880000,

      WS_CHILDWINDOW = 0x40000000,
      childWindow = 0x40000000,
    };

    /// <summary>
    /// Extended window style bits, paired the same way; combined members are ORs of single-bit
    /// ones, so overlappedWindow is 0x100 | 0x200 = 0x300.
    /// </summary>
    private enum ParamExStyle {
      WS_EX_LEFT = 0x0,
      left = 0x0,

      WS_EX_RIGHTSCROLLBAR = 0x0,
      rightScrollBar = 0x0,

      WS_EX_LTRREADING = 0x0,
      ltrReading = 0x0,

      WS_EX_DLGMODALFRAME = 0x1,
      dlgModalFrame = 0x1,

      WS_EX_NOPARENTNOTIFY = 0x4,
      noParentNotify = 0x4,

      WS_EX_TOPMOST = 0x8,
      topMost = 0x8,

      WS_EX_ACCEPTFILES = 0x10,
      acceptFiles = 0x10,

      WS_EX_TRANSPARENT = 0x20,
      transparent = 0x20,

      WS_EX_MDICHILD = 0x40,
      mdiChild = 0x40,

      WS_EX_TOOLWINDOW = 0x80,
      toolWindow = 0x80,

      WS_EX_WINDOWEDGE = 0x100,
      windowEdge = 0x100,

      WS_EX_CLIENTEDGE = 0x200,
      clientEdge = 0x200,

      WS_EX_CONTEXTHELP = 0x400,
      contextHelp = 0x400,

      WS_EX_RIGHT = 0x1000,
      right = 0x1000,

      WS_EX_RTLREADING = 0x2000,
      rtlReading = 0x2000,

      WS_EX_LEFTSCROLLBAR = 0x4000,
      leftScrollBar = 0x4000,

      WS_EX_CONTROLPARENT = 0x10000,
      controlParent = 0x10000,

      WS_EX_STATICEDGE = 0x20000,
      staticEdge = 0x20000,

      WS_EX_APPWINDOW = 0x40000,
      appWindow = 0x40000,

      WS_EX_OVERLAPPEDWINDOW = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE),
      overlappedWindow = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE),

      WS_EX_PALETTEWINDOW = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST),
      paletteWindow = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST),

      WS_EX_LAYERED = 0x00080000,
      layered = 0x00080000,

      WS_EX_NOINHERITLAYOUT = 0x00100000,
      noInheritLayout = 0x00100000,

      WS_EX_LAYOUTRTL = 0x00400000,
      layoutRtl = 0x00400000,

      WS_EX_COMPOSITED = 0x02000000,
      composited = 0x02000000,

      WS_EX_NOACTIVATE = 0x08000000,
      noActivate = 0x08000000
    }

    private enum ParamClassStyle {
      CS_DBLCLKS = 0x8,
      CS_SAVEBITS = 0x0800,
      CS_DROPSHADOW = 0x00020000,
    }

    private enum SWP {
      NOSIZE = 0x0001,
      NOMOVE = 0x0002,
      NOZORDER = 0x0004,
      NOREDRAW = 0x0008,
      NOACTIVATE = 0x0010,
      DRAWFRAME = 0x0020,
      FRAMECHANGED = 0x0020,
      SHOWWINDOW = 0x0040,
      HIDEWINDOW = 0x0080,
      NOCOPYBITS = 0x0100,
      NOOWNERZORDER = 0x0200,
      NOREPOSITION = 0x0200,
      NOSENDCHANGING = 0x0400,
      DEFERERASE = 0x2000,
      ASYNCWINDOWPOS = 0x4000,
    }

    /// <summary>
    /// Negative offsets into a window's data for GetWindowLong and SetWindowLong; only style and
    /// exStyle are passed here.
    /// </summary>
    private enum GWL {
      GWL_USERDATA = (-21),
      userData = (-21),

      GWL_EXSTYLE = (-20),
      exStyle = (-20),

      GWL_STYLE = (-16),
      style = (-16),

      GWL_ID = (-12),
      id = (-12),

      GWL_HWNDPARENT = (-8),
      hwndParent = (-8),

      GWL_HINSTANCE = (-6),
      instance = (-6),

      GWL_WNDPROC = (-4),
      wndProc = (-4)
    }

    /// <summary>
    /// Moves and sizes a window; with NOZORDER set, hWndInsertAfter is ignored.
    /// </summary>
    [DllImport("User32.DLL")]
    private static extern bool SetWindowPos(IntPtr hWnd,
        IntPtr hWndInsertAfter,
        int X, int Y, int cx, int cy, SWP uFlags);

    [DllImport("user32.dll")]
    private static extern Int32 GetWindowLong(IntPtr window, Int32 index);

    [DllImport("user32.dll")]
    private static extern Int32 SetWindowLong(IntPtr window, Int32 index, Int32 value);

    /// <summary>
    /// Reparents hWndChild at the native level and returns the previous parent, or zero on failure.
    /// </summary>
    [DllImport("User32.Dll", EntryPoint = "SetParent")]
    private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    /// <summary>
    /// Off Windows (Mono) there is no user32 window API; there WinForms' own child windows do
    /// the same work: the form stops being top-level and is placed in the host.
    /// </summary>
    private static readonly bool IsWin32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

    /// <summary>
    /// Host whose client area receives the embedded control; its events drive relayout.
    /// </summary>
    private Control fParent;
    private Control fActive;
    /// <summary>
    /// Set once the parent's handlers are attached; cleared whenever ParentControl is assigned.
    /// </summary>
    private Boolean bIsParentCreated = false;
    /// <summary>
    /// Set once fActive has been reparented; cleared whenever ActiveControl is assigned, so the
    /// next link step embeds the new control.
    /// </summary>
    private Boolean bIsChildCreated = false;
    /// <summary>
    /// Client rectangle of fActive captured before embedding. ClientRectangle starts at 0,0, so
    /// with DockStyle.None the child lands at the parent's top-left corner at its original size.
    /// </summary>
    private Rectangle fOriginal;
    private DockStyle fDockStyle;

    public NativeChildControl() {

    }

    /// <summary>
    /// Only drops the two references; no handler is detached and no window is moved back to a
    /// former parent.
    /// </summary>
    ~NativeChildControl() {
      fActive = null;
      fParent = null;
    }

    /// <summary>
    /// Passes caller-chosen flags straight to SetWindowPos, with no non-Windows fallback; reading
    /// Handle creates the native window if it does not exist yet.
    /// </summary>
    private void SetWindowRect(Control control, Rectangle rect, SWP uFlags) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      SetWindowPos(control.Handle,
        IntPtr.Zero,
        rect.Left, rect.Top, rect.Width, rect.Height, uFlags);
    }

    private void SetWindowRect(Control control, Rectangle rect) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      if (!IsWin32) {
        control.Bounds = rect;
        control.Visible = true;
        return;
      }

      // NOZORDER keeps stacking order, NOACTIVATE leaves focus alone, NOSENDCHANGING skips
      // WM_WINDOWPOSCHANGING, NOCOPYBITS discards old client pixels, and SHOWWINDOW shows the
      // window, matching Visible = true on the other path.
      SetWindowPos(control.Handle,
        IntPtr.Zero,
        rect.Left, rect.Top, rect.Width, rect.Height,
        SWP.NOACTIVATE | SWP.NOREPOSITION | SWP.NOSENDCHANGING | SWP.NOZORDER | SWP.NOCOPYBITS | SWP.SHOWWINDOW);
    }

    /// <summary>
    /// Returns 0 for a null or disposed control.
    /// </summary>
    private Int32 GetWindowStyle(Control control) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return 0;
      }

      return GetWindowLong(control.Handle, (Int32)GWL.style);
    }

    /// <summary>
    /// ORs NewStyle into OldStyle, so bits can be added but never cleared through this overload.
    /// </summary>
    private void SetWindowStyle(Control control, Int32 OldStyle, Int32 NewStyle) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      SetWindowLong(control.Handle, (Int32)GWL.style, OldStyle | NewStyle);
    }

    /// <summary>
    /// Replaces the whole style value with NewStyle.
    /// </summary>
    private void SetWindowStyle(Control control, Int32 NewStyle) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      SetWindowLong(control.Handle, (Int32)GWL.style, NewStyle);
    }

    private void SetWindowExStyle(Control control, Int32 OldStyle, Int32 NewStyle) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      SetWindowLong(control.Handle, (Int32)GWL.exStyle, OldStyle | NewStyle);
    }

    /// <summary>
    /// Replaces the entire extended style rather than adding to it.
    /// </summary>
    private void SetWindowExStyle(Control control, Int32 NewStyle) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      SetWindowLong(control.Handle, (Int32)GWL.exStyle, NewStyle);
    }

    /// <summary>
    /// Adds WS_CHILD and WS_CLIPSIBLINGS while keeping every other style bit; for example, an
    /// existing style of 0x00CF0000 becomes 0x44CF0000.
    /// </summary>
    private void SetChildWindowStyle(Control control) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      Int32 OldStyle = GetWindowStyle(control);
      Int32 NewStyle = (Int32)ParamStyle.WS_CHILD | (Int32)ParamStyle.WS_CLIPSIBLINGS;
      
      SetWindowStyle(control, OldStyle, NewStyle);

      // This overload overwrites the extended style, so earlier extended bits are lost and only
      // WS_EX_TOOLWINDOW (0x80) remains.
      SetWindowExStyle(control, (Int32)ParamExStyle.toolWindow);
    }

    /// <summary>
    /// Turns control into a child of Parent on either platform, then sets its WinForms Dock to
    /// Fill.
    /// </summary>
    private void SetChildWindowStyle(Control control, Control Parent) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return;
      }

      if (!IsWin32) {
        Form form = control as Form;
        if (form != null) {
          // WinForms rejects a top-level form as a child, so TopLevel is cleared before Parent is
          // assigned.
          form.TopLevel = false;
        }
        control.Parent = Parent;
      }
      else {
        // Parent must be non-null here because SetParentWindow reads its Handle directly; only
        // control is checked.
        SetChildWindowStyle(control);

        SetParentWindow(control, Parent);
      }

      control.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Passing zero as the new parent makes the desktop the window's parent.
    /// </summary>
    private IntPtr SetParentWindow(Control control) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return (IntPtr)0;
      }

      return SetParent(control.Handle, (IntPtr)0);
    }

    private IntPtr SetParentWindow(Control control, IntPtr ParentHandle) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return (IntPtr)0;
      }

      return SetParent(control.Handle, ParentHandle);
    }

    private IntPtr SetParentWindow(Control control, Control Parent) {
      if (control == null || control.Disposing || control.IsDisposed) {
        return (IntPtr)0;
      }

      return SetParent(control.Handle, Parent.Handle);
    }

    /// <summary>
    /// Raw-handle variant with no disposal check.
    /// </summary>
    private IntPtr SetParentWindow(IntPtr controlHandle, IntPtr ParentHandle) {
      return SetParent(controlHandle, ParentHandle);
    }

    /// <summary>
    /// Parent wiring comes first because embedding waits on bIsParentCreated. Setting ActiveControl
    /// before ParentControl therefore does nothing until the parent arrives, and then both steps
    /// run in one call.
    /// </summary>
    private void UpdateLinkControl() {
      if (this.fParent != null) {
        if (bIsParentCreated == false) {
          this.fParent.SizeChanged += new EventHandler(OnParentSizeChange);
          this.fParent.GotFocus += new EventHandler(OnParentGotFocus);
          bIsParentCreated = true;
        }
      }

      if (this.fActive != null) {
        if (bIsParentCreated == true) {
          if (bIsChildCreated == false) {
            // Captured before reparenting, while ClientRectangle still reflects the control's own
            // window.
            this.fOriginal = this.fActive.ClientRectangle;
            SetChildWindowStyle(this.fActive, this.fParent);
            bIsChildCreated = true;
            // Positions the child immediately instead of waiting for the first parent resize.
            UpdateLayout();
          }
        }
      }
    }

    /// <summary>
    /// Builds the target rectangle from the parent's client area and fOriginal, then applies it.
    /// With an 800x600 parent client area and a 200x120 original: Top gives 0,0,800,120; Bottom
    /// 0,480,800,120; Left 0,0,200,600; Right 600,0,200,600; Fill 0,0,800,600.
    /// </summary>
    private void UpdateLayout() {
      if (this.fParent == null) {
        return;
      }

      if (this.fActive == null) {
        return;
      }

      Rectangle rectParent;
      Rectangle rect;

      DockStyle dockstyle = this.fDockStyle;

      switch (dockstyle) {
        case DockStyle.None:
          {
            rect = this.fOriginal;
          }
          break;
        case DockStyle.Top:
          {
            rect = this.fParent.ClientRectangle;
            rect.Height = this.fOriginal.Height;
          }
          break;
        case DockStyle.Bottom:
          {
            rect = this.fParent.ClientRectangle;
            rectParent = this.fParent.ClientRectangle;
            // Aligns the bottom edge: Y is parent height minus original height, which goes
            // negative if the original is taller than the parent.
            rect.Y = rectParent.Height - this.fOriginal.Height;
            rect.Height = this.fOriginal.Height;

          }
          break;
        case DockStyle.Left:
          {
            rect = this.fParent.ClientRectangle;
            rect.Width = this.fOriginal.Width;
          }
          break;
        case DockStyle.Right:
          {
            rect = this.fParent.ClientRectangle;
            rectParent = this.fParent.ClientRectangle;
            // Aligns the right edge the same way: X is parent width minus original width.
            rect.X = rectParent.Width - this.fOriginal.Width;
            rect.Width = this.fOriginal.Width;
          }
          break;
        case DockStyle.Fill:
          {
            rect = this.fParent.ClientRectangle;
          }
          break;
        // Reached only for values outside the DockStyle members, which fall back to the original
        // rectangle.
        default:
          {
            rect = this.fOriginal;
          }
          break;
      }

      SetWindowRect(this.fActive, rect);
    }

    /// <summary>
    /// Relayout on every parent resize; UpdateLayout reads the current fDockStyle each time.
    /// </summary>
    private void OnParentSizeChange(Object sender, EventArgs e) {
      if (fParent == null) {
        return;
      }

      if (fActive == null) {
        return;
      }

      UpdateLayout();
    }

    private void OnParentGotFocus(Object sender, EventArgs e) {
      Control control = fActive;
    }

    /// <summary>
    /// Assigning resets bIsParentCreated and subscribes to the new parent's events. An active
    /// control already embedded stays with its current parent until ActiveControl is assigned
    /// again.
    /// </summary>
    public Control ParentControl {
      get {
        return this.fParent;
      }
      set {
        this.fParent = value;
        this.bIsParentCreated = false;
        UpdateLinkControl();
      }
    }

    /// <summary>
    /// Assigning resets bIsChildCreated, so the new control is embedded at once if a parent is
    /// already linked.
    /// </summary>
    public Control ActiveControl {
      get {
        return this.fActive;
      }
      set {
        this.fActive = value;
        this.bIsChildCreated = false;
        UpdateLinkControl();
      }
    }

    /// <summary>
    /// Applied immediately; UpdateLayout does nothing until both parent and active control are set.
    /// </summary>
    public DockStyle Dock {
      get {
        return this.fDockStyle;
      }
      set {
        this.fDockStyle = value;
        UpdateLayout();
      }
    }
  }
}
