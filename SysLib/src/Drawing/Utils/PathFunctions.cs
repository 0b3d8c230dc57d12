/*
 * Builds a rounded-rectangle GraphicsPath in one call by configuring a temporary RoundRectPath and
 * returning its path.
 */
using System.Drawing.Drawing2D;
using System.Drawing;

namespace SysLib.Drawing.Utils
{
	/// <summary>绘制路径函数工具</summary>
	public class PathFunctions
	{
		/// <summary>获取圆角矩形的路径生成器实例</summary>
		public static GraphicsPath RoundedRectangle(RectangleF rect,int cornerradius,int margin, RoundConners roundedcorners)
		{
			// The float rectangle is rounded to integers first. For example, (0.4,0.4,0.4,0.4)
			// rounds to Rectangle.Empty, so the method returns null, and a radius of zero or less
			// becomes 1.
			RoundRectPath roundPath=new RoundRectPath();
			roundPath.Rectangle=Rectangle.Round(rect);
			roundPath.Radius=cornerradius;
			roundPath.RoundConners=roundedcorners;

			GraphicsPath path=roundPath.GetGraphicsPath();
			roundPath=null;
			return path;
		}
	}
}
