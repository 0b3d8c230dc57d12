/*
 * Keeps the decimal samples of one StatisticModel in a CollectionBase list and signals every
 * insert, removal and clear through ListChanged. Add, AddRange and Remove do nothing until
 * SetModel has attached a model. Add, Remove and ToArray lock a private object around the inner
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SysLib.Maths
{
    public class SampleCollection : CollectionBase
    {
        StatisticModel _model = null;
        /// <summary>
        /// Lock object shared by Add, Remove and ToArray.
        /// </summary>
        object _guard = new object();

        public SampleCollection()
        {
        }

        ~SampleCollection()
        {
            _model = null;
        }

        protected internal void SetModel(StatisticModel model)
        {
            _model = model;
        }

        private void RaiseListChanged()
        {
            if (ListChanged != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(ListChanged, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// CollectionBase calls OnInsert before the item is stored, so ListChanged handlers run
        /// while the new sample is not yet in the list; OnRemove and OnClear likewise fire before
        /// the change.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            if (value == null) return;

            base.OnInsert(index, value);
            RaiseListChanged();
        }

        protected override void OnRemove(int index, object value)
        {
            if (value == null) return;

            base.OnRemove(index, value);
            RaiseListChanged();
        }

        protected override void OnClear()
        {
            base.OnClear();
            RaiseListChanged();
        }

        /// <summary>
        /// Returns the new sample's index, or -1 when no model is attached.
        /// </summary>
        public int Add(decimal value)
        {
            if (_model == null) return -1;

            lock (_guard)
            {
                return List.Add(value);
            }
        }

        public void AddRange(decimal[] values)
        {
            if (_model == null) return;

            if (values == null || values.Length == 0) return;

            foreach (decimal v in values)
            {
                Add(v);
            }
        }

        public void Remove(decimal value)
        {
            if (_model == null) return;

            // Removes only the first matching sample; boxed decimals match by value.
            if (List.Contains(value))
            {
                lock (_guard)
                {
                    List.Remove(value);
                }
            }
        }

        public decimal this[int index]
        {
            get { return (decimal)List[index]; }
        }

        /// <summary>
        /// Returns a new array snapshot taken under the lock; FrequencyDistribution sorts its own
        /// copy of it.
        /// </summary>
        public decimal[] ToArray()
        {
            decimal[] result = null;

            lock (_guard)
            {
                result = (decimal[])InnerList.ToArray(typeof(decimal));
            }

            return result;
        }

        /// <summary>
        /// Gets the owner statistic model.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Gets the statistic model.")]
        public StatisticModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Occurs when a sample is added to or removed from the collection.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("ListChanged event. Occur when sample list collection is add or remove.")]
        public event EventHandler ListChanged;
    }
}
