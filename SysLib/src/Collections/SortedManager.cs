/*
 * Sorts an IList by a list of property names, using MultiPropertyComparer as the comparer and
 * ArrayQuickSort as the sorter. Every overload forwards to one of two full overloads. The untyped
 * one sorts the caller's list in place. The typed one first builds a new array of fresh
 * elementType instances, copies property values into them and sorts that copy. The
 * usePropertyAccess flag chooses between plain reflection and the Reflection.PropertyAccess
 * helpers, both when copying and inside the comparer.
 */
using System;
using System.Collections;
using System.Reflection;

namespace SysLib.Collections
{
	/// <summary>
	/// Manage Object sort and sorted by customize rule
	/// </summary>
	/// <remarks>
	/// the feature :
	///   1.Sort Array by Property Name
	///   2.Sort Array by Descending flag (true, false)
	///   3.Sort a ObjectArray(IList) 
	/// </remarks>
	public sealed class SortedManager
	{
		public static IList Sort(IList datasource, string[] SortedBy)
		{
			return Sort(datasource, SortedBy, false);
		}

		public static IList Sort(IList datasource, string[] SortedBy, bool usePropertyAccess)
		{
			// An empty key array, or a null or empty list, returns the input unchanged, with no
			// sorting.
			if (SortedBy.Length <= 0) return datasource;
			if (datasource == null || datasource.Count <= 0) return datasource;
			return Sort(datasource, SortedBy, null, usePropertyAccess);
		}

		public static IList Sort(IList datasource, string[] SortedBy, string[] Descending)
		{
			return Sort(datasource, SortedBy, Descending, false);
		}

		public static IList Sort(IList datasource, string[] SortedBy, string[] Descending, bool usePropertyAccess)
		{
			if (SortedBy.Length <= 0) return datasource;
			if (datasource == null || datasource.Count <= 0) return datasource;

			// This is the same reference, so the sort below reorders the caller's own list, which
			// is also returned.
			IList localSource = datasource;

			MultiPropertyComparer ppComparer = new MultiPropertyComparer();
			ArrayQuickSort sortManager = new ArrayQuickSort();

			ppComparer.Properties = SortedBy;
			ppComparer.UsedPropertyAccess = usePropertyAccess;
			// With a null Descending array the comparer keeps its own default direction.
			if (Descending != null) ppComparer.Descending = Descending;

			sortManager.Comparer = ppComparer;
			sortManager.Sort(localSource);

			return localSource;
		}

		public static IList Sort(IList datasource, Type elementType, string[] SortedBy)
		{
			return Sort(datasource, elementType, SortedBy, false);
		}

		public static IList Sort(IList datasource, Type elementType, string[] SortedBy, bool usePropertyAccess)
		{
			// Unlike the untyped overloads, a null list or type here returns null rather than the
			// input.
			if (datasource == null) return null;
			if (elementType == null) return null;
			return Sort(datasource, elementType, SortedBy, null, usePropertyAccess); ;
		}

		public static IList Sort(IList datasource, Type elementType, string[] SortedBy, string[] Descending)
		{
			return Sort(datasource, elementType, SortedBy, Descending, false);
		}

		public static IList Sort(IList datasource, Type elementType, string[] SortedBy, string[] Descending, bool usePropertyAccess)
		{
			if (datasource == null) return null;
			if (elementType == null) return null;

			Array targetData = Array.CreateInstance(elementType, datasource.Count);

			// CopyTo needs every source element to be storable in an array of elementType.
			datasource.CopyTo(targetData, 0);

			PropertyInfo[] properties;
			// Each slot is replaced by a new instance from a parameterless constructor. A property
			// that cannot be read from the source item or set on the copy throws, the empty catch
			// swallows it, and the copy keeps that property's default.
			if (!usePropertyAccess)
			{
				properties = elementType.GetProperties();
				int piLen = properties.Length;
				int doLen = datasource.Count;
				//create the data target instance
				for (int doIndex = 0; doIndex < doLen; doIndex++)
				{
					((IList)targetData)[doIndex] = Activator.CreateInstance(elementType, Type.EmptyTypes);
					for (int piIndex = 0; piIndex < piLen; piIndex++)
					{
						try
						{
							object value = properties[piIndex].GetValue(datasource[doIndex], Type.EmptyTypes);
							// Enum.ToObject turns an integral value into the property's enum type,
							// e.g. int 2 becomes the member whose value is 2.
							if (value != null && properties[piIndex].PropertyType.IsEnum) value = Enum.ToObject(properties[piIndex].PropertyType, value);
							properties[piIndex].SetValue(((IList)targetData)[doIndex], value, Type.EmptyTypes);
						}
						catch { }
					}
				}
			}
			else
			{
				properties = elementType.GetProperties();
				int piLen = properties.Length;
				int doLen = datasource.Count;

				for (int doIndex = 0; doIndex < doLen; doIndex++)
				{
					((IList)targetData)[doIndex] = Reflection.TypeAccess.CreateInstance(elementType);
					for (int piIndex = 0; piIndex < piLen; piIndex++)
					{
						//check the value can't null
						object value = Reflection.PropertyAccess.GetValue(datasource[doIndex], properties[piIndex].Name);
						// Null values are not written, so the new instance keeps whatever its
						// constructor set.
						if (value != null)
						{
							Reflection.PropertyAccess.SetValue(((IList)targetData)[doIndex], properties[piIndex].Name, value);
						}
					}
				}
			}

			// With no sort keys the copies come back in the source's order.
			if (SortedBy.Length <= 0) return targetData;

			MultiPropertyComparer ppComparer = new MultiPropertyComparer();
			ArrayQuickSort sortManager = new ArrayQuickSort();

			ppComparer.Properties = SortedBy;
			ppComparer.UsedPropertyAccess = usePropertyAccess;
			if (Descending != null) ppComparer.Descending = Descending;

			sortManager.Comparer = ppComparer;
			// Only the copy is sorted; the source list keeps its order.
			sortManager.Sort(targetData);

			return targetData;
		}
	}
}
