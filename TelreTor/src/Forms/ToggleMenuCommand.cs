/*
 * Implements a fixed 40 by 40 on/off command. Each mouse release flips Status, and the change
 * refreshes the floating window. The window shows the normal or small bitmap depending on hover
 * and sits above the owner's command bar. DrawCommand paints the reflection onto the bar, plus an
 * indicator strip near the bar's bottom edge whose colour shows the state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using TelreTor.Forms;
using SysLib.Forms;

namespace TelreTor.Forms
{
	/// <summary>
	/// Summary description for ToggleMenuCommand.
	/// </summary>
	public class ToggleMenuCommand : MenuCommand
	{
		private MenuBitmap		_menuBitmap = new MenuBitmap();

		private ToggleStatus	_status = ToggleStatus.Off; 
		private string			_toolTipText = string.Empty;

// CTOR / C-DTOR
		public ToggleMenuCommand()
			:base()
		{
		}

		~ToggleMenuCommand()
		{
			Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			// Dispose instance bitmaps.
			if (_menuBitmap != null)
				_menuBitmap.Dispose();
			// After disposal SetBitmap creates a new MenuBitmap if it is called again.
			_menuBitmap = null;
			
			base.Dispose(disposing);
		}


// GetSize
		public override Size GetSize()
		{
			// Fixed size.
			return new Size(40, 40);
		}

// UpdateWindow
		protected override void UpdateWindowBitmap()
		{
			if (IsMouseHover)
			{
				if (Window != null && _menuBitmap != null && _menuBitmap.Normal != null)
					Window.SetBitmap(_menuBitmap.Normal, _menuBitmap.Opacity);
			}
			else
			{
				if (Window != null && _menuBitmap != null && _menuBitmap.Small != null)
					Window.SetBitmap(_menuBitmap.Small, _menuBitmap.Opacity);
			}
		}

		protected override void UpdateWindowPosition()
		{
			if (Window != null && Owner != null
				&& Owner.CommandBar != null
				&& Owner.CommandBar.Window != null)
			{
				// XRelativePos is assigned by DrawCommand; while it is negative the window is not
				// moved.
				if (this.XRelativePos < 0)
					return;

				// Compute relative position based on the parent command bar.
				Rectangle rectParent = Owner.CommandBar.Window.RectangleToScreen(Owner.CommandBar.Window.ClientRectangle); 
				
				// Raised by three fifths of the bar height in integer arithmetic: a 45 pixel bar
				// lifts it 135 / 5 = 27 pixels.
				int yTranslationUpward = Convert.ToInt32(3 * rectParent.Height / 5);

				int xPos = rectParent.Left + this.XRelativePos;
				int yPos = rectParent.Top - yTranslationUpward;
				Size szCommand = GetSize();

				Rectangle rectCommandMenuBar = new Rectangle(xPos, yPos, szCommand.Width, szCommand.Height);

				Window.Left	= rectCommandMenuBar.Left;
				Window.Top	= rectCommandMenuBar.Top;
				Window.Width = szCommand.Width;
				Window.Height = szCommand.Height;

			}

		}

// OnMouseXXX
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Every release sets the opposite value, so the setter always sees a change and calls
			// UpdateWindow.
			Status = (Status == ToggleStatus.Off) ? ToggleStatus.On : ToggleStatus.Off;
		}


// DrawCommand
		public override int DrawCommand(Graphics canvas, Rectangle commandBarClientRectangle, int xOffset)
		{
			XRelativePos = xOffset;

			//
			// The lazt light toggle command button is about 2/7 smaller and higher than the 
			// other buttons on the command bar.
			//

			// Size
			Size szCommand = GetSize();
			
			// Resize dimension
			int ySizeTranslation = Convert.ToInt32(2 * szCommand.Height / 7);

			// Translate
			int xPos = commandBarClientRectangle.Left + xOffset;
			// 2 * 40 / 7 is 11 in integer arithmetic, so the reflection starts 11 pixels below the
			// bar top.
			int yPos = commandBarClientRectangle.Top + ySizeTranslation;

			// Reflection offset.
			int yRefTranslation = 0;
			int yRefDepth = 0;

			//
			// Draw Reflect Bitmap
			//
			if (_menuBitmap != null && _menuBitmap != null)
			{
				// The reflection matches the window's image: normal while hovered, small
				// otherwise.
				Bitmap reflectedBitmap = IsMouseHover ? _menuBitmap.NormalReflect : _menuBitmap.SmallReflect;
				if (reflectedBitmap != null)
				{
					// Shift Downward
					yRefTranslation = 3;
					yRefDepth = reflectedBitmap.Height;

					Rectangle rectDrop = new Rectangle(xPos, yPos + yRefTranslation, reflectedBitmap.Width, yRefDepth); 
					Rectangle rectCrop = new Rectangle(0, 0, reflectedBitmap.Width, yRefDepth); 

					canvas.DrawImage(reflectedBitmap, rectDrop, rectCrop, GraphicsUnit.Pixel);
				}
			}

			//
			// Draw Lazer light slightly lower.
			//

			Color colStart;
			Color colEnd;

			// Off fades lime to black, On fades red to black, from top to bottom.
			if (Status == ToggleStatus.Off)
			{
				colStart = Color.Lime;
				colEnd = Color.Black;
			}
			else
			{
				colStart = Color.Red;
				colEnd = Color.Black;
			}

			int yHeight = 8;
			int xWitdth = 24;
			int yMarginFromLazer = 1;
			int xOffsetFromLeft = 8;

			// A 24 by 8 strip starting 10 pixels right of the command's left edge and ending 1
			// pixel above the bar bottom; with a bottom of 60 it fills y 51 to 58.
			Rectangle rectLazor = new Rectangle(xPos + xOffsetFromLeft + 2, commandBarClientRectangle.Bottom - yHeight - 1, xWitdth, yHeight);
			using (LinearGradientBrush br = new LinearGradientBrush(rectLazor, colStart, colEnd, LinearGradientMode.Vertical))
				canvas.FillRectangle(br, rectLazor);
			
			using (Pen pen = new Pen(Color.Black))
				canvas.DrawRectangle(pen, rectLazor);
			
			return szCommand.Width;
		}

		public void SetBitmap(Bitmap bitmap)
		{
			SetBitmap(bitmap, 0xFF);
		}


		/// <summary>
		/// Recreates the MenuBitmap if it was disposed, so a bitmap can be set again afterwards.
		/// </summary>
		public void SetBitmap(Bitmap bitmap, byte opacity)
		{
			// Clean
			if (_menuBitmap == null)
				_menuBitmap = new MenuBitmap();
			_menuBitmap.SetBitmap(bitmap, opacity);
		}


// Text
		protected override string GetToolTipText()
		{
			return _toolTipText;
		}


// Properties
		public ToggleStatus Status
		{
			get { return _status; }
			set
			{
				if (_status != value)
				{
					_status = value;
					UpdateWindow();
				}
			}
		}

		public string ToolTipText
		{
			get { return _toolTipText; }
			set 
			{ 
				// Only stores the text, which GetToolTipText returns on the next request; no
				// tooltip refresh is triggered here.
				if (_toolTipText != value)
				{
					_toolTipText = value;
				}
			}
		}

	}
}
