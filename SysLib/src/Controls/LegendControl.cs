using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Controls
{
	/// <summary>
	/// One line of a LegendControl.
	/// </summary>
	public class LegendItem
	{
		public LegendItem()
		{
			Text = string.Empty;
			LegendColor = Color.Gray;
		}

		public string Text { get; set; }
		/// <summary>
		/// Colour of the swatch, the same as the chart part the line explains.
		/// </summary>
		public Color LegendColor { get; set; }
		public uint Count { get; set; }
		/// <summary>
		/// The item's weighted value; the chart's average is the sum of these over the total count.
		/// </summary>
		public double Avg { get; set; }
		/// <summary>
		/// Marks the line as the right answer; it is drawn highlighted.
		/// </summary>
		public bool IsAnswer { get; set; }
	}

	/// <summary>
	/// Legend of a chart: a colour swatch and text per item, one item per line, with the answer
	/// lines highlighted.
	/// </summary>
	public class LegendControl : ScrollableControl
	{
		private readonly List<LegendItem> _items = new List<LegendItem>();

		public LegendControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
		}

		public List<LegendItem> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Picture drawn above the lines.
		/// </summary>
		public Image Image { get; set; }

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			int x = 6, y = 6;
			if (Image != null)
			{
				g.DrawImage(Image, x, y, Image.Width, Image.Height);
				y += Image.Height + 6;
			}
			int lineHeight = Font.Height + 6;
			int swatch = Font.Height;
			using (Brush text = new SolidBrush(ForeColor))
			{
				foreach (LegendItem item in _items)
				{
					Rectangle box = new Rectangle(x, y + (lineHeight - swatch) / 2, swatch, swatch);
					using (Brush brush = new SolidBrush(item.LegendColor))
						g.FillRectangle(brush, box);
					g.DrawRectangle(Pens.Gray, box);
					if (item.IsAnswer)
					{
						Rectangle line = new Rectangle(x - 3, y, ClientSize.Width - 2 * x + 6, lineHeight);
						using (Pen pen = new Pen(Color.Gold, 2))
							g.DrawRectangle(pen, line);
					}
					g.DrawString(item.Text, Font, text, box.Right + 6, y + (lineHeight - Font.Height) / 2);
					y += lineHeight;
				}
			}
			base.OnPaint(e);
		}
	}
}
