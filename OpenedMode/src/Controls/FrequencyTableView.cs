/*
 * Redraws a frequency bar chart and a summary line for whatever slide QAModel.Instance reports as
 * current. Four broker callbacks and the config-change event all lead to UpdateStatView.
 * UpdateStatView first styles the chart from BarSettings, then rebuilds the chart's intervals,
 * runs Calculate and Refresh, and rewrites the label. The QAModel and TelreTorConfigManager
 * singletons are the shared state it reads. The constructor subscribes to config changes, and
 * Dispose and the finalizer remove that subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Configs;
using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Services;
using SysLib.Controls;
using SysLib.Maths;

namespace TelreTor.Controls
{
    /// <summary>
    /// Bar chart of the current slide's frequency distribution, with a summary line of count,
    /// average, minimum, maximum and standard deviation.
    /// </summary>
    public class FrequencyTableView : BaseBrokerControl
    {
        private System.ComponentModel.IContainer components;
        private FrequencyTableGraphControl freqView;
        private Panel panel1;
        private Label label1;

        public FrequencyTableView()
        {
            // This creates freqView and label1, which the config handler reads, so it runs before
            // the subscription.
            this.InitializeComponent();
            // Subscribes to the process-wide config manager so that changes to the bar chart font
            // and colours redraw the view.
            TelreTorConfigManager.Instance.OnCurrentConfigChanged += new EventHandler(Instance_OnCurrentConfigChanged);
        }

        ~FrequencyTableView()
        {
            TelreTorConfigManager.Instance.OnCurrentConfigChanged -= new EventHandler(Instance_OnCurrentConfigChanged);
        }

        /// <summary>
        /// This override and the three below all rebuild the whole view through UpdateStatView, so
        /// a start, a screen refresh and a change of model or parameters are handled the same way.
        /// </summary>
        protected override void OnStart()
        {
            this.UpdateStatView();
        }

        protected override void OnRefreshScreen()
        {
            this.UpdateStatView();
        }

        protected override void OnStatisticModelChanged()
        {
            this.UpdateStatView();
        }

        protected override void OnStatisticParametersChanged()
        {
            this.UpdateStatView();
        }

        #region Configuration

        /// <summary>
        /// Falls back to the default config's bar chart when there is no current config or it has
        /// no bar chart.
        /// </summary>
        private BarChartConfig BarSettings
        {
            get
            {
                // The config is looked up again on every access, so a switched config is seen at
                // once; UpdateStatView reads this property up to six times per update.
                if (TelreTorConfigManager.Instance.Current != null && TelreTorConfigManager.Instance.Current.BarChart != null)
                {
                    return TelreTorConfigManager.Instance.Current.BarChart;
                }
                else
                {
                    return TelreTorConfigManager.Instance.Default.BarChart;
                }
            }
        }

        private void Instance_OnCurrentConfigChanged(object sender, EventArgs e)
        {
            // Errors raised while redrawing for a config change are swallowed here and do not
            // reach the code that raised the event.
            try
            {
                this.UpdateStatView();
            }
            catch
            {
            }
        }

        #endregion

        #region Utile Methods

        private void UpdateStatView()
        {
            // With no current slide, statModel stays null: only the styling is applied, and the
            // chart and label keep their previous contents.
            StatisticModel statModel = null;
            if (QAModel.Instance.CurrentSlide != null)
            {
                statModel = QAModel.Instance.GetStatisticModel();
            }

            // Styling is skipped once freqView is disposing or disposed. Each property is assigned
            // only when it differs from the config, so an unchanged config leaves the control as
            // it is.
            if (freqView != null && !freqView.Disposing && !freqView.IsDisposed)
            {
                if (freqView.Font != this.BarSettings.Font)
                {
                    freqView.Font = this.BarSettings.Font;
                }
                if (freqView.ForeColor != this.BarSettings.ForeColor)
                {
                    freqView.ForeColor = this.BarSettings.ForeColor;

                }
                // The bar fill is taken from the config's BackColor, not from a separate bar
                // colour.
                if (freqView.BarColor != this.BarSettings.BackColor)
                {
                    freqView.BarColor = this.BarSettings.BackColor;
                }
            }
            if (statModel != null)
            {
                // The intervals are rebuilt from scratch on every update.
                freqView.Freqencies.Clear();
                // One bar is added per interval, in the order the distribution lists them, so the
                // bars keep the intervals' order.
                foreach (FrequencyDistribution.TableInterval interval in statModel.FrequencyDistribution.Intervals)
                {
                    SysLib.Controls.FreqInterval freq = new SysLib.Controls.FreqInterval();
                    freq.Frequency = interval.Frequency;
                    // The bar labels use the real bounds of each interval, passed through
                    // GetProperValue before they become text.
                    freq.MinBound = DecimalUtils.GetProperValue(interval.RealBound.Lower).ToString();
                    freq.MaxBound = DecimalUtils.GetProperValue(interval.RealBound.Upper).ToString();

                    freqView.Freqencies.Add(freq);
                }

                // Even if Calculate fails, the control is still refreshed and shows whatever it
                // holds.
                try
                {
                    // Calculate runs only after the list is complete, so it works on every
                    // interval of this update.
                    freqView.Calculate();
                }
                catch
                { }
                finally
                {
                    freqView.Refresh();
                }

                // Every figure passes through DecimalUtils.GetProperValue before formatting.
                this.label1.Text = string.Format("Total = {0}, AVG = {1}, Min = {2}, Max = {3}, StdDev = {4}",
                    DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Count),
                    DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Average),
                    DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Minimum),
                    DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.Maximum),
                    DecimalUtils.GetProperValue(statModel.FrequencyDistribution.Characteristics.StandardDeviation));
            }
        }

        #endregion

        #region Windows Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A fresh delegate still removes the handler, because delegates compare equal by
                // target and method. This stops the singleton from calling into this control after
                // disposal.
                TelreTorConfigManager.Instance.OnCurrentConfigChanged -= new EventHandler(Instance_OnCurrentConfigChanged);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// panel1 is docked to the bottom with a height of 39 pixels and holds the auto-sized
        /// label, and freqView fills the space that remains above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.freqView = new SysLib.Controls.FrequencyTableGraphControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // freqView
            // 
            this.freqView.AutoScroll = true;
            this.freqView.AutoScrollMinSize = new System.Drawing.Size(84, 50);
            this.freqView.BarColor = System.Drawing.Color.Navy;
            this.freqView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.freqView.Location = new System.Drawing.Point(0, 0);
            this.freqView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.freqView.Name = "freqView";
            this.freqView.Size = new System.Drawing.Size(333, 217);
            this.freqView.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 217);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(333, 39);
            this.panel1.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(22, 29);
            this.label1.TabIndex = 2;
            this.label1.Text = "-";
            // 
            // FrequencyTableView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.freqView);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FrequencyTableView";
            this.Size = new System.Drawing.Size(333, 256);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
