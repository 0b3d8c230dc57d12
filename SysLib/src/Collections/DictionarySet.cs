using System;
using System.Collections;
using System.Collections.Specialized;

namespace SysLib.DesignPatterns.Containment.Wrappers
{
	/// <summary>
	/// A dictionary that keeps its keys in the order they were added.
	/// </summary>
	[Serializable]
	public class Hashlist : OrderedDictionary
	{
	}

	/// <summary>
	/// A set of distinct objects kept as the keys of a dictionary that subclasses supply.
	/// </summary>
	[Serializable]
	public abstract class DictionarySet : ICollection
	{
		private static readonly object Present = new object();
		private IDictionary _internalDictionary;

		/// <summary>
		/// The dictionary whose keys are the set's members.
		/// </summary>
		protected IDictionary InternalDictionary
		{
			get { return _internalDictionary; }
			set { _internalDictionary = value; }
		}

		/// <summary>
		/// Adds an object; false when it was a member already.
		/// </summary>
		public virtual bool Add(object o)
		{
			if (_internalDictionary.Contains(o))
			{
				return false;
			}
			_internalDictionary.Add(o, Present);
			return true;
		}

		/// <summary>
		/// Adds every object of a collection; true when the set changed.
		/// </summary>
		public virtual bool AddAll(ICollection c)
		{
			bool changed = false;
			if (c != null)
			{
				foreach (object o in c)
				{
					changed |= Add(o);
				}
			}
			return changed;
		}

		/// <summary>
		/// Whether the object is a member.
		/// </summary>
		public virtual bool Contains(object o)
		{
			return _internalDictionary.Contains(o);
		}

		/// <summary>
		/// Removes an object; false when it was not a member.
		/// </summary>
		public virtual bool Remove(object o)
		{
			bool contained = Contains(o);
			if (contained)
			{
				_internalDictionary.Remove(o);
			}
			return contained;
		}

		/// <summary>
		/// Removes every member.
		/// </summary>
		public virtual void Clear()
		{
			_internalDictionary.Clear();
		}

		/// <summary>
		/// Whether the set has no members.
		/// </summary>
		public virtual bool IsEmpty
		{
			get { return _internalDictionary.Count == 0; }
		}

		public virtual int Count
		{
			get { return _internalDictionary.Count; }
		}

		public virtual bool IsSynchronized
		{
			get { return false; }
		}

		public virtual object SyncRoot
		{
			get { return _internalDictionary.SyncRoot; }
		}

		public virtual void CopyTo(Array array, int index)
		{
			_internalDictionary.Keys.CopyTo(array, index);
		}

		public virtual IEnumerator GetEnumerator()
		{
			return _internalDictionary.Keys.GetEnumerator();
		}
	}
}
