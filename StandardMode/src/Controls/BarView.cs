/*
 * Draws a bar chart of how the registered answers are spread across the current question's
 * choices, using a BarPercentControl that fills the control. ClearItems rebuilds one bar per
 * runtime choice. RefreshItems then counts the answers in QAModel's registers into those bars,
 * optionally weighted by team bonus and optionally marking the valid answers. A start or a model
 * change rebuilds the bars and recounts them, while register changes and a finished sync only
 * recount. Fonts, colours and the fallback settings come from TelreTorConfigManager.
 */
#region

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SysLib.Controls;
using TelreTor.Models;
using TelreTor.Configs;
using TelreTor.Domains;
using System.Collections.Generic;
using TelreTor.Services;
using SysLib.Components;

#endregion

namespace TelreTor.Controls
{
    public class BarView : BaseBrokerControl
    {
        #region Private Fields

        private bool _showAnswer;
        private bool _XYGraph;
        private bool _VoteGraph;
        private IContainer components;
        private BarPercentControl bar;
        private ControlDragger dragger;

        #endregion Private Fields

        #region Constructors

        public BarView()
        {
            InitializeComponent();

        }

        #endregion Constructors

        #region Settings

        /// <summary>
        /// Uses the current config's bar chart settings and falls back to the default config's
        /// settings when there is no current config or it has no BarChart section.
        /// </summary>
        private BarChartConfig BarSettings
        {
            get 
            {
                return ((TelreTorConfigManager.Instance.Current == null) ||
                        (TelreTorConfigManager.Instance.Current.BarChart == null))
                    ? TelreTorConfigManager.Instance.Default.BarChart
                    : TelreTorConfigManager.Instance.Current.BarChart;
            }
        }

        #endregion Settings

        #region Bar Items Management

        /// <summary>
        /// Recounts the existing bars without adding or removing any, so bar.Items must already
        /// match the choices, as ClearItems leaves them. A font or fore colour that differs from
        /// the settings is first copied onto the bar and triggers a repaint.
        /// </summary>
        private void RefreshItems()
        {
            bool changed = false;

            // check config changes
            if ((bar != null) && (!bar.Disposing) && (!bar.IsDisposed))
            {
                if (bar.Font != BarSettings.Font)
                {
                    bar.Font = BarSettings.Font;
                    changed = true;
                }

                if (bar.ForeColor != BarSettings.ForeColor)
                {
                    bar.ForeColor = BarSettings.ForeColor;
                    changed = true;
                }

                if (changed)
                {
                    bar.Refresh();
                }
            }

            // With no runtime, no choices or no registers, the bars are only repainted and every
            // count stays as it is.
            if ((QAModel.Instance.RuntimeManager == null) ||
                (QAModel.Instance.RuntimeManager.Runtime == null) ||
                (QAModel.Instance.RuntimeManager.Runtime.Choices == null) ||
                (QAModel.Instance.RuntimeManager.Runtime.Choices.Count <= 0) ||
                (QAModel.Instance.Registers == null))
            {
                bar.Refresh();
                return;
            }

            int[] votes = new int[bar.Items.Count];
            bool[] answers = new bool[votes.Length];

            for (int i = 0; i < votes.Length; i++)
            {
                votes[i] = 0;
                // Choices are numbered from 1 here, so bar i is checked as answer i + 1.
                answers[i] = QAModel.Instance.RuntimeManager.Runtime.IsValidAnswerIndex(i + 1);
            }

            QARegister[] regs = QAModel.Instance.Registers.ToArray();
            List<Teams> TeamList = TelreTorDatabase.Instance.GetAllTeam();

            if (regs != null)
            {
                for (int i = 0; i < regs.Length; i++)
                {
                    QARegister reg = regs[i];
                    if ((reg != null))
                    {
                        int ans = reg.AnswerAsInt;
                        short voteCount = 1;

                        // Each register's weight defaults to 1. If several teams match the
                        // register's team name, the last match's Bonus wins.
                        if (TeamList != null)
                        {
                            foreach (Teams team in TeamList)
                            {
                                if (team.TeamName == reg.Teams)
                                {
                                    voteCount = Convert.ToInt16(team.Bonus);
                                }
                            }
                        }
                        

                        // Answers outside 1..bar count are dropped. For example, a register
                        // answering 2 for a team with Bonus 3 adds 3 to votes[1] when VoteGraph is
                        // on, and adds 1 when it is off.
                        if ((ans >= 1) && (ans <= votes.Length))
                        {
                            if (_VoteGraph)
                            {
                                votes[ans - 1] += voteCount;
                            }
                            else
                            {
                                votes[ans - 1]++;
                            }

                        }
                    }
                }
            }
            bar.SetGraph = _XYGraph;

            for (int i = 0; i < votes.Length; i++)
            {
                // The totals are converted to unsigned, so a negative total from a negative bonus
                // would make Convert.ToUInt32 throw.
                bar.Items[i].Count = Convert.ToUInt32(votes[i]);

                // When ShowAnswer is off, every answer flag is cleared, so a change to that
                // setting only shows after the next refresh.
                if (ShowAnswer)
                {
                    bar.Items[i].IsAnswer = answers[i];
                }
                else
                {
                    bar.Items[i].IsAnswer = false;
                }
            }

            bar.Refresh();
        }

        /// <summary>
        /// Empties the chart and adds one bar per runtime choice, using the configured BackColor
        /// and the choice's DisplayText. If there are no choices, the chart is left empty.
        /// </summary>
        private void ClearItems()
        {
            bar.Items.Clear();

            if ((QAModel.Instance.RuntimeManager == null) ||
                (QAModel.Instance.RuntimeManager.Runtime == null) ||
                (QAModel.Instance.RuntimeManager.Runtime.Choices == null) ||
                (QAModel.Instance.RuntimeManager.Runtime.Choices.Count <= 0))
            {
                return;
            }

            BarPercentItem b;
            QuestionSlideItem[] items = null;

            // The choices are copied under a lock on this control, and the loop below works on
            // that snapshot.
            lock (this)
            {
                items = QAModel.Instance.RuntimeManager.Runtime.Choices.ToArray();
            }

            if (items != null)
            {
                foreach (QuestionSlideItem q in items)
                {
                    b = new BarPercentItem();
                    bar.Items.Add(b);

                    b.BarColor = BarSettings.BackColor;

                    b.Text = q.DisplayText;
                }
            }
        }

        /// <summary>
        /// ClearItems has to run first so that the number of bars matches the choices before
        /// RefreshItems indexes them by answer.
        /// </summary>
        private void RefreshAll()
        {
            ClearItems();
            RefreshItems();
        }

        #endregion Bar Items Management

        #region Event Handlers

        private void BarView_Load(object sender, EventArgs e)
        {
        }
        #endregion Event Handlers

        #region Overriden Base Cotrols Methods

        protected override void OnStart()
        {
            RefreshAll();
        }

        protected override void OnModelChanged()
        {
            RefreshAll();
        }

        /// <summary>
        /// Register updates change only the counts, so the bars are recounted without being
        /// rebuilt.
        /// </summary>
        protected override void OnRegisterCollectionChanged()
        {
            RefreshItems();
        }

        protected override void OnRegisterPropertyChanged()
        {
            RefreshItems();
        }

        protected override void OnFinishedSyncModel()
        {
            RefreshItems();
        }

        #endregion Overriden Base Controls Methods

        #region Refresh Graphs

        /// <summary>
        /// The setters for ShowAnswer, XYGraph and VoteGraph only store their values, so callers
        /// call this to apply them.
        /// </summary>
        public void RefreshGraphs()
        {
            RefreshAll();
        }

        #endregion Refresh Graphs

        #region Properties

        public bool ShowAnswer
        {
            get { return _showAnswer; }
            set { _showAnswer = value; }
        }

        public bool XYGraph
        {
            get { return _XYGraph; }
            set { _XYGraph = value; }
        }

        public bool VoteGraph
        {
            get { return _VoteGraph; }
            set { _VoteGraph = value; }
        }

        #endregion Properties

        #region Disposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Disposable

        #region Component Designer generated code

        /// <summary>
        /// Docks the bar over the whole control and attaches the dragger to it. The font set here
        /// is replaced by the configured font on the first refresh where the two differ.
        /// </summary>
        private void InitializeComponent()
        {
            this.bar = new SysLib.Controls.BarPercentControl();
            this.dragger = new SysLib.Components.ControlDragger();
            this.SuspendLayout();
            // 
            // bar
            // 
            this.bar.AutoScroll = true;
            this.bar.AutoScrollMinSize = new System.Drawing.Size(0, 360);
            this.bar.BlendFocus = 0.15F;
            this.bar.BlendScale = 0.25F;
            this.bar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bar.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.bar.GradientAngle = 90F;
            this.bar.Image = global::TelreTor.Properties.Resources.Chart_2;
            this.bar.Location = new System.Drawing.Point(0, 0);
            this.bar.Name = "bar";
            this.bar.Size = new System.Drawing.Size(471, 320);
            this.bar.TabIndex = 0;
            this.bar.UseTriangularShapeBlendMode = true;
            // 
            // dragger
            // 
            this.dragger.ActiveControl = this.bar;
            this.dragger.AutoChangeWindowState = false;
            // 
            // BarView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.bar);
            this.Name = "BarView";
            this.Size = new System.Drawing.Size(471, 320);
            this.Load += new System.EventHandler(this.BarView_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
