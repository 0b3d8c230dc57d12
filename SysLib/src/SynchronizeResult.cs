using System;
using System.Collections.Generic;

namespace SysLib
{
    /// <summary>
    /// A model to map the synchronization result.
    /// </summary>
    /// <typeparam name="T">Type of the list items.</typeparam>
    public class SynchronizeResult<T>
    {
        /// <summary>
        /// All four lists start empty and are never replaced, so the getters never return null.
        /// Callers fill them in place through the returned references.
        /// </summary>
        private List<T> _originalTargetList = new List<T>();
        private List<T> _addedList = new List<T>();
        private List<T> _changeList = new List<T>();
        private List<T> _removeList = new List<T>();

        /// <summary>
        /// The indicator to present there's any changes after synchronization.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // A result counts as changed when any item was added, changed or removed. The
                // original target list is not considered.
                return _addedList.Count > 0 ||
                       _changeList.Count > 0 ||
                       _removeList.Count > 0;
            }
        }

        /// <summary>
        /// The original target list before synchronization.
        /// </summary>
        public List<T> OriginalTargetList
        {
            // This holds a snapshot of the target list before synchronization, for comparison. It
            // has no effect on HasChanges.
            get { return _originalTargetList; }
        }

        /// <summary>
        /// The list of items added to the target list.
        /// </summary>
        public List<T> AddedList
        {
            get { return _addedList; }
        }

        /// <summary>
        /// The list of items changed in the target list.
        /// </summary>
        public List<T> ChangeList
        {
            get { return _changeList; }
        }

        /// <summary>
        /// The list of items removed in the target list.
        /// </summary>
        public List<T> RemoveList
        {
            get { return _removeList; }
        }
    }
}
