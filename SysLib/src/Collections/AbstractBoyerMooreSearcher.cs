using System;
using System.Collections;

namespace SysLib.Collections
{
	/// <summary>
	/// Boyer-Moore (Horspool) search for one pattern: on a mismatch the pattern moves on by the
	/// shift of the text character under its last position.
	/// </summary>
	public abstract class AbstractBoyerMooreSearcher
	{
		/// <summary>
		/// Shift per character; a character not in the table shifts by the pattern length.
		/// </summary>
		public class InternalHashTable
		{
			private Hashtable _table = new Hashtable();
			private int _defaultShift = 1;

			/// <summary>
			/// Sets the shift of a character (a later Add of the same character replaces it).
			/// </summary>
			public void Add(char ch, int shift)
			{
				_table[ch] = shift;
			}

			/// <summary>
			/// The shift of a character.
			/// </summary>
			public int Get(char ch)
			{
				object shift = _table[ch];
				return shift == null ? _defaultShift : (int)shift;
			}

			/// <summary>
			/// Whether the character has its own shift.
			/// </summary>
			public bool Contains(char ch)
			{
				return _table.ContainsKey(ch);
			}

			/// <summary>
			/// The characters with their own shift.
			/// </summary>
			public ICollection Keys
			{
				get { return _table.Keys; }
			}

			internal int DefaultShift
			{
				get { return _defaultShift; }
				set { _defaultShift = value; }
			}
		}

		private string _pattern;
		private InternalHashTable _shifts;

		/// <summary>
		/// Builds the shift table of the pattern: each character shifts by its distance from the
		/// pattern's end (its last occurrence counts; the last character shifts by the pattern
		/// length unless it occurs earlier).
		/// </summary>
		protected AbstractBoyerMooreSearcher(string pattern)
		{
			if (string.IsNullOrEmpty(pattern))
			{
				throw new ArgumentException("The pattern is empty.", "pattern");
			}
			_pattern = pattern;
			InternalHashTable shifts = new InternalHashTable();
			int m = pattern.Length;
			shifts.Add(pattern[m - 1], m);
			for (int i = 0; i < m - 1; i++)
			{
				shifts.Add(pattern[i], m - 1 - i);
			}
			PatternCharShifts = shifts;
		}

		/// <summary>
		/// The pattern.
		/// </summary>
		public string Pattern
		{
			get { return _pattern; }
		}

		/// <summary>
		/// Shift table. A table holding both cases of every letter of the pattern makes the search
		/// ignore case.
		/// </summary>
		protected InternalHashTable PatternCharShifts
		{
			get { return _shifts; }
			set
			{
				_shifts = value;
				_shifts.DefaultShift = _pattern.Length;
			}
		}

		private bool IgnoresCase()
		{
			foreach (char ch in _pattern)
			{
				char other = char.IsLower(ch) ? char.ToUpper(ch) : char.ToLower(ch);
				if (other != ch && !_shifts.Contains(other))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Index of the first occurrence of the pattern in text at or after startIndex; -1 when none.
		/// </summary>
		public int Search(string text, int startIndex)
		{
			if (text == null)
			{
				return -1;
			}
			bool ignoreCase = IgnoresCase();
			int m = _pattern.Length;
			int pos = Math.Max(startIndex, 0);
			while (pos + m <= text.Length)
			{
				int j = m - 1;
				while (j >= 0 && Same(text[pos + j], _pattern[j], ignoreCase))
				{
					j--;
				}
				if (j < 0)
				{
					return pos;
				}
				pos += _shifts.Get(text[pos + m - 1]);
			}
			return -1;
		}

		/// <summary>
		/// Index of the first occurrence of the pattern in text; -1 when none.
		/// </summary>
		public int Search(string text)
		{
			return Search(text, 0);
		}

		private static bool Same(char a, char b, bool ignoreCase)
		{
			return a == b || (ignoreCase && char.ToUpperInvariant(a) == char.ToUpperInvariant(b));
		}
	}
}
