using System;
using System.Collections;

namespace SysLib.Collections
{
	/// <summary>
	/// A list of ObjectElement items that can also be reached by element name. An element added
	/// without a name gets DefaultPrefix and a number (e.g. "COLUMN1").
	/// </summary>
	[Serializable]
	public abstract class ObjectElementCollectionBase : CollectionBase
	{
		private string _defaultPrefix = "Element";

		/// <summary>
		/// Prefix of the names given to elements added without one.
		/// </summary>
		public string DefaultPrefix
		{
			get { return _defaultPrefix; }
			set { _defaultPrefix = value; }
		}

		/// <summary>
		/// Type of the elements.
		/// </summary>
		protected virtual Type ObjectType
		{
			get { return typeof(ObjectElement); }
		}

		/// <summary>
		/// The element with the name, or null.
		/// </summary>
		public object GetByKey(string name)
		{
			foreach (object item in InnerList)
			{
				ObjectElement element = item as ObjectElement;
				if (element != null && element.Name == name)
				{
					return element;
				}
			}
			return null;
		}

		/// <summary>
		/// Index of the element with the name, or -1.
		/// </summary>
		public int IndexOf(string name)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				ObjectElement element = InnerList[i] as ObjectElement;
				if (element != null && element.Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Whether an element has the name.
		/// </summary>
		public bool Contains(string name)
		{
			return GetByKey(name) != null;
		}

		/// <summary>
		/// A name not yet used: DefaultPrefix followed by the lowest free number from 1.
		/// </summary>
		protected string GetNextName()
		{
			int i = 1;
			while (Contains(_defaultPrefix + i))
			{
				i++;
			}
			return _defaultPrefix + i;
		}

		protected override void OnInsert(int index, object value)
		{
			ObjectElement element = value as ObjectElement;
			if (element != null && string.IsNullOrEmpty(element.Name))
			{
				element.Name = GetNextName();
			}
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			AfterInserted(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			AfterRemoved(index, value);
		}

		/// <summary>
		/// Called after an element is inserted.
		/// </summary>
		protected virtual void AfterInserted(int index, object value)
		{
		}

		/// <summary>
		/// Called after an element is removed.
		/// </summary>
		protected virtual void AfterRemoved(int index, object value)
		{
		}
	}
}
