/*
 * Applies a 3x3 convolution kernel to a 24-bit bitmap in place. Matrix3x3 holds the nine weights,
 * a divisor (Factor) and a bias (Offset). Conv3x3 clones the bitmap and locks both copies. It
 * reads each 3x3 neighbourhood from the clone and writes the weighted sum into the centre pixel of
 * the original, one channel at a time, after dividing, offsetting and clamping it. The outermost
 * rows and columns are never written.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SysLib.Drawing
{
    public class Matrix3x3
    {
        /// <summary>
        /// Added after the division and before clamping, so a weighted sum of -40 with Offset 128
        /// gives 88 instead of being clamped to 0.
        /// </summary>
        public int Offset = 0;
        /// <summary>
        /// Divisor of the weighted sum; Conv3x3 refuses to run while it is zero. With all nine
        /// weights 1 and Factor 9, a window of 100s gives 900 / 9 = 100.
        /// </summary>
        public int Factor = 1;

        /// <summary>
        /// Row-major: the first index is the row (0 = top), the second the column (0 = left),
        /// matching the named properties below.
        /// </summary>
        int[,] Mx = new int[3, 3];

        /// <summary>
        /// Starts as the identity kernel, with only the centre weight at 1. With the default Factor
        /// 1 and Offset 0, a convolution then leaves every pixel unchanged.
        /// </summary>
        public Matrix3x3()
        {
            this.SetAll(0);
            Pixel = 1;
        }

        public int TopLeft
        {
            get { return Mx[0, 0]; }
            set { Mx[0, 0] = value; }
        }

        public int TopMid
        {
            get { return Mx[0, 1]; }
            set { Mx[0, 1] = value; }
        }

        public int TopRight
        {
            get { return Mx[0, 2]; }
            set { Mx[0, 2] = value; }
        }

        public int MidLeft
        {
            get { return Mx[1, 0]; }
            set { Mx[1, 0] = value; }
        }

        public int Pixel
        {
            get { return Mx[1, 1]; }
            set { Mx[1, 1] = value; }
        }

        public int MidRight
        {
            get { return Mx[1, 2]; }
            set { Mx[1, 2] = value; }
        }

        public int BottomLeft
        {
            get { return Mx[2, 0]; }
            set { Mx[2, 0] = value; }
        }

        public int BottomMid
        {
            get { return Mx[2, 1]; }
            set { Mx[2, 1] = value; }
        }

        public int BottomRight
        {
            get { return Mx[2, 2]; }
            set { Mx[2, 2] = value; }
        }

        /// <summary>
        /// Raw access by row m and column n; indices outside 0..2 throw IndexOutOfRangeException
        /// from the array.
        /// </summary>
        public int this[int m, int n]
        {
            get
            {
                return Mx[m, n];
            }
            set
            {
                Mx[m, n] = value;
            }
        }

        /// <summary>
        /// Overwrites all nine weights, the centre Pixel included; Factor and Offset are left as
        /// they are.
        /// </summary>
        public void SetAll(int Value)
        {
            Mx[0, 0] = Mx[0, 1] = Mx[0, 2] =
            Mx[1, 0] = Mx[1, 1] = Mx[1, 2] =
            Mx[2, 0] = Mx[2, 1] = Mx[2, 2] = Value;
        }
    }

    public class Convolution
    {
        protected Convolution()
        {

        }

        /// <summary>
        /// Returns false without touching b when Factor is zero. Otherwise it filters b in place
        /// and returns true.
        /// </summary>
        public static unsafe bool Conv3x3(Bitmap b, Matrix3x3 m)
        {
            // Avoid divide by zero errors
            if (0 == m.Factor)
                return false;

            // Neighbours are read from this copy because b is overwritten pixel by pixel; reading
            // from b itself would feed already-filtered values into later windows.
            Bitmap Result = (Bitmap)b.Clone();

            // GDI+ still lies to us - the return format is BGR, NOT RGB.
            BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmResult = Result.LockBits(new Rectangle(0, 0, Result.Width, Result.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int stride = bmData.Stride;
            // Byte offset of the window's third row.
            int stride2 = stride * 2;
            System.IntPtr Scan0 = bmData.Scan0;
            System.IntPtr SrcScan0 = bmResult.Scan0;

            unsafe
            {
                // p and pSrc both point at the top-left pixel of the current window and move in
                // step; results go to offset stride + 3..5, the window's centre pixel.
                byte* p = (byte*)(void*)Scan0;
                byte* pSrc = (byte*)(void*)SrcScan0;

                // Each row is padded to a multiple of 4 bytes. For example, a width of 10 has 30
                // data bytes and a stride of 32, which leaves 2 bytes of padding; the row loop
                // stops 2 pixels (6 bytes) short of the row end, so both are skipped.
                int nOffset = stride - b.Width * 3 + 6;
                // Window origins run from 0 to size-3, so a bitmap narrower or shorter than 3
                // pixels gets no iterations and comes back unchanged.
                int nWidth = b.Width - 2;
                int nHeight = b.Height - 2;

                int nPixel;

                for (int y = 0; y < nHeight; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        // This is the meat of the whole thing - 
                        // The value of the middle pixel is determined
                        // by multiplying all the surrounding pixels
                        // by their respective weights, and 
                        // adding it all up.
                        
                        nPixel = ((((pSrc[2] * m.TopLeft) +
                            (pSrc[5] * m.TopMid) +
                            (pSrc[8] * m.TopRight) +
                            (pSrc[2 + stride] * m.MidLeft) +
                            (pSrc[5 + stride] * m.Pixel) +
                            (pSrc[8 + stride] * m.MidRight) +
                            (pSrc[2 + stride2] * m.BottomLeft) +
                            (pSrc[5 + stride2] * m.BottomMid) +
                            (pSrc[8 + stride2] * m.BottomRight)) / m.Factor) + m.Offset);

                        // The division truncates toward zero before Offset is added (-5 / 2 gives
                        // -2); the clamp then turns e.g. -30 into 0 and 310 into 255. Byte 2 of
                        // each BGR pixel is the red channel.
                        if (nPixel < 0) nPixel = 0;
                        if (nPixel > 255) nPixel = 255;

                        // Here we need to set all 3 channels
                        p[5 + stride] = (byte)nPixel;

                        // Same sum on byte 1 of each pixel, the green channel.
                        nPixel = ((((pSrc[1] * m.TopLeft) +
                            (pSrc[4] * m.TopMid) +
                            (pSrc[7] * m.TopRight) +
                            (pSrc[1 + stride] * m.MidLeft) +
                            (pSrc[4 + stride] * m.Pixel) +
                            (pSrc[7 + stride] * m.MidRight) +
                            (pSrc[1 + stride2] * m.BottomLeft) +
                            (pSrc[4 + stride2] * m.BottomMid) +
                            (pSrc[7 + stride2] * m.BottomRight)) / m.Factor) + m.Offset);

                        if (nPixel < 0) nPixel = 0;
                        if (nPixel > 255) nPixel = 255;

                        p[4 + stride] = (byte)nPixel;

                        // Same sum on byte 0 of each pixel, the blue channel.
                        nPixel = ((((pSrc[0] * m.TopLeft) +
                            pSrc[3] * m.TopMid +
                            pSrc[6] * m.TopRight +
                            (pSrc[0 + stride] * m.MidLeft) +
                            (pSrc[3 + stride] * m.Pixel) +
                            (pSrc[6 + stride] * m.MidRight) +
                            (pSrc[0 + stride2] * m.BottomLeft) +
                            (pSrc[3 + stride2] * m.BottomMid) +
                            (pSrc[6 + stride2] * m.BottomRight)) / m.Factor) + m.Offset);

                        if (nPixel < 0) nPixel = 0;
                        if (nPixel > 255) nPixel = 255;

                        p[3 + stride] = (byte)nPixel;

                        // Slide the window one pixel (3 bytes) to the right.
                        p += 3;
                        pSrc += 3;
                    }
                    // Jump from the last window of this row to the first window of the next.
                    p += nOffset;
                    pSrc += nOffset;
                }
            }

            // Unlocking b commits the filtered pixels; the clone only ever served as the read
            // source.
            b.UnlockBits(bmData);
            Result.UnlockBits(bmResult);

            return true;
        }

    }
}
