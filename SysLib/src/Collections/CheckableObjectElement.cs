using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SysLib.Collections
{
	/// <summary>
	/// An ObjectElement with a check state.
	/// </summary>
	[Serializable]
	public abstract class CheckableObjectElement : ObjectElement
	{
		private bool _checked = false;

		/// <summary>
		/// Raised before Checked is set, unless events are locked.
		/// </summary>
		public event EventHandler CheckedChanging;

		/// <summary>
		/// Raised after Checked is set, unless events are locked.
		/// </summary>
		public event EventHandler CheckedChanged;

		/// <summary>
		/// Check state. Each set raises CheckedChanging and CheckedChanged.
		/// </summary>
		[Browsable(false)]
		[XmlAttribute]
		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (!IsEventsLocked && CheckedChanging != null)
				{
					CheckedChanging(this, EventArgs.Empty);
				}
				_checked = value;
				if (!IsEventsLocked && CheckedChanged != null)
				{
					CheckedChanged(this, EventArgs.Empty);
				}
			}
		}
	}
}
