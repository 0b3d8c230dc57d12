/*
 * Tallies the answers of registered participants into one pie slice per choice of the current
 * runtime and mirrors those slices into a legend with counts, percentages and answer markers. Each
 * base-class notification (start, model change, register collection or property change, finished
 * sync) and the public RefreshGraphs call go through RefreshAll. RefreshAll first rebuilds empty
 * slices from the runtime's choices and then fills in vote counts. Legend rebuilding reuses
 * existing legend items by position, trims extras, accumulates the vote totals behind Avg and
 * TotalVotes, and raises UpdateCompleted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SysLib.Controls.Charts;
using SysLib.Controls;
using SysLib.Forms;
using SysLib.Drawing;
using TelreTor.Configs;
using TelreTor.Models;

namespace TelreTor.Controls
{
    public partial class PieView : BaseBrokerControl
    {
        /// <summary>
        /// These totals are reset and recomputed by every UpdateLegend call, so Avg and TotalVotes
        /// reflect the last legend rebuild only.
        /// </summary>
        private uint _totalVotes = 0;
        private double _totalIndexXCount = 0;
        private bool _showAnswer = false;

        DateTime dt = DateTime.Now;
        
        public PieView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Falls back to the default configuration's pie settings when there is no current
        /// configuration or it has no PieChart section.
        /// </summary>
        private PieChartConfig PieSettings
        {
            get
            {
                if (TelreTorConfigManager.Instance.Current == null || TelreTorConfigManager.Instance.Current.PieChart == null)
                {
                    return TelreTorConfigManager.Instance.Default.PieChart;
                }
                else
                {
                    return TelreTorConfigManager.Instance.Current.PieChart;
                }
            }
        }

        #region common
        /// <summary>
        /// Rebuilds the legend from the pie slices by index. For a slice with weight 3 and Percent
        /// 0.25 at index 0 the text is "1) 3, 25.0%". Avg holds the 1-based choice number times its
        /// count, so 2 votes for choice 1 and 3 for choice 2 give totals 5 and 2+6=8, and Avg reads
        /// 1.6.
        /// </summary>
        private void UpdateLegend()
        {
            this._totalVotes = 0;
            this._totalIndexXCount = 0;
            LegendItem li = null;

            // With no slices the legend is emptied and both totals stay at zero.
            if (this.pie.Items.Count <= 0)
            {
                this.legend.Items.Clear();
            }
            else
            {
                int i = 0;
                foreach (PieChartItem pi in this.pie.Items)
                {
                    li = null;
                    if (i < this.pie.Items.Count && i < this.legend.Items.Count)
                    {
                        li = this.legend.Items[i];
                    }
                    if (li == null)
                    {
                        li = new LegendItem();
                        this.legend.Items.Add(li);
                    }
                    li.LegendColor = pi.Color;
                    li.Count = Convert.ToUInt32(pi.Weight);
                    li.Text = string.Format("{0}) {1}, {2:n1}%", (i + 1), pi.Weight, pi.Percent * 100);
                    li.Avg = (i + 1) * li.Count;

                    if (!this.ShowAnswer)
                    {
                        li.IsAnswer = false;
                    }
                    else if (QAModel.Instance.RuntimeManager != null && QAModel.Instance.RuntimeManager.Runtime != null)
                    {
                        li.IsAnswer = QAModel.Instance.RuntimeManager.Runtime.IsValidAnswerIndex(i + 1);
                    }
                    else
                    {
                        li.IsAnswer = false;
                    }
                    this._totalVotes += li.Count;
                    this._totalIndexXCount += Convert.ToDouble(li.Avg);

                    i++;
                }
                // Drops trailing legend items left over from a longer earlier choice list;
                // removing from the end keeps each RemoveAt in range.
                while (i < this.legend.Items.Count)
                {
                    this.legend.Items.RemoveAt(this.legend.Items.Count - 1);
                }
                this.legend.Invalidate();
            }

            // Raised on both paths, including when there are no slices.
            if (this.UpdateCompleted != null)
            {
                SysLib.Reflection.DelegateInvoker.Invoke(this.UpdateCompleted, this, System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// The arrays are sized from the current slice count, so ClearItems must already have
        /// created one slice per choice. If the runtime or its choices are missing, it returns
        /// without touching weights or the legend.
        /// </summary>
        private void RefreshItems()
        {
            int[] itemVoteCounts = new int[this.pie.Items.Count];
            bool[] isAnswer = new bool[this.pie.Items.Count];

            if (QAModel.Instance.RuntimeManager == null)
            {
                return;
            }
            if (QAModel.Instance.RuntimeManager.Runtime == null)
            {
                return;
            }
            if (QAModel.Instance.RuntimeManager.Runtime.Choices == null)
            {
                return;
            }
            if (QAModel.Instance.RuntimeManager.Runtime.Choices.Count <= 0)
            {
                return;
            }
            // Answer flags use 1-based choice numbers, matching the numbering shown in the legend
            // text.
            for (int i = 0; i < itemVoteCounts.Length; i++)
            {
                itemVoteCounts[i] = 0;
                isAnswer[i] = QAModel.Instance.RuntimeManager.Runtime.IsValidAnswerIndex(i + 1);
            }
            QARegister r = null;
            QARegister[] registers = QAModel.Instance.Registers.ToArray();
            if (registers != null)
            {
                for (int i = 0; i < registers.Length; i++)
                {
                    r = registers[i];
                    if (r == null)
                    {
                        continue;
                    }
                    else
                    {
                        // Answers are 1-based choice numbers; values outside 1..slice count are
                        // ignored. With 4 choices and answers 2, 2 and 5, the counts are
                        // [0,2,0,0].
                        int weight = r.AnswerAsInt;
                        if (weight >= 1 && weight <= itemVoteCounts.Length)
                        {
                            itemVoteCounts[weight - 1]++;
                        }
                    }
                }
            }
            for (int j = 0; j < itemVoteCounts.Length; j++)
            {
                this.pie.Items[j].Weight = itemVoteCounts[j];
            }
            // UpdateLegend already sets IsAnswer; the loop below reapplies the flags computed
            // before counting. After UpdateLegend the legend has as many items as there are
            // slices, so indexing by j stays in range.
            UpdateLegend();
            if (this.ShowAnswer)
            {
                for (int j = 0; j < itemVoteCounts.Length; j++)
                {
                    this.legend.Items[j].IsAnswer = isAnswer[j];
                }
            }
        }

        /// <summary>
        /// Applies the configured legend font and color only while the legend is not disposed or
        /// being disposed, then removes every slice. The early returns skip UpdateLegend, so the
        /// legend and totals keep their previous values.
        /// </summary>
        private void ClearItems()
        {
            if (this.legend != null)
            {
                if (!this.legend.Disposing)
                {
                    if (!this.legend.IsDisposed)
                    {
                        if (this.legend.Font != this.PieSettings.Font)
                        {
                            this.legend.Font = this.PieSettings.Font;
                        }
                        if (this.legend.ForeColor != this.PieSettings.ForeColor)
                        {
                            this.legend.ForeColor = this.PieSettings.ForeColor;
                        }
                    }
                }
            }
            this.pie.Items.Clear();
            if (QAModel.Instance.RuntimeManager == null)
            {
                return;
            }
            if (QAModel.Instance.RuntimeManager.Runtime == null)
            {
                return;
            }
            if (QAModel.Instance.RuntimeManager.Runtime.Choices == null)
            {
                return;
            }
            if (QAModel.Instance.RuntimeManager.Runtime.Choices.Count <= 0)
            {
                return;
            }

            QuestionSlideItem[] items = null;
            // The runtime's choices are copied to an array under the lock, and the loop below
            // works on that snapshot.
            lock (this)
            {
                items = QAModel.Instance.RuntimeManager.Runtime.Choices.ToArray();
            }
            if (items != null)
            {
                foreach (QuestionSlideItem item in items)
                {
                    // Colors cycle through the configured list; with 3 colors the fourth choice
                    // (index 3) gets color 0.
                    int colorIndex = this.pie.Items.Count % this.PieSettings.BackColors.Count;
                    // Slices start at weight 0; RefreshItems sets the real counts.
                    PieChartItem pi = new PieChartItem(0);
                    pi.Color = this.PieSettings.BackColors[colorIndex];
                    pi.Text = item.DisplayText;
                    this.pie.Items.Add(pi);
                }
            }
            UpdateLegend();
        }

        /// <summary>
        /// Order matters: RefreshItems indexes the slices that ClearItems creates.
        /// </summary>
        private void RefreshAll()
        {
            ClearItems();
            RefreshItems();
        }
        #endregion

        #region Form Events
        private void PieView_Load(object sender, EventArgs e)
        {
            // The designer's thickness of 10 is overridden here; 36 degrees is converted to
            // radians for Inclination.
            this.pie.ItemStyle.SurfaceAlphaTransparency = 1.0f;
            this.pie.FocusedItemStyle.SurfaceAlphaTransparency = 1.0f;
            this.pie.FocusedItemStyle.SurfaceBrightnessFactor = 0.3f;

            this.pie.Thickness = 45;
            this.pie.Inclination = (float)(36 * Math.PI) / 180;
            this.pie.TextDisplayMode = PieChart.TextDisplayTypes.ItemText;
            this.pie.AutoSizePie = true;
        }
        #endregion

        protected override void OnStart()
        {
            RefreshAll();
        }
        protected override void OnModelChanged()
        {
            RefreshAll();
        }
        protected override void OnRegisterCollectionChanged()
        {
            RefreshAll();
        }
        protected override void OnRegisterPropertyChanged()
        {
            RefreshAll();
        }

        protected override void OnFinishedSyncModel()
        {
            RefreshAll();
        }

        public void RefreshGraphs()
        {
            RefreshAll();
        }
        #region Properties
        /// <summary>
        /// Read only during a refresh, so a change shows after the next RefreshAll.
        /// </summary>
        public bool ShowAnswer
        {
            get { return this._showAnswer; }
            set { this._showAnswer = value; }
        }
        /// <summary>
        /// Returns 0 when there are no votes, so the division below never divides by zero.
        /// </summary>
        public double Avg
        {
            get
            {
                if (this._totalVotes == 0)
                {
                    return 0;
                }
                else
                {
                    return (this._totalIndexXCount / this._totalVotes);
                }
            }
        }
        public uint TotalVotes
        {
            get { return this._totalVotes; }
        }
        #endregion

        #region Delegates and Events
        public event EventHandler UpdateCompleted;
        #endregion
    }
}
