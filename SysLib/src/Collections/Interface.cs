using System;
using System.Collections;

namespace SysLib.Collections
{
	/// <summary>
	/// Dictionary with ordered entries.
	/// </summary>
	public interface IOrderedDictionary
	{
		/// <summary>
		/// Insert an entry at the index.
		/// </summary>
		void Insert(int index, object key, object value);

		/// <summary>
		/// Remove the entry at the index.
		/// </summary>
		void RemoveAt(int index);
	}

	/// <summary>
	/// Set of distinct objects.
	/// </summary>
	public interface ISet : ICollection, IEnumerable, ICloneable
	{
		/// <summary>
		/// Union of the two sets.
		/// </summary>
		ISet Union(ISet set);

		/// <summary>
		/// Intersection of the two sets.
		/// </summary>
		ISet Intersect(ISet set);

		/// <summary>
		/// Elements not in the other set.
		/// </summary>
		ISet Minus(ISet set);

		/// <summary>
		/// Elements in only one of the two sets.
		/// </summary>
		ISet ExclusiveOr(ISet set);

		/// <summary>
		/// Whether the set contains the object.
		/// </summary>
		bool Contains(object o);

		/// <summary>
		/// Whether the set contains all objects of the collection.
		/// </summary>
		bool ContainsAll(ICollection c);

		/// <summary>
		/// Whether the set is empty.
		/// </summary>
		bool IsEmpty { get; }

		/// <summary>
		/// Add an object.
		/// </summary>
		bool Add(object o);

		/// <summary>
		/// Add all objects of the collection.
		/// </summary>
		bool AddAll(ICollection c);

		/// <summary>
		/// Remove an object.
		/// </summary>
		bool Remove(object o);

		/// <summary>
		/// Remove all objects of the collection.
		/// </summary>
		bool RemoveAll(ICollection c);

		/// <summary>
		/// Keep only the objects of the collection.
		/// </summary>
		bool RetainAll(ICollection c);

		/// <summary>
		/// Remove all objects.
		/// </summary>
		void Clear();
	}

	/// <summary>
	/// Sort algorithm.
	/// </summary>
	public interface ISort
	{
		/// <summary>
		/// Sort the list.
		/// </summary>
		void Sort(IList list);
	}

	/// <summary>
	/// Swap and assign list items.
	/// </summary>
	public interface ISwap
	{
		/// <summary>
		/// Swap the two items.
		/// </summary>
		void Swap(IList array, int left, int right);

		/// <summary>
		/// Assign the right item to the left position.
		/// </summary>
		void Assign(IList array, int left, int right);

		/// <summary>
		/// Assign the object to the left position.
		/// </summary>
		void Assign(IList array, int left, object obj);
	}
}
