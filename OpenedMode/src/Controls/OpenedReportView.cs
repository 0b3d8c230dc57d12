/*
 * Shows, as a grid, each registered student's answers to the open ended question on the current
 * slide. The three broker callbacks all call UpdateGrid. UpdateGrid loads questions, question
 * items and register answers from the database, hands them to a ReportModel, and lays out the grid
 * from its Columns and Rows. Rows 0 and 1 hold headers. Columns 0 to 2 hold the row number, the
 * student ID and the name, and one column per question column follows from column 3.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using TelreTor.Services;
using TelreTor.Models;
using TelreTor.Domains;
using SysLib.Maths;

namespace TelreTor.Controls
{
	/// <summary>
	/// Report view of the open ended question answers.
	/// </summary>
	public class OpenedReportView : TelreTor.Controls.BaseBrokerControl
	{
		/// <summary>
		/// Set while UpdateGrid rebuilds the grid; a call that arrives during a rebuild returns at
		/// once instead of starting another rebuild.
		/// </summary>
		private bool _onUpdate = false;
		private System.ComponentModel.IContainer components;
		private SourceGrid.Grid grid;

		public OpenedReportView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = "Report - Open Ended Question";
		}

		/// <summary>
		/// Start, screen refresh and statistic parameter changes all lead to the same full rebuild
		/// of the grid.
		/// </summary>
		protected override void OnStart()
		{
			this.UpdateGrid();
		}

		protected override void OnRefreshScreen()
		{
			this.UpdateGrid();
		}

		protected override void OnStatisticParametersChanged()
		{
			this.UpdateGrid();
		}

		#region Grid
		/// <summary>
		/// Rebuilds the whole grid. Size example: with 2 question columns and 5 register rows the
		/// grid ends at 7 rows (2 header + 5) by 5 columns (3 fixed + 2).
		/// </summary>
		private void UpdateGrid()
		{
			if (_onUpdate == true)
				return;

			// Outside presentation display mode nothing is rebuilt and the grid keeps what it last
			// showed.
			if (PowerPointService.Instance.DisplayMode != SysLib.Office.PowerPoint.DisplayMode.Presentation)
				return;

			_onUpdate = true;
			// The grid is resized before the slide check, so with no current slide it is left at 4
			// rows by 3 columns.
			this.grid.Redim(4, 3);

			if (QAModel.Instance.CurrentSlide != null)
			{
				ReportModel reportModel = new ReportModel();

				List<Question> questions = TelreTorDatabase.Instance.GetQuestions(TelreTor.Services.ProjectService.Instance.CurrentPresentation);
				List<QuestionItem> qItems = TelreTor.Services.TelreTorDatabase.Instance.GetQuestionItems();
				List<RegisterAnswer> registers = TelreTor.Services.TelreTorDatabase.Instance.GetRegisterAnswerView();
				
				reportModel.Setup(QAModel.Instance.CurrentSlide.QuestionType, questions, qItems, registers);

				int numRows = 2;
                int numFixColumns = 3;
				int numColumns = 0;

                // With no question columns only the three fixed columns are kept.
                if (reportModel.Columns.Count <= 0)
                {
                    numColumns = 0;
                    grid.Redim(numRows, numFixColumns);
                }
                else
                {
                    numColumns = (int)reportModel.Columns.Count;
                    grid.Redim(numRows, numFixColumns + numColumns);
                    grid.FixedRows = numRows;
                }

                #region Header
                // No. spans both header rows; Student spans columns 1 and 2 on row 0, with ID and
                // Name beneath it on row 1.
                grid[0, 0] = new GridHeader("No.");
                grid[0, 0].ColumnSpan = 1;
                grid[0, 0].RowSpan = 2;

                grid[0, 1] = new GridHeader("Student");
                grid[0, 1].ColumnSpan = 2;
                grid[0, 1].RowSpan = 1;

                grid[1, 1] = new GridHeader("ID");
                grid[1, 1].ColumnSpan = 1;
                grid[1, 1].RowSpan = 1;

                grid[1, 2] = new GridHeader("Name");
                grid[1, 2].ColumnSpan = 1;
                grid[1, 2].RowSpan = 1;

                if (reportModel.Columns.Count > 0)
                {
                    // The group header spans every question column, and row 1 labels each one with
                    // its No., in the order Columns yields them.
                    grid[0, 3] = new GridHeader("Question/Answer");
                    grid[0, 3].ColumnSpan = numColumns;
                    grid[0, 3].RowSpan = 1;

                    int j = 0;
                    foreach (QuestionColumn column in reportModel.Columns)
                    {
                        grid[1, 3 + j] = new GridHeader(column.No.ToString());
                        grid[1, 3 + j].ColumnSpan = 1;
                        grid[1, 3 + j].RowSpan = 1;

                        j++;
                    }
                }

                #endregion

                #region Rows
                if (reportModel.Rows.Count > 0)
                {
                    // Grows the grid to one line per register row below the two header rows.
                    grid.Redim(numRows + reportModel.Rows.Count, numFixColumns + numColumns);

                    int i = 0;
                    foreach (RegisterRow row in reportModel.Rows)
                    {
                        string rNo = row.No.ToString();
                        grid[2 + i, 0] = new GridHeader(rNo);
                        grid[2 + i, 0].ColumnSpan = 1;
                        grid[2 + i, 0].RowSpan = 1;

                        string cardId = row.CardID;
                        string classId = row.ClientID;
                        // The ID cell shows the CardID, falling back to the ClientID when the
                        // CardID is empty.
                        if (cardId != string.Empty)
                        {
                            grid[2 + i, 1] = new SourceGrid.Cells.Cell(cardId);
                        }
                        else
                        {
                            grid[2 + i, 1] = new SourceGrid.Cells.Cell(classId);
                        }
                        grid[2 + i, 1].ColumnSpan = 1;
                        grid[2 + i, 1].RowSpan = 1;

                        string name = row.FullName;
                        grid[2 + i, 2] = new SourceGrid.Cells.Cell(name);
                        grid[2 + i, 2].ColumnSpan = 1;
                        grid[2 + i, 2].RowSpan = 1;

                        if (reportModel.Columns.Count > 0)
                        {
                            int k = 0;
                            foreach (QuestionColumn column in reportModel.Columns)
                            {
                                // Cells are matched to columns by QuestionRowID; a row with no
                                // answer for that question gets an empty cell.
                                AnswerData cell = null;
                                string qId = column.QuestionRowID;
                                if (row.Contains(qId) == true)
                                {
                                    cell = row[qId];
                                }
                                string sAnswer = cell == null ? string.Empty : DecimalUtils.GetProperValue(cell.Answer).ToString();
                                // An answer that formats to an empty string is shown as 0, so a
                                // stored answer is never displayed as blank.
                                if (sAnswer == string.Empty && cell != null)
                                    sAnswer = "0";

                                grid[2 + i, 3 + k] = new SourceGrid.Cells.Cell(sAnswer);
                                grid[2 + i, 3 + k].ColumnSpan = 1;
                                grid[2 + i, 3 + k].RowSpan = 1;
                                grid[2 + i, 3 + k].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;

                                k++;
                            }
                        }

                        i++;
                    }
                }
                #endregion

                // Marks the two header rows and the No., ID and Name columns as fixed, then sizes
                // the cells to their content.
                grid.FixedRows = numRows;
                grid.FixedColumns = numFixColumns;
                grid.AutoSizeCells();
                grid.Refresh();
            }

			_onUpdate = false;
		}
		#endregion

		#region Windows Generated Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.grid = new SourceGrid.Grid();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
			this.grid.SelectionMode = SourceGrid.GridSelectionMode.Row;
			this.grid.Size = new System.Drawing.Size(361, 322);
			this.grid.TabIndex = 1;
			this.grid.TabStop = true;
			this.grid.ToolTipText = "";
			// 
			// OpenedReportView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
			this.Name = "OpenedReportView";
			this.Size = new System.Drawing.Size(361, 322);
			this.ResumeLayout(false);
		}
		#endregion

        #region GridHeader
        private class GridHeader : SourceGrid.Cells.ColumnHeader
        {
            /// <summary>
            /// Header cells use bold 14-point sans-serif centered text, and automatic sorting is
            /// turned off so clicking a header does not reorder the rows.
            /// </summary>
            public GridHeader(object value) : base(value)
            {
                SourceGrid.Cells.Views.ColumnHeader view = new SourceGrid.Cells.Views.ColumnHeader();
                view.Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
                view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                this.View = view;
                this.AutomaticSortEnabled = false;
            }
        }
        #endregion
    }
}
