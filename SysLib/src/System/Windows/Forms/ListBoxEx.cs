/*
 * Extends the list box so background-erase messages reach the base control only after something
 * marks the background as stale, which cuts flicker. Resizes, layout, colour or font changes,
 * invalidation and ForcePaintBackground all set one shared flag. WndProc passes the next erase
 * message through, clears the flag, and drops erase messages while the flag is clear, except in
 * design mode.
 */
using System;

namespace System.Windows.Forms
{
    public class ListBoxEx : ListBox
    {
        #region .  OVERRIDE   .

        public ListBoxEx()
            : base()
        {
            // With double buffering, painting confined to WM_PAINT and redraw on resize, the
            // control does not need a separate erase on every paint; transparent back colours are
            // also allowed.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.EnableNotifyMessage, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private bool _needPaintBackground;
        /// <summary>
        /// Marks the background stale and repaints at once, so callers can force a full erase
        /// outside the tracked events.
        /// </summary>
        public void ForcePaintBackground()
        {
            _needPaintBackground = true;
            Refresh();
        }
        protected override void OnBackColorChanged(EventArgs e)
        {
            _needPaintBackground = true;
            base.OnBackColorChanged(e);
        }
        protected override void OnFontChanged(EventArgs e)
        {
            _needPaintBackground = true;
            base.OnFontChanged(e);
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            _needPaintBackground = true;
            base.OnForeColorChanged(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            _needPaintBackground = true;
            base.OnSizeChanged(e);
        }
        protected override void InitLayout()
        {
            _needPaintBackground = true;
            base.InitLayout();
        }
        protected override void OnClientSizeChanged(EventArgs e)
        {
            _needPaintBackground = true;
            base.OnClientSizeChanged(e);
        }
        protected override void NotifyInvalidate(System.Drawing.Rectangle invalidatedArea)
        {
            _needPaintBackground = true;
            base.NotifyInvalidate(invalidatedArea);
        }
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            _needPaintBackground = true;
        }
        protected override void OnResize(EventArgs e)
        {
            _needPaintBackground = true;
            base.OnResize(e);
        }
        protected override void WndProc(ref Message m)
        {
            // Message 0x14 is WM_ERASEBKGND; every other message, and every message in the
            // designer, goes to the base class unchanged.
            if (m.Msg != 0x14 || DesignMode)
            { base.WndProc(ref m); return; }

            // The erase is forwarded once and the flag cleared; while the flag is clear the
            // message is swallowed and no erase happens.
            if (_needPaintBackground){_needPaintBackground = false;base.WndProc(ref m);}
        }
        #endregion
    }
}
