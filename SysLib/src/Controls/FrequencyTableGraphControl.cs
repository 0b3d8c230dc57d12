using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Controls
{
	/// <summary>
	/// One class interval of a frequency table: its bounds as shown and how many values fell in it.
	/// </summary>
	public class FreqInterval
	{
		public FreqInterval()
		{
			MinBound = string.Empty;
			MaxBound = string.Empty;
		}

		public string MinBound { get; set; }
		public string MaxBound { get; set; }
		public uint Frequency { get; set; }

		/// <summary>
		/// Share of all values that fell in this interval, from 0 to 1; set by Calculate.
		/// </summary>
		public double RelativeFrequency { get; internal set; }

		/// <summary>
		/// Values in this and all earlier intervals; set by Calculate.
		/// </summary>
		public uint CumulativeFrequency { get; internal set; }
	}

	/// <summary>
	/// Histogram of a frequency table: one bar per class interval, as high as its frequency, labelled
	/// with its bounds, over a frequency axis from 0 to the largest frequency.
	/// </summary>
	public class FrequencyTableGraphControl : ScrollableControl
	{
		private readonly List<FreqInterval> _freqencies = new List<FreqInterval>();
		private uint _maxFrequency;
		private uint _totalFrequency;

		public FrequencyTableGraphControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
			BarColor = Color.Navy;
		}

		/// <summary>
		/// The class intervals, lowest first.
		/// </summary>
		public List<FreqInterval> Freqencies
		{
			get { return _freqencies; }
		}

		public Color BarColor { get; set; }

		/// <summary>
		/// The largest frequency, as of the last Calculate.
		/// </summary>
		public uint MaxFrequency
		{
			get { return _maxFrequency; }
		}

		/// <summary>
		/// The sum of the frequencies, as of the last Calculate.
		/// </summary>
		public uint TotalFrequency
		{
			get { return _totalFrequency; }
		}

		/// <summary>
		/// Works out the total and largest frequency and each interval's relative and cumulative
		/// frequency, and widens the scroll area so every bar has room for its bounds.
		/// </summary>
		public void Calculate()
		{
			_maxFrequency = 0;
			_totalFrequency = 0;
			foreach (FreqInterval interval in _freqencies)
			{
				_totalFrequency += interval.Frequency;
				_maxFrequency = Math.Max(_maxFrequency, interval.Frequency);
			}
			uint cumulative = 0;
			foreach (FreqInterval interval in _freqencies)
			{
				cumulative += interval.Frequency;
				interval.CumulativeFrequency = cumulative;
				interval.RelativeFrequency = (_totalFrequency == 0) ? 0 : (double)interval.Frequency / _totalFrequency;
			}
			int widest = 0;
			foreach (FreqInterval interval in _freqencies)
				widest = Math.Max(widest, TextRenderer.MeasureText(BoundsText(interval), Font).Width);
			AutoScrollMinSize = new Size(AxisWidth + _freqencies.Count * (widest + 8) + 16, AutoScrollMinSize.Height);
			Invalidate();
		}

		private static string BoundsText(FreqInterval interval)
		{
			return interval.MinBound + " - " + interval.MaxBound;
		}

		private int AxisWidth
		{
			get { return TextRenderer.MeasureText(Math.Max(1u, _maxFrequency).ToString("n0"), Font).Width + 8; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			Rectangle area = new Rectangle(0, 0, Math.Max(ClientSize.Width, AutoScrollMinSize.Width), Math.Max(ClientSize.Height, AutoScrollMinSize.Height));
			area.Inflate(-8, -8);
			int labelHeight = Font.Height + 4;
			Rectangle plot = new Rectangle(area.Left + AxisWidth, area.Top + labelHeight, area.Width - AxisWidth, area.Height - 2 * labelHeight);
			if (plot.Width <= 0 || plot.Height <= 0 || _freqencies.Count == 0)
			{
				base.OnPaint(e);
				return;
			}
			uint max = Math.Max(1u, _maxFrequency);
			using (Brush text = new SolidBrush(ForeColor))
			using (Pen axis = new Pen(ForeColor))
			using (Brush bar = new SolidBrush(BarColor))
			{
				g.DrawLine(axis, plot.Left, plot.Top, plot.Left, plot.Bottom);
				g.DrawLine(axis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
				g.DrawString("0", Font, text, area.Left, plot.Bottom - Font.Height / 2);
				g.DrawString(max.ToString("n0"), Font, text, area.Left, plot.Top - Font.Height / 2);

				int slot = plot.Width / _freqencies.Count;
				for (int i = 0; i < _freqencies.Count; i++)
				{
					FreqInterval interval = _freqencies[i];
					int height = (int)Math.Round((double)plot.Height * interval.Frequency / max);
					Rectangle column = new Rectangle(plot.Left + i * slot + 2, plot.Bottom - height, Math.Max(1, slot - 4), height);
					if (height > 0)
					{
						g.FillRectangle(bar, column);
						string value = interval.Frequency.ToString("n0");
						SizeF valueSize = g.MeasureString(value, Font);
						g.DrawString(value, Font, text, column.Left + (column.Width - valueSize.Width) / 2, column.Top - valueSize.Height);
					}
					string label = BoundsText(interval);
					SizeF size = g.MeasureString(label, Font);
					g.DrawString(label, Font, text, column.Left + (column.Width - size.Width) / 2, plot.Bottom + 2);
				}
			}
			base.OnPaint(e);
		}
	}
}
