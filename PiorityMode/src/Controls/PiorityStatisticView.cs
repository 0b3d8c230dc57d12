/*
 * Shows choice counts for the current question slide in a docked details list. On start and on
 * every screen refresh, UpdateStatView empties the list and refills it from the 2D statistic
 * model. It picks the X or Y statistics by matching the slide's row ID. It then adds an "Overall"
 * group and one group per answer time, each opening with its own "Choice"/"Count" row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SysLib.Controls.Utils;
using SysLib.Maths;

using TelreTor.Models;

namespace TelreTor.Controls
{
	public class PiorityStatisticView : TelreTor.Controls.BaseBrokerControl
	{
		private System.Windows.Forms.ListView lv;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public PiorityStatisticView()
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = "Statistic - 2D Question";
			GUI.Boost(lv);
			lv.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(222)));	
		}

		#region override method
		protected override void OnStart()
		{
			UpdateStatView();
		}

		protected override void OnRefreshScreen()
		{
			UpdateStatView();
		}
		#endregion
        
		private void UpdateStatView() 
		{
			// Columns are built only when the count isn't two, such as on the first call with
			// none. Later refreshes keep them and rebuild only groups and items.
			if(lv.Columns.Count != 2)
			{
				lv.Columns.Clear();
                				
				ColumnHeader col = new ColumnHeader();
				col.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				col.Text = "Information";	
				lv.Columns.Add(col);

				col = new ColumnHeader();
				col.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				col.Text = string.Empty;
				lv.Columns.Add(col);

				// Headers are hidden because each group's first item acts as its "Choice"/"Count"
				// header.
				lv.HeaderStyle = ColumnHeaderStyle.None;
			}

			// The clearing runs even when no statistics are found, so an unmatched or missing
			// slide leaves the list empty.
			lv.BeginUpdate();
			lv.Groups.Clear();
			lv.Items.Clear();

			PiorityStatisticModel curStatModel = null;
			QAStatistic2DModel statModel = null;
			QuestionSlide curQuestionSlide = QAModel.Instance.CurrentSlide;
			
			if(curQuestionSlide != null)
			{
				statModel = QAModel.Instance.GetStatistic2DModel();
				// An empty row ID, or one matching neither X nor Y, leaves curStatModel null and
				// nothing is listed.
				if(statModel != null && curQuestionSlide.QuestionRowID != string.Empty)
				{
					// X is tested first, so if both row IDs are equal the X statistics are shown.
					if(curQuestionSlide.QuestionRowID == statModel.QuestionRowIDX)
					{
						curStatModel = statModel.StatisticX;
					}
					else if(curQuestionSlide.QuestionRowID == statModel.QuestionRowIDY)
					{
						curStatModel = statModel.StatisticY;
					}
				}
			}

			if(curStatModel != null)
			{
				ListViewItem lvItem = null;
				ListViewGroup lvGroup = new ListViewGroup("Overall");
				lv.Groups.Add(lvGroup);
				
				lvItem = new ListViewItem();
				lvItem.Text = "Choice";
				lvItem.SubItems.Add("Count");
				lvGroup.Items.Add(lvItem);
				// Each item goes into both the group and the list's Items.
				lv.Items.Add(lvItem);

				foreach(ChoiceCounter cc in curStatModel.Overalls)
				{
					lvItem = new ListViewItem();
					lvItem.Text = string.Format("{0}", cc.ChoiceNo);
					lvItem.SubItems.Add(string.Format("{0}", cc.Count));
					lvGroup.Items.Add(lvItem);
					lv.Items.Add(lvItem);
				}


				ListViewGroup lvGroup2 = null;
				Statistic1D[] arrStat = curStatModel.Statistics.ToArray();
				foreach(Statistic1D stat1D in arrStat)
				{
					// The group title comes from AnswerNo, so AnswerNo 3 gives "Answer time : 3".
					lvGroup2 = new ListViewGroup(
						string.Format("Answer time : {0}",
								stat1D.AnswerNo));
					lv.Groups.Add(lvGroup2);				
					
					lvItem = new ListViewItem();
					lvItem.Text = "Choice";
					lvItem.SubItems.Add("Count");
					lvGroup2.Items.Add(lvItem);
					lv.Items.Add(lvItem);

					foreach(ChoiceCounter cc in stat1D.Choices)
					{
						lvItem = new ListViewItem();
						lvItem.Text = string.Format("{0}", cc.ChoiceNo);
						lvItem.SubItems.Add(string.Format("{0}", cc.Count));
						lvGroup2.Items.Add(lvItem);
						lv.Items.Add(lvItem);
					}	
				}
			}
			

			// Widths are fitted again after filling, since the per-header AutoResize calls ran
			// before any items existed.
			lv.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			lv.EndUpdate();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal; the base class is called
			// either way.
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lv = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// lv
			// 
			this.lv.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lv.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(222)));
			this.lv.FullRowSelect = true;
			this.lv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lv.HideSelection = false;
			this.lv.Location = new System.Drawing.Point(0, 0);
			this.lv.MultiSelect = false;
			this.lv.Name = "lv";
			this.lv.Size = new System.Drawing.Size(150, 150);
			this.lv.TabIndex = 1;
			this.lv.UseCompatibleStateImageBehavior = false;
			this.lv.View = System.Windows.Forms.View.Details;
			// 
			// PiorityStatisticView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lv);
			this.Name = "PiorityStatisticView";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
