/*
 * Shows a chart of per-choice X and Y counts for the current slide's question group, or a "no
 * data" label when there is nothing to plot. The base class's start, refresh, statistic-change and
 * slide-reorder hooks and the config-changed event all call one rebuild method. That method sets
 * axis titles, copies colors from the bar-chart config, reloads the samples and picks which of the
 * two overlapping controls is visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelreTor;
using TelreTor.Configs;
using TelreTor.Services;
using TelreTor.Models;
using SysLib.Maths;


namespace TelreTor.Controls
{
	public class XYGraphView : BaseBrokerControl
	{
        private SysLib.Controls.PiorityGraphControl piorityView;
        /// <summary>
        /// Docked to fill the same area as the graph, so the Visible flags alone decide which of
        /// the two is seen; it starts hidden.
        /// </summary>
        private System.Windows.Forms.Label lbUnmarked;

        private System.ComponentModel.IContainer components = null;

		public XYGraphView()
		{
            InitializeComponent();

            // The config manager is a shared instance, so Dispose removes this handler to stop it
            // calling into this control after disposal.
            TelreTorConfigManager.Instance.OnCurrentConfigChanged += new EventHandler(Instance_OnCurrentConfigChanged);
		}

        ~XYGraphView()
        {
            TelreTorConfigManager.Instance.OnCurrentConfigChanged -= Instance_OnCurrentConfigChanged;

        }

        /// <summary>
        /// Falls back to the default config's bar chart when there is no current config or the
        /// current one has no bar chart section.
        /// </summary>
        private TelreTor.Configs.BarChartConfig BarSettings
        {
            get
            {

                if (TelreTorConfigManager.Instance.Current == null || TelreTorConfigManager.Instance.Current.BarChart == null)
                {
                    return TelreTorConfigManager.Instance.Default.BarChart;

                }

                return TelreTorConfigManager.Instance.Current.BarChart;

            }
        }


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


        protected override void OnSlideReordered()
        {
            UpdateStatView();
        }

        /// <summary>
        /// Config changes can alter the shape colors, so the whole view is rebuilt.
        /// </summary>
        private void Instance_OnCurrentConfigChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateStatView();
            }
            catch
            {

            }


        }

        private void UpdateStatView()
        {
            TelreTor.Models.QAStatistic2DModel piorityModel = null;

            // Only a slide with a non-empty question group name gets a model and axis titles;
            // otherwise the axes read X and Y and piorityModel stays null, which leads to the
            // no-data label below.
            if (QAModel.Instance.CurrentSlide != null && string.Empty != QAModel.Instance.CurrentSlide.QuestionGroupName)
            {
                piorityModel = QAModel.Instance.GetStatistic2DModel();
                // The first entry is used as the X axis title and the second as the Y axis title.
                string[] axisText = TelreTorDatabase.Instance.GetXYAxisText(QAModel.Instance.CurrentSlide.QuestionGroupName);
                piorityView.AxisXText = axisText[0];
                piorityView.AxisYText = axisText[1];
            }
            else
            {
                piorityView.AxisXText = "X";
                piorityView.AxisYText = "Y";
            }

            if (piorityView != null && !piorityView.Disposing && !piorityView.IsDisposed)
            {

                if (piorityView.ShapeForeColor != BarSettings.ForeColor)
                {

                    piorityView.ShapeForeColor = BarSettings.ForeColor;
                }

                if (piorityView.ShapeBackColor != BarSettings.BackColor)
                {

                    piorityView.ShapeBackColor = BarSettings.BackColor;
                }
            }

            if (piorityModel != null && piorityModel.Statistic2DModel != null)
            {
                // Cleared first so points from the previous slide or refresh do not pile up.
                piorityView.Samples.Clear();
                foreach (Choice2DCounter counter in piorityModel.Statistic2DModel)
                {
                    // Each counter becomes one point built from its choice number, X count and Y
                    // count.
                    piorityView.Samples.Add(new SysLib.Controls.PiorityData(counter.ChoiceNo, counter.XCount, counter.YCount));
                }

                // A model whose collection holds no counters shows the same label as having no
                // model at all.
                if (piorityView.Samples.Count > 0)
                {
                    piorityView.Visible = true;
                    lbUnmarked.Visible = false;
                    // Runs after every sample is added and the graph is made visible.
                    piorityView.Calculate();
                }
                else
                {
                    piorityView.Visible = false;
                    lbUnmarked.Visible = true;
                    lbUnmarked.Refresh();

                }


            }
            else
            {
                piorityView.Visible = false;
                lbUnmarked.Visible = true;
                lbUnmarked.Refresh();

            }
        }



        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Runs only on explicit disposal.
				TelreTorConfigManager.Instance.OnCurrentConfigChanged -= Instance_OnCurrentConfigChanged;
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.piorityView = new SysLib.Controls.PiorityGraphControl();
            this.lbUnmarked = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // piorityView
            // 
            this.piorityView.AutoScroll = true;
            this.piorityView.AxisColor = System.Drawing.Color.Black;
            this.piorityView.AxisXText = "";
            this.piorityView.AxisYText = "";
            this.piorityView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.piorityView.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.piorityView.Location = new System.Drawing.Point(0, 0);
            this.piorityView.Name = "piorityView";
            this.piorityView.ReverseDrawing = false;
            this.piorityView.ShapeBackColor = System.Drawing.Color.CornflowerBlue;
            this.piorityView.ShapeFont = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.piorityView.ShapeForeColor = System.Drawing.Color.Navy;
            this.piorityView.Size = new System.Drawing.Size(379, 288);
            this.piorityView.TabIndex = 0;
            // 
            // lbUnmarked
            // 
            this.lbUnmarked.BackColor = System.Drawing.Color.White;
            this.lbUnmarked.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbUnmarked.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbUnmarked.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lbUnmarked.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbUnmarked.Location = new System.Drawing.Point(0, 0);
            this.lbUnmarked.Name = "lbUnmarked";
            this.lbUnmarked.Size = new System.Drawing.Size(379, 288);
            this.lbUnmarked.TabIndex = 20;
            this.lbUnmarked.Text = "Cannot display graph. No data avaliable.";
            this.lbUnmarked.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbUnmarked.Visible = false;
            // 
            // XYGraphView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbUnmarked);
            this.Controls.Add(this.piorityView);
            this.Name = "XYGraphView";
            this.Size = new System.Drawing.Size(379, 288);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
