using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SysLib.Controls.Charts
{
	/// <summary>
	/// A slice of a PieChart, sized by its weight.
	/// </summary>
	public class PieChartItem
	{
		private double _weight;
		private Color _color = Color.Gray;
		private string _text = string.Empty;

		public PieChartItem(double weight)
		{
			_weight = weight;
		}

		internal PieChart Owner { get; set; }

		/// <summary>
		/// The slice's size; a change redraws the chart.
		/// </summary>
		public double Weight
		{
			get { return _weight; }
			set { _weight = value; Changed(); }
		}

		public Color Color
		{
			get { return _color; }
			set { _color = value; Changed(); }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; Changed(); }
		}

		private void Changed()
		{
			if (Owner != null && !Owner.IsDisposed) Owner.Invalidate();
		}

		/// <summary>
		/// The item's share of the weights of its chart, from 0 to 1; 0 when all weights are 0.
		/// </summary>
		public double Percent
		{
			get
			{
				double total = (Owner == null) ? Weight : Owner.TotalWeight;
				return (total <= 0) ? 0 : Weight / total;
			}
		}
	}

	/// <summary>
	/// How slices are drawn: the surface colour's opacity and brightness.
	/// </summary>
	public class PieChartStyle
	{
		public PieChartStyle()
		{
			SurfaceAlphaTransparency = 1.0f;
			SurfaceBrightnessFactor = 0f;
		}

		/// <summary>
		/// Opacity of the slice surface, from 0 (clear) to 1 (opaque).
		/// </summary>
		public float SurfaceAlphaTransparency { get; set; }
		/// <summary>
		/// Lightens (above 0) or darkens (below 0) the slice colour, from -1 to 1.
		/// </summary>
		public float SurfaceBrightnessFactor { get; set; }

		internal Color Apply(Color color)
		{
			float f = Math.Max(-1f, Math.Min(1f, SurfaceBrightnessFactor));
			int r = color.R, g = color.G, b = color.B;
			if (f > 0)
			{
				r += (int)((255 - r) * f); g += (int)((255 - g) * f); b += (int)((255 - b) * f);
			}
			else if (f < 0)
			{
				r += (int)(r * f); g += (int)(g * f); b += (int)(b * f);
			}
			int a = (int)Math.Round(255 * Math.Max(0f, Math.Min(1f, SurfaceAlphaTransparency)));
			return Color.FromArgb(a, r, g, b);
		}
	}

	/// <summary>
	/// Tilted, thick pie of weighted items. Each slice's angle is its share of the total weight; the
	/// slice under the mouse is drawn in FocusedItemStyle.
	/// </summary>
	public class PieChart : Control
	{
		/// <summary>
		/// What is written on the slices.
		/// </summary>
		public enum TextDisplayTypes
		{
			/// <summary>
			/// Nothing
			/// </summary>
			None,
			/// <summary>
			/// The item's text
			/// </summary>
			ItemText
		}

		private readonly ItemCollection _items;
		private int _focused = -1;

		public PieChart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			_items = new ItemCollection(this);
			ItemStyle = new PieChartStyle();
			FocusedItemStyle = new PieChartStyle();
			Radius = 100f;
			Thickness = 10f;
			Inclination = (float)(Math.PI / 4);
			TextDisplayMode = TextDisplayTypes.None;
		}

		#region Properties
		public IList<PieChartItem> Items
		{
			get { return _items; }
		}

		public PieChartStyle ItemStyle { get; private set; }
		public PieChartStyle FocusedItemStyle { get; private set; }
		public TextDisplayTypes TextDisplayMode { get; set; }
		/// <summary>
		/// Tilt of the pie in radians: 0 is seen edge-on, pi/2 from straight above.
		/// </summary>
		public float Inclination { get; set; }
		/// <summary>
		/// Height of the pie's side, in pixels.
		/// </summary>
		public float Thickness { get; set; }
		/// <summary>
		/// Radius in pixels, when AutoSizePie is off.
		/// </summary>
		public float Radius { get; set; }
		/// <summary>
		/// Fits the pie to the control instead of using Radius.
		/// </summary>
		public bool AutoSizePie { get; set; }

		/// <summary>
		/// Sum of the weights of all items.
		/// </summary>
		public double TotalWeight
		{
			get
			{
				double total = 0;
				foreach (PieChartItem item in _items) total += Math.Max(0, item.Weight);
				return total;
			}
		}
		#endregion

		#region Geometry
		/// <summary>
		/// The ellipse of the top surface.
		/// </summary>
		private RectangleF TopEllipse()
		{
			float squash = (float)Math.Abs(Math.Sin(Inclination));
			if (squash < 0.1f) squash = 0.1f;
			float thickness = Thickness * (float)Math.Abs(Math.Cos(Inclination));
			float radius = Radius;
			if (AutoSizePie)
			{
				float byWidth = (ClientSize.Width - 20) / 2f;
				float byHeight = (ClientSize.Height - 20 - thickness) / (2f * squash);
				radius = Math.Max(1f, Math.Min(byWidth, byHeight));
			}
			float w = 2 * radius, h = 2 * radius * squash;
			return new RectangleF((ClientSize.Width - w) / 2f, (ClientSize.Height - h - thickness) / 2f, w, h);
		}

		private float SideThickness()
		{
			return Thickness * (float)Math.Abs(Math.Cos(Inclination));
		}

		/// <summary>
		/// Start and sweep angles, in degrees, of each slice.
		/// </summary>
		private List<KeyValuePair<float, float>> SliceAngles()
		{
			List<KeyValuePair<float, float>> angles = new List<KeyValuePair<float, float>>();
			double total = TotalWeight;
			float start = -90f;
			foreach (PieChartItem item in _items)
			{
				float sweep = (total <= 0) ? 0f : (float)(360.0 * Math.Max(0, item.Weight) / total);
				angles.Add(new KeyValuePair<float, float>(start, sweep));
				start += sweep;
			}
			return angles;
		}

		/// <summary>
		/// The slice under a point of the top surface, or -1.
		/// </summary>
		private int SliceAt(Point p)
		{
			RectangleF top = TopEllipse();
			float cx = top.X + top.Width / 2, cy = top.Y + top.Height / 2;
			float dx = (p.X - cx) / (top.Width / 2), dy = (p.Y - cy) / (top.Height / 2);
			if (dx * dx + dy * dy > 1) return -1;
			double angle = Math.Atan2(dy, dx) * 180 / Math.PI;
			List<KeyValuePair<float, float>> angles = SliceAngles();
			for (int i = 0; i < angles.Count; i++)
			{
				double a = angle;
				while (a < angles[i].Key) a += 360;
				if (angles[i].Value > 0 && a < angles[i].Key + angles[i].Value) return i;
			}
			return -1;
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			if (_items.Count == 0 || TotalWeight <= 0)
			{
				base.OnPaint(e);
				return;
			}
			RectangleF top = TopEllipse();
			float side = SideThickness();
			List<KeyValuePair<float, float>> angles = SliceAngles();

			// Sides first, from the bottom ellipse up, darker than the surface.
			for (int i = 0; i < angles.Count; i++)
			{
				if (angles[i].Value <= 0) continue;
				Color color = StyleOf(i).Apply(_items[i].Color);
				using (Brush brush = new SolidBrush(ControlPaint.Dark(color, 0.1f)))
				{
					for (float d = side; d > 0; d -= 1f)
						g.FillPie(brush, top.X, top.Y + d, top.Width, top.Height, angles[i].Key, angles[i].Value);
				}
			}
			for (int i = 0; i < angles.Count; i++)
			{
				if (angles[i].Value <= 0) continue;
				using (Brush brush = new SolidBrush(StyleOf(i).Apply(_items[i].Color)))
					g.FillPie(brush, top.X, top.Y, top.Width, top.Height, angles[i].Key, angles[i].Value);
				g.DrawPie(Pens.White, top.X, top.Y, top.Width, top.Height, angles[i].Key, angles[i].Value);
			}
			if (TextDisplayMode == TextDisplayTypes.ItemText)
			{
				using (Brush text = new SolidBrush(ForeColor))
				{
					for (int i = 0; i < angles.Count; i++)
					{
						if (angles[i].Value <= 0 || string.IsNullOrEmpty(_items[i].Text)) continue;
						double mid = (angles[i].Key + angles[i].Value / 2) * Math.PI / 180;
						float x = top.X + top.Width / 2 + (float)Math.Cos(mid) * top.Width / 3;
						float y = top.Y + top.Height / 2 + (float)Math.Sin(mid) * top.Height / 3;
						SizeF size = g.MeasureString(_items[i].Text, Font);
						g.DrawString(_items[i].Text, Font, text, x - size.Width / 2, y - size.Height / 2);
					}
				}
			}
			base.OnPaint(e);
		}

		private PieChartStyle StyleOf(int index)
		{
			return (index == _focused) ? FocusedItemStyle : ItemStyle;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			int focused = SliceAt(e.Location);
			if (focused != _focused)
			{
				_focused = focused;
				Invalidate();
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (_focused != -1)
			{
				_focused = -1;
				Invalidate();
			}
			base.OnMouseLeave(e);
		}
		#endregion

		/// <summary>
		/// Item list that ties each item to this chart and redraws it on change.
		/// </summary>
		private class ItemCollection : System.Collections.ObjectModel.Collection<PieChartItem>
		{
			private readonly PieChart _owner;

			public ItemCollection(PieChart owner)
			{
				_owner = owner;
			}

			protected override void InsertItem(int index, PieChartItem item)
			{
				item.Owner = _owner;
				base.InsertItem(index, item);
				_owner.Invalidate();
			}

			protected override void SetItem(int index, PieChartItem item)
			{
				this[index].Owner = null;
				item.Owner = _owner;
				base.SetItem(index, item);
				_owner.Invalidate();
			}

			protected override void RemoveItem(int index)
			{
				this[index].Owner = null;
				base.RemoveItem(index);
				_owner.Invalidate();
			}

			protected override void ClearItems()
			{
				foreach (PieChartItem item in this) item.Owner = null;
				base.ClearItems();
				_owner.Invalidate();
			}
		}
	}
}
