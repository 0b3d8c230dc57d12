using System;
using System.Collections;
using System.ComponentModel;

namespace SysLib.Collections
{
	/// <summary>
	/// What an ObjectContainer offers: the wrapped data, change tracking against a backup, and a
	/// lock that stops backups while the data is filled.
	/// </summary>
	public interface IObjectContainer : ISupportInitialize
	{
		/// <summary>
		/// The wrapped object.
		/// </summary>
		object Data { get; }

		/// <summary>
		/// Whether the data differs from its backup.
		/// </summary>
		bool HasChanged();

		/// <summary>
		/// Drops the backup; the current data becomes the original.
		/// </summary>
		void Accept();

		/// <summary>
		/// Restores the data from the backup.
		/// </summary>
		void Reject();

		/// <summary>
		/// Whether the container is locked.
		/// </summary>
		bool IsLock { get; }

		/// <summary>
		/// Locks the container; calls nest.
		/// </summary>
		void Lock();

		/// <summary>
		/// Ends one Lock.
		/// </summary>
		void Unlock();
	}

	/// <summary>
	/// A bindable list of ObjectContainer items over objects of one type. AddNew makes a new
	/// object and keeps its container pending until its edit ends (or removes it when the edit is
	/// cancelled).
	/// </summary>
	public class ObjectContainerCollection : CollectionBase, IBindingList
	{
		private Type _dataType;
		internal ObjectContainer _PendingInsert = null;

		/// <summary>
		/// Raised when the data of a container in the list changes.
		/// </summary>
		public event EventHandler PropertyChanged;

		/// <summary>
		/// Raised when the list changes.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataType">Type of the wrapped objects, made by AddNew.</param>
		public ObjectContainerCollection(Type dataType)
		{
			_dataType = dataType;
		}

		/// <summary>
		/// Type of the wrapped objects.
		/// </summary>
		public Type DataType
		{
			get { return _dataType; }
		}

		public ObjectContainer this[int index]
		{
			get { return (ObjectContainer)List[index]; }
		}

		public int Add(ObjectContainer value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// Wraps an object and adds its container.
		/// </summary>
		public ObjectContainer Add(object data)
		{
			ObjectContainer container = ObjectContainer.Create(data);
			if (container != null)
			{
				List.Add(container);
			}
			return container;
		}

		public void Remove(ObjectContainer value)
		{
			List.Remove(value);
		}

		public int IndexOf(ObjectContainer value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ObjectContainer value)
		{
			return List.Contains(value);
		}

		internal void RaisePropertyChanged()
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, EventArgs.Empty);
			}
		}

		private void OnListChanged(ListChangedType type, int index)
		{
			if (ListChanged != null)
			{
				ListChanged(this, new ListChangedEventArgs(type, index));
			}
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is ObjectContainer))
			{
				throw new ArgumentException("Only ObjectContainer items can be added.", "value");
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			((ObjectContainer)value).SetCollection(this);
			OnListChanged(ListChangedType.ItemAdded, index);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (_PendingInsert == value)
			{
				_PendingInsert = null;
			}
			((ObjectContainer)value).SetCollection(null);
			OnListChanged(ListChangedType.ItemDeleted, index);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			((ObjectContainer)oldValue).SetCollection(null);
			((ObjectContainer)newValue).SetCollection(this);
			OnListChanged(ListChangedType.ItemChanged, index);
		}

		protected override void OnClear()
		{
			foreach (ObjectContainer container in List)
			{
				container.SetCollection(null);
			}
			_PendingInsert = null;
			base.OnClear();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			OnListChanged(ListChangedType.Reset, -1);
		}

		#region IBindingList

		/// <summary>
		/// Makes a new object of DataType, adds its container and keeps it pending.
		/// </summary>
		public object AddNew()
		{
			ObjectContainer container = new ObjectContainer(Activator.CreateInstance(_dataType, true));
			List.Add(container);
			_PendingInsert = container;
			return container;
		}

		public bool AllowNew { get { return _dataType != null; } }
		public bool AllowEdit { get { return true; } }
		public bool AllowRemove { get { return true; } }
		public bool SupportsChangeNotification { get { return true; } }
		public bool SupportsSearching { get { return false; } }
		public bool SupportsSorting { get { return false; } }
		public bool IsSorted { get { return false; } }
		public PropertyDescriptor SortProperty { get { return null; } }
		public ListSortDirection SortDirection { get { return ListSortDirection.Ascending; } }

		public void AddIndex(PropertyDescriptor property) { }
		public void RemoveIndex(PropertyDescriptor property) { }
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
		public void RemoveSort() { throw new NotSupportedException(); }
		public int Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }

		#endregion
	}
}
