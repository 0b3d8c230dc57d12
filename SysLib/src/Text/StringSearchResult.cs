/*
 * Holds an immutable pair: the position where a keyword was found and that keyword.
 */
using System;

namespace SysLib.Text
{
    public struct StringSearchResult
    {
        public StringSearchResult(int index, string keyword)
        {
            _index = index;
            _keyword = keyword;
        }
        private int _index;

        public int Index
        {
            get { return _index; }
        }

        private string _keyword;

        public string Keyword
        {
            get { return _keyword; }
        }

        /// <summary>
        /// A new value is returned on each call, with index -1 marking no match.
        /// </summary>
        public static StringSearchResult Empty
        {
            get { return new StringSearchResult(-1, ""); }
        }
    }
}
