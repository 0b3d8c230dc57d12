/*
 * Ties one sample collection and one frequency table together. The constructor links both back to
 * this model, which the collection needs before it accepts samples and the table needs before it
 * builds. Sample changes are passed on as SampleListChanged, but the table is rebuilt only when
 * Calculate is called.
 */
using System;

namespace SysLib.Maths
{
    public class StatisticModel
    {
        SampleCollection _samples;
        FrequencyDistribution _freqTable;

        public StatisticModel()
        {
            _samples = new SampleCollection();
            _samples.SetModel(this);
            // Subscribed after SetModel, so the forwarded events come only from this model's own
            // collection.
            _samples.ListChanged += new EventHandler(_samples_ListChanged);

            _freqTable = new FrequencyDistribution();
            _freqTable.SetModel(this);
        }

        ~StatisticModel()
        {
            if (_freqTable != null) _freqTable.SetModel(null);
            _freqTable = null;

            if (_samples != null)
            {
                // A new delegate over the same method and target matches the one added in the
                // constructor, so this detaches that handler.
                _samples.ListChanged -= new EventHandler(_samples_ListChanged);
                _samples.SetModel(null);
                _samples.Clear();
            }
            _samples = null;
        }

        private void RaiseSampleListChanged()
        {
            if (SampleListChanged != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(SampleListChanged, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Passes the collection's change on with this model as sender instead of the collection.
        /// </summary>
        private void _samples_ListChanged(object sender, EventArgs e)
        {
            RaiseSampleListChanged();
        }

        /// <summary>
        /// Rebuilds the frequency distribution table from the samples.
        /// </summary>
        public void Calculate()
        {
            if (_freqTable != null) _freqTable.BuildIntervals();
        }

        /// <summary>
        /// Gets the samples collection.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access samples collection.")]
        public SampleCollection Samples
        {
            get { return _samples; }
        }

        /// <summary>
        /// Gets the frequency distribution table.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access owner Frequency Distribution Table.")]
        public FrequencyDistribution FrequencyDistribution
        {
            get { return _freqTable; }
        }

        /// <summary>
        /// Occurs when a sample is added to or removed from the samples collection.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("ListChanged event. Occur when sample list collection is add or remove.")]
        public event EventHandler SampleListChanged;
    }
}
