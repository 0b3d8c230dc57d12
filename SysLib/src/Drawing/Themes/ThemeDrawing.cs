/*
 * Paints themed control surfaces and their content, with all drawing done on the Graphics passed
 * in and no state kept between calls. DrawRectangle checks its arguments, calls DrawBase for every
 * state, and then hands off to the single per-state hook that subclasses implement. The two
 * DrawBackgroundImage overloads and DrawText place content using offsets that depend on the state:
 * MouseDown moves content further down and right, and Disabled switches to grayscale images and
 * gray text. SupportBlink lets a subclass report that it can blink; the base answer is false.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SysLib.Drawing.Utils;

namespace SysLib.Drawing.Themes {
	public abstract class ThemeDrawing {
		public ThemeDrawing() {}
		~ThemeDrawing() {}

		#region member
		/// <summary>
		/// Runs before the per-state hook for every state, so subclasses put the painting shared by
		/// all states here; it is the only hook that also receives the state.
		/// </summary>
		protected abstract void DrawBase(Graphics Canvas, Rectangle drawingRectangle, 
			States state,
			Color BackColor,
			Color ThemeColor,
			bool isControlFocus
			);
		protected abstract void DrawNormalState(Graphics Canvas, Rectangle drawingRectangle, 
			Color BackColor,
			Color ThemeColor, 
			bool isControlFocus
			);
		protected abstract void DrawMouseOverState(Graphics Canvas, Rectangle drawingRectangle, 
			Color BackColor,
			Color ThemeColor, 
			bool isControlFocus
			);
		protected abstract void DrawMouseDownState(Graphics Canvas, Rectangle drawingRectangle, 
			Color BackColor,
			Color ThemeColor, 
			bool isControlFocus
			);
		protected abstract void DrawFocusedState(Graphics Canvas, Rectangle drawingRectangle, 
			Color BackColor,
			Color ThemeColor, 
			bool isControlFocus
			);
		protected abstract void DrawDisableState(Graphics Canvas, Rectangle drawingRectangle, 
			Color BackColor,
			Color ThemeColor, 
			bool isControlFocus
			);
		#endregion

		/// <summary>
		/// Returns false only for a null canvas or a rectangle equal to Rectangle.Empty, meaning
		/// all four fields are zero; a zero-width rectangle at (5,5) still passes.
		/// </summary>
		protected bool CanDraw(Graphics Canvas, Rectangle drawingRectangle) {
			if(Canvas == null || drawingRectangle == Rectangle.Empty) {return false;}
			return true;
		}

		public virtual bool SupportBlink() {
			return false;
		}

		/// <summary>
		/// DrawBase always runs first so that the state hook paints over it; a state value outside
		/// the five checked here gets only the base painting.
		/// </summary>
		public virtual void DrawRectangle(Graphics Canvas, Rectangle drawingRectangle,
			States state, 
			Color BackColor,
			Color ThemeColor,
			bool isControlFocus
			) {

			if(CanDraw(Canvas, drawingRectangle) == false) {return;}
			this.DrawBase(Canvas, drawingRectangle, state, BackColor, ThemeColor, isControlFocus);

			if(state == States.Normal) {
				DrawNormalState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
			}
			else if(state == States.Disabled) {
				DrawDisableState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
			}
			else if(state == States.Focused) {
				DrawFocusedState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
			}
			else if(state == States.MouseDown) {
				DrawMouseDownState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
			}
			else if(state == States.MouseOver) {
				DrawMouseOverState(Canvas, drawingRectangle, BackColor, ThemeColor, isControlFocus);
			}
		}

		public virtual void DrawBackgroundImage(Graphics Canvas, Rectangle drawingRectangle,
			States state, Image image
			) {

			if(CanDraw(Canvas, drawingRectangle) == false) {return;}
			if(image == null) {return;}

			// Drawing uses a new Bitmap built from the image, so MakeTransparent below changes
			// only this copy and not the caller's image.
			Bitmap bitmap = new Bitmap(image);
			if(bitmap == null) {return;}
			bitmap.MakeTransparent();

			Rectangle tmpRect;
			// MouseDown shifts the image 3 px instead of 1 while shrinking it by the same 2 px, so
			// it looks pressed: (10,10,20,20) becomes (13,13,18,18) rather than (11,11,18,18).
			if(state == States.MouseDown) {
				tmpRect = new Rectangle(
					drawingRectangle.Left + 3, drawingRectangle.Top + 3,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				Canvas.DrawImage(bitmap, tmpRect);
			}
			else if(state == States.Disabled) {
				tmpRect = new Rectangle(
					drawingRectangle.Left + 1, drawingRectangle.Top + 1,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);			
				// The grayscale result is copied and made transparent, and both intermediate
				// images are disposed by the using blocks once drawn.
				using (Image grayImage = BitmapFilter.GrayScale(bitmap)) {
					using (Bitmap inactiveBitmap = new Bitmap(grayImage)) {
						inactiveBitmap.MakeTransparent();
						Canvas.DrawImage(inactiveBitmap, tmpRect);
					}
				}
			}
			else {
				tmpRect = new Rectangle(
					drawingRectangle.Left + 1, drawingRectangle.Top + 1,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				Canvas.DrawImage(bitmap, tmpRect);
			}
			// Releases the copy made above; the caller's image is left untouched.
			if(bitmap != null) {bitmap.Dispose();}
			bitmap = null;
		}

		/// <summary>
		/// Unlike the Image overload, this one draws the caller's bitmap directly, without a copy
		/// or transparency, and leaves disposing it to the caller.
		/// </summary>
		public virtual void DrawBackgroundImage(Graphics Canvas, Rectangle drawingRectangle,
			States state, Bitmap bmp
			) {

			if(CanDraw(Canvas, drawingRectangle) == false) {return;}
			if(bmp == null) {return;}

			Rectangle tmpRect;
			if(state == States.MouseDown) {
				tmpRect = new Rectangle(
					drawingRectangle.Left + 3, drawingRectangle.Top + 3,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				Canvas.DrawImage(bmp, tmpRect);
			}
			else if(state == States.Disabled) {
				tmpRect = new Rectangle(
					drawingRectangle.Left + 1, drawingRectangle.Top + 1,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				
				using (Image grayImage = BitmapFilter.GrayScale(bmp)) {
					using (Bitmap inactiveBitmap = new Bitmap(grayImage)) {
						inactiveBitmap.MakeTransparent();
						Canvas.DrawImage(inactiveBitmap, tmpRect);
					}
				}
			}
			else {
				tmpRect = new Rectangle(
					drawingRectangle.Left + 1, drawingRectangle.Top + 1,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				Canvas.DrawImage(bmp, tmpRect);
			}
		}

		/// <summary>
		/// Text is always centered in the shifted rectangle; when usedTextEffect is set, a
		/// half-transparent white copy is drawn one pixel down-right beneath the main text, giving
		/// it a raised look.
		/// </summary>
		public virtual void DrawText(Graphics Canvas, Rectangle drawingRectangle,
			States state, string text, Font font, Color foreColor, bool usedTextEffect
			) {
				
			if(CanDraw(Canvas, drawingRectangle) == false) {return;}

			Rectangle tmpRect;
			Color tmpColor;
			if(state == States.MouseDown) {
				if(usedTextEffect) {
					tmpRect = new Rectangle(
						drawingRectangle.Left + 3, drawingRectangle.Top + 3,
						drawingRectangle.Width - 2, drawingRectangle.Height - 2
						);
					// 255 * 0.5 is 127.5, which Convert.ToInt32 rounds to even, giving alpha 128.
					tmpColor = Color.FromArgb(Convert.ToInt32(255 * 0.5), Color.White);
					DrawingUtils.Texts.Draw(Canvas, text, tmpRect, ContentAlignment.MiddleCenter, font, tmpColor);
				}

				// The pressed main text sits at +2 instead of the usual +1, so it moves by one
				// pixel when the mouse is down.
				tmpRect = new Rectangle(
					drawingRectangle.Left + 2, drawingRectangle.Top + 2,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				tmpColor = foreColor;
				DrawingUtils.Texts.Draw(Canvas, text, tmpRect, ContentAlignment.MiddleCenter, font, tmpColor);
			}
			else if(state == States.Disabled) {
				// Disabled text always gets the white copy, whatever usedTextEffect says, offset 2
				// px from the main text, which is drawn in the system GrayText color rather than
				// foreColor.
				tmpRect = new Rectangle(
					drawingRectangle.Left + 3, drawingRectangle.Top + 3,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				tmpColor = Color.FromArgb(Convert.ToInt32(255 * 0.5), Color.White);
				DrawingUtils.Texts.Draw(Canvas, text, tmpRect, ContentAlignment.MiddleCenter, font, tmpColor);			
				tmpRect = new Rectangle(
					drawingRectangle.Left + 1, drawingRectangle.Top + 1,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				tmpColor = Color.FromKnownColor(KnownColor.GrayText);
				DrawingUtils.Texts.Draw(Canvas, text, tmpRect, ContentAlignment.MiddleCenter, font, tmpColor);
			}
			else {
				if(usedTextEffect) {
					tmpRect = new Rectangle(
						drawingRectangle.Left + 2, drawingRectangle.Top + 2,
						drawingRectangle.Width - 2, drawingRectangle.Height - 2
						);
					tmpColor = Color.FromArgb(Convert.ToInt32(255 * 0.5), Color.White);
					DrawingUtils.Texts.Draw(Canvas, text, tmpRect, ContentAlignment.MiddleCenter, font, tmpColor);
				}
				tmpRect = new Rectangle(
					drawingRectangle.Left + 1, drawingRectangle.Top + 1,
					drawingRectangle.Width - 2, drawingRectangle.Height - 2
					);
				tmpColor = foreColor;
				DrawingUtils.Texts.Draw(Canvas, text, tmpRect, ContentAlignment.MiddleCenter, font, tmpColor);
			}			
		}
	}
}
