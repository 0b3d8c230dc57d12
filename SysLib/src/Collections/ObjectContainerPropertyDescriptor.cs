/*
 * Exposes one named property of an ObjectContainer to data binding, reading and writing it through
 * reflection. For the "_No_" int property the target is the container itself; for any other name
 * it is the wrapped Data object. The PropertyInfo is looked up on first access from the runtime
 * type of the first target seen, then cached and reused. Writes back up the container's data first
 * unless the container is locked. Exceptions from reads or writes are swallowed, giving null or no
 * change.
 */
using System;
using System.Reflection;
using System.ComponentModel;


namespace SysLib.Collections
{
	internal class ObjectContainerPropertyDescriptor : PropertyDescriptor
	{
		private Type _propertyType;
		private PropertyInfo _propInfo;
		private string _propertyName="";
		private string _category="";
		private string _description="";

		
		public ObjectContainerPropertyDescriptor(string propertyName
			,Type propertyType
			,string category
			,string description
			,Attribute[] attributes): base(propertyName,attributes)
		{

			_propertyName=propertyName;
			_propertyType=propertyType;
			_category=category;
			_description=description;
		}


		public override bool CanResetValue(object component) 
		{
			return false;
		}

		public override void ResetValue(object component) 
		{
		}



		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}



		public override Type ComponentType 
		{
			get { return typeof(ObjectContainer); }
		}

		public override Type PropertyType 
		{
			get { return _propertyType; }
		}


		public override string Category
		{
			get 
			{
				// An empty category or description falls back to the base PropertyDescriptor
				// value.
				if ( _category.Length<=0 )
					return base.Category;
				return _category;
			}
		}

		public override string Description 
		{
			get 
			{
				if ( _description.Length<=0 )
					return base.Description;
				return _description;
			}
		}


		private void InitPropertyInfo(object actualObject)
		{
			if ( actualObject==null )
				return;

			if ( _propInfo==null )
			{
				// Only public instance properties are found, so a non-public one leaves _propInfo
				// null and every access returns null or does nothing.
				BindingFlags f	= BindingFlags.Instance | BindingFlags.Public ;
				_propInfo=actualObject.GetType().GetProperty(_propertyName,f);
			}
		}

		public override object GetValue(object component)
		{
			if ( component==null )
				return null;

			// implicitly cast the provided object 
			if ( !(component is ObjectContainer) )
				return null;

			// implicitly cast out the event args passed in 
			ObjectContainer ev=component as ObjectContainer;

			if ( ev==null )
				return null;
			// _No_ 항목에 대한 처리는 기본 값 컨테이너에서만 수행한다.
			if ( _propertyName=="_No_" && _propertyType==typeof(int) )
			{
				// For "_No_" the lookup runs on the container, whose _No_ is its 1-based position,
				// e.g. index 2 reads as 3, or 0 outside a collection.
				if ( _propInfo==null )
					InitPropertyInfo(ev);

				if ( _propInfo==null )
					return null;

				try
				{
					return (_propInfo.CanRead)?(_propInfo.GetValue(ev,System.Type.EmptyTypes)):(null);
				}
				catch
				{
					return null;
				}
			}

			if ( ev.Data==null )
				return null;

			// The cached PropertyInfo comes from the first data object seen, so every later
			// container is expected to hold the same type.
			if ( _propInfo==null )
				InitPropertyInfo(ev.Data);
			if ( _propInfo==null )
				return null;

			try
			{
				return (_propInfo.CanRead)?(_propInfo.GetValue(ev.Data,System.Type.EmptyTypes)):(null);
			}
			catch
			{
				return null;
			}
		}


		public override void SetValue(object component, object value)
		{
			if ( component==null )
				return;

			// implicitly cast the provided object 
			if ( !(component is ObjectContainer) )
				return;

			// implicitly cast out the event args passed in 
			ObjectContainer ev=component as ObjectContainer;

			if ( ev==null )
				return;

			if ( _propertyName=="_No_" && _propertyType==typeof(int) )
			{
				if ( !ev.IsLock )
					ev.Backup();

				if ( _propInfo==null )
					InitPropertyInfo(ev);

				if ( _propInfo==null )
					return;

				try
				{
					if ( _propInfo.CanWrite )
					{
						_propInfo.SetValue(ev,value,System.Type.EmptyTypes);
						OnValueChanged(component,System.EventArgs.Empty);
					}
				}
				catch
				{
				}
				return;
			}

			if ( ev.Data==null )
				return;

			// Backup snapshots the data only before its first change, which HasChanged later
			// compares against; locked containers (during Fill, Reject or BeginInit) skip it.
			if ( !ev.IsLock )
				ev.Backup();
			

			if ( _propInfo==null )
				InitPropertyInfo(ev.Data);

			if ( _propInfo==null )
				return;

			try
			{
				if ( _propInfo.CanWrite )
				{
					_propInfo.SetValue(ev.Data,value,System.Type.EmptyTypes);
					// ValueChanged is raised only after the setter returns without throwing.
					OnValueChanged(component,System.EventArgs.Empty);
				}
			}
			catch
			{
			}
		}

	}
}
