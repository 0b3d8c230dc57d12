using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SysLib.Controls
{
	/// <summary>
	/// One choice of a priority (2D) question: how many chose it on the X question and on the Y
	/// question.
	/// </summary>
	public class PiorityData
	{
		public PiorityData(int choiceNo, int x, int y)
		{
			ChoiceNo = choiceNo;
			X = x;
			Y = y;
		}

		public int ChoiceNo { get; private set; }
		public int X { get; private set; }
		public int Y { get; private set; }
	}

	/// <summary>
	/// Two-axis priority chart: each choice is a numbered circle at (X count, Y count), over axes
	/// from 0 to the largest count on each, with the axis captions; the middle lines split the
	/// chart into quadrants.
	/// </summary>
	public class PiorityGraphControl : ScrollableControl
	{
		private readonly List<PiorityData> _samples = new List<PiorityData>();
		private int _maxX;
		private int _maxY;

		public PiorityGraphControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
			AxisColor = Color.Black;
			AxisXText = string.Empty;
			AxisYText = string.Empty;
			ShapeBackColor = Color.CornflowerBlue;
			ShapeForeColor = Color.Navy;
			ShapeFont = Control.DefaultFont;
		}

		#region Properties
		public List<PiorityData> Samples
		{
			get { return _samples; }
		}

		public Color AxisColor { get; set; }
		public string AxisXText { get; set; }
		public string AxisYText { get; set; }
		/// <summary>
		/// Draws the samples last to first, so where circles overlap the first sample is on top.
		/// </summary>
		public bool ReverseDrawing { get; set; }
		public Color ShapeBackColor { get; set; }
		public Color ShapeForeColor { get; set; }
		public Font ShapeFont { get; set; }

		/// <summary>
		/// The top of the X axis (at least 1), as of the last Calculate.
		/// </summary>
		public int MaxX
		{
			get { return _maxX; }
		}

		/// <summary>
		/// The top of the Y axis (at least 1), as of the last Calculate.
		/// </summary>
		public int MaxY
		{
			get { return _maxY; }
		}
		#endregion

		/// <summary>
		/// Sets each axis to run from 0 to the largest count on it, then redraws.
		/// </summary>
		public void Calculate()
		{
			_maxX = 1;
			_maxY = 1;
			foreach (PiorityData sample in _samples)
			{
				_maxX = Math.Max(_maxX, sample.X);
				_maxY = Math.Max(_maxY, sample.Y);
			}
			Invalidate();
		}

		/// <summary>
		/// Where a sample's centre falls in the plot area.
		/// </summary>
		public PointF GetPosition(PiorityData sample, Rectangle plot)
		{
			int maxX = Math.Max(1, _maxX), maxY = Math.Max(1, _maxY);
			return new PointF(plot.Left + (float)plot.Width * sample.X / maxX, plot.Bottom - (float)plot.Height * sample.Y / maxY);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			Rectangle area = ClientRectangle;
			area.Inflate(-10, -10);
			int captionHeight = Font.Height + 4;
			int shape = ShapeFont.Height + 8;
			int left = TextRenderer.MeasureText(Math.Max(1, _maxY).ToString(), Font).Width + 6;
			Rectangle plot = new Rectangle(area.Left + left + shape / 2, area.Top + captionHeight + shape / 2,
				area.Width - left - shape, area.Height - 2 * captionHeight - shape);
			if (plot.Width <= 0 || plot.Height <= 0)
			{
				base.OnPaint(e);
				return;
			}
			using (Pen axis = new Pen(AxisColor))
			using (Pen middle = new Pen(AxisColor) { DashStyle = DashStyle.Dash })
			using (Brush text = new SolidBrush(AxisColor))
			{
				g.DrawLine(axis, plot.Left, plot.Top, plot.Left, plot.Bottom);
				g.DrawLine(axis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
				g.DrawLine(middle, plot.Left + plot.Width / 2, plot.Top, plot.Left + plot.Width / 2, plot.Bottom);
				g.DrawLine(middle, plot.Left, plot.Top + plot.Height / 2, plot.Right, plot.Top + plot.Height / 2);
				g.DrawString(Math.Max(1, _maxY).ToString(), Font, text, area.Left, plot.Top - Font.Height / 2);
				g.DrawString("0", Font, text, area.Left, plot.Bottom - Font.Height / 2);
				string maxX = Math.Max(1, _maxX).ToString();
				g.DrawString(maxX, Font, text, plot.Right - g.MeasureString(maxX, Font).Width / 2, plot.Bottom + 2);
				g.DrawString(AxisYText ?? string.Empty, Font, text, area.Left, area.Top);
				SizeF xSize = g.MeasureString(AxisXText ?? string.Empty, Font);
				g.DrawString(AxisXText ?? string.Empty, Font, text, plot.Left + (plot.Width - xSize.Width) / 2, area.Bottom - xSize.Height);
			}
			using (Brush back = new SolidBrush(ShapeBackColor))
			using (Brush fore = new SolidBrush(ShapeForeColor))
			using (Pen border = new Pen(ShapeForeColor))
			{
				for (int n = 0; n < _samples.Count; n++)
				{
					PiorityData sample = _samples[ReverseDrawing ? _samples.Count - 1 - n : n];
					PointF at = GetPosition(sample, plot);
					RectangleF circle = new RectangleF(at.X - shape / 2f, at.Y - shape / 2f, shape, shape);
					g.FillEllipse(back, circle);
					g.DrawEllipse(border, circle);
					string label = sample.ChoiceNo.ToString();
					SizeF size = g.MeasureString(label, ShapeFont);
					g.DrawString(label, ShapeFont, fore, at.X - size.Width / 2, at.Y - size.Height / 2);
				}
			}
			base.OnPaint(e);
		}
	}
}
