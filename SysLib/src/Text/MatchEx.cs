/*
 * Holds search results over a StringEx: each MatchEx records a start index and length into the
 * source of the collection that owns it. MatchExCollection keeps an ordered list of matches and
 * links each match back to itself while it is in the list. A match reads its text through the
 * collection's owner. Writing a new value replaces that range in the source and shifts every later
 * match in the list by the change in length, so matches must be stored in source order.
 * StringSearchEngine subclasses build these collections, and DoSearch is the internal entry point
 * to their Search override.
 */
using System;

using System.Collections.Generic;
using System.Security.Permissions;
using System.Collections;



namespace SysLib.Text
{
    /// <summary>
    /// 文本对象查询对象
    /// </summary>
    public sealed class MatchEx
    {
        #region .  PRVATE FIELD   .

        /// <summary>
        /// Set only by the collection on insert and cleared on removal; while null, Value reads as
        /// empty and writes are ignored.
        /// </summary>
        private MatchExCollection _owner;
        /// <summary>
        /// Both start and length use -1 for "not set", and Value treats either as no match.
        /// </summary>
        private int _startIndex = -1;
        private int _length = -1;

        #endregion

        #region .  CONSTRUCTOR    .

        internal MatchEx()
        {

        }
        ~MatchEx()
        {
            _owner = null;
        }
        #endregion

        internal void SetOwner(MatchExCollection owner)
        {
            _owner = owner;
        }
        internal void SetStartIndex(int newIndex)
        {
            _startIndex = newIndex;
        }
        internal void SetLength(int newLength)
        {
            _length = newLength;
        }

        #region  .  PRIVATE PROPERTY  .

        private StringEx Source
        {
            get
            {
                if (_owner != null)
                {
                    return _owner.Owner;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Neighbours are found by position in the owning collection, so they follow insertion
        /// order rather than start index; the result is null at either end or when the match is
        /// detached.
        /// </summary>
        private MatchEx PreviousMatch
        {
            get
            {
                if (_owner != null && _owner.Contains(this))
                {
                    int previousIndex = _owner.IndexOf(this) - 1;
                    if (previousIndex >= 0)
                    {
                        return _owner[_owner.IndexOf(this) - 1];
                    }
                }
                return null;
            }
        }
        private MatchEx NextMatch
        {
            get
            {
                if (_owner != null && _owner.Contains(this))
                {
                    int nextIndex = _owner.IndexOf(this) + 1;
                    if (nextIndex >= 0 && nextIndex < _owner.Count)
                    {
                        return _owner[_owner.IndexOf(this) + 1];
                    }
                }
                return null;
            }
        }
       
        #endregion

        #region .  PUBLIC PROPERTY    .

        public int StartIndex
        {
            get { return _startIndex; }
        }
        public int Length
        {
            get { return _length; }
        }
        public string Value
        {
            get
            {
                // Returns empty unless both fields are set and the range fits the source; for
                // example, start 3 and length 4 need a source of at least 7 characters.
                if (Source != null && _length != -1 && _startIndex != -1 &&
                     (_startIndex + _length) <= Source.Length
                    )
                { return Source.SubString(_startIndex, _length); }
                return string.Empty;
            }
            set
            {
                if (Source != null && _length != -1 && _startIndex != -1 &&
                     (_startIndex + _length) <= Source.Length
                    )
                {
                    string oldValue = Source.SubString(_startIndex, _length);
                    // The comparison is ordinal, so an identical value leaves the source and all
                    // indices untouched.
                    if (string.CompareOrdinal(value, oldValue) != 0)
                    {
                        // Example: replacing "cat" with "horse" gives changeLength 2, so every
                        // later match starts two places further right; a shorter value gives a
                        // negative shift.
                        int changeLength = value.Length - _length;
                        _length = value.Length;
                        Source.Replace(oldValue, value, _startIndex, _length);
                        if (changeLength != 0)
                        {
                            // Walks forward through NextMatch, looking up each match's position
                            // again at every step, and shifts all later matches; earlier matches
                            // keep their indices.
                            MatchEx m = this;
                            while (m.NextMatch != null)
                            {
                                m.NextMatch.SetStartIndex(m.NextMatch.StartIndex + changeLength);
                                m = m.NextMatch;
                            }
                        }
                    }
                }
            }
        }

       
        #endregion
    }
    /// <summary>
    /// 匹配结果集对象
    /// </summary>
    public sealed class MatchExCollection : System.Collections.CollectionBase
    {
        #region . PRIVATE FIELDS   .

        private StringEx _owner;

        #endregion

        #region .  CONSTRUCTOR     .

        internal MatchExCollection(StringEx owner)
        {
            _owner = owner;
        }
        ~MatchExCollection()
        {
            _owner = null;
            GarbageCollector.FreeGC(this);
        }

        #endregion
        
        internal StringEx Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// The owner is set only after the insert completes and cleared before removal, so a match
        /// points at a collection only while it is in it.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (value != null && value is MatchEx)
            {
                MatchEx match = value as MatchEx;
                match.SetOwner(this);
            }
        }

        protected override void OnRemove(int index, object value)
        {
            if (value != null && value is MatchEx)
            {
                MatchEx match = value as MatchEx;
                match.SetOwner(null);
            }
            base.OnRemove(index, value);
        }
        public int Add(MatchEx value)
        {
            // Rejects null and already-present matches with -1, so each match appears at most
            // once; otherwise returns its new position.
            if (value == null || Contains(value)) { return -1; }
            return (List.Add(value));
        }
        public void AddRange(MatchEx[] values)
        {
            // A null or empty array adds nothing; null or duplicate elements inside it are skipped
            // by Add.
            if (values == null || values.Length <= 0) { return; }
            foreach (var v in values) { this.Add(v); }
        }

        public void Remove(MatchEx value)
        {
            if (Contains(value))
            {
                List.Remove(value);
            }
        }
        public bool Contains(MatchEx value)
        {
            if (value != null)
            {
                return List.Contains(value);
            }
            return false;
        }
        public int IndexOf(MatchEx value)
        {
            if (value != null && List.Contains(value))
            {
                return List.IndexOf(value);
            }
            return -1;
        }
        public MatchEx this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (index < 0 || index >= List.Count) { return null; }
                return (MatchEx)List[index];
            }
        }
        public MatchEx[] ToArray()
        {
            return (MatchEx[])this.InnerList.ToArray(typeof(MatchEx));
        }
    }

    public abstract class StringSearchEngine
    {
        protected StringSearchEngine()
        {
        }
        protected abstract MatchExCollection Search(StringEx stringEx);

        internal MatchExCollection DoSearch(StringEx stringEx)
        {
            return Search(stringEx);
        }
    }

   
}
