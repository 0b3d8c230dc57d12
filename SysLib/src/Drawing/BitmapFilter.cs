using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SysLib.Drawing
{
	/// <summary>
	/// Filters that return a filtered copy of a bitmap; the source is left as it is.
	/// </summary>
	public sealed class BitmapFilter
	{
		private BitmapFilter()
		{
		}

		/// <summary>
		/// Grey copy by luminance (0.299 R + 0.587 G + 0.114 B), keeping each pixel's alpha. The
		/// caller owns and disposes the copy.
		/// </summary>
		public static Bitmap GrayScale(Bitmap bitmap)
		{
			Bitmap gray = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
			ColorMatrix matrix = new ColorMatrix(new float[][] {
				new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
				new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
				new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
				new float[] { 0, 0, 0, 1, 0 },
				new float[] { 0, 0, 0, 0, 1 }
			});
			using (ImageAttributes attributes = new ImageAttributes())
			using (Graphics g = Graphics.FromImage(gray))
			{
				attributes.SetColorMatrix(matrix);
				g.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
			}
			return gray;
		}
	}
}
