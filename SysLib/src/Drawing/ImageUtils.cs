using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SysLib.Drawing
{
	/// <summary>
	/// Image helpers used by the menu bitmaps.
	/// </summary>
	public sealed class ImageUtils
	{
		private ImageUtils()
		{
		}

		/// <summary>
		/// Mirror image of the bottom reflectHeight rows of bitmap, upside down, fading from half
		/// the source's opacity at the top to clear at the bottom; it is as wide as bitmap and
		/// reflectHeight high (at most the bitmap's height). The caller owns the result.
		/// </summary>
		public static Bitmap CreateReflectedBitmap(Bitmap bitmap, int reflectHeight)
		{
			int height = Math.Max(1, Math.Min(reflectHeight, bitmap.Height));
			Bitmap reflected = new Bitmap(bitmap.Width, height, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
			{
				int sourceY = bitmap.Height - 1 - y;
				double fade = 0.5 * (height - y) / height;
				for (int x = 0; x < bitmap.Width; x++)
				{
					Color c = bitmap.GetPixel(x, sourceY);
					reflected.SetPixel(x, y, Color.FromArgb((int)(c.A * fade), c.R, c.G, c.B));
				}
			}
			return reflected;
		}
	}
}
