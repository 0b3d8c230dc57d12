/*
 * Builds a closed GraphicsPath for an integer rectangle whose four corners can each be rounded or
 * square. Setting Rectangle, Radius or RoundConners recomputes four straight edges and four
 * quarter-arcs into cached fields. GetGraphicsPath then walks these clockwise from the top edge,
 * adding an arc only for a corner whose flag is set. Nothing is computed while the rectangle is
 * empty, and GetGraphicsPath returns null in that state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysLib.Drawing
{
	/// <summary>
	/// RoundRectPath 支持圆角的矩形区域生成器
	/// </summary>
	public class RoundRectPath
	{
		private RoundConners rounds = RoundConners.LeftTop | RoundConners.RightTop | RoundConners.LeftBottom | RoundConners.RightBottom;

		private Rectangle rect = Rectangle.Empty;
		/// <summary>
		/// Never below 1, because the Radius setter turns zero or negative values into 1.
		/// </summary>
		private int radius = 1; //圆角半径
		/// <summary>获取/设置矩形区域</summary>
		public Rectangle Rectangle
		{
			get
			{
				return rect;
			}
			set
			{
				// Rectangle and Radius recompute only on a real change, while RoundConners
				// recomputes on every assignment.
				if (!rect.Equals(value))
				{
					rect = value;
					CalcElements();
				}
			}
		}

		/// <summary>获取/设置圆角半径</summary>
		public int Radius
		{
			get
			{
				return radius;
			}
			set
			{
				if (radius != value)
				{
					radius = value;
					// Example: setting 0 or -5 stores 1.
					if (radius <= 0) radius = 1;
					CalcElements();
				}
			}
		}

		/// <summary>获取/设置圆角情况</summary>
		public RoundConners RoundConners
		{
			get
			{
				return rounds;
			}
			set
			{
				rounds = value;
				CalcElements();
			}
		}


		#region 计算点
		/// <summary>计算各项参数以供生成路径用</summary>
		private void CalcElements()
		{
			// Leaves the cached segments as they were until a non-empty rectangle is set.
			if (rect == Rectangle.Empty) return;
			CalcLines();
			CalcArcs();
		}
		private GraphicLine leftLine = new GraphicLine();
		private GraphicLine topLine = new GraphicLine();
		private GraphicLine rightLine = new GraphicLine();
		private GraphicLine bottomLine = new GraphicLine();

		/// <summary>计算各直线</summary>
		private void CalcLines()
		{
			// An edge stops short by the radius at a rounded end and runs to the rectangle corner
			// at a square end. Example: rect (0,0,100,50), radius 10, all corners rounded gives
			// top (10,0)-(90,0), right (100,10)-(100,40), bottom (90,50)-(10,50) and left
			// (0,40)-(0,10).
			int x1 = rect.Left;
			if ((rounds & RoundConners.LeftTop) == RoundConners.LeftTop) x1 += radius;
			int x2 = rect.Right;
			if ((rounds & RoundConners.RightTop) == RoundConners.RightTop) x2 -= radius;

			int y1 = rect.Top;
			if ((rounds & RoundConners.RightTop) == RoundConners.RightTop) y1 += radius;
			int y2 = rect.Bottom;
			if ((rounds & RoundConners.RightBottom) == RoundConners.RightBottom) y2 -= radius;

			int x3 = rect.Right;
			if ((rounds & RoundConners.RightBottom) == RoundConners.RightBottom) x3 -= radius;
			int x4 = rect.Left;
			if ((rounds & RoundConners.LeftBottom) == RoundConners.LeftBottom) x4 += radius;

			int y3 = rect.Bottom;
			if ((rounds & RoundConners.LeftBottom) == RoundConners.LeftBottom) y3 -= radius;
			int y4 = rect.Top;
			if ((rounds & RoundConners.LeftTop) == RoundConners.LeftTop) y4 += radius;

			// Bottom runs right-to-left and left runs bottom-to-top, keeping one clockwise
			// direction around the shape.
			topLine.StartPt = new Point(x1, rect.Top);
			topLine.EndPt = new Point(x2, rect.Top);

			rightLine.StartPt = new Point(rect.Right, y1);
			rightLine.EndPt = new Point(rect.Right, y2);

			bottomLine.StartPt = new Point(x3, rect.Bottom);
			bottomLine.EndPt = new Point(x4, rect.Bottom);

			leftLine.StartPt = new Point(rect.Left, y3);
			leftLine.EndPt = new Point(rect.Left, y4);
		}


		private GraphicArc ltArc = new GraphicArc();
		private GraphicArc rtArc = new GraphicArc();
		private GraphicArc lbArc = new GraphicArc();
		private GraphicArc rbArc = new GraphicArc();

		/// <summary>计算各弧线</summary>
		private void CalcArcs()
		{

			// Arcs are computed for every corner, and GetGraphicsPath decides which to use. Angles
			// run clockwise from the positive x axis, so 270 starts the right-top corner, 0 the
			// right-bottom, 90 the left-bottom and 180 the left-top. In the example above, the
			// right-top arc's square starts at (90,0).
			int x2 = rect.Right - radius;
			int y2 = rect.Bottom - radius;

			rtArc.StartPt = new Point(x2, rect.Top);
			rtArc.StartAngle = 270;
			rtArc.Radius = radius;

			rbArc.StartPt = new Point(x2, y2);
			rbArc.StartAngle = 0;
			rbArc.Radius = radius;

			lbArc.StartPt = new Point(rect.Left, y2);
			lbArc.StartAngle = 90;
			lbArc.Radius = radius;

			ltArc.StartPt = new Point(rect.Left, rect.Top);
			ltArc.StartAngle = 180;
			ltArc.Radius = radius;
		}
		#endregion

		/// <summary>获取对象内椭圆方块最大区域</summary>
		public Rectangle GetRectangleFitInPath()
		{
			// Integer arithmetic: radius/4 and radius/3 divide as integers, and the cast truncates
			// toward zero. Example: radius 10 gives -1-2=-3 across and (int)(-0.75-3)=-3 down, so
			// (0,0,100,50) becomes (3,3,94,44).
			if(this.rect==Rectangle.Empty) return this.rect;
			if(rounds==RoundConners.None) return this.rect;
			return Rectangle.Inflate(rect,-1-radius/4, (int)(-0.75f-radius/3) );
		}


		#region 获取图形路径
		/// <summary>获取GraphicsPath图形路径</summary>
		public GraphicsPath GetGraphicsPath()
		{
			if (rect == Rectangle.Empty) return null;
			// Within one figure, GraphicsPath joins each new segment to the end of the previous
			// one, so segments must be added in this perimeter order. CloseFigure then joins the
			// last point back to the first. Each call returns a new path, which the caller owns.
			GraphicsPath path = new GraphicsPath();
			path.StartFigure();
			topLine.UpdatePath(path);
			if ((rounds & RoundConners.RightTop) == RoundConners.RightTop)
				rtArc.UpdatePath(path);

			rightLine.UpdatePath(path);
			if ((rounds & RoundConners.RightBottom) == RoundConners.RightBottom)
				rbArc.UpdatePath(path);

			bottomLine.UpdatePath(path);
			if ((rounds & RoundConners.LeftBottom) == RoundConners.LeftBottom)
				lbArc.UpdatePath(path);
			
			leftLine.UpdatePath(path);
			if ((rounds & RoundConners.LeftTop) == RoundConners.LeftTop)
				ltArc.UpdatePath(path);
			
			path.CloseFigure();
			return path;
		}
		#endregion
	}

	#region 定义线路及圆弧结构
	/// <summary>定义直线的结构</summary>
	public class GraphicLine
	{
		public Point StartPt;
		public Point EndPt;
		public void UpdatePath(GraphicsPath path)
		{
			path.AddLine(StartPt.X, StartPt.Y, EndPt.X, EndPt.Y);
		}
	}
	/// <summary>定义圆弧结构</summary>
	public class GraphicArc
	{
		public Point StartPt;
		public float StartAngle;
		public float Radius;
		/// <summary>
		/// The arc's bounding square has side Radius with StartPt as its top-left corner, and the
		/// arc always sweeps 90 degrees clockwise from StartAngle.
		/// </summary>
		public void UpdatePath(GraphicsPath path)
		{
			RectangleF rc = new RectangleF(StartPt.X, StartPt.Y, Radius, Radius);
			path.AddArc(rc, StartAngle, 90);
		}
	}
	#endregion
}
