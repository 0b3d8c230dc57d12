/*
 * Draws a round progress indicator. The control's window is clipped to the ellipse filling its
 * bounds, a 2 px ForeColor rim surrounds a half-brightness disc, and a ForeColor wedge grows
 * clockwise from the top as Value moves from Minimum to Maximum. The rim is painted only when
 * there is no background image. Alpha sets the opacity of the disc and the wedge, but not of the
 * rim or the caption. The region is rebuilt on every resize, and property changes invalidate the
 * control so OnPaint redraws from the fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Controls
{
	[ToolboxItem(true)]
	public class PieProgressBar : Control
	{
		private int _Maximum;
		private int _Minimum;
		private int _Value;
		private Color textColor = Color.Black;	
		private int alpha = 255;

		public PieProgressBar()
		{
			SetStyle(ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.ResizeRedraw,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			_Maximum = int.MaxValue;
			_Minimum = 0;
			_Value = 0;		
		
		}

		private void SetRegion()
		{
			// A full 360 degree pie is the ellipse inscribed in the control's bounds; outside that
			// shape nothing of the control is shown or receives mouse input.
			GraphicsPath mat=new GraphicsPath();
			
			mat.AddPie(0,0,Width,Height,0,360);
		
			this.Region=new Region(mat);	
			mat.Dispose();
			mat=null;
			// This Invalidate is what repaints the control after a resize, because OnResize only
			// calls this method.
			Invalidate();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			SetRegion();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			// The sweep is the share of the range above Minimum. Integer division happens before
			// the cast, so the angle is truncated; the product overflows once Value - Minimum
			// exceeds about 5.9 million. E.g. Value 1 of 0..7 gives 51 degrees.
			int a = (int)Math.Ceiling((double)(360 * (_Value - _Minimum) / (_Maximum - _Minimum)));						
			// Half-brightness ForeColor for the unfilled disc, with Alpha applied.
			Color c = Color.FromArgb(alpha,(byte) ForeColor.R/2,(byte) ForeColor.G/2,(byte) ForeColor.B/2);
						
			if(this.BackgroundImage == null)
			{
				SolidBrush b = new SolidBrush(ForeColor);											
				e.Graphics.FillPie(b,0,0,Width,Height,0,360);
				b.Dispose();				
			}

			SolidBrush b1 = new SolidBrush(c);						
			// The disc is inset by 2 px on each side, so a 2 px ring of the ForeColor fill, or of
			// the background image, stays visible around it.
			e.Graphics.FillPie(b1,2,2,Width - 4 ,Height - 4,0,360);
			b1.Dispose();
							
			SolidBrush b2 = new SolidBrush(Color.FromArgb(alpha,ForeColor));
			// GDI+ measures angles clockwise from the positive x axis, so 270 is twelve o'clock
			// and the wedge sweeps clockwise by a degrees.
			e.Graphics.FillPie(b2,2,2,Width - 4 ,Height - 4,270,a);
			b2.Dispose();										
			
			SolidBrush b3 = new SolidBrush(TextColor);
			RectangleF r = new RectangleF(0,0,Width,Height);
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.Alignment = StringAlignment.Center;
			format.LineAlignment=StringAlignment.Center;
			e.Graphics.DrawString(Text, Font, b3, r, format);
			b3.Dispose();			
																								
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
		
		[Category("ProgressBar")]
		public Color TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				if (textColor != value)
				{
					textColor = value;					
					Invalidate();
				}
			}
		}		
		
		[DefaultValue(255)]		
		[Category("ProgressBar")]
		public int Alpha
		{
			get
			{
				return alpha;
			}
			set
			{
				if (value != alpha)
				{
					// Clamps into the 0..255 range that Color.FromArgb accepts: 300 becomes 255
					// and -5 becomes 0.
					if(value>255)
					{
						alpha = 255;
					}
					else if(value<0)
					{
						alpha = 0;
					}
					else
					{
						alpha = value;
					}			
					Invalidate();
				}
			}
		}		

		[Category("ProgressBar")]
		public event EventHandler ValueChanged;
	}
}
