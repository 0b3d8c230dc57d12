/*
 * Builds a student-by-question answer table in a SourceGrid for the current slide, rebuilding it
 * whenever the control starts or the screen is refreshed. UpdateGrid pulls option, question, item
 * and answer lists from the database into a Report2DModel, then lays out four fixed header rows
 * and three fixed student columns, followed by one block of columns per question group. Each block
 * holds the X question's columns and then the Y question's columns. Each data cell is coloured by
 * axis, and its text turns red when the answer matches neither choice of its pair. The shared
 * _onUpdate flag keeps a rebuild from starting while one is already running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SysLib;
using SysLib.Office.PowerPoint;

using TelreTor.Models;
using TelreTor.Domains;
using TelreTor.Services;

using SourceGrid;
using SourceGrid.Cells;
using DevAge.Drawing;
using System.Drawing;

namespace TelreTor.Controls
{
    public class PiorityReportView : BaseBrokerControl
    {
        #region Members

        /// <summary>
        /// The single grid that UpdateGrid clears and refills on every rebuild; it is created in
        /// InitializeComponent.
        /// </summary>
        private SourceGrid.Grid grid;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set while UpdateGrid is rebuilding so a nested call returns at once; it is cleared at
        /// the end of UpdateGrid and again in the callers' finally blocks.
        /// </summary>
        private bool _onUpdate = false;
        /// <summary>
        /// Marks whether a data cell belongs to a group's X or Y question; DataCell uses it only to
        /// choose the background colour.
        /// </summary>
        private enum DataAxis
        {
            X,
            Y
        }
        #endregion

        #region Constructor 

        public PiorityReportView()
        {
            InitializeComponent();
            this.Text = "Report - 2D Question";
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Builds the grid when the control starts; any exception is written to the console instead
        /// of propagating.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                UpdateGrid();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                // Clearing the flag here matters when UpdateGrid throws after setting it, because
                // otherwise every later rebuild would return immediately.
                _onUpdate = false;
            }
        }

        /// <summary>
        /// Rebuilds the grid on a screen refresh, with the same exception handling and flag reset
        /// as OnStart.
        /// </summary>
        protected override void OnRefreshScreen()
        {
            try
            {
                UpdateGrid();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                _onUpdate = false;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the whole table from fresh database data. Nothing changes when a rebuild is
        /// already in progress or PowerPoint is not in presentation mode. When there is no current
        /// slide, the grid is left as one empty cell.
        /// </summary>
        private void UpdateGrid()
        {
            if (_onUpdate)
                return;

            if (PowerPointService.Instance.DisplayMode != DisplayMode.Presentation)
            {
                return;
            }

            // Set only after both early returns, so neither of those exits can leave the flag set.
            _onUpdate = true;

            grid.Rows.Clear();
            grid.Columns.Clear();

            // Fixed counts are zeroed before the redimension so the grid starts each rebuild as a
            // single plain cell.
            grid.FixedRows = 0;
            grid.FixedColumns = 0;
            grid.Redim(1, 1);

            if (QAModel.Instance.CurrentSlide != null)
            {
                Report2DModel model = new Report2DModel();

                List<PiorityModeOption> options = TelreTorDatabase.Instance.GetPiorityOptions();
                List<Question> questions = TelreTorDatabase.Instance.GetQuestions(ProjectService.Instance.CurrentPresentation); 
                List<QuestionItem> items = TelreTorDatabase.Instance.GetQuestionItems();
                List<RegisterAnswer> answers = TelreTorDatabase.Instance.GetRegisterAnswerView();

                model.Setup(QAModel.Instance.CurrentSlide.QuestionType, options, questions, items, answers);

                // Header rows are group title, group number, question number and sub-item. Header
                // columns are No., ID and Name.
                int fixedRows = 4;
                int fixedCols = 3;

                // Despite its name, numRows counts data columns. Each group adds its X pair count
                // (or 1 when X has no pairs) plus its Y pair count (or 1). For example, X with 3
                // pairs and Y with none gives 3 + 1 = 4 columns.
                int numRows = 0;

                numRows = 0;

                //Setup header

                if (model.Groups.Count <= 0)
                {
                    //No question data

                    numRows = 0;
                    // With no groups, only the header block is sized and no data columns are
                    // added.
                    grid.Redim(fixedRows, fixedCols);
                }
                else
                {
                    //Has question data

                    numRows = 0;
                    foreach (QuestionSet set in model.Groups)
                    {
                        numRows += set.X.Pairs != null ? set.X.Pairs.Count : 1;
                        numRows += set.Y.Pairs != null ? set.Y.Pairs.Count : 1;
                    }

                    grid.Redim(fixedRows, fixedCols + numRows);
                    grid.FixedRows = fixedRows;
                }

                GridHeader g = null;

                // "No." spans all four header rows in column 0.
                g = new GridHeader("No.");
                g.ColumnSpan = 1;
                g.RowSpan = 4;
                grid[0, 0] = g;

                // "Student" covers columns 1–2 in rows 0–1, and ID and Name each fill rows 2–3
                // below it.
                g = new GridHeader("Student");
                g.ColumnSpan = 2;
                g.RowSpan = 2;
                grid[0, 1] = g;

                g = new GridHeader("ID");
                g.ColumnSpan = 1;
                g.RowSpan = 2;
                grid[2, 1] = g;

                g = new GridHeader("Name");
                g.ColumnSpan = 1;
                g.RowSpan = 2;
                grid[2, 2] = g;

                if (model.Groups.Count > 0)
                {
                    // One title cell spans every data column across row 0.
                    g = new GridHeader("Group/Question(X/Y)/Times");
                    g.ColumnSpan = numRows;
                    g.RowSpan = 1;
                    grid[0, 3] = g;


                    foreach (QuestionSet set in model.Groups)
                    {
                        int xCount = 1, yCount = 1;
                        string xQNo = string.Empty;
                        string yQNo = string.Empty;

                        // c is the running offset of the current group's first data column from
                        // column 3. It advances by that group's X width plus Y width.
                        int c = 0;

                        foreach (QuestionSet set2 in model.Groups)
                        {
                            xCount = set2.X.Pairs != null ? set2.X.Pairs.Count : 1;
                            yCount = set2.Y.Pairs != null ? set2.Y.Pairs.Count : 1;

                            // The question number is shown only when the axis has pairs; otherwise
                            // the label is just "X" or "Y".
                            xQNo = set2.X.Pairs != null ? string.Format("X({0})", set2.X.No) : "X";
                            yQNo = set2.Y.Pairs != null ? string.Format("Y({0})", set2.Y.No) : "Y";


                            //QuestionNo
                            g = new GridHeader(xQNo);
                            g.ColumnSpan = xCount;
                            g.RowSpan = 1;
                            grid[2, 3 + c] = g;

                            g = new GridHeader(yQNo);
                            g.ColumnSpan = yCount;
                            g.RowSpan = 1;
                            // The Y heading starts right after the X block, at offset xCount
                            // within the group.
                            grid[2, 3 + xCount + c] = g;

                            //SubItem (column Spans is 1)

                            if (set2.X.Pairs != null && set2.X.Pairs.Count > 1)
                            {
                                // Sub-item labels read "i (a, b)", where i is the 1-based position
                                // of the pair and a, b are its choice indexes shifted to 1-based.
                                // For example, Index1=0 and Index2=2 as the second pair gives "2
                                // (1, 3)".
                                int i = 1;
                                foreach (VisibleChoiceIndexPair pair in set2.X.Pairs)
                                {
                                    string text = string.Format("{0} ({1}, {2})", i, pair.Index1 + 1, pair.Index2 + 1);
                                    g = new GridHeader(text);
                                    g.ColumnSpan = 1;
                                    g.RowSpan = 1;
                                    grid[3, 3 + i - 1 + c] = g;

                                    i++;
                                }
                            }
                            else
                            {
                                // A single "-" fills the sub-item row when the axis has no pairs
                                // or only one, matching that axis's width of one column.
                                g = new GridHeader("-");
                                g.ColumnSpan = 1;
                                g.RowSpan = 1;
                                grid[3, 3 + c] = g;
                            }

                            if (set2.Y.Pairs != null && set2.Y.Pairs.Count > 1)
                            {
                                int i = 1;
                                foreach (VisibleChoiceIndexPair pair in set2.Y.Pairs)
                                {
                                    string text = string.Format("{0} ({1}, {2})", i, pair.Index1 + 1, pair.Index2 + 1);
                                    g = new GridHeader(text);
                                    g.ColumnSpan = 1;
                                    g.RowSpan = 1;
                                    grid[3, 3 + xCount + i - 1 + c] = g;


                                    i++;
                                }
                            }
                            else
                            {
                                g = new GridHeader("-");
                                g.ColumnSpan = 1;
                                g.RowSpan = 1;
                                grid[3, 3 + xCount + c] = g;
                            }

                            //QuestionNo
                            try
                            {
                                // Row 1 carries the group number across both of the group's axis
                                // blocks; a failure here is only logged, and the layout continues.
                                g = new GridHeader(set2.No.ToString());
                                g.ColumnSpan = xCount + yCount;
                                g.RowSpan = 1;
                                grid[1, 3 + c] = g;
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                            }
                            
                            // Moves to the next group's first column so the blocks sit side by
                            // side in group order.
                            c += xCount + yCount;
                        }
                    }
                }


                if (model.Rows.Count > 0)
                {
                    int r = 0;

                    int rCount = model.Rows.Count;

                    // Adds one grid row per model row below the header block, keeping the data
                    // column count computed above.
                    grid.Redim(fixedRows + model.Rows.Count, fixedCols + numRows);
                    foreach (Register2DRow row in model.Rows)
                    {
                        string text;
      

                        // The row number is drawn as a header-styled cell in column 0.
                        text = row.No.ToString();
                        grid[fixedRows + r, 0] = new GridHeader(text);
                        grid[fixedRows + r, 0].ColumnSpan = 1;
                        grid[fixedRows + r, 0].RowSpan = 1;

                        string cardId = row.CardID;
                        string clientId = row.ClientID;
                        // The card ID is shown unless it is an empty string, in which case the
                        // client ID is used.
                        if (cardId != string.Empty)
                        {
                            grid[fixedRows + r, 1] = new Cell(cardId);
                        }
                        else
                        {
                            grid[fixedRows + r, 1] = new Cell(clientId);
                        }
                        grid[fixedRows + r, 1].ColumnSpan = 1;
                        grid[fixedRows + r, 1].RowSpan = 1;

                        string fullName = row.FullName;
                        grid[fixedRows + r, 2] = new Cell(fullName);
                        grid[fixedRows + r, 2].ColumnSpan = 1;
                        grid[fixedRows + r, 2].RowSpan = 1;

                        if (model.Groups.Count > 0)
                        {
                            // c restarts for every student row and walks the same group order as
                            // the header loop, so each answer lands under its own sub-item
                            // heading.
                            int c = 0;

                            foreach (QuestionSet set in model.Groups)
                            {
                                Answer2DDataSet dataSet = null;

                                #region X Question
                                // The question's row ID is the key into this student's answers.
                                // When the row has no entry for it, every cell in the block is
                                // left blank.
                                string xQusType = set.X.QuestionRowID;
                                int xCount = set.X.Pairs != null ? set.X.Pairs.Count : 1;

                                if (set.X.Pairs != null)
                                {
                                    if (row.Contains(xQusType) && row[xQusType] != null)
                                        dataSet = row[xQusType];
                                    else
                                        dataSet = null;

                                    //Merged cell values
                                    for (int j = 0; j < set.X.Pairs.Count; j++)
                                    {
                                        string cellText;
                                        // Answers in the data set are looked up 1-based, so pair j
                                        // reads entry j + 1. The value passes through
                                        // DecimalUtils.GetProperValue before being turned into
                                        // text.
                                        cellText = dataSet != null && dataSet[j + 1] != null ?
                                            DecimalUtils.GetProperValue(dataSet[j + 1].Answer).ToString() : 
                                            string.Empty;
                                        bool isAnswer = false;

                                        int answer1 = set.X.Pairs[j].Index1 + 1;
                                        int answer2 = set.X.Pairs[j].Index2 + 1;

                                        // An answer counts as valid when its text equals either
                                        // 1-based choice of the pair. With Index1=0 and Index2=2,
                                        // "1" or "3" shows black, while "2" or a blank cell shows
                                        // red.
                                        if (cellText == answer1.ToString() ||
                                            cellText == answer2.ToString())
                                        {
                                            isAnswer = true;
                                        }

                                        grid[fixedRows + r, 3 + c] = new DataCell(
                                            cellText, 
                                            DataAxis.X, 
                                            isAnswer);
                                        grid[fixedRows + r, 3 + c].ColumnSpan = 1;
                                        grid[fixedRows + r, 3 + c].RowSpan = 1;

                                        c ++;
                                    }
                                }
                                else
                                {
                                    // An axis without pairs gets one empty cell marked valid, so
                                    // it is drawn in black with no answer check.
                                    grid[fixedRows + r, 3 + c] = new DataCell(string.Empty, DataAxis.X, true);
                                    grid[fixedRows + r, 3 + c].ColumnSpan = 1;
                                    grid[fixedRows + r, 3 + c].RowSpan = 1;

                                    c++;
                                }
                                #endregion

                                #region Y Question
                                string yQusType = set.Y.QuestionRowID;
                                int yCount = set.Y.Pairs != null ? set.Y.Pairs.Count : 1;

                                if (set.Y.Pairs != null)
                                {
                                    //Merged cell values
                                    if (row.Contains(yQusType) && row[yQusType] != null)
                                        dataSet = row[yQusType];
                                    else
                                        dataSet = null;

                                    for (int j = 0; j < set.Y.Pairs.Count; j++)
                                    {
                                        string cellText;
                                        cellText = dataSet != null && dataSet[j + 1] != null ?
                                            DecimalUtils.GetProperValue(dataSet[j + 1].Answer).ToString() : 
                                            string.Empty;
                                        bool isAnswer = false;

                                        int answer1 = set.Y.Pairs[j].Index1 + 1;
                                        int answer2 = set.Y.Pairs[j].Index2 + 1;

                                        if (cellText == answer1.ToString() ||
                                            cellText == answer2.ToString())
                                        {
                                            isAnswer = true;
                                        }

                                        // Y cells are built the same way as X cells; only the
                                        // axis, and thus the background colour, differs.
                                        grid[fixedRows + r, 3 + c] = new DataCell(cellText, DataAxis.Y, isAnswer);
                                        grid[fixedRows + r, 3 + c].ColumnSpan = 1;
                                        grid[fixedRows + r, 3 + c].RowSpan = 1;

                                        c ++;
                                    }
                                }
                                else
                                {
                                    grid[fixedRows + r, 3 + c] = new DataCell(string.Empty, DataAxis.Y, true);
                                    grid[fixedRows + r, 3 + c].ColumnSpan = 1;
                                    grid[fixedRows + r, 3 + c].RowSpan = 1;

                                    c++;
                                }
                                #endregion
                            }
                        }

                        r++;
                    }
                }
                // Fixed rows and columns are applied after all cells exist so headers and student
                // columns stay in place while scrolling. The cells are then sized to their content
                // and redrawn.
                grid.FixedRows = fixedRows;
                grid.FixedColumns = fixedCols;
                grid.AutoSizeCells();
                grid.Refresh();
            }

            // Reached both after a rebuild and when there is no current slide, so the guard is
            // released on every normal exit past the early returns.
            _onUpdate = false;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Releases designer-created components when disposing managed resources, then defers to
        /// the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid docked to fill the control, selecting whole rows and optimised for
        /// row-based access.
        /// </summary>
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
            this.grid.Size = new System.Drawing.Size(308, 295);
            this.grid.TabIndex = 1;
            this.grid.TabStop = true;
            this.grid.ToolTipText = "";
            // 
            // PiorityReportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "PiorityReportView";
            this.Size = new System.Drawing.Size(308, 295);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Header-style cell used for every header in the table and for the row-number column. It
        /// draws centred bold 14-point sans-serif text, and automatic sorting is turned off so
        /// clicking a header does not reorder rows.
        /// </summary>
        private class GridHeader : SourceGrid.Cells.ColumnHeader
        {
            #region Constructor 

            public GridHeader(object value) : base(value)
            {
                var view = new SourceGrid.Cells.Views.ColumnHeader();
                view.Font = new Font(FontFamily.GenericSansSerif, 14.0f, FontStyle.Bold);
                view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;

                View = view;
                this.AutomaticSortEnabled = false;
            }
            #endregion
        }

        /// <summary>
        /// Answer cell with centred text. The background is light goldenrod yellow for X and alice
        /// blue for Y. The text is black when the valid flag is set and red otherwise.
        /// </summary>
        private class DataCell : Cell
        {
            #region Constructor 

            public DataCell(object value, DataAxis axis, bool valid)
                : base(value)
            {
                var view = new SourceGrid.Cells.Views.Cell();
                view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;

                if (axis == DataAxis.X)
                    view.BackColor = Color.LightGoldenrodYellow;
                else
                    view.BackColor = Color.AliceBlue;

                if (valid)
                {
                    view.ForeColor = Color.Black;
                }
                else
                {
                    view.ForeColor = Color.Red;
                }

                View = view;
            }
            #endregion
        }
    }

}
