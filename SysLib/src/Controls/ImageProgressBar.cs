/*
 * Draws a progress bar whose filled part grows from the left or from the bottom in proportion to
 * where Value sits between Minimum and Maximum. Changes to the range, Direction, TextColor or Text
 * invalidate the control, and OnPaint rebuilds the filled and unfilled rectangles from the current
 * fields on every paint. With a background image, the unfilled part is dimmed over the image;
 * without one, ForeColor marks the fill. Setting Value outside the range throws, and a real change
 * raises ValueChanged before the repaint is queued.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Controls
{
	[ToolboxItem(true)]
	public  class ImageProgressBar : Control
	{		
		private int _Maximum;
		private int _Minimum;
		private int _Value;	
		private Color textColor = Color.Black;		
		private ProgressDirection direction = ProgressDirection.Horizontal;
		
		public ImageProgressBar()
		{
			// Double buffering with all painting in WM_PAINT keeps repaints from flickering, and
			// ResizeRedraw repaints the whole control on every resize, since the fill size depends
			// on it.
			SetStyle(ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.ResizeRedraw,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			_Maximum = int.MaxValue;
			_Minimum = 0;
			_Value = 0;
			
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
				// Adds an extended window style bit to the base style; it only takes effect when
				// the window handle is created.
				param.ExStyle |= 0x00000200;
				return param;
			}
		}		

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// An empty range would divide by zero below, so nothing is drawn beyond the base
			// paint.
			if(_Maximum == _Minimum)return;

			Rectangle recF;
			Rectangle	recB;

			int width = this.Width;
			int height = this.Height;
			if(direction == ProgressDirection.Horizontal)
			{
				// The right side is integer arithmetic, so the quotient is already truncated and
				// Ceiling has nothing left to round. For example, width 200 with Value 1 in 0..3
				// gives 200*1/3 = 66, so recF is 66 px wide and recB starts at x 66 with width
				// 134.
				double Wh = width * (_Value - _Minimum) / (_Maximum - _Minimum) ;	
				int Wi = (int)Math.Ceiling(Wh);

				recF = new Rectangle(0,0,Wi,height);
				recB = new Rectangle(recF.Width,0,width - recF.Width,height);	
			}
			else
			{				
				double Wh = height * (_Value - _Minimum) / (_Maximum - _Minimum) ;				
				int Wi = (int)Math.Ceiling(Wh);
				
				// Vertically the filled part is the bottom Wi pixels and recB covers the rest of the
				// height.
				recF = new Rectangle(0,height - Wi,width,Wi);
				recB = new Rectangle(0,0,this.Width,height - Wi);	
			}

			// With an image, the image painted by the background pass stays visible under recF,
			// and the caption is centred over the whole control.
			if(this.BackgroundImage!=null)
			{
				//加入半透明的遮罩
				SolidBrush b1 = new SolidBrush(Color.FromArgb(160,Color.Black));
				e.Graphics.FillRectangle(b1,recB);
				b1.Dispose();

				SolidBrush b2 = new SolidBrush(TextColor);
				RectangleF r = new RectangleF(0,0,Width,Height);
				StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
				format.Alignment = StringAlignment.Center;
				format.LineAlignment=StringAlignment.Center;
				e.Graphics.DrawString(Text, Font, b2, r, format);
				b2.Dispose();			
			}
			else
			{
				if(direction == ProgressDirection.Horizontal)
				{
					//先清掉空白的範圍
					SolidBrush b;
					b = new SolidBrush(ForeColor);
					// Filling all of the client in ForeColor and then recB in BackColor leaves
					// exactly recF in ForeColor.
					e.Graphics.FillRectangle(b,ClientRectangle);
					b.Dispose();
					b = new SolidBrush(BackColor);
					e.Graphics.FillRectangle(b,recB);
					b.Dispose();

					SolidBrush b2 = new SolidBrush(TextColor);
					// The caption is laid out only inside the filled part, so it moves with the
					// fill and is clipped while the fill is narrow.
					RectangleF r = new RectangleF(recF.Left,recF.Top,recF.Width,recF.Height);
					StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
					format.Alignment = StringAlignment.Center;
					format.LineAlignment=StringAlignment.Center;

					e.Graphics.DrawString(Text, Font, b2, r, format);
					b2.Dispose();			
				}
				else
				{
					SolidBrush b;
					b = new SolidBrush(ForeColor);
					e.Graphics.FillRectangle(b,recF);
					b.Dispose();

					SolidBrush b2 = new SolidBrush(TextColor);
					RectangleF r = new RectangleF(recF.Left,recF.Top,recF.Width,recF.Height);
					StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
					format.Alignment = StringAlignment.Center;
					format.LineAlignment=StringAlignment.Center;
					e.Graphics.DrawString(Text, Font, b2, r, format);
					b2.Dispose();			
				}		
										
			}
																										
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
				// Only negative values are rejected; the new Minimum is not compared with Maximum
				// or Value.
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
				// Bounds are inclusive. Setting the same value neither raises ValueChanged nor
				// repaints, and handlers already see the new Value.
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
		
		[DefaultValue(ProgressDirection.Horizontal)]
		[Category("ProgressBar")]
		public ProgressDirection Direction
		{
			get
			{
				return direction;
			}
			set
			{
				if (direction != value)
				{
					direction = value;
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

		[Category("ProgressBar")]
		public event EventHandler ValueChanged;
	}
}
