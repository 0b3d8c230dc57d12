/*
 * Builds a grid report for the current slide that shows each registered person's answers and times
 * per question, followed by a score total for each team. UpdateGrid runs on start and on every
 * screen refresh. It loads the presentation's questions, the question items and the registered
 * answers from the database and hands them to a ReportModel. It then lays out three fixed header
 * rows, four fixed person columns and two columns per question, writes one row per register, and
 * adds a team summary block below. It only runs in design display mode, only when a current slide
 * exists, and a flag stops nested rebuilds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Services;
using SourceGrid;
using SourceGrid.Cells;

namespace TelreTor.Controls
{
	/// <summary>
	/// Report view of the multiple choice answers and team scores.
	/// </summary>
	public class StandardReportView : BaseBrokerControl
	{
		/// <summary>
		/// Set to true while UpdateGrid rebuilds the grid and back to false at its end, so a
		/// refresh arriving during a rebuild returns at once.
		/// </summary>
		private bool _onUpdate = false;
		private System.ComponentModel.IContainer components;
		private SourceGrid.Grid grid;

		#region Inner Class
		/// <summary>
		/// Header cell style for captions, row numbers and team numbers: bold 14pt sans serif,
		/// centered, with automatic sorting off so that clicking a header does not reorder the
		/// report rows.
		/// </summary>
		private class GridHeader : SourceGrid.Cells.ColumnHeader
		{
			#region Constructors
			public GridHeader( Object value ) : base ( value )
			{
				SourceGrid.Cells.Views.ColumnHeader header = new SourceGrid.Cells.Views.ColumnHeader();
				header.Font = new Font(FontFamily.GenericSansSerif, 14.0f, FontStyle.Bold);
				header.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
				View = header;
				AutomaticSortEnabled = false;
			}

			#endregion
		}
		#endregion

		#region Constructors
		public StandardReportView()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// initiatilization
			this.Text = "Report - Multiple Choice Question";
		}
		#endregion

		#region Overrides
		protected override void OnStart()
		{
			// update grid view
			UpdateGrid();
		}

		protected override void OnRefreshScreen()
		{
			// update grid view
			UpdateGrid();
		}
		#endregion

		#region Private Methods
		private void UpdateGrid()
		{
			if( _onUpdate )
				return;
			// Outside design mode the grid is left as it is, so it keeps showing the last report
			// built.
			if (PowerPointService.Instance.DisplayMode != SysLib.Office.PowerPoint.DisplayMode.Design)
				return;
			_onUpdate = true;
			if( QAModel.Instance.CurrentSlide != null )
			{
				// setup model
				ReportModel model = new ReportModel();
				List<Question> questions = TelreTorDatabase.Instance.GetQuestions(ProjectService.Instance.CurrentPresentation);
				List<QuestionItem> answers = TelreTorDatabase.Instance.GetQuestionItems();
				List<RegisterAnswer> registers = TelreTorDatabase.Instance.GetRegisterAnswerView();
				
				// The model turns the raw lists into question columns and register rows for the
				// current slide's question type; every grid index below is derived from those two
				// collections.
				model.Setup(QAModel.Instance.CurrentSlide.QuestionType, questions, answers, registers);
				
				// Three header rows (captions, then number/ID/Name/Score, then answer order/time)
				// and four person columns (No., ID, Name, Score) come before any question data.
				int fixRow = 3;
				int fixCol = 4;
				
				// setup grid
				int cols = 0;
				if( model.Columns.Count <= 0 )
				{
					cols = 0;
					grid.Redim( fixRow, fixCol );
				}
				else
				{
					// questions
					cols = model.Columns.Count * 2;
					// Each question needs an answer column and a time column, so 3 questions give
					// 4 + 6 = 10 columns.
					grid.Redim( fixRow,fixCol + cols );
					grid.FixedRows = fixRow;
					
				}
				
				// captions
				grid[0,0] = new GridHeader("No.");
				grid[0,0].ColumnSpan = 1;
				// "No." spans all three header rows, while "Student" spans the ID, Name and Score
				// columns in the top row only.
				grid[0,0].RowSpan = 3;
				
				grid[0,1] = new GridHeader("Student");
				grid[0,1].ColumnSpan = 3;
				grid[0,1].RowSpan = 1;
				
				grid[1,1] = new GridHeader("ID");
				grid[1,1].ColumnSpan = 1;
				grid[1,1].RowSpan = 2;
				grid[1,2] = new GridHeader("Name");
				grid[1,2].ColumnSpan = 1;
				grid[1,2].RowSpan = 2;
				grid[1,3] = new GridHeader("Score");
				grid[1,3].ColumnSpan = 1;
				grid[1,3].RowSpan = 2;
				
				if( model.Columns.Count > 0 )
				{
					// question
					grid[0,4] = new GridHeader("Question/Answer");
					grid[0,4].ColumnSpan = cols;
					grid[0,4].RowSpan = 1;
					int i = 0;
					// i grows by 2 per question, so question k owns columns 4+2k (answer) and 5+2k
					// (time), matching colno in the data rows.
					foreach( QuestionColumn column in model.Columns )
					{
						// row 1
						grid[1,4 + i] = new GridHeader( column.No.ToString() );
						grid[1,4 + i].ColumnSpan = 1;
						grid[1,4 + i].RowSpan = 1;
						// row 2 (answer order)
						if( column.AnswerItem == null )
						{
							// The answer-order header is blank when the column has no answer item;
							// otherwise it shows that item's sort order.
							grid[2,4 + i] = new GridHeader( "" );
							grid[2,4 + i].ColumnSpan = 1;
							grid[2,4 + i].RowSpan = 1;	
						}
						else
						{
							int order = column.AnswerItem.SortOrder;
							grid[2,4 + i] = new GridHeader( order.ToString() );
							grid[2,4 + i].ColumnSpan = 1;
							grid[2,4 + i].RowSpan = 1;	
						}
						
						grid[1,4 + i + 1] = new GridHeader("Time(s)");
						grid[1,4 + i + 1].ColumnSpan = 1;
						grid[1,4 + i + 1].RowSpan = 1;
						
						// Under "Time(s)", a per-question timer shows QuestionTime, and any other
						// timer type shows TimeInSecond.
						if(column.Question.TimerType == (int) QuestionTimerType.ByEachQuestion)
						{
							grid[2,4 + i + 1] = new GridHeader(column.Question.QuestionTime);
						}
						else
						{
							grid[2,4 + i + 1] = new GridHeader(column.Question.TimeInSecond);
						}
						grid[2,4 + i + 1].ColumnSpan = 1;
						grid[2,4 + i + 1].RowSpan = 1;
						
						
						i += 2;
					}
				}
				
				if( model.Rows.Count > 0 )
				{
					// The row count becomes the three header rows plus one row per register.
					grid.Redim( fixRow + model.Rows.Count, fixCol + cols );

					
					
					int i = 0;
					int rowsNo = model.Rows.Count;

					// List Teams Already accept on And Teams Score
					List<String> listTeams = new List<string>();
					// Collects the distinct team names and sorts them with the default string
					// comparer. ArrayOfScore[j] then accumulates the total for testArrayTeams[j].
					foreach(RegisterRow row in model.Rows) 
					{
						if(!listTeams.Contains(row.Teams))
						{
							listTeams.Add(row.Teams);
						}
					}
					listTeams.Sort();
					string[] testArrayTeams = listTeams.ToArray();
					Decimal[] ArrayOfScore = new Decimal[testArrayTeams.Length];
					
					// Fill Data
					foreach( RegisterRow row in model.Rows )
					{	
						// fill row number
						string no = row.No.ToString();
						grid[fixRow + i,0] = new GridHeader( no );
						grid[fixRow + i,0].ColumnSpan = 1;
						grid[fixRow + i,0].RowSpan = 1;					
						
						// fill card id or client id
						string cardId = row.CardID;
						string clientId = row.ClientID;
						// The ID column shows the card ID when it is not empty and falls back to
						// the client ID.
						if(cardId != string.Empty) 
						{
							grid[fixRow + i,1] = new Cell(cardId);
						}
						else 
						{
							grid[fixRow + i,1] = new Cell(clientId);
						}
						grid[fixRow + i,1].ColumnSpan = 1;
						grid[fixRow + i,1].RowSpan = 1;

						// fill person name
						string name = row.FullName;
						grid[fixRow + i,2] = new Cell(name);
						grid[fixRow + i,2].ColumnSpan = 1;
						grid[fixRow + i,2].RowSpan = 1;

						// fill answers
						if( model.Columns.Count > 0 )
						{
							int colno = 0;
							foreach( QuestionColumn column in model.Columns )
							{
								AnswerData answer = null;
								string questionID = column.QuestionRowID;
								// A person with no entry for this question gets a null answer,
								// which leaves both the answer cell and the time cell blank.
								if( row.Contains( questionID ) )
								{
									answer = row[questionID];
								}
								string answerValue = ( answer == null ? string.Empty : DecimalUtils.GetProperValue(answer.Answer).ToString("") );
								// An answer that exists but formats to an empty string shows "0",
								// so an answered question is never mistaken for an unanswered one.
								if( answerValue == string.Empty && answer != null )
									answerValue = "0";
								grid[fixRow + i,fixCol + colno] = new Cell(answerValue);
								grid[fixRow + i,fixCol + colno].ColumnSpan = 1;
								grid[fixRow + i,fixCol + colno].RowSpan = 1;
								grid[fixRow + i,fixCol + colno].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;

								string answerTime = ( answer == null ? string.Empty : answer.Difftime );
								if( answerTime == string.Empty && answer != null )
									answerTime = "0";
								grid[fixRow + i,fixCol + colno + 1] = new Cell(answerTime);
								grid[fixRow + i,fixCol + colno + 1].ColumnSpan = 1;
								grid[fixRow + i,fixCol + colno + 1].RowSpan = 1;
								grid[fixRow + i,fixCol + colno + 1].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
								colno += 2;
							}
						}

						// fill score
						string score = DecimalUtils.GetProperValue(row.TotalScore).ToString("");
						// An empty formatted total is shown as "0" so that every person row has a
						// visible score.
						if(score == string.Empty) 
							score = "0";
						grid[fixRow + i,3] = new Cell(score);
						grid[fixRow + i,3].ColumnSpan = 1;
						grid[fixRow + i,3].RowSpan = 1;
						grid[fixRow + i,3].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
						
						// calc and sum score for each TEAMS
						for (int j = 0; j < testArrayTeams.Length; j++) {
							if( testArrayTeams[j] == row.Teams ) {
								ArrayOfScore[j]+= row.TotalScore;
							}
						}
						i++;
					}
					
					// empty line
					grid.Redim( fixRow + model.Rows.Count + testArrayTeams.Length + 5, fixCol + cols );
					// row 1 caption
				
					grid[fixRow + i,0] = new GridHeader("No.");
					grid[fixRow + i,0].ColumnSpan = 1;
					grid[fixRow + i,0].RowSpan = 1;
					
					grid[fixRow + i,1] = new GridHeader("Teams");
					grid[fixRow + i,1].ColumnSpan = 2;
					grid[fixRow + i,1].RowSpan = 1;
				
					grid[fixRow + i,3] = new GridHeader("Scores");
					grid[fixRow + i,3].ColumnSpan = 3;
					grid[fixRow + i,3].RowSpan = 1;
				
					i++;
					for (int j = 0; j < testArrayTeams.Length; j++)
					{
						// Team rows are numbered from 1 in sorted name order.
						grid[fixRow + i,0] = new GridHeader((j+1).ToString());
						grid[fixRow + i,0].ColumnSpan = 1;
						grid[fixRow + i,0].RowSpan = 1;
					
						grid[fixRow + i,1] = new Cell(testArrayTeams[j]);
						grid[fixRow + i,1].ColumnSpan = 2;
						grid[fixRow + i,1].RowSpan = 1;
				
						grid[fixRow + i,3] = new Cell(DecimalUtils.GetProperValue(ArrayOfScore[j]).ToString(""));
						grid[fixRow + i,3].ColumnSpan = 3;
						grid[fixRow + i,3].RowSpan = 1;
						
						i++;

					}

				}
				
				// Set again here so the layout holds on every path, including when there are no
				// questions. The fixed rows and columns keep the headers and person columns in
				// view while scrolling, and AutoSizeCells fits each cell to its content.
				grid.FixedRows = fixRow;
				grid.FixedColumns = fixCol;
				grid.AutoSizeCells();
				grid.Refresh();
				
			}
			_onUpdate = false;
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a managed dispose releases the designer components; the base class handles the
			// rest on both paths.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grid = new SourceGrid.Grid();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.grid.Name = "grid";
			this.grid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
			this.grid.SelectionMode = SourceGrid.GridSelectionMode.Row;
			this.grid.Size = new System.Drawing.Size(430, 366);
			this.grid.TabIndex = 0;
			this.grid.TabStop = true;
			this.grid.ToolTipText = "";
			// 
			// StandardReportView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.Name = "StandardReportView";
			this.Size = new System.Drawing.Size(430, 366);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
