/*
 * Makes a target list mirror a source list in place and reports what changed, plus a helper that
 * upcasts a list's element type. Each two-argument Sync forwards to its three-argument form with
 * no delegate. The three full forms share one algorithm: snapshot the target, copy the source
 * under a lock, append source items missing from the target, let an optional delegate update items
 * present in both, then remove target items absent from the source. Matching uses the element's
 * Equals through IndexOf and Contains, so T's equality decides which items count as the same.
 */
namespace SysLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data.OracleClient;
    using System.Data.Sql;
    using System.ComponentModel;

    public class GenericSynchronizer
    {
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private GenericSynchronizer() { }

        /// <summary>
        /// Sync BindingList<typeparamref name="T"/> with a List<typeparamref name="T"/>
        /// </summary>
        public static SynchronizeResult<T> Sync<T>(List<T> source, BindingList<T> target)
        {
            return Sync<T>(source, target, null);
        }

        /// <summary>
        /// Sync BindingList<typeparamref name="T"/> with a List<typeparamref name="T"/>
        /// </summary>
        public static SynchronizeResult<T> Sync<T>(List<T> source, BindingList<T> target, ObjectDataSynchronized<T> properiesSyncDelegate)
        {
            // The result is filled as the sync proceeds, and every early return hands back
            // whatever it holds at that point.
            SynchronizeResult<T> ret = new SynchronizeResult<T>();

            if (target != null)
            {
                // OriginalTargetList keeps the target's contents from before any change. They are
                // copied under a lock on the target list, so a writer that locks the same list
                // cannot change it mid-copy.
                var oldTargetArray = new T[target.Count];

                lock (target)
                    target.CopyTo(oldTargetArray, 0);

                ret.OriginalTargetList.AddRange(oldTargetArray);
            }

            // A null source empties the target, and the result then holds only the original
            // contents. A null target, with or without a source, leaves nothing to update and
            // returns an empty result.
            if (source == null && target != null)
            {
                lock (target)
                    target.Clear();

                return ret;
            }
            else if (source != null && target == null)
            {
                return ret;
            }
            else if (source == null && target == null)
            {
                return ret;
            }

            var tempSourceArray = new T[source.Count];

            // The source is copied under its own lock, and the add loop and the removal check run
            // over that copy, so later changes to the source do not affect this pass.
            lock (source)
                source.CopyTo(tempSourceArray, 0);

            List<T> entityList;

            if (tempSourceArray != null)
            {
                entityList = new List<T>(tempSourceArray);
            }
            else
            {
                entityList = new List<T>();
            }

            // add or change item
            foreach (var srcItem in entityList)
            {
                // A source item missing from the target is appended at the end, so kept target
                // items keep their order and new ones follow. Example: source [A,B,C] and target
                // [B,D] give [B,D,A,C] here and [B,A,C] after removal. If the source holds an item
                // twice, the first copy is added and the second is then found, so it takes the
                // existing-item branch.
                int targetIndex = target.IndexOf(srcItem);

                if (!target.Contains(srcItem))
                {
                    lock (target)
                    {
                        target.Add(srcItem);
                        ret.AddedList.Add(srcItem);
                    }
                }
                else
                {
                    if (properiesSyncDelegate != null)
                    {
                        // The delegate gets the source item and the matching target item and
                        // returns true when it changed something. It is the target item, not the
                        // source one, that is recorded in ChangeList.
                        bool isChanged = properiesSyncDelegate(srcItem, target[targetIndex]);

                        if (isChanged)
                            ret.ChangeList.Add(target[targetIndex]);
                    }
                }

            }

            // Removals are only collected here and applied in the next loop, because removing from
            // the target while enumerating it would throw.
            foreach (var targetItem in target)
            {
                int index = entityList.IndexOf(targetItem);

                if (index == -1)
                    ret.RemoveList.Add(targetItem);
            }

            foreach (T item in ret.RemoveList)
            {
                // Remove deletes the first equal item. A value that appears twice in the target
                // and not in the source is listed twice in RemoveList, so both copies go.
                lock (target)
                    target.Remove(item);
            }

            return ret;
        }

        /// <summary>
        /// Sync List<typeparamref name="T"/> with a List<typeparamref name="T"/>
        /// </summary>
        public static SynchronizeResult<T> Sync<T>(List<T> source, List<T> target)
        {
            return Sync<T>(source, target, null);
        }

        /// <summary>
        /// Sync List<typeparamref name="T"/> with a List<typeparamref name="T"/>
        /// </summary>
        public static SynchronizeResult<T> Sync<T>(List<T> source, List<T> target, ObjectDataSynchronized<T> properiesSyncDelegate)
        {
            // Same steps as the BindingList overload, for a plain List target.
            SynchronizeResult<T> ret = new SynchronizeResult<T>();

            if (target != null)
            {
                var oldTargetArray = new T[target.Count];

                lock (target)
                    target.CopyTo(oldTargetArray, 0);

                ret.OriginalTargetList.AddRange(oldTargetArray);
            }

            if (source == null && target != null)
            {
                lock (target)
                    target.Clear();

                return ret;
            }
            else if (source != null && target == null)
            {
                return ret;
            }
            else if (source == null && target == null)
            {
                return ret;
            }

            var tempSourceArray = new T[source.Count];

            lock (source)
                source.CopyTo(tempSourceArray, 0);

            List<T> entityList;

            if (tempSourceArray != null)
            {
                entityList = new List<T>(tempSourceArray);
            }
            else
            {
                entityList = new List<T>();
            }

            // add or change item
            foreach (var srcItem in entityList)
            {
                int targetIndex = target.IndexOf(srcItem);

                if (!target.Contains(srcItem))
                {
                    lock (target)
                    {
                        target.Add(srcItem);
                        ret.AddedList.Add(srcItem);
                    }
                }
                else
                {
                    if (properiesSyncDelegate != null)
                    {
                        bool isChanged = properiesSyncDelegate(srcItem, target[targetIndex]);

                        if (isChanged)
                            ret.ChangeList.Add(target[targetIndex]);
                    }
                }

            }

            foreach (var targetItem in target)
            {
                int index = entityList.IndexOf(targetItem);

                if (index == -1)
                    ret.RemoveList.Add(targetItem);
            }

            foreach (T item in ret.RemoveList)
            {
                lock (target)
                    target.Remove(item);
            }

            return ret;
        }

        /// <summary>
        /// Sync IList<typeparamref name="T"/> with a List<typeparamref name="T"/>
        /// </summary>
        public static SynchronizeResult<T> Sync<T>(IList<T> source, IList<T> target)
        {
            return Sync<T>(source, target, null);
        }

        /// <summary>
        /// Sync IList<typeparamref name="T"/> with a List<typeparamref name="T"/>
        /// </summary>
        public static SynchronizeResult<T> Sync<T>(IList<T> source, IList<T> target, ObjectDataSynchronized<T> properiesSyncDelegate)
        {
            // Same steps again for any IList. The target must support Add, Remove and Clear, so a
            // read-only or fixed-size list such as an array throws once a change is needed.
            SynchronizeResult<T> ret = new SynchronizeResult<T>();

            if (target != null)
            {
                var oldTargetArray = new T[target.Count];

                lock (target)
                    target.CopyTo(oldTargetArray, 0);

                ret.OriginalTargetList.AddRange(oldTargetArray);
            }

            if (source == null && target != null)
            {
                lock (target)
                    target.Clear();

                return ret;
            }
            else if (source != null && target == null)
            {
                return ret;
            }
            else if (source == null && target == null)
            {
                return ret;
            }

            var tempSourceArray = new T[source.Count];

            lock (source)
                source.CopyTo(tempSourceArray, 0);

            List<T> entityList;

            if (tempSourceArray != null)
            {
                entityList = new List<T>(tempSourceArray);
            }
            else
            {
                entityList = new List<T>();
            }



            // add or change item
            foreach (var srcItem in entityList)
            {
                int targetIndex = target.IndexOf(srcItem);

                if (!target.Contains(srcItem))
                {
                    lock (target)
                    {
                        target.Add(srcItem);
                        ret.AddedList.Add(srcItem);
                    }
                }
                else
                {
                    if (properiesSyncDelegate != null)
                    {
                        bool isChanged = properiesSyncDelegate(srcItem, target[targetIndex]);

                        if (isChanged)
                            ret.ChangeList.Add(target[targetIndex]);
                    }
                }

            }

            foreach (var targetItem in target)
            {
                int index = entityList.IndexOf(targetItem);

                if (index == -1)
                    ret.RemoveList.Add(targetItem);
            }

            foreach (T item in ret.RemoveList)
            {
                lock (target)
                    target.Remove(item);
            }

            return ret;
        }

        /// <summary>
        /// Convert derived List to base List
        /// </summary>
        /// <typeparam name="TBase">Base type of Object</typeparam>
        /// <typeparam name="TDerived">Derived type of Object</typeparam>
        /// <param name="derivedList">List oject derived type</param>
        /// <returns>List base type</returns>
        public static List<TBase> ConvertTo<TBase, TDerived>(List<TDerived> derivedList)
            where TDerived : TBase
        {
            // Each element is returned as TBase unchanged, which the TDerived : TBase constraint
            // allows. The result is a new list, and a null derivedList throws
            // NullReferenceException.
            return derivedList.ConvertAll<TBase>(derived => derived);
        }
    }
}
