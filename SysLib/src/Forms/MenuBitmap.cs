/*
 * Holds one source image and renders it once, at a chosen size, into two transparent copies: a
 * full-size one and one shrunk and offset by 5 pixels. Reflected versions of the two copies are
 * built lazily on first access and cached. Each SetBitmap call disposes all four derived bitmaps
 * before drawing new ones, so the reflections always match the current image. The source bitmap is
 * only referenced and never disposed here, so its owner must keep it alive while Original is used.
 */
using System;
using SysLib.Drawing;
using System.Drawing.Imaging;
using System.Drawing;

namespace SysLib.Forms
{
    public class MenuBitmap:IDisposable
    {
        /// <summary>
        /// Caller-supplied image, stored as a reference and never copied or disposed by this class.
        /// </summary>
        private Bitmap _originalBmp;
        private Bitmap _smallBmp;
        /// <summary>
        /// Derived bitmaps owned by this class; SetBitmap and Dispose dispose them.
        /// </summary>
        private Bitmap _normalBmp;
        private Bitmap _smallReflectBmp;
        private Bitmap _normalReflectBmp;
        /// <summary>
        /// Starts fully opaque; no member shown assigns it afterwards.
        /// </summary>
        private byte _opacity = (byte)255;

        public MenuBitmap()
        {
        }

        ~MenuBitmap()
        {
            this.Dispose();
        }

        /// <summary>
        /// Frees every derived bitmap and nulls each field, so a repeated call finds nothing left
        /// to free. The original is only dropped, not disposed, because it belongs to the caller.
        /// </summary>
        public void Dispose()
        {
            if (_normalReflectBmp != null)
            {
                _normalReflectBmp.Dispose();
                _normalReflectBmp = null;
            }

            if (_smallReflectBmp != null)
            {
                _smallReflectBmp.Dispose();
                _smallReflectBmp = null;
            }

            if (_normalBmp != null)
            {
                _normalBmp.Dispose();
            }
            _normalBmp = null;

            if (_smallBmp != null)
            {
                _smallBmp.Dispose();
            }
            _smallBmp = null;

            _originalBmp = null;
        }

        /// <summary>
        /// Delegates to the two-argument overload with an opacity byte of 255.
        /// </summary>
        public void SetBitmap(Bitmap bitmap)
        {
            this.SetBitmap(bitmap, (byte)0xff);
        }

        /// <summary>
        /// Builds 40x40 images from the given bitmap; the opacity argument is not read in this
        /// body.
        /// </summary>
        public void SetBitmap(Bitmap bitmap, byte opacity)
        {
            if (_originalBmp != bitmap)
            {
                _originalBmp = bitmap;
            }

            // Stale reflections are disposed here so the lazy getters rebuild them from the new
            // image.
            if (_normalReflectBmp != null)
            {
                _normalReflectBmp.Dispose();
                _normalReflectBmp = null;
            }

            if (_smallReflectBmp != null)
            {
                _smallReflectBmp.Dispose();
                _smallReflectBmp = null;
            }

            if (_normalBmp != null)
            {
                _normalBmp.Dispose();
                _normalBmp = null;
            }

            if (_smallBmp != null)
            {
                _smallBmp.Dispose();
                _smallBmp = null;
            }

            // Inset for the small image. On a 40x40 canvas the image lands in a 35x35 box at
            // (5,5), leaving a transparent 5-pixel strip on the top and left.
            int dx = 5;
            Size normalSize = new Size(40, 40);

            Bitmap normalBmp = new Bitmap(normalSize.Width, normalSize.Height);
            Bitmap smallBmp = new Bitmap(normalSize.Width, normalSize.Height);

            Graphics canvasNormal = Graphics.FromImage((Image)normalBmp);
            Graphics canvasSmall = Graphics.FromImage((Image)smallBmp);

            canvasNormal.Clear(Color.Transparent);
            canvasSmall.Clear(Color.Transparent);

            // The whole source is scaled into the destination rectangle, whatever its own size;
            // for example, a 64x64 source is shrunk to 40x40.
            canvasNormal.DrawImage((Image)bitmap, new Rectangle(0,0, normalSize.Width, normalSize.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);
            canvasSmall.DrawImage((Image)bitmap, new Rectangle(dx, dx, normalSize.Width - dx, normalSize.Height - dx), new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);

            // The canvases are released before the fields are set, so no Graphics object stays
            // tied to the stored bitmaps.
            canvasNormal.Dispose();
            canvasSmall.Dispose();

            _normalBmp = normalBmp;
            _smallBmp = smallBmp;
        }

        /// <summary>
        /// Same as the two-argument overload, but the canvas size comes from sz. The small image is
        /// still inset by 5 pixels, so it measures sz minus 5 in each direction.
        /// </summary>
        public void SetBitmap(Bitmap bitmap, byte opacity, Size sz)
        {
            if (_originalBmp != bitmap)
            {
                _originalBmp = bitmap;
            }

            if (_normalReflectBmp != null)
            {
                _normalReflectBmp.Dispose();
                _normalReflectBmp = null;
            }

            if (_smallReflectBmp != null)
            {
                _smallReflectBmp.Dispose();
                _smallReflectBmp = null;
            }

            if (_normalBmp != null)
            {
                _normalBmp.Dispose();
                _normalBmp = null;
            }

            if (_smallBmp != null)
            {
                _smallBmp.Dispose();
                _smallBmp = null;
            }

            int dx = 5;
            Size normalSize = sz;

            Bitmap normalBmp = new Bitmap(normalSize.Width, normalSize.Height);
            Bitmap smallBmp = new Bitmap(normalSize.Width, normalSize.Height);

            Graphics canvasNormal = Graphics.FromImage((Image)normalBmp);
            Graphics canvasSmall = Graphics.FromImage((Image)smallBmp);

            canvasNormal.Clear(Color.Transparent);
            canvasSmall.Clear(Color.Transparent);

            canvasNormal.DrawImage((Image)bitmap, new Rectangle(0, 0, normalSize.Width, normalSize.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);
            canvasSmall.DrawImage((Image)bitmap, new Rectangle(dx, dx, normalSize.Width - dx, normalSize.Height - dx), new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.GraphicsUnit.Pixel);

            canvasNormal.Dispose();
            canvasSmall.Dispose();

            _normalBmp = normalBmp;
            _smallBmp = smallBmp;
        }

        public byte Opacity
        {
            get
            {
                return _opacity;
            }
        }
        public Bitmap Original
        {
            get
            {
                return _originalBmp;
            }
        }
        public Bitmap Small
        {
            get
            {
                return _smallBmp;
            }
        }
        public Bitmap Normal
        {
            get
            {
                return _normalBmp;
            }
        }
        /// <summary>
        /// Built on first read and cached until SetBitmap or Dispose clears it. The second argument
        /// is half the height, found by integer division, so a 40-pixel-high image gives 20.
        /// Returns null when no bitmap has been set.
        /// </summary>
        public Bitmap SmallReflect
        {
            get
            {
                if (_smallReflectBmp == null && _smallBmp != null)
                {
                    _smallReflectBmp = ImageUtils.CreateReflectedBitmap(_smallBmp, Convert.ToInt32(_smallBmp.Height / 2));
                }
                return _smallReflectBmp;
            }
        }
        public Bitmap NormalReflect
        {
            get
            {
                if (_normalReflectBmp == null && _normalBmp != null)
                {
                    _normalReflectBmp = ImageUtils.CreateReflectedBitmap(_normalBmp, Convert.ToInt32(_normalBmp.Height / 2));
                }
                return _normalReflectBmp;
            }
        }
    }
}
