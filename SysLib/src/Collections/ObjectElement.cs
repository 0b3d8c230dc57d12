using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace SysLib.Collections
{
	/// <summary>
	/// A named element of an ObjectElementCollectionBase; collections find elements by Name.
	/// </summary>
	[Serializable]
	public abstract class ObjectElement
	{
		private string _name = string.Empty;
		private int _lockCount = 0;

		/// <summary>
		/// Raised when Name changes, unless events are locked.
		/// </summary>
		public event EventHandler NameChanged;

		/// <summary>
		/// Element name, the key of the element in its collection.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					if (!IsEventsLocked && NameChanged != null)
					{
						NameChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Stops change events until UnlockEvents; calls nest.
		/// </summary>
		public void LockEvents()
		{
			_lockCount++;
		}

		/// <summary>
		/// Ends one LockEvents.
		/// </summary>
		public void UnlockEvents()
		{
			if (_lockCount > 0)
			{
				_lockCount--;
			}
		}

		/// <summary>
		/// Whether change events are stopped.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public bool IsEventsLocked
		{
			get { return _lockCount > 0; }
		}

		/// <summary>
		/// Finds a type by its full name (or assembly-qualified name) in the loaded assemblies;
		/// null when none has it.
		/// </summary>
		public static Type FindType(string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return null;
			}
			Type type = Type.GetType(typeName, false);
			if (type != null)
			{
				return type;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(typeName, false);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
