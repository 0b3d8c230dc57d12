using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysLib.Controls
{
	/// <summary>
	/// Strip backgrounds for vtExtender skins. The tree has no image files for them, so each is
	/// drawn once as a placeholder gradient.
	/// </summary>
	public static class vtImages
	{
		private static Bitmap _systemBlue2;

		/// <summary>
		/// A light-to-deeper blue vertical gradient, stretched over a strip's background.
		/// </summary>
		public static Bitmap SystemBlue2
		{
			get
			{
				if (_systemBlue2 == null)
				{
					Bitmap bmp = new Bitmap(16, 32);
					using (Graphics g = Graphics.FromImage(bmp))
					using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, 16, 32),
						Color.FromArgb(255, 227, 239, 255), Color.FromArgb(255, 135, 173, 228), LinearGradientMode.Vertical))
					{
						g.FillRectangle(brush, 0, 0, 16, 32);
					}
					_systemBlue2 = bmp;
				}
				return _systemBlue2;
			}
		}
	}
}
