using System;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Models;

namespace TelreTor.Controls
{
    /// <summary>
    /// The receiver window's bottom bar: how many devices, registered participants, answers and
    /// blocked senders the current question has (QAModel's statistics).
    /// </summary>
    public class SummaryView : BaseBrokerControl
    {
        private Label lblSummary;

        public SummaryView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblSummary = new Label();
            this.SuspendLayout();
            this.lblSummary.Dock = DockStyle.Fill;
            this.lblSummary.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(this.lblSummary);
            this.Name = "SummaryView";
            this.Size = new Size(553, 28);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Answers are counted as the command bar counts them: out-of-range and blocked answers
        /// left out, over the devices that are not blocked.
        /// </summary>
        private void ShowSummary()
        {
            QAStatistics s = QAModel.Instance.Statistics;
            if (s == null)
            {
                lblSummary.Text = string.Empty;
                return;
            }
            int devices = s.Devices - s.Blocks;
            int answers = s.Answers - s.OutOfRanges - s.Blocks + s.AnswerWithBlocks;
            lblSummary.Text = string.Format("Devices: {0}   Registered: {1}   Answered: {2}/{3}   Blocked: {4}",
                s.Devices, s.Registers, answers, devices, s.Blocks);
        }

        protected override void OnStart()
        {
            ShowSummary();
        }

        protected override void OnStatisticChanged()
        {
            ShowSummary();
        }

        protected override void OnModelChanged()
        {
            ShowSummary();
        }

        protected override void OnRefreshScreen()
        {
            ShowSummary();
        }
    }
}
