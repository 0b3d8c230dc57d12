/*
 * Draws a vertical level meter. The caption sits at the bottom, and above it is a column of
 * two-segment bars three pixels apart. Bars are lit in ForeColor from the bottom up to the share
 * of the range that Value has reached, and shown as dotted half-brightness lines above that. The
 * bar count follows the client height and font, and the bars are GraphWidth wide and centred.
 * Range, Value, GraphWidth and Text changes invalidate the control, and OnPaint redraws everything
 * from the fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Controls
{
	[ToolboxItem(true)]
	public class Indicator : Control
	{
		private int _Maximum;
		private int _Minimum;
		private int _Value;
		private int _GraphWidth;

		public Indicator()
		{
			SetStyle(ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.ResizeRedraw,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);

			BackColor = Color.Black;
			ForeColor = Color.Lime;
			_Maximum = int.MaxValue;
			_Minimum = 0;
			_Value = 0;
			_GraphWidth = 33;

		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override CreateParams CreateParams				
		{
			get
			{
				CreateParams param = base.CreateParams;
				param.ExStyle |= 0x00000200;
				return param;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			SolidBrush b = new SolidBrush(ForeColor);
			var width = ClientSize.Width;
			int height = ClientSize.Height;
		
			int NextY=height;
			NextY = NextY - (Font.Height + 4);		
			RectangleF r = new RectangleF(0, NextY, width, height);
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.Alignment = StringAlignment.Center;
			e.Graphics.DrawString(Text, Font, b, r, format);

			// This is the height left for bars after the caption and margins, height - Font.Height
			// - 13, at 3 px per bar. For example, height 100 with Font.Height 13 gives 74 px, so
			// 24 bars.
			int DisplayYMaxHeight = height - 6 - 4 - Font.Height - 4,count;
			DisplayYMaxHeight=DisplayYMaxHeight+1;
			count = DisplayYMaxHeight / 3;
			// Each channel is halved for the unlit colour, so Lime (0,255,0) becomes (0,127,0).
			Color color = Color.FromArgb((byte) ForeColor.R/2,(byte) ForeColor.G/2,(byte) ForeColor.B/2);
			Pen p1 = new Pen(color);
			Pen p2 = new Pen(ForeColor);
			p1.DashStyle = DashStyle.Dot;
			// Centres the graph: width 60 and GraphWidth 33 give startX 13 and two 16 px segments
			// with a 1 px gap between them.
			int startX = (width - GraphWidth) / 2;
			int startY = height - 4 - Font.Height - 7;
			int hight = GraphWidth / 2;

			int x1 = startX;
			int x2 = 0, x3 = 0, y3 = 0;
			int preX1, preX2,yindx;

			// Lit bar count, rounded up. Range 0..100 over 24 bars is about 4.17 per bar, so Value
			// 50 lights 12 bars and Value 51 lights 13.
			yindx = (int)Math.Ceiling((Value - Minimum) * 1.0 / ((Maximum - (Minimum * 1.0)) / count));  
		
			for (int i = 0; i < count; i++)
			{
				x1 = startX;
				// Row i sits 3i px above startY - 1, so row 0 is the bottom bar.
				x2 = startY - i * 3 - 1;
				x3 = x1 + hight;
				y3 = x2;
				if (i < yindx)
				{
					e.Graphics.FillRectangle(b, x1, x2, hight, 2);
					e.Graphics.FillRectangle(b, x3 +1, x2, hight, 2);
				}
				else
				{
					// An unlit row draws each 2 px segment as two dotted lines, the second shifted
					// one pixel right and down.
					e.Graphics.DrawLine(p1, x1, x2, x3, y3);
					e.Graphics.DrawLine(p1, x1 + 1, x2 + 1, x3, y3 + 1);
					preX1 = x3 + 1;
					preX2 = preX1 + hight;
					e.Graphics.DrawLine(p1, preX1, x2, preX2, y3);
					e.Graphics.DrawLine(p1, preX1 + 1, x2 + 1, preX2, y3 + 1);
				}
			}
			p2.Dispose();
			p1.Dispose();
			b.Dispose();
			format.Dispose();
		}

		[DefaultValue(int.MaxValue)]		
		[Category("ProgressBar")]
		public int Maximum
		{
			get
			{
				return _Maximum;
			}
			set
			{
				if (value < Minimum)
				{					
					throw new ArgumentException();
				}
				_Maximum = value;
				Invalidate();
			}
		}

		[DefaultValue(0)]		
		[Category("ProgressBar")]
		public int Minimum
		{
			get
			{
				return _Minimum;
			}
			set
			{
				if (value < 0)
				{					
					throw new ArgumentException();
				}
				_Minimum = value;
				Invalidate();
			}
		}

		[DefaultValue(0)]
		[Category("ProgressBar")]
		public int Value
		{
			get
			{
				return _Value;
			}
			set
			{
				if (value < Minimum || value > Maximum)
				{					
					throw new ArgumentOutOfRangeException();
				}
				if (_Value != value)
				{
					_Value = value;
					if (ValueChanged != null)
					{
						ValueChanged(this, EventArgs.Empty);
					}
					Invalidate();
				}
			}
		}

		[DefaultValue(33)]		
		[Category("ProgressBar")]
		public int GraphWidth
		{
			get
			{
				return _GraphWidth;
			}
			set
			{
				_GraphWidth = value;
				Invalidate();
			}
		}

		[Category("ProgressBar")]
		public event EventHandler ValueChanged;
	}
}
