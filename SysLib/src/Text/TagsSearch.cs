namespace SysLib.Text
{
	using System.ComponentModel;
	using System.Windows.Forms.Design;
	using System.Security.Cryptography;

	using SysLib.Collections;
	using SysLib.IO;

	/// <summary>
	/// Search engine that reports the text lying between a start marker and the next end marker,
	/// optionally with both markers included.
	/// </summary>
	public sealed class TagsSearch : StringSearchEngine
	{
		//--------------------------------------------------------
		// Private Date Area...
		//--------------------------------------------------------

		private bool _caseSensitive = false;
		private bool _includeStartEndSubString = false;
		
		private string _startPattern = string.Empty;
		private string _endPattern = string.Empty;

		//--------------------------------------------------------
		// Construction/Destruction
		//--------------------------------------------------------
		public TagsSearch()
		{

		}

		public TagsSearch(string startPattern, string endWPattern,
						bool caseSensitive, bool includeStartEndSubString)
		{
			_startPattern = startPattern;
			_endPattern = endWPattern;
			_caseSensitive = caseSensitive;
			_includeStartEndSubString = includeStartEndSubString;
		}

		~TagsSearch()
		{
			GarbageCollector.FreeGC(this);
		}

		//--------------------------------------------------------
		// Private Service Area...
		//--------------------------------------------------------
		private MatchExCollection Find(StringEx stringEx,			// string to search
			string startWith, string endWith, 
			bool caseSensitive, 
			bool includeStartEndSubString)
		{
			// Each searcher is built once per call, so changes to the pattern or case properties
			// take effect on the next search.
			BoyerMooreSearcher bmsStart =						// searcher for start pattern
				new BoyerMooreSearcher(startWith, caseSensitive);
			BoyerMooreSearcher bmsEnd =						// searcher for end wpattern
				new BoyerMooreSearcher(endWith, caseSensitive);
			MatchExCollection matchs = new MatchExCollection(stringEx);	// search result
			//----------------------------
			string beSearchedText = stringEx.Source;		// string for search
			int start = 0;									// start of search
			int to = 0;										// to of search
			// Matches never overlap: the end marker is looked for after the start marker, and the
			// next start marker after the end marker, so a marker is never read twice (as with
			// quotes, where both markers are the same).
			int searchIndex = bmsStart.Search(beSearchedText, start);	// search result index
			// A start marker with no end marker after it ends the whole search, so the results
			// hold only the complete pairs found before it.
			while (searchIndex != -1) 
			{
				// getting the end search...
				int searchIndexM = bmsEnd.Search(beSearchedText, searchIndex + startWith.Length);

				// given up this loop...
				if (searchIndexM == -1) { break;	}

				//--------------------------------
				//  filling with the MatchEx...
				//--------------------------------
				if (includeStartEndSubString) 
				{
					start = searchIndex;
					// With markers included, the length runs from the start marker to the end of
					// the end marker, e.g. start at 5, end found at 12, end length 2 gives length
					// 9.
					to = (searchIndexM - start) + endWith.Length;
					// The substring is taken and thrown away, but it still throws if the index and
					// length run past the text.
					beSearchedText.Substring(searchIndex, to);
				}
				else
				{
					// Without markers, the match begins after the start marker, e.g. start found
					// at 5 with a 3-character start pattern gives index 8, and end at 12 gives
					// length 4.
					start = searchIndex + startWith.Length;
					to = searchIndexM - start;
					beSearchedText.Substring(start, to);
				}


				MatchEx matchEx = new MatchEx();
				matchEx.SetStartIndex(start);
				matchEx.SetLength(to);
				matchs.Add(matchEx);

				//--------------------------------
				//  Next Serach with NEXT...
				//--------------------------------
				searchIndex = bmsStart.Search(beSearchedText, searchIndexM + endWith.Length);

			}
			
			return matchs;
		}

		//--------------------------------------------------------
		// Public Service Area...
		//--------------------------------------------------------		

		// description override search...
		protected override MatchExCollection Search(StringEx stringEx)
		{
            return Find(stringEx,
										_startPattern, _endPattern, 
										_caseSensitive, 
										_includeStartEndSubString);
		}

		[Category("Search Options"),Description("Get/Set Start Substring(pattern)")]
		public string StartPattern
		{
			get { return _startPattern; }
			set { _startPattern = value; }
		}

		[Category("Search Options"),Description("Get/Set End Substring(pattern)")]
		public string EndPattern
		{
			get { return _endPattern; }
			set { _endPattern = value; }
		}

		[Category("Search Options"),Description("Get/Set is Case Sensitive search")]
		public bool CaseSensitive
		{
			get { return _caseSensitive; }
			set { _caseSensitive = value; }
		}

		[Category("Search Options"),Description("Get/Set is Start/End Substring(pattern) include in search result")]
		public bool IncludeStartEndSubString
		{
			get { return _includeStartEndSubString; }
			set { _includeStartEndSubString = value; }
		}

		//--------------------------
		public static TagsSearch NewSearch(string startPattern, string endWPattern)
		{
			// use a Instance...
			return new TagsSearch(startPattern, endWPattern, false, false);
		}

		public static TagsSearch NewSearch(string startPattern, string endWPattern,
			bool caseSensitive)
		{
			// use a Instance...
			return new TagsSearch(startPattern, endWPattern, caseSensitive, false);
		}

		public static TagsSearch NewSearch(string startPattern, string endWPattern,
										bool caseSensitive, bool includeStartEndSubString)
		{
			// use a Instance...
			return new TagsSearch(startPattern, endWPattern, caseSensitive, includeStartEndSubString);
		}
	}

}
