using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SysLib.Controls
{
	/// <summary>
	/// One bar of a BarPercentControl: a choice, its count and whether it is the answer.
	/// </summary>
	public class BarPercentItem
	{
		public BarPercentItem()
		{
			Text = string.Empty;
			BarColor = Color.Navy;
		}

		/// <summary>
		/// The control the item belongs to, set when it is added.
		/// </summary>
		internal BarPercentControl Owner { get; set; }

		public string Text { get; set; }
		public Color BarColor { get; set; }
		public uint Count { get; set; }
		/// <summary>
		/// Marks the bar as the right answer; it is drawn highlighted.
		/// </summary>
		public bool IsAnswer { get; set; }

		/// <summary>
		/// The item's share of all counts of its control, from 0 to 1; 0 when nothing is counted.
		/// </summary>
		public double Percent
		{
			get
			{
				ulong total = (Owner == null) ? Count : Owner.Total;
				return (total == 0) ? 0 : (double)Count / total;
			}
		}
	}

	/// <summary>
	/// Bar chart of counts. Without SetGraph each item is a horizontal bar whose length is its share
	/// of the total, labelled with count and percent; with SetGraph the items are columns over a
	/// count axis scaled to the largest count.
	/// </summary>
	public class BarPercentControl : ScrollableControl
	{
		private readonly ItemCollection _items;

		public BarPercentControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			_items = new ItemCollection(this);
			BackColor = Color.White;
			BlendFocus = 0.5f;
			BlendScale = 1.0f;
			GradientAngle = 90f;
		}

		#region Properties
		public IList<BarPercentItem> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Draws the items as columns over a count axis instead of percent bars.
		/// </summary>
		public bool SetGraph { get; set; }
		/// <summary>
		/// Where the bar gradient peaks, from 0 to 1.
		/// </summary>
		public float BlendFocus { get; set; }
		/// <summary>
		/// How strongly the gradient reaches its peak colour, from 0 to 1.
		/// </summary>
		public float BlendScale { get; set; }
		public float GradientAngle { get; set; }
		/// <summary>
		/// Shades bars with a triangular blend (light at the focus) rather than a bell curve.
		/// </summary>
		public bool UseTriangularShapeBlendMode { get; set; }
		/// <summary>
		/// Picture drawn in the top right corner.
		/// </summary>
		public Image Image { get; set; }

		/// <summary>
		/// Sum of the counts of all items.
		/// </summary>
		public ulong Total
		{
			get
			{
				ulong total = 0;
				foreach (BarPercentItem item in _items) total += item.Count;
				return total;
			}
		}

		/// <summary>
		/// The largest count of the items, 0 with none.
		/// </summary>
		public uint MaxCount
		{
			get
			{
				uint max = 0;
				foreach (BarPercentItem item in _items) max = Math.Max(max, item.Count);
				return max;
			}
		}
		#endregion

		#region Painting
		private Brush CreateBarBrush(Rectangle bar, Color color)
		{
			Color light = ControlPaint.LightLight(color);
			LinearGradientBrush brush = new LinearGradientBrush(bar, color, light, GradientAngle);
			float focus = Math.Max(0f, Math.Min(1f, BlendFocus));
			float scale = Math.Max(0f, Math.Min(1f, BlendScale));
			if (UseTriangularShapeBlendMode) brush.SetBlendTriangularShape(focus, scale);
			else brush.SetSigmaBellShape(focus, scale);
			return brush;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			Rectangle area = new Rectangle(0, 0, Math.Max(ClientSize.Width, AutoScrollMinSize.Width), Math.Max(ClientSize.Height, AutoScrollMinSize.Height));
			area.Inflate(-8, -8);
			if (Image != null)
				g.DrawImage(Image, area.Right - Image.Width, area.Top, Image.Width, Image.Height);
			if (_items.Count > 0 && area.Width > 0 && area.Height > 0)
			{
				if (SetGraph) PaintColumns(g, area);
				else PaintBars(g, area);
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// One row per item: its text, then a bar of its share of the total and "count (pct%)".
		/// </summary>
		private void PaintBars(Graphics g, Rectangle area)
		{
			int rowHeight = area.Height / _items.Count;
			using (Brush textBrush = new SolidBrush(ForeColor))
			{
				for (int i = 0; i < _items.Count; i++)
				{
					BarPercentItem item = _items[i];
					int top = area.Top + i * rowHeight;
					string caption = item.Text ?? string.Empty;
					SizeF captionSize = g.MeasureString(caption, Font);
					g.DrawString(caption, Font, textBrush, area.Left, top);
					string value = string.Format("{0:n0} ({1:n1}%)", item.Count, item.Percent * 100);
					SizeF valueSize = g.MeasureString(value, Font);
					int barTop = top + (int)captionSize.Height + 2;
					int barHeight = Math.Max(4, rowHeight - (int)captionSize.Height - 8);
					int room = Math.Max(1, area.Width - (int)valueSize.Width - 6);
					int length = (int)Math.Round(room * item.Percent);
					Rectangle bar = new Rectangle(area.Left, barTop, Math.Max(1, length), barHeight);
					using (Brush brush = CreateBarBrush(bar, item.BarColor))
						g.FillRectangle(brush, bar);
					if (item.IsAnswer) DrawAnswerMark(g, bar);
					g.DrawString(value, Font, textBrush, bar.Right + 6, barTop + (barHeight - valueSize.Height) / 2);
				}
			}
		}

		/// <summary>
		/// One column per item over a count axis from 0 to the largest count.
		/// </summary>
		private void PaintColumns(Graphics g, Rectangle area)
		{
			uint max = Math.Max(1u, MaxCount);
			int labelHeight = Font.Height + 4;
			int axisWidth = (int)g.MeasureString(max.ToString("n0"), Font).Width + 6;
			Rectangle plot = new Rectangle(area.Left + axisWidth, area.Top + labelHeight, area.Width - axisWidth, area.Height - 2 * labelHeight);
			if (plot.Width <= 0 || plot.Height <= 0) return;
			using (Brush textBrush = new SolidBrush(ForeColor))
			using (Pen axis = new Pen(ForeColor))
			{
				g.DrawLine(axis, plot.Left, plot.Top, plot.Left, plot.Bottom);
				g.DrawLine(axis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
				g.DrawString("0", Font, textBrush, area.Left, plot.Bottom - Font.Height / 2);
				g.DrawString(max.ToString("n0"), Font, textBrush, area.Left, plot.Top - Font.Height / 2);

				int slot = plot.Width / _items.Count;
				for (int i = 0; i < _items.Count; i++)
				{
					BarPercentItem item = _items[i];
					int height = (int)Math.Round((double)plot.Height * item.Count / max);
					Rectangle column = new Rectangle(plot.Left + i * slot + slot / 6, plot.Bottom - height, Math.Max(1, slot * 2 / 3), Math.Max(1, height));
					using (Brush brush = CreateBarBrush(column, item.BarColor))
						g.FillRectangle(brush, column);
					if (item.IsAnswer) DrawAnswerMark(g, column);
					string value = item.Count.ToString("n0");
					SizeF size = g.MeasureString(value, Font);
					g.DrawString(value, Font, textBrush, column.Left + (column.Width - size.Width) / 2, column.Top - size.Height);
					string label = (i + 1).ToString();
					size = g.MeasureString(label, Font);
					g.DrawString(label, Font, textBrush, column.Left + (column.Width - size.Width) / 2, plot.Bottom + 2);
				}
			}
		}

		private static void DrawAnswerMark(Graphics g, Rectangle bar)
		{
			using (Pen pen = new Pen(Color.Gold, 3))
				g.DrawRectangle(pen, bar);
		}
		#endregion

		/// <summary>
		/// Item list that ties each item to this control.
		/// </summary>
		private class ItemCollection : System.Collections.ObjectModel.Collection<BarPercentItem>
		{
			private readonly BarPercentControl _owner;

			public ItemCollection(BarPercentControl owner)
			{
				_owner = owner;
			}

			protected override void InsertItem(int index, BarPercentItem item)
			{
				item.Owner = _owner;
				base.InsertItem(index, item);
			}

			protected override void SetItem(int index, BarPercentItem item)
			{
				this[index].Owner = null;
				item.Owner = _owner;
				base.SetItem(index, item);
			}

			protected override void RemoveItem(int index)
			{
				this[index].Owner = null;
				base.RemoveItem(index);
			}

			protected override void ClearItems()
			{
				foreach (BarPercentItem item in this) item.Owner = null;
				base.ClearItems();
			}
		}
	}
}
