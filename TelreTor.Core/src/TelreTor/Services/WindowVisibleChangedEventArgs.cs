/*
 * Holds a WindowType and a visibility flag in settable properties. The parameterless constructor
 * leaves the window type at its default value and Visible true, and the two-argument constructor
 * sets both.
 */
using System;

namespace TelreTor.Services
{
	public class WindowVisibleChangedEventArgs
	{
		#region Members

		private WindowType _windowType;
		/// <summary>
		/// Defaults to true, so a parameterless instance reports the window as visible until
		/// Visible is set.
		/// </summary>
		private Boolean _visible = true;

		#endregion //Members

		#region Construction/Destruction

		public WindowVisibleChangedEventArgs() { }
		public WindowVisibleChangedEventArgs(WindowType windowType, Boolean visible)
			: this()
		{
			_windowType = windowType;
			_visible = visible;
		}
		~WindowVisibleChangedEventArgs() {}

		#endregion //Construction/Destruction

		#region Properties

		public WindowType WindowType
		{
			get { return _windowType; }
			set { _windowType = value; }
		}

		public Boolean Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}
		
		#endregion //Properties
	}
}
