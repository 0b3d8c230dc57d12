/*
 * Implements a fixed 40 by 40 command that cycles through bitmaps, each paired with a tooltip text
 * at the same index. A mouse release advances the index, wrapping to zero after the last entry,
 * and shows the tooltip again. The floating window shows the normal or small bitmap depending on
 * hover and sits above the owner's command bar. DrawCommand paints the matching reflection onto
 * the bar and records the x offset that positioning uses. The index is clamped into range wherever
 * it is set or read.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;

using TelreTor.Forms;
using SysLib.Forms;

namespace TelreTor.Forms
{
	/// <summary>
	/// Summary description for CycleMenuCommand.
	/// </summary>
	public class CycleMenuCommand : MenuCommand
	{
		/// <summary>
		/// AddBitmap appends to this list and _toolTipTexts together, so one index selects a bitmap
		/// and its text.
		/// </summary>
		private List<MenuBitmap>	_menuBitmaps	= new List<MenuBitmap>();
		private int					_currentIndex = 0;
		private List<string>		_toolTipTexts = new List<string>();

// CTOR / C-DTOR
		public CycleMenuCommand()
			:base()
		{
		}

		~CycleMenuCommand()
		{
			Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (_menuBitmaps != null)
			{
				foreach (MenuBitmap mb in _menuBitmaps)
					mb.Dispose();
				_menuBitmaps.Clear();
			}
			_menuBitmaps = null;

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
				if (Window != null && CurrentBmp != null && CurrentBmp.Normal != null)
					Window.SetBitmap(CurrentBmp.Normal, CurrentBmp.Opacity);
			}
			else
			{
				if (Window != null && CurrentBmp != null && CurrentBmp.Small != null)
					Window.SetBitmap(CurrentBmp.Small, CurrentBmp.Opacity);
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
				
				// Raised by three fifths of the bar height in integer arithmetic: a 50 pixel bar
				// gives 150 / 5 = 30 pixels up.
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
			// With no bitmaps nothing cycles. With three the index goes 0, 1, 2, 0. With one it
			// stays 0, so the setter skips UpdateWindow, but the tooltip is still shown again.
			if (_menuBitmaps == null || _menuBitmaps.Count <= 0)
				return;

			// Forward Cycle
			if (CurrentIndex + 1 < _menuBitmaps.Count)
				CurrentIndex++;
			else
				CurrentIndex = 0;

			// Force the MenuCommand to update the tool tip text.
			ShowToolTip();
		}


// Text
		protected override string GetToolTipText()
		{
			// CurrentIndex is -1 when there are no bitmaps, which yields no text.
			if (CurrentIndex < 0)
				return string.Empty;

			if (CurrentIndex >= _toolTipTexts.Count)
				return string.Empty;

			return _toolTipTexts[CurrentIndex];
		}

// DrawCommand
		public override int DrawCommand(Graphics canvas, Rectangle commandBarClientRectangle, int xOffset)
		{
			XRelativePos = xOffset;

			//
			// The cycle command button is drawn about 2/7 of its height lower than the 
			// top of the command bar.
			//

			// Size
			Size szCommand = GetSize();

			// Resize dimension
			int ySizeTranslation = Convert.ToInt32(2 * szCommand.Height / 7);

			// Translate
			int xPos = commandBarClientRectangle.Left + xOffset;
			// 2 * 40 / 7 is integer division, so the reflection starts 11 pixels below the bar
			// top, then 3 more below that.
			int yPos = commandBarClientRectangle.Top + ySizeTranslation;

			// Reflection offset.
			int yRefTranslation = 3;

			//
			// Draw Reflect Bitmap
			//
			if (CurrentBmp != null && CurrentBmp != null)
			{
				// The reflection matches the window's image: normal while hovered, small
				// otherwise.
				Bitmap reflectedBitmap = IsMouseHover ? CurrentBmp.NormalReflect : CurrentBmp.SmallReflect;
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

// BitmapS
		public void AddBitmap(Bitmap bitmap, string toolTipText)
		{
			AddBitmap(bitmap, toolTipText, 0xFF);
		}


		public void AddBitmap(Bitmap bitmap, string toolTipText, byte opacity)
		{
			// Clean
			if (_menuBitmaps == null)
				_menuBitmaps = new List<MenuBitmap>();

			// Add Bitmap
			MenuBitmap mb = new MenuBitmap();
			mb.SetBitmap(bitmap, opacity);
			// The list only grows here, so the clamp below just keeps a valid index and forces
			// negative values to 0.
			_menuBitmaps.Add(mb);

			// Add Text
			_toolTipTexts.Add(toolTipText);

			// Fix Current Value
			if (_currentIndex <= 0)
				_currentIndex = 0;
			else if (_currentIndex >= _menuBitmaps.Count)
				_currentIndex = _menuBitmaps.Count - 1;
		}


// Properties
		internal MenuBitmap CurrentBmp
		{
			get 
			{
				// Returns null for an empty or disposed list; otherwise it clamps the stored index
				// before indexing, so reading can rewrite _currentIndex.
				if (_menuBitmaps == null || _menuBitmaps.Count <= 0)
					return null;

				// Make sure the value is valid.
				if (_currentIndex <= 0)
					_currentIndex = 0;
				else if (_currentIndex >= _menuBitmaps.Count)
					_currentIndex = _menuBitmaps.Count - 1;

				return _menuBitmaps[_currentIndex];
			}
		}

		public int CurrentIndex
		{
			get 
			{ 
				if (_menuBitmaps == null || _menuBitmaps.Count <= 0)
					return -1;
				return _currentIndex; 
			}
			set
			{
				// Values are clamped, not rejected: on three bitmaps 7 stores 2 and -4 stores 0.
				// UpdateWindow runs whenever the request differs from the stored index, even if
				// clamping lands on the same one.
				if (_menuBitmaps == null || _menuBitmaps.Count <= 0)
					return;

				// Check against interval
				if (_currentIndex != value)
				{
					// Update
					_currentIndex = value;

					// Verify Boundary
					if (_currentIndex <= 0)
						_currentIndex = 0;
					else if (_currentIndex >= _menuBitmaps.Count)
						_currentIndex = _menuBitmaps.Count - 1;


					// Update
					UpdateWindow();
				}
			}
		}

	}
}
