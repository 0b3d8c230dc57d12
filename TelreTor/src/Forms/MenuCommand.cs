/*
 * Base class for one command on a command bar, each command owning a lazily created MenuWindow
 * that subclasses paint, size and position through the abstract hooks. A command joins a
 * MenuCommandCollection through SetOwner and reaches the bar and the bar's window through that
 * owner for tooltips and redraws. Mouse input arrives through CallMouseEnter and CallMouseUp,
 * which do nothing but hide the tooltip while the command is disabled. A change in hover state
 * repaints the bitmap, redraws the bar, then repositions the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SysLib.Reflection;


namespace TelreTor.Forms
{
	public abstract class MenuCommand : IDisposable
	{
		private MenuWindow _window		= null;
		private MenuCommandCollection _owner= null;

		/// <summary>
		/// Starts at -1; this class only stores it, for the owning bar and subclasses to read and
		/// set.
		/// </summary>
		private int _xRelativePos		= -1;

		private string _commandText		= string.Empty;
	
		private bool _enable			= true;
		
		private bool _isMouseHover		= false;

		public MenuCommand()
		{
		}

		~MenuCommand()
		{
			Dispose(false);

		}

		protected internal void SetOwner(MenuCommandCollection value)
		{
			_owner = value;
		}

		protected internal MenuCommandCollection Owner
		{
			get
			{
				return _owner;
			}
		}

			
		public void ShowToolTip()
		{
			if (Owner != null && Owner.CommandBar != null && Owner.CommandBar.Window != null)
			{
				string txt = GetToolTipText();
				// An empty tooltip text hides whatever tooltip the bar's window is still showing
				// instead of leaving it up.
				if (txt != string.Empty)
				{
					Owner.CommandBar.Window.ShowToolTip(txt);	
				}
				else
				{
					Owner.CommandBar.Window.HideToolTip();					
				}
			}
		}

		public void HideToolTip()
		{
			if (Owner != null && Owner.CommandBar != null && Owner.CommandBar.Window != null)
			{
				Owner.CommandBar.Window.HideToolTip();					
			}
		}


		protected internal bool IsMouseContains()
		{
			// A disabled command never reports the cursor as inside it, even when the cursor is
			// over its window.
			if (_window == null || _enable == false)
				return false;
			
			Point p = _window.PointToClient(Cursor.Position);
			return _window.ClientRectangle.Contains(p);
		}

		protected internal bool IsMouseHover
		{
			set
			{
				// Only a real change repaints, so setting the same hover value again costs
				// nothing.
				if (_isMouseHover != value)
				{
					_isMouseHover = value;
					UpdateWindow();
				}
			}
			get
			{
				return _isMouseHover;
			}
		}


		internal void CallMouseUp(MouseEventArgs e)
		{
			if (_enable == false)
				return;

			OnMouseUp(e);

			if (OnClick != null)
			{
				MenuCommandEventArgs args	= new MenuCommandEventArgs();
				args.Command				= this;
				
				// Handlers get the command both as sender and in args.Command.
				DelegateInvoker.Invoke(OnClick, new object[] { this, args });
			}
		}

		protected virtual void OnMouseUp(MouseEventArgs e)
		{
		}

		internal void CallMouseEnter(EventArgs e)
		{

			if (_enable == false)
			{
				HideToolTip();
				return;
			}

			ShowToolTip();

			OnMouseEnter(e);
		}	


		protected virtual void OnMouseEnter(EventArgs e)
		{

		}

		protected internal int XRelativePos
		{
			get
			{
				return _xRelativePos;
			}
			set
			{
				_xRelativePos = value;
			}
		}

		public event MenuCommandEventHandler OnClick;


		protected internal MenuWindow Window
		{
			get
			{
				return _window;
			}
		}

		private void RefreshCommandBar()
		{
			if (_owner != null && _owner.CommandBar != null)
			{
				_owner.CommandBar.Show(false, false);
			}
		}

		protected void UpdateWindow()
		{
			UpdateWindowBitmap();

			RefreshCommandBar();

			UpdateWindowPosition();
		}

		internal void UpdateWindowPositionInternal()
		{
			UpdateWindowPosition();
		}

		protected internal void BringToFront()
		{
			if (_window != null && _window.Visible)
			{
				_window.BringWindowToFront();
			}
		}

		public void Dispose()
		{
			// Subclass cleanup runs first, while _window and _owner are still set; errors from
			// closing the window are swallowed so both fields are always cleared.
			Dispose(true);

			if (_window != null)
			{
				try
				{
					_window.Close();
					_window.Dispose();
				}
				catch
				{
				}
			}
			_window	= null;
			_owner	= null;
		}

		protected virtual void Dispose(bool disposing)		{		}
	
		public void CreateWindow()
		{
			if (_window == null)
			{
				_window = new MenuWindow(this);	
			}
		}
	
		public void Show()
		{
			if (_window == null)
			{
				_window = new MenuWindow(this);	
			}
			
			if (_window != null)
			{
				UpdateWindow();

				UpdateWindowPosition();
			
				// The window is shown only when the full chain from owner to the bar's window
				// exists, otherwise it is hidden.
				if (_window != null && _owner != null && _owner.CommandBar != null && _owner.CommandBar.Window != null)
				{
					_window.Show();
				}
				else
				{
					_window.Hide();
				}
			}
		}
		
		protected abstract void UpdateWindowBitmap();

		protected abstract void UpdateWindowPosition();
		
		protected abstract string GetToolTipText();

		public void Hide()
		{
			if (_window != null)
			{
				_window.Hide();
			}
		}

		public abstract Size GetSize();

		public abstract int DrawCommand(Graphics canvas, Rectangle commandBarClientRectangle, int xOffset);

		public string CommandText
		{
			get
			{
				return _commandText;
			}

			set
			{
				_commandText = value;
			}
		}

		public bool Enable
		{
			get
			{
				return _enable;
			}

			set
			{
				// Changing Enable does not repaint; the new state appears on the next UpdateWindow
				// or Show.
				if (_enable != value)
				{
					_enable = value;
				}
			}
		}
	}
}
