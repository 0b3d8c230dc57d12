using System;
using System.Collections;

namespace SysLib.Collections
{
	/// <summary>
	/// Sorts a list in place with quicksort, ordered by a comparer.
	/// </summary>
	public class ArrayQuickSort
	{
		private IComparer _comparer = System.Collections.Comparer.Default;

		/// <summary>
		/// The comparer that orders the items (default: Comparer.Default).
		/// </summary>
		public IComparer Comparer
		{
			get { return _comparer; }
			set { _comparer = value ?? System.Collections.Comparer.Default; }
		}

		/// <summary>
		/// Sorts the list in place.
		/// </summary>
		public void Sort(IList list)
		{
			if (list == null || list.Count < 2)
			{
				return;
			}
			Sort(list, 0, list.Count - 1);
		}

		private void Sort(IList list, int left, int right)
		{
			while (left < right)
			{
				object pivot = list[left + (right - left) / 2];
				int i = left;
				int j = right;
				while (i <= j)
				{
					while (_comparer.Compare(list[i], pivot) < 0) i++;
					while (_comparer.Compare(list[j], pivot) > 0) j--;
					if (i <= j)
					{
						object tmp = list[i];
						list[i] = list[j];
						list[j] = tmp;
						i++;
						j--;
					}
				}
				// Recurse into the smaller part, loop on the larger, to bound the stack depth.
				if (j - left < right - i)
				{
					Sort(list, left, j);
					left = i;
				}
				else
				{
					Sort(list, i, right);
					right = j;
				}
			}
		}
	}
}
