/*
 * Shows the descriptive statistics of the current slide's statistic model as a grouped, headerless
 * list with five columns. Start, screen refresh and statistic model change all lead to one rebuild
 * method. That method clears the list and fills it again from QAModel.Instance, inside a
 * BeginUpdate/EndUpdate pair. Rows are added through the inherited AddItem overloads, after the
 * list has been handed to the base class as StatListView. When no slide is current or no model is
 * returned, the list is left empty.
 */
namespace TelreTor.Controls
{
    using System;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using FontConverter = System.Drawing.FontConverter;
    using System.Drawing;
    using TelreTor.Controls;
    using SysLib.Controls;
    using SysLib.Maths;
    using SysLib.Controls.Utils;
    using TelreTor;
    using TelreTor.Models;

    public class StandardStatisticView : BaseStatisticView
    {
        /// <summary>
        /// InitializeComponent must run first because it creates lv, which GUI.Boost and the font
        /// assignment then use; the font set here is the same one InitializeComponent assigns.
        /// </summary>
        public StandardStatisticView()
        {
            InitializeComponent();
            this.Text = "Statistic - Multiple Choice Question";

            GUI.Boost(lv);
            lv.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(222)));
        }

        /// <summary>
        /// On start handle.
        /// </summary>
        protected override void OnStart()
        {
            // Each of the three hooks rebuilds the whole list, so the view keeps no state between
            // updates beyond its column layout.
            this.UpdateStatView();
        }

        /// <summary>
        /// On refresh screen handle.
        /// </summary>
        protected override void OnRefreshScreen()
        {
            this.UpdateStatView();
        }

        /// <summary>
        /// On statistic model change handle.
        /// </summary>
        protected override void OnStatisticModelChanged()
        {
            this.UpdateStatView();
        }

        /// <summary>
        /// Update statistic view.
        /// </summary>
        private void UpdateStatView()
        {
            // Updatae list view header
            if (lv.Columns.Count != 5)
            {
                // Clear
                lv.Columns.Clear();

                // Columns are rebuilt only when the count is not already five, so repeated updates
                // keep the existing columns and recreate only groups and rows; only the first
                // column gets a title.
                ColumnHeader colName;

                // Header.
                colName = new ColumnHeader();
                colName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                colName.Text = "Information";
                lv.Columns.Add(colName);

                colName = new ColumnHeader();
                colName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                colName.Text = string.Empty;
                lv.Columns.Add(colName);

                colName = new ColumnHeader();
                colName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                colName.Text = string.Empty;
                lv.Columns.Add(colName);

                colName = new ColumnHeader();
                colName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                colName.Text = string.Empty;
                lv.Columns.Add(colName);

                colName = new ColumnHeader();
                colName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                colName.Text = string.Empty;
                lv.Columns.Add(colName);

                // Hiding the header replaces the Nonclickable style from InitializeComponent, so
                // group names and the navy caption rows serve as headings instead.
                lv.HeaderStyle = ColumnHeaderStyle.None;
            }

            // Repainting is suspended while every group and item is removed and added again; the
            // matching EndUpdate at the end runs on every path, including when no model is found.
            lv.BeginUpdate();

            lv.Groups.Clear();
            lv.Items.Clear();

            StatisticModel statModel = null;

            // The model is requested only when a slide is current; otherwise statModel stays null
            // and the list stays cleared.
            if (QAModel.Instance.CurrentSlide != null)
            {
                statModel = QAModel.Instance.GetStatisticModel();
            }

            if (statModel != null)
            {
                // The list view is assigned to the base class before any AddItem call fills it.
                this.StatListView = lv;

                #region Characteristic

                var gStat = new ListViewGroup("Characteristic");
                lv.Groups.Add(gStat);
                // Measured values pass through DecimalUtils.GetProperValue before display, while
                // counts such as Count and the number of intervals are passed unchanged.
                this.AddItem(gStat, "Min.", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Minimum));
                this.AddItem(gStat, "Max.", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Maximum));
                this.AddItem(gStat, "Range.", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Range));
                this.AddItem(gStat, "Count.", statModel.FrequencyDistribution.Characteristics.Count);
                this.AddItem(gStat, "Avg.", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Average));
                this.AddItem(gStat, "Sum.", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Sum));

                // A missing interval list is shown as zero intervals, so the row stays in place
                // rather than being skipped.
                if (statModel.FrequencyDistribution.Intervals != null)
                {
                    this.AddItem(gStat, "Number of Intervals.", statModel.FrequencyDistribution.Intervals.Count);
                }
                else
                {
                    this.AddItem(gStat, "Number of Intervals.", 0);
                }

                this.AddItem(gStat, "Mean Deviation", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.MeanDeviation));
                this.AddItem(gStat, "Standard Deviation", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.StandardDeviation));
                this.AddItem(gStat, "Variance", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Variance));
                this.AddItem(gStat, "Median.", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Median));

                if (statModel.FrequencyDistribution.Modes != null)
                {
                    string strModes = string.Empty;

                    int i = 0;
                    int len = statModel.FrequencyDistribution.Modes.Count;

                    // Each mode is written as value[count], with ", " after every entry but the
                    // last; for modes 3 and 5, each occurring 4 times, the text is "3[4], 5[4]".
                    // The counter i is compared with Modes.Count to drop the trailing separator,
                    // and null modes give an empty Mode row.
                    foreach (var item in statModel.FrequencyDistribution.Modes)
                    {
                        strModes += string.Format("{0}[{1}]", item.Value, item.Count);
                        if (i < len - 1)
                        {
                            strModes += ", ";
                        }

                        i++;
                    }

                    this.AddItem(gStat, "Mode.", strModes);
                }
                else
                {
                    this.AddItem(gStat, "Mode.", string.Empty);
                }
                #endregion

                #region Frequency Distribution

                var gFD = new ListViewGroup("Frequency Distribution");
                lv.Groups.Add(gFD);
                // The first row of this group is a navy caption row naming the four columns filled
                // by the interval rows below.
                this.AddItem(gFD, "Interval", "Frequency", "Accumulate", "Relative acc.", System.Drawing.Color.Navy);

                if (statModel.FrequencyDistribution.Intervals != null)
                {
                    foreach (var item in statModel.FrequencyDistribution.Intervals)
                    {
                        // Each interval row shows its RealBound text, its raw frequency and
                        // accumulated frequency, and the relative frequency after GetProperValue.
                        this.AddItem(gFD, item.RealBound.ToString(), item.Frequency, item.AccumulateFrequency, DecimalUtils.GetProperValue(item.RelativeFrequency));
                    }
                }

                #endregion

                #region Quartile

                var gQ = new ListViewGroup("Quartile");
                lv.Groups.Add(gQ);

                var qValue = statModel.FrequencyDistribution.Characteristics.Quartiles;
                // The Quartile Deviation row and the Q rows appear only when the quartile list is
                // non-null; otherwise the group is added with no rows. Labels follow list order
                // starting at Q1.
                if (qValue != null)
                {
                    this.AddItem(gQ, "Quartile Deviation", DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.QuartileDeviation));
                    int i = 1;
                    foreach (var item in qValue)
                    {
                        this.AddItem(gQ, "Q" + i.ToString(), DecimalUtils.GetProperValue(item));
                        i++;
                    }
                }

                #endregion

                #region Decile

                var gD = new ListViewGroup("Deciles");
                lv.Groups.Add(gD);

                var dValue = statModel.FrequencyDistribution.Characteristics.Deciles;
                if (dValue != null)
                {
                    // Deciles are labelled D1, D2 and so on in list order; a null list leaves the
                    // group empty.
                    int i = 1;
                    foreach (var item in dValue)
                    {
                        this.AddItem(gD, "D" + i.ToString(), DecimalUtils.GetProperValue(item));
                        i++;
                    }
                }

                #endregion

                #region Percentile

                var gPer = new ListViewGroup("Percentile");
                lv.Groups.Add(gPer);

                var pValue = statModel.FrequencyDistribution.Characteristics.Percentiles;
                if (pValue != null)
                {
                    int i = 1;
                    foreach (var item in pValue)
                    {
                        // The D2 format pads the index to two digits, so labels run P01, P02 and
                        // so on; an index of 100 or more prints three digits.
                        this.AddItem(gPer, "P" + i.ToString("D2"), DecimalUtils.GetProperValue(item));
                        i++;
                    }
                }

                #endregion

                #region Standard Score

                var gScr = new ListViewGroup("Standard Score");
                lv.Groups.Add(gScr);

                // A navy caption row names three columns, and each score row below is numbered
                // from 1 with its value and z-score.
                this.AddItem(gScr, "No.", "Value", "Score", System.Drawing.Color.Navy);

                int j = 1;
                foreach (var item in statModel.FrequencyDistribution.Scores)
                {
                    this.AddItem(gScr, j.ToString(), DecimalUtils.GetProperValue(item.Value), DecimalUtils.GetProperValue(item.Zscore));
                    j++;
                }

                #endregion
            }

            // Widths are fitted to content only after all rows exist, so the untitled columns are
            // sized by the caption and data rows that fill them.
            lv.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            lv.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal, and the base class
            // then releases its own resources in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds lv as a single-select details list with full-row selection, docks it to fill the
        /// control and adds it as the control's only child.
        /// </summary>
        private void InitializeComponent()
        {
            this.lv = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            this.lv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv.FullRowSelect = true;
            this.lv.HideSelection = false;
            this.lv.Location = new System.Drawing.Point(0, 0);
            this.lv.Name = "lv";
            this.lv.MultiSelect = false;
            this.lv.Size = new System.Drawing.Size(150, 150);
            this.lv.TabIndex = 0;
            this.lv.UseCompatibleStateImageBehavior = false;
            this.lv.View = System.Windows.Forms.View.Details;
            // 
            // StandardStatisticView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lv);
            this.Name = "StandardStatisticView";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The one list that holds every statistic row; its items and groups are discarded and
        /// recreated on each update.
        /// </summary>
        private ListView lv;
        private System.ComponentModel.IContainer components;
    }
}
