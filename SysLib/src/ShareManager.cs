/*
 * Keeps a dictionary that maps normalized names to StringMappedItem objects, each of which holds a
 * string in a named memory-mapped region. Every public entry point trims and lower-cases the name,
 * so " Foo" and "foo" reach the same item, and ignores names that are blank after trimming.
 * Reading an unknown name returns an empty string without creating anything, while writing creates
 * the item on demand. Only the library can construct this class; ApplicationManager owns one and
 * exposes it as Shares.
 */
using System;
using System.Collections.Generic;

namespace SysLib
{
    /// <summary>
    /// Shared memery manager
    /// </summary>
    public  class ShareManager
    {
        System.Collections.Generic.Dictionary<string, StringMappedItem> _items = new Dictionary<string, StringMappedItem>();
        internal ShareManager()
        {
        }
        private string GetShareItem(string mapName)
        {
            string reVal = string.Empty;
            string mapNameStr = mapName.Trim().ToLower();
            if (mapNameStr== string.Empty) return reVal;
            // A key whose entry is null counts as absent and reads as an empty string.
            if (_items.ContainsKey(mapNameStr) && _items[mapNameStr] !=null)
            {
                reVal = _items[mapNameStr].Value;
            }
            return reVal;
        }
        private void SetShareItem(string mapName, string value)
        {
            string mapNameStr = mapName.Trim().ToLower();
            if (mapNameStr == string.Empty) return;
            StringMappedItem item;
            if (_items.ContainsKey(mapNameStr))
            {
                // A key present with a null entry gets a new item in place, so a null entry never
                // blocks a write.
                if (_items[mapNameStr] != null)
                {
                    _items[mapNameStr].Value = value;
                }
                else
                {
                    item = new StringMappedItem(mapNameStr);
                    item.Value = value;
                    _items[mapNameStr]=item;
                }
            }
            else
            {
                item = new StringMappedItem(mapNameStr);
                item.Value = value;
                _items.Add(mapNameStr,item);
            }
        }

        #region public methods
        /// <summary>
        /// Shared item for application object
        /// </summary>
        public string this[string mapName]
        {
            get { return GetShareItem(mapName); }
            set { SetShareItem(mapName, value); }
        }

        /// <summary>
        /// Create shared memery mapped file
        /// </summary>
        public void Create(string mapName)
        {
            string mapNameStr = mapName.Trim().ToLower();
            if (mapNameStr == string.Empty) return;
            // An existing item and its stored value are left untouched.
            if (!_items.ContainsKey(mapNameStr))
            {
                StringMappedItem item = new StringMappedItem(mapNameStr);
                _items.Add(mapNameStr, item);
            }
        }
        /// <summary>
        /// clear shared value
        /// </summary>
        public void Reset(string mapName)
        {
            string mapNameStr = mapName.Trim().ToLower();
            if (mapNameStr == string.Empty) return;
            // Resetting an unknown name creates nothing.
            if (_items.ContainsKey(mapNameStr) && _items[mapNameStr] != null)
            {
                _items[mapNameStr].Reset();
            }
        }
        #endregion
    }
}
