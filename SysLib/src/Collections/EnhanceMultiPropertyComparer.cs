/*
 * Sorts objects by a list of named property values, in priority order, and lets any property be
 * flagged as descending. Compare reads each named value from both objects and returns at the first
 * property that differs. Values are read either through SysLib.Reflection.DynamicAccess.Get or
 * through a PropertyInfo looked up on each object's runtime type, depending on UsedDynamicAccess.
 * PropertyCompare then compares the two values according to their type. When no properties are
 * set, the objects are compared as a whole instead.
 */
using System;
using System.Collections;
using System.Reflection;

namespace SysLib.Collections
{
	public class EnhanceMultiPropertyComparer : IComparer
	{
		#region - Data Member -

		/// <summary>
		/// False means string values compare ignoring case, with culture rules; true switches to
		/// ordinal comparison.
		/// </summary>
		private bool bCase = false;
		private bool bUsedDynamicAccess;
		/// <summary>
		/// Names in priority order; an empty array makes Compare fall back to comparing the objects
		/// themselves.
		/// </summary>
		private string[] properties = new string[] {};		//排序所依據的屬性集合
		/// <summary>
		/// Entries must match names in properties exactly, case included. A listed property sorts
		/// from high to low, with its null values last.
		/// </summary>
		private string[] desc = new string[] {};			//以遞減方式排序的屬性集合

		#endregion

		#region - Constructor & Destructor -
		
		public EnhanceMultiPropertyComparer() 
		{
		}
		~EnhanceMultiPropertyComparer()
		{
		}

		#endregion

		#region - Implement IComparer -

		public int Compare(object objA, object objB) 
		{
			// Null items sort first even for descending properties, because these checks run
			// before any property is read.
			if ( objA == null && objB == null ) return 0;
			if ( objA == null && objB != null ) return -1;
			if ( objA != null && objB == null ) return 1;

			int intCompareResult;

			// 若有排序字串則使用該字串，否則預設以定義的Object進行PropertyName比較

			if (properties.Length <= 0)
			{	
				try 
				{
					// Without properties, an IComparable pair compares itself; otherwise reference
					// or Equals equality gives 0 and any other pair gives -1. An exception thrown
					// here is replaced by the generic one below.
					if (objA is IComparable && objB is IComparable)
						intCompareResult = ((IComparable) objA).CompareTo (objB);
					else if (objA == objB)
						intCompareResult = 0;
					else if (objA.Equals(objB))
						intCompareResult = 0;
					else 
						intCompareResult = -1;
				}
				catch 
				{
					throw new Exception("Properties is not set and Object is not Implement IComparable interface.");
				}
			}
			else
			{
				if (bUsedDynamicAccess)			// 使用DynamicAccess
				{
					// A string array is an IList, so Contains needs an exact, case-sensitive match
					// on each property name.
					IList DescList = desc;
					for (int i=0; i < properties.Length; i++)
					{
						object objAV = SysLib.Reflection.DynamicAccess.Get (objA, properties[i]);
						object objBV = SysLib.Reflection.DynamicAccess.Get (objB, properties[i]);

						// If both values are null, this property is a tie and the loop moves on to
						// the next name.
						if (objAV != null || objBV != null)
						{
							if (objAV==null && objBV!=null)
							{
								if (!DescList.Contains(properties[i])) return -1;
								return 1;
							}
							else if (objAV!=null && objBV==null)
							{
								if (!DescList.Contains(properties[i])) return 1;
								return -1;
							}
							else
							{
								// Example: Properties {"Name","Age"} and Descending {"Age"}, with
								// A = ("bob", 30) and B = ("Bob", 40). Name ties when case is
								// ignored; Age gives -1, which is negated to 1, so A sorts after
								// B.
								intCompareResult = PropertyCompare (objAV, objBV);
								if (intCompareResult != 0) return DescList.Contains(properties[i]) ? -intCompareResult : intCompareResult;
							}
						}
					}
					// Every listed property tied or was null on both sides.
					return 0;
				}
				else						// 使用 Reflection
				{
					IList DescList = desc;
					Type T1 = objA.GetType();
					Type T2 = objB.GetType();
					for (int i=0; i < properties.Length; i++)
					{
						// Lookups are per runtime type, so the two objects may be different
						// classes that share a property name; a name that neither type has is
						// skipped.
						PropertyInfo PI1 = T1.GetProperty(properties[i]);
						PropertyInfo PI2 = T2.GetProperty(properties[i]);

						if (PI1 != null || PI2 != null)
						{
							// An object whose type lacks the property is ordered like a null
							// value: first when ascending and last when descending.
							if (PI1 == null && PI2 != null)
							{
								if (!DescList.Contains(properties[i])) return -1;
								return 1;
							}
							else if (PI1 != null && PI2 == null)
							{
								if (!DescList.Contains(properties[i])) return 1;
								return -1;
							}

							object objAV = PI1.GetValue(objA, Type.EmptyTypes);
							object objBV = PI2.GetValue(objB, Type.EmptyTypes);
							if (objAV != null || objBV != null)
							{
								if (objAV==null && objBV!=null)		
								{
									if (!DescList.Contains(properties[i])) return -1;
									return 1;
								}
								else if (objAV!=null && objBV==null)
								{
									if (!DescList.Contains(properties[i])) return 1;
									return -1;
								}
								else
								{
									intCompareResult = PropertyCompare (objAV, objBV);
									if (intCompareResult != 0) return DescList.Contains(properties[i]) ? -intCompareResult : intCompareResult;
								}
							}
						}
					}
					return 0;
				}
			}
			// Only the no-properties branch reaches this line; both property branches return
			// inside.
			return intCompareResult;
		}

		#endregion
		
		#region - Private Method -

		/// <summary>
		/// Tries string, primitive, Enum, decimal and DateTime in that order. Values of mixed types
		/// fall through to an ordinal compare of their ToString text, so 10 against "9" compares
		/// "10" with "9" and gives a negative result.
		/// </summary>
		private int PropertyCompare (object x, object y)
		{
			if (x == null && y == null) return 0;
			if (x != null && y == null) return 1;
			if (x == null && y != null) return -1;

			if (x is string && y is string)
			{
				// Ignoring case uses the current culture; the ordinal path compares UTF-16 code
				// units, so "B" sorts before "a".
				if (!bCase) 
					return string.Compare ((string)x, (string)y, true);
				else
					return string.CompareOrdinal ((string)x, (string)y);
			}
			else if (x.GetType().IsPrimitive && y.GetType().IsPrimitive)
				return Comparer.DefaultInvariant.Compare(x, y);
			else if (x is System.Enum && y is System.Enum)
				return Comparer.DefaultInvariant.Compare(x, y);
			else if (x is decimal && y is decimal)
				return System.Decimal.Compare((decimal)x, (decimal)y);
			else if (x is System.DateTime && y is System.DateTime)
				return System.DateTime.Compare((DateTime)x, (DateTime)y);
			else
				return String.CompareOrdinal (x.ToString(), y.ToString());
		}

		#endregion

		#region - Public Property -

		public bool CaseSensitive
		{
			get { return bCase; }
			set { bCase = value; }
		}
		public string[] Properties
		{
			get { return properties; }
			set {     properties = value; }
		}
		public string[] Descending
		{
			get { return desc; }
			set { desc = value; }
		}
		public bool UsedDynamicAccess
		{
			get { return bUsedDynamicAccess; }
			set { bUsedDynamicAccess = value; }
		}

		#endregion
	}
}
