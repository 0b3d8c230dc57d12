using System;
using System.Windows.Forms;

namespace TelreTor.Forms
{
	/// <summary>
	/// The floating window of one command of this program's command bar: SysLib's menu window
	/// look, with hover, tooltip and click handed to the command here.
	/// </summary>
	public class MenuWindow : SysLib.Forms.MenuWindow
	{
		private MenuCommand _command = null;

		public MenuWindow(MenuCommand command)
			: base()
		{
			_command = command;
		}

		protected override void Dispose(bool disposing)
		{
			_command = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Raises the window above the others without activating it.
		/// </summary>
		public void BringWindowToFront()
		{
			InternalBringTopMost();
		}

		/// <summary>
		/// A disabled command gets no hover state, only its tooltip hidden.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			if (_command != null)
			{
				_command.IsMouseHover = _command.Enable;
				_command.CallMouseEnter(e);
			}
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (_command != null)
			{
				_command.IsMouseHover = false;
				_command.HideToolTip();
			}
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// A left click is taken on release, as the commands here act on mouse up.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_command != null && e.Button == MouseButtons.Left)
			{
				_command.CallMouseUp(e);
			}
			base.OnMouseUp(e);
		}
	}
}
