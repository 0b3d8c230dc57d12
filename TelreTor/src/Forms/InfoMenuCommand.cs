/*
 * Shows a line of text as a 120 by 27 label; 40 / 1.5F is 26.67, which Convert.ToInt32 rounds to
 * 27. Setting Text renders a new bitmap with white bold text on a translucent blue fill with a
 * border, then refreshes the floating window. The window straddles the top of the owner's command
 * bar by half its own height. DrawCommand paints the bitmap's reflection onto the bar and records
 * the x offset used for that placement. No tooltip text is supplied.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Text;


using TelreTor.Forms;
using SysLib.Forms;

namespace TelreTor.Forms
{
	/// <summary>
	/// Summary description for InfoMenuCommand.
	/// </summary>
	public class InfoMenuCommand : MenuCommand
	{
		private MenuBitmap		_menuBitmap		= null;

		private string			_text = string.Empty;
		private Font _font = new Font(FontFamily.GenericSansSerif, 18.25F, FontStyle.Bold, GraphicsUnit.Pixel);
		private StringFormat	_sf				= null;
		/// <summary>
		/// Guards RebuildBitmap against re-entry while a rebuild is running.
		/// </summary>
		private bool			_lock			= false;

// CTOR / C-DTOR
		public InfoMenuCommand()
			:base()
		{
		}

		~InfoMenuCommand()
		{
			Dispose();
		}

		private void RebuildBitmap()
		{
			// Lock.
			if (_lock)
				return;
			_lock = true;

			string text = this.Text;

			// Create	
			if (_menuBitmap == null)
				_menuBitmap = new MenuBitmap();
			// Created once and reused; centring on both axes with no trimming keeps the text in
			// the middle of the label.
			if (_sf == null)
			{
				_sf = new StringFormat();
				_sf.Alignment = StringAlignment.Center;
				_sf.LineAlignment = StringAlignment.Center;
				_sf.Trimming = StringTrimming.None;
			}

			// Rebuild.	
			Size szCommand = GetSize ();
			Rectangle rect = new Rectangle(0, 0, szCommand.Width, szCommand.Height); 
			// Text is laid out inset by 2 pixels on every side, in a 116 by 23 area.
			RectangleF rt = new RectangleF(2, 2, szCommand.Width - 4, szCommand.Height - 4);
			Bitmap bmpMain = new Bitmap(szCommand.Width, szCommand.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			using (Graphics canvas = Graphics.FromImage(bmpMain))
			{
				canvas.SmoothingMode = SmoothingMode.AntiAlias;
				canvas.TextRenderingHint = TextRenderingHint.AntiAlias;

				// Back
				using (SolidBrush brBack = new SolidBrush(Color.FromArgb (230, Color.CornflowerBlue)))
				canvas.FillRectangle(brBack , rect);

				// Text.
				using(SolidBrush textBr = new SolidBrush(Color.White))
					canvas.DrawString(text, _font, textBr, rt, _sf);

				// The 3 pixel pen is centred on the rectangle edges, so part of each stroke falls
				// outside the bitmap.
				using (Pen pen = new Pen(Color.FromArgb (128, Color.RoyalBlue), 3.0f))
				{
					pen.Alignment = PenAlignment.Center;
					canvas.DrawRectangle(pen, rect);
				}

				canvas.Flush();
			}
			try
			{
				// 200 of 255 makes the label partly transparent. Any exception from SetBitmap is
				// swallowed, so _lock is still cleared below.
				_menuBitmap.SetBitmap(bmpMain, 200, szCommand);
			}
			catch
			{
			}
			_lock = false;

		}


		protected override void Dispose(bool disposing)
		{
			if (_font != null)
				_font.Dispose();
			_font = null;
			if (_sf != null)
				_sf.Dispose();
			_sf = null;

			// Dispose instance bitmaps.
			if (_menuBitmap != null)
				_menuBitmap.Dispose();
			_menuBitmap = null;
			
			base.Dispose(disposing);
		}


// GetSize
		public override Size GetSize()
		{
			// Fixed size.
			return new Size(120, Convert.ToInt32(40 / 1.5F));
		}

// UpdateWindow
		protected override void UpdateWindowBitmap()
		{
			if (Window != null && _menuBitmap != null && _menuBitmap.Normal != null)
				Window.SetBitmap(_menuBitmap.Normal, _menuBitmap.Opacity);
		}

		protected override void UpdateWindowPosition()
		{
			if (Window != null && Owner != null
				&& Owner.CommandBar != null
				&& Owner.CommandBar.Window != null)
			{
				if (this.XRelativePos < 0)
					return;

				// Compute relative position based on the parent command bar.
				Rectangle rectParent = Owner.CommandBar.Window.RectangleToScreen(Owner.CommandBar.Window.ClientRectangle); 
				
				Size szCommand = GetSize();
				// Half the height in integer arithmetic: 27 / 2 = 13 pixels above the bar top.
				int yTranslationUpward = Convert.ToInt32(szCommand.Height / 2);

				int xPos = rectParent.Left + this.XRelativePos;
				int yPos = rectParent.Top - yTranslationUpward;

				Rectangle rectCommandMenuBar = new Rectangle(xPos, yPos, szCommand.Width, szCommand.Height);

				Window.Left	= rectCommandMenuBar.Left;
				Window.Top	= rectCommandMenuBar.Top;
				Window.Width = szCommand.Width;
				Window.Height = szCommand.Height;
			}
		}


// DrawCommand
		public override int DrawCommand(Graphics canvas, Rectangle commandBarClientRectangle, int xOffset)
		{
			XRelativePos = xOffset;

			//
			// The info menu command reflection is drawn lower than the top of the
			// command bar, by 2/7 plus half of its height.
			//

			// Size
			Size szCommand = GetSize();
			
			// Resize dimension
			int ySizeTranslation = Convert.ToInt32(2 * szCommand.Height / 7);

			// Translate
			int xPos = commandBarClientRectangle.Left + xOffset;
			// For a height of 27 this is 54 / 7 = 7 plus 27 / 2 = 13, so the reflection starts 20
			// pixels below the bar top, then 3 more.
			int yPos = commandBarClientRectangle.Top + ySizeTranslation + Convert.ToInt32(szCommand.Height / 2);

			// Reflection offset.
			int yRefTranslation = 3;

			//
			// Draw Reflect Bitmap
			//
			if (_menuBitmap != null && _menuBitmap != null)
			{
				// Hover is not consulted; the normal reflection is always drawn.
				Bitmap reflectedBitmap = _menuBitmap.NormalReflect;
				if (reflectedBitmap != null)
				{
					// Shift Downward
					int yRefDepth = reflectedBitmap.Height;

					Rectangle rectDrop = new Rectangle(xPos, yPos + yRefTranslation, reflectedBitmap.Width, yRefDepth); 
					Rectangle rectCrop = new Rectangle(0, 0, reflectedBitmap.Width, yRefDepth); 

					canvas.DrawImage(reflectedBitmap, rectDrop, rectCrop, GraphicsUnit.Pixel);
				}
			}

			return szCommand.Width;
		}



// Text
		protected override string GetToolTipText()
		{
			return string.Empty;
		}



// Properties
		public string Text
		{
			get { return _text; }
			set 
			{ 
				// Only a changed value triggers a rebuild, and the bitmap is rebuilt before
				// UpdateWindow so the window receives the new image.
				if (_text != value)
				{
					_text = value;
					RebuildBitmap();
					UpdateWindow();
				}
			}
		}

	}
}
