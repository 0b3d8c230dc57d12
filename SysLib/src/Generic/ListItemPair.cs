using System.Collections;

namespace SysLib.Generic {
    /// <summary>
    /// Pairs an ObjectView with the list that holds it. Neither argument is checked, so List or
    /// Item may be null.
    /// </summary>
    internal class ListItemPair<T> {
        /// <summary>
        /// List
        /// </summary>
        private System.Collections.IList _list;
        /// <summary>
        /// List
        /// </summary>
        public System.Collections.IList List { get { return _list; } }
        /// <summary>
        /// Item Object
        /// </summary>
        private ObjectView<T> _item;
        /// <summary>
        /// Item Object
        /// </summary>
        public ObjectView<T> Item { get { return _item; } }
        /// <summary>
        /// Create Instance
        /// </summary>
        /// <param name="list">List</param>
        /// <param name="item">Item Object</param>
        public ListItemPair(System.Collections.IList list, ObjectView<T> item) {
            // Keeps a reference to the list, not a copy, so later changes to the list show through
            // List.
            this._list = list;
            this._item = item;
        }
    }
}
