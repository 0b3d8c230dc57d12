using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SysLib.Forms
{
    /// <summary>
    /// Borderless window whose whole face is one bitmap. SetBitmap sizes the window to the
    /// bitmap, paints it as the window's background and cuts the window's region to the bitmap's
    /// non-transparent pixels, so the see-through parts of the image are not part of the window;
    /// the opacity is applied to the whole window.
    /// </summary>
    public class PerPixelAlphaForm : NoActivateFormBase
    {
        private Bitmap _bitmap;
        private byte _opacity = 255;

        public PerPixelAlphaForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A copy of the bitmap is kept, so the caller may dispose or reuse its bitmap afterwards.
        /// </summary>
        public void SetBitmap(Bitmap bitmap)
        {
            SetBitmap(bitmap, 255);
        }

        public void SetBitmap(Bitmap bitmap, byte opacity)
        {
            if (bitmap == null)
                return;

            Bitmap old = _bitmap;
            _bitmap = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(_bitmap))
            {
                g.Clear(Color.Transparent);
                g.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            if (old != null)
                old.Dispose();

            this.Size = _bitmap.Size;
            this.Region = CreateRegion(_bitmap);

            if (_opacity != opacity)
            {
                _opacity = opacity;
                this.Opacity = opacity / 255.0;
            }
            this.Invalidate();
        }

        /// <summary>
        /// The bitmap shown, as last set.
        /// </summary>
        public Bitmap Bitmap
        {
            get { return _bitmap; }
        }

        /// <summary>
        /// Union of the runs of non-transparent pixels of each row.
        /// </summary>
        private static Region CreateRegion(Bitmap bitmap)
        {
            Region region = new Region(Rectangle.Empty);
            Rectangle bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData data = bitmap.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                int[] row = new int[bitmap.Width];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    System.Runtime.InteropServices.Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row, 0, row.Length);
                    int start = -1;
                    for (int x = 0; x <= row.Length; x++)
                    {
                        bool solid = x < row.Length && ((row[x] >> 24) & 0xff) != 0;
                        if (solid && start < 0)
                        {
                            start = x;
                        }
                        else if (!solid && start >= 0)
                        {
                            region.Union(new Rectangle(start, y, x - start, 1));
                            start = -1;
                        }
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return region;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_bitmap == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            e.Graphics.Clear(this.BackColor);
            e.Graphics.DrawImage(_bitmap, new Rectangle(0, 0, _bitmap.Width, _bitmap.Height));
        }
    }
}
