/*
 * Holds one property value for an owner object together with the value it started with, so edits
 * can be tracked, committed or undone. Setting Value raises PropertyChanged and then the optional
 * constructor handler, only when the new value differs; both use the owner as sender and the
 * trimmed property name. HasChanges compares the current value with the original. AcceptChanges
 * makes the current value the new original without raising events, and RejectChanges restores the
 * original, raising the events if that changes the value.
 */
namespace SysLib.Reflection
{
	using System;
	using System.ComponentModel;
	using System.Reflection.Emit;

	public class PropertyField<T> : IPropertyField
	{
		//--------------------------------------------------------
		// Private Date Area...
		//--------------------------------------------------------
		private object _owner;
		private PropertyChangedEventHandler _handler;

		private string _propertyName = string.Empty;
		private T _originalvalue = default(T);
		private T _value = default(T);

		//--------------------------------------------------------
		// Construction/Destruction
		//--------------------------------------------------------
		private PropertyField()
		{
		}
		
		public PropertyField(object owner, string propertyName, T value)
			: this(owner, propertyName , value , null)
		{
		}

		public PropertyField(object owner, string propertyName , T value
								, PropertyChangedEventHandler handler)
		{
			// A null owner or a blank name throws ArgumentException; the name is stored trimmed,
			// so "  Name " becomes "Name".
			if (owner == null)
			{
				throw new System.ArgumentException("owner");
			}

			if (propertyName == null ||
				propertyName.Trim() == string.Empty)
			{
				throw new System.ArgumentException("propertyName");
			}

			//------------------------------------------
			// Property values is not null...
			//------------------------------------------
			_owner = owner;
			_propertyName = propertyName.Trim();
			_originalvalue = value;
			_value = value;

			//------------------------------------------
			// add delegate handler...
			//------------------------------------------
			if (handler != null)
			{
				_handler += handler;
			}
		}

		/// <summary>
		/// Only clears fields; it raises no events and disposes nothing.
		/// </summary>
		~ PropertyField()
		{
			_value = default(T);
			_owner = null;
		}

		//--------------------------------------------------------
		// Services
		//--------------------------------------------------------
		private void RaisePropertyChanged()
		{
			// Event subscribers run first, then the handler given at construction, and each
			// receives its own PropertyChangedEventArgs.
			if (PropertyChanged != null)
			{
				PropertyChanged(_owner, new PropertyChangedEventArgs(_propertyName));
			}

			if (_handler != null)
			{
				_handler(_owner, new PropertyChangedEventArgs(_propertyName));
			}
		}

		/// <summary>
		/// Two nulls count as equal and exactly one null counts as changed; otherwise
		/// value1.Equals(value2) decides, so for an int, 3 against 3 gives false and 3 against 4
		/// gives true.
		/// </summary>
		private bool HasChanges(T value1, T value2)
		{
			// (1) is NULL...
			if (value1 == null && value2 == null)
			{
				return false;
			}

			// (2) type value is NOT NULL...
			if( (value1 == null && value2!=null) || 
				(value1!=null && value2==null)   ||
				 !value1.Equals(value2))
			{
				return true;
			}
			return false;
		}

		private T GetValue()
		{
			// Do nothing...
			return _value;
		}

		private void SetValue(T value)
		{
			if (HasChanges(_value, value) == true)
			{
				_value = value;
				RaisePropertyChanged(); // fire event...
			}
		}

		public bool HasChanges()
		{
			return HasChanges(_originalvalue, _value);		
		}

		public void AcceptChanges()
		{
			_originalvalue = _value;
		}

		/// <summary>
		/// After AcceptChanges this does nothing, since the value and the original are equal.
		/// </summary>
		public void RejectChanges()
		{
			if (HasChanges(_value, _originalvalue) == true)
			{
				_value = _originalvalue;
				RaisePropertyChanged(); // fire event...
			}
		}
		//--------------------------------------------------------
		// Properties
		//--------------------------------------------------------
		public T Original
		{
			get { return _originalvalue; }
		}

		public T Value
		{
			get { return GetValue(); }
			set { SetValue(value); }
		}

		public string PropertyName
		{
			get { return _propertyName; }
		}

		public object Owner
		{
			get { return _owner; }
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
