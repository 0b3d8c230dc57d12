using System;
using System.Drawing;
using System.Windows.Forms;

using SysLib.Controls.Utils;
using SysLib.Maths;

using TelreTor.Models;

namespace TelreTor.Controls
{
    /// <summary>
    /// Statistic window of the open ended mode: the characteristics of the numeric answers, their
    /// frequency table over the question's class intervals, quartiles, deciles, percentiles and
    /// standard scores, rebuilt from the current slide's statistic model on start, on refresh and
    /// when the model or the statistic parameters change.
    /// </summary>
    public class OpenedStatisticView : BaseStatisticView
    {
        private ListView lv;
        private System.ComponentModel.IContainer components = null;

        public OpenedStatisticView()
        {
            InitializeComponent();
            this.Text = "Statistic - Open Ended Question";

            GUI.Boost(lv);
            lv.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(222)));
        }

        #region Override Methods

        protected override void OnStart()
        {
            UpdateStatView();
        }

        protected override void OnRefreshScreen()
        {
            UpdateStatView();
        }

        protected override void OnStatisticModelChanged()
        {
            UpdateStatView();
        }

        /// <summary>
        /// New class interval or bounds change the frequency table, as in FrequencyTableView.
        /// </summary>
        protected override void OnStatisticParametersChanged()
        {
            UpdateStatView();
        }

        #endregion

        /// <summary>
        /// Five columns with the header hidden: each group writes its own heading row. With no
        /// current slide, or no statistic model, the list is left empty.
        /// </summary>
        private void UpdateStatView()
        {
            if (lv.Columns.Count != 5)
            {
                lv.Columns.Clear();
                lv.Columns.Add("Information");
                for (int i = 1; i < 5; i++)
                {
                    lv.Columns.Add(string.Empty);
                }
                lv.HeaderStyle = ColumnHeaderStyle.None;
            }

            lv.BeginUpdate();
            try
            {
                lv.Groups.Clear();
                lv.Items.Clear();

                StatisticModel statModel = null;
                if (QAModel.Instance.CurrentSlide != null)
                {
                    statModel = QAModel.Instance.GetStatisticModel();
                }

                if (statModel != null)
                {
                    this.StatListView = lv;
                    FrequencyDistribution fd = statModel.FrequencyDistribution;

                    #region Characteristic

                    ListViewGroup gStat = new ListViewGroup("Characteristic");
                    lv.Groups.Add(gStat);
                    this.AddItem(gStat, "Count.", fd.Characteristics.Count);
                    this.AddItem(gStat, "Min.", DecimalUtils.GetProperValue(fd.Characteristics.Minimum));
                    this.AddItem(gStat, "Max.", DecimalUtils.GetProperValue(fd.Characteristics.Maximum));
                    this.AddItem(gStat, "Range.", DecimalUtils.GetProperValue(fd.Characteristics.Range));
                    this.AddItem(gStat, "Avg.", DecimalUtils.GetProperValue(fd.Characteristics.Average));
                    this.AddItem(gStat, "Sum.", DecimalUtils.GetProperValue(fd.Characteristics.Sum));
                    this.AddItem(gStat, "Number of Intervals.", fd.Intervals != null ? fd.Intervals.Count : 0);
                    this.AddItem(gStat, "Mean Deviation", DecimalUtils.GetProperValue(fd.Characteristics.MeanDeviation));
                    this.AddItem(gStat, "Standard Deviation", DecimalUtils.GetProperValue(fd.Characteristics.StandardDeviation));
                    this.AddItem(gStat, "Variance", DecimalUtils.GetProperValue(fd.Characteristics.Variance));
                    this.AddItem(gStat, "Median.", DecimalUtils.GetProperValue(fd.Characteristics.Median));

                    string strModes = string.Empty;
                    if (fd.Modes != null)
                    {
                        foreach (var item in fd.Modes)
                        {
                            if (strModes != string.Empty) strModes += ", ";
                            strModes += string.Format("{0}[{1}]", item.Value, item.Count);
                        }
                    }
                    this.AddItem(gStat, "Mode.", strModes);

                    #endregion

                    #region Frequency Distribution

                    ListViewGroup gFD = new ListViewGroup("Frequency Distribution");
                    lv.Groups.Add(gFD);
                    this.AddItem(gFD, "Interval", "Frequency", "Accumulate", "Relative acc.", Color.Navy);
                    if (fd.Intervals != null)
                    {
                        foreach (var item in fd.Intervals)
                        {
                            this.AddItem(gFD, item.RealBound.ToString(), item.Frequency, item.AccumulateFrequency, DecimalUtils.GetProperValue(item.RelativeFrequency));
                        }
                    }

                    #endregion

                    #region Quartile, Decile, Percentile

                    ListViewGroup gQ = new ListViewGroup("Quartile");
                    lv.Groups.Add(gQ);
                    if (fd.Characteristics.Quartiles != null)
                    {
                        this.AddItem(gQ, "Quartile Deviation", DecimalUtils.GetProperValue(fd.Characteristics.QuartileDeviation));
                        int i = 1;
                        foreach (var item in fd.Characteristics.Quartiles)
                        {
                            this.AddItem(gQ, "Q" + i.ToString(), DecimalUtils.GetProperValue(item));
                            i++;
                        }
                    }

                    ListViewGroup gD = new ListViewGroup("Deciles");
                    lv.Groups.Add(gD);
                    if (fd.Characteristics.Deciles != null)
                    {
                        int i = 1;
                        foreach (var item in fd.Characteristics.Deciles)
                        {
                            this.AddItem(gD, "D" + i.ToString(), DecimalUtils.GetProperValue(item));
                            i++;
                        }
                    }

                    ListViewGroup gPer = new ListViewGroup("Percentile");
                    lv.Groups.Add(gPer);
                    if (fd.Characteristics.Percentiles != null)
                    {
                        int i = 1;
                        foreach (var item in fd.Characteristics.Percentiles)
                        {
                            this.AddItem(gPer, "P" + i.ToString("D2"), DecimalUtils.GetProperValue(item));
                            i++;
                        }
                    }

                    #endregion

                    #region Standard Score

                    ListViewGroup gScr = new ListViewGroup("Standard Score");
                    lv.Groups.Add(gScr);
                    this.AddItem(gScr, "No.", "Value", "Score", Color.Navy);
                    if (fd.Scores != null)
                    {
                        int j = 1;
                        foreach (var item in fd.Scores)
                        {
                            this.AddItem(gScr, j.ToString(), DecimalUtils.GetProperValue(item.Value), DecimalUtils.GetProperValue(item.Zscore));
                            j++;
                        }
                    }

                    #endregion
                }

                lv.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            finally
            {
                lv.EndUpdate();
            }
        }

        #region Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lv = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lv
            // 
            this.lv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lv.FullRowSelect = true;
            this.lv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv.HideSelection = false;
            this.lv.Location = new System.Drawing.Point(0, 0);
            this.lv.MultiSelect = false;
            this.lv.Name = "lv";
            this.lv.Size = new System.Drawing.Size(150, 150);
            this.lv.TabIndex = 0;
            this.lv.UseCompatibleStateImageBehavior = false;
            this.lv.View = System.Windows.Forms.View.Details;
            // 
            // OpenedStatisticView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lv);
            this.Name = "OpenedStatisticView";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
