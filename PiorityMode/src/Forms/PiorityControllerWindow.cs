using System;
using System.Drawing;
using System.Windows.Forms;

using TelreTor.Models;
using TelreTor.Services;

namespace TelreTor.Forms
{
	/// <summary>
	/// The priority window of a 2D question: the round, the two choices the audience picks from
	/// in it with their keypad values, and buttons to move to the previous or next round.
	/// </summary>
	public class PiorityControllerWindow : TelreTorBaseForm
	{
		private Label lbRound;
		private Label lbChoice1;
		private Label lbChoice2;
		private Button btnPrevious;
		private Button btnNext;

		public PiorityControllerWindow()
		{
			InitializeComponent();
			this.Text = "2D Question";
		}

		protected override void OnRefreshWindow()
		{
			PiorityControllerService service = PiorityControllerService.Instance;
			QuestionSlide slide = service.Slide;
			VisibleChoiceIndexPair pair = service.CurrentPair;
			int count = service.Pairs != null ? service.Pairs.Count : 0;
			int round = slide != null ? slide.CurrentAnswerTimes : 0;

			lbRound.Text = string.Format("Round {0} of {1}", round, count);
			lbChoice1.Text = pair != null ? ChoiceText(pair.Index1) : string.Empty;
			lbChoice2.Text = pair != null ? ChoiceText(pair.Index2) : string.Empty;
			btnPrevious.Enabled = round > 1 && round <= count;
			btnNext.Enabled = round >= 1 && round < count;
		}

		/// <summary>
		/// The keypad value (index + 1) and the choice's text.
		/// </summary>
		private static string ChoiceText(int index)
		{
			QuestionSlideItem item = (index >= 0 && index < PiorityControllerService.Instance.Choices.Count)
				? PiorityControllerService.Instance.Choices[index] : null;
			string text = item != null ? item.DisplayText : string.Empty;
			return string.Format("{0}. {1}", index + 1, text);
		}

		private void MoveRound(int step)
		{
			QuestionSlide slide = PiorityControllerService.Instance.Slide;
			if (slide == null)
				return;
			if (PiorityControllerService.Instance.SetRound(slide.CurrentAnswerTimes + step))
			{
				DataBroker.Instance.RefreshModel();
			}
			this.RefreshWindow();
		}

		private void btnPrevious_Click(object sender, EventArgs e)
		{
			MoveRound(-1);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			MoveRound(1);
		}

		/// <summary>
		/// Closing hides the window unless the program is closing it.
		/// </summary>
		private void PiorityControllerWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!this.NeedClosed)
			{
				e.Cancel = true;
				WindowService.Instance.HideWindow(WindowType.PiorityController);
			}
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this.lbRound = new System.Windows.Forms.Label();
			this.lbChoice1 = new System.Windows.Forms.Label();
			this.lbChoice2 = new System.Windows.Forms.Label();
			this.btnPrevious = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbRound
			// 
			this.lbRound.Location = new System.Drawing.Point(12, 9);
			this.lbRound.Name = "lbRound";
			this.lbRound.Size = new System.Drawing.Size(320, 24);
			this.lbRound.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbChoice1
			// 
			this.lbChoice1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
			this.lbChoice1.Location = new System.Drawing.Point(12, 40);
			this.lbChoice1.Name = "lbChoice1";
			this.lbChoice1.Size = new System.Drawing.Size(320, 32);
			// 
			// lbChoice2
			// 
			this.lbChoice2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
			this.lbChoice2.Location = new System.Drawing.Point(12, 78);
			this.lbChoice2.Name = "lbChoice2";
			this.lbChoice2.Size = new System.Drawing.Size(320, 32);
			// 
			// btnPrevious
			// 
			this.btnPrevious.Location = new System.Drawing.Point(12, 120);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(100, 26);
			this.btnPrevious.Text = "< Previous";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(232, 120);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(100, 26);
			this.btnNext.Text = "Next >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// PiorityControllerWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(344, 158);
			this.Controls.Add(this.lbRound);
			this.Controls.Add(this.lbChoice1);
			this.Controls.Add(this.lbChoice2);
			this.Controls.Add(this.btnPrevious);
			this.Controls.Add(this.btnNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PiorityControllerWindow";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PiorityControllerWindow_FormClosing);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
