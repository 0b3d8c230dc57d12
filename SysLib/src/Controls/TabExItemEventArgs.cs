using System;
using System.ComponentModel;

namespace SysLib.Controls
{
	/// <summary>
	/// Tells how a tab item changed (added, removed, changed or selected).
	/// </summary>
	public class TabExItemChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TabExItemChangedEventArgs"/> class.
		/// </summary>
		/// <param name="item">the tab item</param>
		/// <param name="changeType">how it changed</param>
		public TabExItemChangedEventArgs(object item, TabExItemChangeTypes changeType)
		{
			Item = item;
			ChangeType = changeType;
		}

		/// <summary>
		/// The tab item.
		/// </summary>
		public object Item { get; private set; }

		/// <summary>
		/// How it changed.
		/// </summary>
		public TabExItemChangeTypes ChangeType { get; private set; }
	}

	/// <summary>
	/// Asks whether a tab item may close; setting Cancel keeps it open.
	/// </summary>
	public class TabExItemClosingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TabExItemClosingEventArgs"/> class.
		/// </summary>
		/// <param name="item">the tab item closing</param>
		public TabExItemClosingEventArgs(object item)
		{
			Item = item;
		}

		/// <summary>
		/// The tab item closing.
		/// </summary>
		public object Item { get; private set; }
	}
}
