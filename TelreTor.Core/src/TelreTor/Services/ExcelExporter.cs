/*
 * Writes the program's question and answer data to a legacy .xls workbook built with NPOI's HSSF
 * model. Export loads question views, scoring options, questions, items and register answers from
 * the TelreTorDatabase singleton. It fills in each single-choice header view's Weight, sets
 * document properties, then calls the sheet builders in a fixed order and writes the workbook to a
 * file. Each builder creates its own sheet, fonts and styles and shares only the workbook and the
 * input lists. The priority summary builder returns the Report2DModel that the individual priority
 * builder consumes, so those two must run in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using NPOI.HPSF;
using NPOI.HSSF.Model;
using Sheet = NPOI.SS.UserModel.ISheet;
using Row = NPOI.SS.UserModel.IRow;
using Cell = NPOI.SS.UserModel.ICell;
using CellStyle = NPOI.SS.UserModel.ICellStyle;

using TelreTor.Domains;
using SysLib.Maths;
using TelreTor.Models;
using TelreTor.Configs;

namespace TelreTor.Services
{
    /// <summary>
    /// Stateless exporter: every builder works only on the workbook and the lists passed in, so one
    /// instance can run Export repeatedly.
    /// </summary>
    public class ExcelExporter
    {
        /// <summary>
        /// Lists every question view on a sheet named "Question_Overall", one sheet row per view,
        /// then appends a remark block showing the active score rule. For single-choice questions a
        /// header view (QSubID 0) writes column captions and its average, and the sub views that
        /// follow write choice value, amount and percentage of the header's TotalAmount.
        /// </summary>
        private void BuildSummaryWorkSheet(HSSFWorkbook workbook, List<QuestionView> qViews)
        {
            // A null workbook, a null list or an empty list produces no sheet at all.
            if (workbook == null || qViews == null || qViews.Count <= 0) return;

            // Creating the sheet here fixes its position in the workbook; NPOI refuses a second
            // sheet with the same name, so this method can run only once per workbook.
            Sheet sheet = workbook.CreateSheet("Question_Overall");
            if (sheet == null) return;
            Row row = null;
            Cell cell = null;

            // Header row 0 has only two captions; the per-question captions for columns 3 to 6 are
            // written on each header view's own row further down.
            row = sheet.CreateRow(0);
            cell = row.CreateCell(0); cell.SetCellValue("S");
            cell = row.CreateCell(1); cell.SetCellValue("Subject");
            // Column widths are in units of 1/256 of a character, so this makes the Subject column
            // about 40 characters wide.
            sheet.SetColumnWidth(1, 40 * 256);

            // Data rows start at 1, just under the header row; beginRow ends as one past the last
            // data row and positions the remark block.
            int beginRow = 1;
            // Carries the header view's TotalAmount down to its sub views as the percentage
            // denominator; it is reset for non-single views.
            int totalChoice = 0;
            foreach(QuestionView qView in qViews)
            {
                row = sheet.CreateRow(beginRow);

                cell = row.CreateCell(0);
                // A non-blank QText gets the QID appended with no separator, e.g. QText "Q" and
                // QID 3 give "Q3"; Trim is called on QText, so it must not be null.
                if(qView.QText.Trim() != string.Empty)
                {
                    cell.SetCellValue(string.Format("{0}{1}", qView.QText, qView.QID));
                }
                else
                {
                    // Blank or whitespace-only text is written unchanged, without the QID.
                    cell.SetCellValue(qView.QText);
                }
                // Columns 1 and 2 are written for every view, including non-single ones that get
                // nothing else on their row.
                cell = row.CreateCell(1); cell.SetCellValue(qView.DisplayText);
                cell = row.CreateCell(2); cell.SetCellValue(qView.AText);
                if(qView.QuestionType == (int)QuestionType.Single)
                {
                    // QSubID 0 marks the question's own header view; any other value is one choice
                    // of the most recent header.
                    if(qView.QSubID == 0)
                    {
                        cell = row.CreateCell(3); cell.SetCellValue("Choice Value");
                        cell = row.CreateCell(4); cell.SetCellValue("AMOUNT");
                        cell = row.CreateCell(5); cell.SetCellValue("PERCENT");
                        // Weight for header views is set by Export before this runs; "{0:n1}"
                        // shows it with one decimal in the current culture, e.g. 2.3 as "AVG =
                        // 2.3".
                        cell = row.CreateCell(6); cell.SetCellValue(string.Format("AVG = {0:n1}", qView.Weight));
                        // Remembers the header's total so the sub views below can compute their
                        // share of it.
                        totalChoice = qView.TotalAmount;
                    }
                    else
                    {
                        // ChoiceValue must be something Convert.ToInt32 accepts; it is stored as a
                        // number so the sheet treats it numerically rather than as text.
                        cell = row.CreateCell(3); cell.SetCellValue((double)Convert.ToInt32(qView.ChoiceValue));
                        cell = row.CreateCell(4); cell.SetCellValue(qView.Amount);
                        cell = row.CreateCell(5);
                        // With no total (a zero TotalAmount, or no header seen since the last
                        // reset) the percent cell is left blank instead of dividing by zero.
                        if(totalChoice > 0)
                        {
                            // Percentage of the header's total, e.g. Amount 7 of totalChoice 20
                            // gives 35.0.
                            double pc = Convert.ToDouble((double)qView.Amount / (double)totalChoice * 100.0);
                            // Math.Round keeps one decimal with the default round-half-to-even
                            // rule, so 33.333 becomes 33.3.
                            double stretch = Math.Round(pc, 1);
                            cell.SetCellValue(stretch);
                        }
                        else
                        {
                            cell.SetCellValue(string.Empty);
                        }
                    }
                }
                else
                {
                    // A non-single view ends the current question, so later sub views no longer
                    // use the old total.
                    totalChoice = 0;
                }
                // Rows advance for every view, so the sheet has exactly one row per input view.
                beginRow++;
            }

            // score rule revision

            decimal correctValue = 1;
            // These defaults are only kept if the configuration lookup below throws; otherwise
            // they are overwritten.
            decimal incorrectValue = 0;
            decimal penaltyValue = 0;

            // Uses the current configuration's score rule when both it and its ScoreRule exist,
            // else the default configuration's; any exception, such as a missing default rule,
            // falls back to 1, 0 and 0.
            try
            {
                if(TelreTorConfigManager.Instance.Current != null && TelreTorConfigManager.Instance.Current.ScoreRule != null)
                {
                    correctValue = TelreTorConfigManager.Instance.Current.ScoreRule.CorrectValue;
                    incorrectValue = TelreTorConfigManager.Instance.Current.ScoreRule.IncorrectValue;
                    penaltyValue = TelreTorConfigManager.Instance.Current.ScoreRule.PenaltyValue;
                }
                else
                {
                    correctValue = TelreTorConfigManager.Instance.Default.ScoreRule.CorrectValue;
                    incorrectValue = TelreTorConfigManager.Instance.Default.ScoreRule.IncorrectValue;
                    penaltyValue = TelreTorConfigManager.Instance.Default.ScoreRule.PenaltyValue;
                }
            }
            catch
            {
                correctValue = 1;
                incorrectValue = 0;
                penaltyValue = 0;
            }

            // beginRow + 1 leaves one empty row between the last data row and the remark block;
            // all remark lines go in column 1.
            row = sheet.CreateRow(beginRow + 1);
            cell = row.CreateCell(1); cell.SetCellValue("***Remark***");

            row = sheet.CreateRow(beginRow + 2);
            cell = row.CreateCell(1); cell.SetCellValue("Set Answer Rule");

            row = sheet.CreateRow(beginRow + 3);
            // "{0:n0}" shows the decimal rounded to a whole number with the culture's group
            // separators, so fractional rule values lose their fraction here.
            cell = row.CreateCell(1); cell.SetCellValue(string.Format("Correct choice = {0:n0}", correctValue));

            row = sheet.CreateRow(beginRow + 4);
            cell = row.CreateCell(1); cell.SetCellValue(string.Format("Incorrect choice = {0:n0}", incorrectValue));

            row = sheet.CreateRow(beginRow + 5);
            cell = row.CreateCell(1); cell.SetCellValue(string.Format("Penalty of out time reply = {0:n0}", penaltyValue));
        }

        /// <summary>
        /// Builds a "Question_MultipleChoice" sheet with the same layout and remark block as
        /// BuildSummaryWorkSheet, but only single-choice views get rows. Skipped views leave no
        /// gaps, so rows stay contiguous.
        /// </summary>
        private void BuildSummaryStandardMode(HSSFWorkbook workbook, List<QuestionView> qViews)
        {
            // Empty or null input produces no sheet, as in the overall summary.
            if (workbook == null || qViews == null || qViews.Count <= 0) return;

            Sheet sheet = workbook.CreateSheet("Question_MultipleChoice");
            if (sheet == null) return;
            Row row = null;
            Cell cell = null;

            row = sheet.CreateRow(0);
            cell = row.CreateCell(0); cell.SetCellValue("S");
            cell = row.CreateCell(1); cell.SetCellValue("Subject");
            sheet.SetColumnWidth(1, 40 * 256);

            int beginRow = 1;
            int totalChoice = 0;
            // beginRow advances only for views that pass the filter below, so the remark block
            // sits just below the last single-choice row.
            foreach (QuestionView qView in qViews)
            {
                // Only single-choice views are listed; because of this filter, every view reaching
                // the checks below is single-choice.
                if (qView.QuestionType != (int)QuestionType.Single) continue;

                row = sheet.CreateRow(beginRow);

                cell = row.CreateCell(0);
                if (qView.QText.Trim() != string.Empty)
                {
                    cell.SetCellValue(string.Format("{0}{1}", qView.QText, qView.QID));
                }
                else
                {
                    cell.SetCellValue(qView.QText);
                }
                cell = row.CreateCell(1); cell.SetCellValue(qView.DisplayText);
                cell = row.CreateCell(2); cell.SetCellValue(qView.AText);
                // This branch therefore always runs; a header view sets totalChoice and its sub
                // views use it.
                if (qView.QuestionType == (int)QuestionType.Single)
                {
                    if (qView.QSubID == 0)
                    {
                        cell = row.CreateCell(3); cell.SetCellValue("Choice Value");
                        cell = row.CreateCell(4); cell.SetCellValue("AMOUNT");
                        cell = row.CreateCell(5); cell.SetCellValue("PERCENT");
                        cell = row.CreateCell(6); cell.SetCellValue(string.Format("AVG = {0:n1}", qView.Weight));
                        // The header's total is the denominator for the percentages of the sub
                        // views that follow it.
                        totalChoice = qView.TotalAmount;
                    }
                    else
                    {
                        cell = row.CreateCell(3); cell.SetCellValue((double)Convert.ToInt32(qView.ChoiceValue));
                        cell = row.CreateCell(4); cell.SetCellValue(qView.Amount);
                        cell = row.CreateCell(5);
                        if (totalChoice > 0)
                        {
                            // Same percentage as the overall sheet, e.g. Amount 1 of 4 gives 25.0.
                            double pc = Convert.ToDouble((double)qView.Amount / (double)totalChoice * 100.0);
                            double stretch = Math.Round(pc, 1);
                            cell.SetCellValue(stretch);
                        }
                        else
                        {
                            cell.SetCellValue(string.Empty);
                        }
                    }
                }
                else
                {
                    totalChoice = 0;
                }
                // Counts only written rows, keeping the listing without gaps.
                beginRow++;
            }

            // score rule revision

            decimal correctValue = 1;
            decimal incorrectValue = 0;
            decimal penaltyValue = 0;

            // Same score-rule lookup and fallback as the overall summary, repeated so this sheet
            // carries its own remark block.
            try
            {
                if (TelreTorConfigManager.Instance.Current != null && TelreTorConfigManager.Instance.Current.ScoreRule != null)
                {
                    correctValue = TelreTorConfigManager.Instance.Current.ScoreRule.CorrectValue;
                    incorrectValue = TelreTorConfigManager.Instance.Current.ScoreRule.IncorrectValue;
                    penaltyValue = TelreTorConfigManager.Instance.Current.ScoreRule.PenaltyValue;
                }
                else
                {
                    correctValue = TelreTorConfigManager.Instance.Default.ScoreRule.CorrectValue;
                    incorrectValue = TelreTorConfigManager.Instance.Default.ScoreRule.IncorrectValue;
                    penaltyValue = TelreTorConfigManager.Instance.Default.ScoreRule.PenaltyValue;
                }
            }
            catch
            {
                correctValue = 1;
                incorrectValue = 0;
                penaltyValue = 0;
            }

            // The remark block starts one empty row below the last written data row.
            row = sheet.CreateRow(beginRow + 1);
            cell = row.CreateCell(1); cell.SetCellValue("***Remark***");

            row = sheet.CreateRow(beginRow + 2);
            cell = row.CreateCell(1); cell.SetCellValue("Set Answer Rule");

            row = sheet.CreateRow(beginRow + 3);
            cell = row.CreateCell(1); cell.SetCellValue(string.Format("Correct choice = {0:n0}", correctValue));

            row = sheet.CreateRow(beginRow + 4);
            cell = row.CreateCell(1); cell.SetCellValue(string.Format("Incorrect choice = {0:n0}", incorrectValue));

            row = sheet.CreateRow(beginRow + 5);
            cell = row.CreateCell(1); cell.SetCellValue(string.Format("Penalty of out time reply = {0:n0}", penaltyValue));
        }

        /// <summary>
        /// Builds the "Answer_MultipleChoice" sheet: one row per respondent from a mode-1
        /// ReportModel, with No., ID, Name and Score columns followed by two sheet columns per
        /// question, the answer and the time taken. Rows 0 to 2 hold a three-level header and
        /// respondents start at row 3; merged regions are added last.
        /// </summary>
        private void BuildIndividualStandardMode(HSSFWorkbook workbook, List<Question> questions, List<QuestionItem> items, List<RegisterAnswer> registers)
        {
            // Any null list stops the sheet from being created; empty lists still produce a
            // header-only sheet.
            if (workbook == null || questions == null || items == null || registers == null) return;
          
            Sheet sheet = workbook.CreateSheet("Answer_MultipleChoice");
            if (sheet == null) return;
            
            //ReportModel
            short mode = 1;
            // ReportModel.Setup with mode 1 groups the answers into Columns (questions) and Rows
            // (respondents) that drive the whole layout below.
            ReportModel model = new ReportModel();
            model.Setup(mode, questions, items, registers);

            // One bold Arial 10 font is shared by the title and header styles; NPOI fonts and
            // styles are workbook-wide objects, so each builder creates its own.
            NPOI.SS.UserModel.IFont font = workbook.CreateFont();
            font.FontName = "Arial";
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)FontBoldWeight.Bold;

            // cell style
            CellStyle style = workbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            // Yellow, centred and bordered style for the top title cells.
            CellStyle titleStyle = workbook.CreateCellStyle();
            titleStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            titleStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            titleStyle.FillForegroundColor = HSSFColor.Yellow.Index;
            titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            titleStyle.BorderBottom = BorderStyle.Thin;
            titleStyle.BorderLeft = BorderStyle.Thin;
            titleStyle.BorderRight = BorderStyle.Thin;
            titleStyle.BorderTop = BorderStyle.Thin;
            titleStyle.SetFont(font);

            // Grey, bordered style for question headers and the per-respondent identity and score
            // cells.
            CellStyle headerStyle = workbook.CreateCellStyle();
            headerStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            headerStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headerStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
            headerStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            headerStyle.BorderBottom = BorderStyle.Thin;
            headerStyle.BorderLeft = BorderStyle.Thin;
            headerStyle.BorderRight = BorderStyle.Thin;
            headerStyle.BorderTop = BorderStyle.Thin;
            headerStyle.SetFont(font);

            // Each question contributes two sheet columns, so colCount (the question count) is
            // doubled when sizing the title merge.
            Row row0 = null, row1 = null, row2 = null, rowAnswer = null;
            Cell cell = null;
            int colCount = 0;

            if (model.Columns.Count > 0)
            {
                colCount = (int)model.Columns.Count;
            }
            else
            {
                colCount = 0;
            }

            // Columns are placed relative to REPORT_PERSON: +0 No., +1 ID, +2 Name, +3 Score, and
            // answers from +4.
            row0 = sheet.CreateRow(0);
            cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON); cell.CellStyle = titleStyle; cell.SetCellValue("No.");
            cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 1); cell.CellStyle = titleStyle; cell.SetCellValue("Audience");

            row1 = sheet.CreateRow(1);
            cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 1); cell.CellStyle = titleStyle; cell.SetCellValue("ID");
            // ID and Name columns are set about 15 characters wide.
            sheet.SetColumnWidth((int)ReportPosition.REPORT_PERSON + 1, 15 * 256);
            cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 2); cell.CellStyle = titleStyle; cell.SetCellValue("Name");
            sheet.SetColumnWidth((int)ReportPosition.REPORT_PERSON + 2, 15 * 256);
            cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 3); cell.CellStyle = titleStyle; cell.SetCellValue("Score");

            // These cells carry no text; they exist so the title style's fill and borders show
            // across the areas merged at the end of the method.
            cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 2); cell.CellStyle = titleStyle;
            cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 3); cell.CellStyle = titleStyle;
            cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 0);

            // Row 2 holds the answer-item sort order and the time limit for each question.
            row2 = sheet.CreateRow(2);
            cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 0); cell.CellStyle = titleStyle;
            cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 1); cell.CellStyle = titleStyle;
            cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 2); cell.CellStyle = titleStyle;
            cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 3);
            // The "Question/Answer" title is written only when there are questions; its row 0 span
            // is merged later.
            if (model.Columns.Count > 0)
            {
                cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 4); cell.CellStyle = titleStyle;
                cell.SetCellValue("Question/Answer");

                // numCells is the offset from the first answer column and grows by two per
                // question, e.g. the third question uses offsets 4 and 5.
                int numCells = 0;
                foreach (QuestionColumn column in model.Columns)
                {
                    // The first title cell already holds the caption; later ones are only styled
                    // so the merged title area looks uniform.
                    if (numCells > 0)
                    {
                        cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells); cell.CellStyle = headerStyle;
                    }

                    // Row 1 shows the question number above the answer column.
                    cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells); cell.CellStyle = headerStyle;
                    cell.SetCellValue(column.No);

                    // Row 2 under the answer column shows the answer item's SortOrder, or stays
                    // blank when the column has no answer item.
                    if (column.AnswerItem == null)
                    {
                        cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells); cell.CellStyle = headerStyle;
                        cell.SetCellValue(string.Empty);
                    }
                    else
                    {
                        int counts = column.AnswerItem.SortOrder;
                        cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells); cell.CellStyle = headerStyle;
                        cell.SetCellValue(counts);
                    }

                    // Row 1 over the time column ends up reading "Time(s)", because the later
                    // SetCellValue replaces the number written just before it.
                    cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = headerStyle;
                    cell.SetCellValue(column.No);
                    cell.SetCellValue("Time(s)");
                    // The time header cell is blank when QuestionTime is null or empty.
                    if (column.Question.QuestionTime == null)
                    {
                        cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = headerStyle;
                        cell.SetCellValue(string.Empty);
                    }
                    else if (column.Question.QuestionTime == string.Empty)
                    {
                        cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = headerStyle;
                        cell.SetCellValue(string.Empty);
                    }
                    else if (column.Question.TimerType == (int)QuestionTimerType.ByEachQuestion)
                    {
                        cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = headerStyle;
                        cell.SetCellValue(Convert.ToDouble(column.Question.QuestionTime));
                    }
                    else
                    {
                        // Otherwise the time header comes from the question's TimeInSecond value.
                        cell = row2.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = headerStyle;
                        cell.SetCellValue((double)column.Question.TimeInSecond);
                    }

                    // Two sheet columns per question: answer, then time.
                    numCells += 2;
                }
            }
            // Respondent rows start at sheet row 3, directly under the three header rows, in the
            // order of model.Rows.
            if (model.Rows.Count > 0)
            {
                int currentRow = 0;
                int rowCount = model.Rows.Count;

                foreach (RegisterRow registerRow in model.Rows)
                {
                    // currentRow counts respondents, so respondent n lands on row 3 + n.
                    rowAnswer = sheet.CreateRow(3 + currentRow);
                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON); cell.CellStyle = headerStyle;
                    cell.SetCellValue(registerRow.No);
                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 1); cell.CellStyle = headerStyle;
                    // The ID column shows CardID when it is not the empty string, otherwise
                    // ClientID.
                    string cardID = registerRow.CardID;
                    string clientID = registerRow.ClientID;
                    if (cardID != string.Empty)
                    {
                        cell.SetCellValue(cardID);
                    }
                    else
                    {
                        cell.SetCellValue(clientID);
                    }
                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 2); cell.CellStyle = headerStyle;
                    cell.SetCellValue(registerRow.FullName);
                    //answers
                    if (model.Columns.Count > 0)
                    {
                        int numCells = 0;
                        // Columns are walked in the same order as in the header loop, so numCells
                        // gives the same offsets as there.
                        foreach (QuestionColumn column in model.Columns)
                        {
                            AnswerData data = null;
                            string questionRowID = column.QuestionRowID;
                            // Looks the answer up by the question's row ID; a respondent with no
                            // entry gets a blank answer.
                            if (registerRow.Contains(questionRowID))
                            {
                                data = registerRow[questionRowID];
                            }
                            // An entry whose Answer prints as empty counts as 0, while a missing
                            // entry stays blank, so "answered with nothing" and "no answer"
                            // differ.
                            string answer = data == null ? string.Empty : data.Answer.ToString();
                            if (answer == string.Empty && data != null)
                            {
                                answer = "0";
                            }

                            cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells); cell.CellStyle = style;
                            if (answer != string.Empty)
                            {
                                cell.SetCellValue(Convert.ToDouble(answer));
                            }
                            else
                            {
                                cell.SetCellValue(string.Empty);
                            }


                            // Questions without a time limit, or not played yet, get a blank time
                            // cell even when the respondent answered.
                            if (string.IsNullOrEmpty(column.Question.QuestionTime))
                            {
                                cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = style;
                                cell.SetCellValue(string.Empty);
                            }
                            else
                            {
                                // A missing entry or an empty Difftime is shown as the full time
                                // limit, e.g. 30 for a 30-second question, rather than left blank.
                                string diffTime = data == null ? string.Empty : data.Difftime;
                                if (diffTime == string.Empty)
                                {
                                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = style;

                                    // Uses the same limit source as the header: QuestionTime for
                                    // per-question timers, otherwise TimeInSecond.
                                    if (column.Question.TimerType == (int)QuestionTimerType.ByEachQuestion)
                                    {
                                        cell.SetCellValue(Convert.ToDouble(column.Question.QuestionTime));
                                    }
                                    else
                                    {
                                        cell.SetCellValue((double)column.Question.TimeInSecond);
                                    }
                                }
                                else
                                {
                                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 4 + numCells + 1); cell.CellStyle = style;
                                    cell.SetCellValue(Convert.ToDouble(diffTime));
                                }
                            }

                            // Keeps answer and time cells paired, matching the header layout.
                            numCells += 2;
                        }

                    }

                    //score
                    string score = registerRow.TotalScore.ToString();
                    // A TotalScore that prints as empty is written as 0; any other value must
                    // parse as a double.
                    if (score == string.Empty)
                    {
                        score = "0";
                    }
                    // The score goes in REPORT_PERSON + 3, under the merged "Score" header, after
                    // the answer columns are filled.
                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 3); cell.CellStyle = headerStyle;
                    cell.SetCellValue(Convert.ToDouble(score));

                    currentRow++;
                }
            }



            // The title merge covers two columns per question, e.g. 3 questions span
            // REPORT_CONTENT to REPORT_CONTENT + 5; with no questions it is a single cell.
            if (colCount <= 0)
            {
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_CONTENT, (int)ReportPosition.REPORT_CONTENT));
            }
            else
            {
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_CONTENT, (int)ReportPosition.REPORT_CONTENT + (colCount * 2 - 1)));
            }
            
            // ID, Name and Score headers each span rows 1 and 2.
            sheet.AddMergedRegion(new CellRangeAddress(1, 2, (int)ReportPosition.REPORT_PERSON + 1, (int)ReportPosition.REPORT_PERSON + 1));
            sheet.AddMergedRegion(new CellRangeAddress(1, 2, (int)ReportPosition.REPORT_PERSON + 2, (int)ReportPosition.REPORT_PERSON + 2));
            sheet.AddMergedRegion(new CellRangeAddress(1, 2, (int)ReportPosition.REPORT_PERSON + 3, (int)ReportPosition.REPORT_PERSON + 3));
            // "Audience" spans the ID, Name and Score columns on row 0, and "No." spans all three
            // header rows.
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_PERSON + 1, (int)ReportPosition.REPORT_PERSON + 3));
            sheet.AddMergedRegion(new CellRangeAddress(0, 2, (int)ReportPosition.REPORT_PERSON, (int)ReportPosition.REPORT_PERSON));
        }

        /// <summary>
        /// Builds "Question_OpenedMode": for each statistic-type view it loads the question and its
        /// options, feeds filtered and rounded register answers into a StatisticModel, and writes
        /// one row of descriptive statistics. Below that row it writes a frequency-distribution
        /// table. Blocks follow each other down the sheet with one empty row between them.
        /// </summary>
        private void BuildSummaryOpenedMode(HSSFWorkbook workbook, List<QuestionView> qViews, List<RegisterAnswer> registers)
        {
            // Unlike the individual sheets, null registers are allowed here; each question then
            // gets statistics over no samples.
            if (workbook == null || qViews == null || qViews.Count <= 0) return;
            
            Sheet sheet = workbook.CreateSheet("Question_OpenedMode");
            if (sheet == null) return;

            // Same bold font, title and header styles as the other builders, plus a bordered
            // unfilled style2 for the table cells.
            NPOI.SS.UserModel.IFont font = workbook.CreateFont();
            font.FontName = "Arial";
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)FontBoldWeight.Bold;

            // cell style
            CellStyle style = workbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            CellStyle titleStyle = workbook.CreateCellStyle();
            titleStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            titleStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            titleStyle.FillForegroundColor = HSSFColor.Yellow.Index;
            titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            titleStyle.BorderBottom = BorderStyle.Thin;
            titleStyle.BorderLeft = BorderStyle.Thin;
            titleStyle.BorderRight = BorderStyle.Thin;
            titleStyle.BorderTop = BorderStyle.Thin;
            titleStyle.SetFont(font);

            CellStyle headerStyle = workbook.CreateCellStyle();
            headerStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            headerStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headerStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
            headerStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            headerStyle.BorderBottom = BorderStyle.Thin;
            headerStyle.BorderLeft = BorderStyle.Thin;
            headerStyle.BorderRight = BorderStyle.Thin;
            headerStyle.BorderTop = BorderStyle.Thin;
            headerStyle.SetFont(font);

            CellStyle style2 = workbook.CreateCellStyle();
            style2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            style2.BorderBottom = BorderStyle.Thin;
            style2.BorderLeft = BorderStyle.Thin;
            style2.BorderRight = BorderStyle.Thin;
            style2.BorderTop = BorderStyle.Thin;

            Row row = null;
            Cell cell = null;
            int rowIndex = 0;

            // Row 0 has S, Subject and a "Characteristic" caption whose area is merged across
            // columns 2 to 12 at the end; the extra cells only carry the style.
            row = sheet.CreateRow(0);
            cell = row.CreateCell(0); cell.CellStyle = titleStyle;
            cell.SetCellValue("S");
            cell = row.CreateCell(1); cell.CellStyle = titleStyle;
            cell.SetCellValue("Subject");
            // Subject about 40 characters wide, the first statistic column about 12.
            sheet.SetColumnWidth(1, 40 * 256);
            cell = row.CreateCell(2); cell.CellStyle = titleStyle;
            cell.SetCellValue("Characteristic");
            sheet.SetColumnWidth(2, 12 * 256);
            cell = row.CreateCell(3); cell.CellStyle = titleStyle;
            cell = row.CreateCell(4); cell.CellStyle = titleStyle;
            cell = row.CreateCell(5); cell.CellStyle = titleStyle;
            cell = row.CreateCell(6); cell.CellStyle = titleStyle;
            cell = row.CreateCell(7); cell.CellStyle = titleStyle;
            cell = row.CreateCell(8); cell.CellStyle = titleStyle;
            cell = row.CreateCell(9); cell.CellStyle = titleStyle;
            cell = row.CreateCell(10); cell.CellStyle = titleStyle;
            cell = row.CreateCell(11); cell.CellStyle = titleStyle;
            cell = row.CreateCell(12); cell.CellStyle = titleStyle;

            // Row 1 names the eleven statistics in the column order used for each question row
            // below.
            row = sheet.CreateRow(1);
            cell = row.CreateCell(0); cell.CellStyle = titleStyle;
            cell = row.CreateCell(1); cell.CellStyle = titleStyle;
            cell = row.CreateCell(2); cell.CellStyle = titleStyle;
            cell.SetCellValue("Min");
            cell = row.CreateCell(3); cell.CellStyle = titleStyle;
            cell.SetCellValue("Max");
            cell = row.CreateCell(4); cell.CellStyle = titleStyle;
            cell.SetCellValue("Range");
            cell = row.CreateCell(5); cell.CellStyle = titleStyle;
            cell.SetCellValue("Count");
            cell = row.CreateCell(6); cell.CellStyle = titleStyle;
            cell.SetCellValue("Avg");
            cell = row.CreateCell(7); cell.CellStyle = titleStyle;
            cell.SetCellValue("Sum");
            cell = row.CreateCell(8); cell.CellStyle = titleStyle;
            cell.SetCellValue("MeanDev");
            cell = row.CreateCell(9); cell.CellStyle = titleStyle;
            cell.SetCellValue("StdDev");
            cell = row.CreateCell(10); cell.CellStyle = titleStyle;
            cell.SetCellValue("Variance");
            cell = row.CreateCell(11); cell.CellStyle = titleStyle;
            cell.SetCellValue("Median");
            cell = row.CreateCell(12); cell.CellStyle = titleStyle;
            cell.SetCellValue("Mode");

            // Question blocks start at row 2, under the two header rows.
            rowIndex = 2;

            Question question = null;
            OpenedModeOption option = null;
            List<RegisterAnswer> values = null;
            StatisticModel model = null;
            // model, question, option and values are reassigned for every statistic view, so
            // nothing carries over between questions.
            foreach (QuestionView qView in qViews)
            {
                // not question type Opened mode.
                if (qView.QuestionType != (int)ModeType.Statistic) continue;
                // A fresh StatisticModel per question, so samples from one question never mix with
                // another's.
                model = new StatisticModel();
                // Both lookups use the view's QuestionRowID; either may come back null and is
                // checked before use.
                question = TelreTorDatabase.Instance.GetQuestion(qView.QuestionRowID);
                option = TelreTorDatabase.Instance.GetStatisticParameters(qView.QuestionRowID);
                if (option != null)
                {
                    // With options, the class width and digit count come from ClassInterval and
                    // DecimalPlaces; BoundMargin 0 and Decimals 4 are the same in both branches.
                    model.FrequencyDistribution.Parameters.RangeInterval = option.ClassInterval;
                    model.FrequencyDistribution.Parameters.BoundMargin = 0;
                    model.FrequencyDistribution.Parameters.Decimals = 4;
                    model.FrequencyDistribution.Parameters.MaximumDigitAllowForData = option.DecimalPlaces;
                }
                else
                {
                    // Without options, width-1 intervals and zero digits are used.
                    model.FrequencyDistribution.Parameters.RangeInterval = 1;
                    model.FrequencyDistribution.Parameters.BoundMargin = 0;
                    model.FrequencyDistribution.Parameters.Decimals = 4;
                    model.FrequencyDistribution.Parameters.MaximumDigitAllowForData = 0;
                }
                // values stays null when there are no registers, which leaves the model with no
                // samples.
                values = null;
                if (registers != null && registers.Count > 0)
                {
                    // Picks this question's answers, skipping null entries.
                    values = registers.FindAll(delegate(RegisterAnswer value) { return value != null ? value.QuestionRowID == qView.QuestionRowID : false; });
                }
                if (values != null && values.Count > 0)
                {
                    foreach (RegisterAnswer value in values)
                    {
                        // When the question record is missing, the raw answer is added with no
                        // range filter and no rounding.
                        decimal answerValue = value.AnswerValue;
                        if (question != null)
                        {
                            // Without options the accepted range defaults to 0..9999.
                            decimal minAnswer = option != null ? option.MinAnswer : 0;
                            decimal maxAnswer = option != null ? option.MaxAnswer : 9999;
                            // Out-of-range answers are dropped only when both bounds are
                            // non-negative and differ, e.g. min 1, max 10 drops 12; equal bounds
                            // such as 0 and 0 turn the filter off.
                            if (minAnswer >= 0 && maxAnswer >= 0 && minAnswer != maxAnswer && (value.AnswerValue < minAnswer || value.AnswerValue > maxAnswer))
                            {
                                continue;
                            }
                            // Rounds to the 4 decimals set above with decimal.Round's default
                            // half-to-even rule, so 2.00005 becomes 2.0000.
                            answerValue = decimal.Round(value.AnswerValue, model.FrequencyDistribution.Parameters.Decimals);
                        }
                        model.Samples.Add(answerValue);
                    }
                }
                // Calculate fills the Characteristics, Modes and Intervals that are read below; it
                // runs even with no samples.
                model.Calculate();

                // view data
                row = sheet.CreateRow(rowIndex);
                // The label follows the same rule as the other summaries: QText with QID appended
                // when the text is not blank.
                cell = row.CreateCell(0);
                cell.CellStyle = style;
                if (qView.QText.Trim() != string.Empty)
                {
                    cell.SetCellValue(string.Format("{0}{1}", qView.QText, qView.QID));
                }
                else
                {
                    cell.SetCellValue(qView.QText);
                }
                cell = row.CreateCell(1);
                cell.SetCellValue(qView.DisplayText);
                cell = row.CreateCell(2);
                cell.CellStyle = style;
                // The statistics are held as decimals and converted to doubles because NPOI
                // numeric cells store doubles.
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Minimum));
                cell = row.CreateCell(3);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Maximum));
                cell = row.CreateCell(4);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Range));
                cell = row.CreateCell(5);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Count));
                cell = row.CreateCell(6);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Average));
                cell = row.CreateCell(7);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Sum));
                cell = row.CreateCell(8);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.MeanDeviation));
                cell = row.CreateCell(9);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.StandardDeviation));
                cell = row.CreateCell(10);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Variance));
                cell = row.CreateCell(11);
                cell.CellStyle = style;
                cell.SetCellValue(Convert.ToDouble(model.FrequencyDistribution.Characteristics.Median));
                cell = row.CreateCell(12);
                cell.CellStyle = style;
                // All modes are joined into one text cell as "value[count]" with comma separators,
                // e.g. "3[5], 4[5]"; a null Modes leaves the cell empty.
                if (model.FrequencyDistribution.Modes != null)
                {
                    string modes = string.Empty;
                    int mcount = 0;
                    int mmax = model.FrequencyDistribution.Modes.Count;
                    foreach (FrequencyDistribution.TableMode mode in model.FrequencyDistribution.Modes)
                    {
                        modes += string.Format("{0}[{1}]", mode.Value, mode.Count);
                        // The separator goes after every mode except the last.
                        if (mcount < mmax - 1)
                        {
                            modes += ", ";
                        }
                        mcount++;
                    }
                    cell.SetCellValue(modes);
                }

                // The frequency table starts on the next row with a grey "Frequency Distribution"
                // title.
                rowIndex++;
                row = sheet.CreateRow(rowIndex);
                cell = row.CreateCell(0);
                cell.CellStyle = style;
                cell = row.CreateCell(1);
                cell.CellStyle = headerStyle;
                cell.SetCellValue("Frequency Distribution");
                cell = row.CreateCell(2);
                cell.CellStyle = headerStyle;
                rowIndex++;
                row = sheet.CreateRow(rowIndex);
                cell = row.CreateCell(0);
                cell.CellStyle = style;
                cell = row.CreateCell(1);
                cell.CellStyle = headerStyle;
                cell.SetCellValue("Interval");
                cell = row.CreateCell(2);
                cell.CellStyle = headerStyle;
                cell.SetCellValue("Frequency");
                // After rowIndex moved on, rowIndex - 1 is the title row, which is merged over
                // columns REPORT_PERSON + 1 and + 2.
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex - 1, rowIndex - 1, (int)ReportPosition.REPORT_PERSON + 1, (int)ReportPosition.REPORT_PERSON + 2));
                rowIndex++;

                // One row per interval with its RealBound as text and its frequency as a number.
                foreach (FrequencyDistribution.TableInterval interval in model.FrequencyDistribution.Intervals)
                {
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.CellStyle = style;
                    cell = row.CreateCell(1);
                    cell.CellStyle = style2;
                    cell.SetCellValue(interval.RealBound.ToString());
                    cell = row.CreateCell(2);
                    cell.CellStyle = style2;
                    cell.SetCellValue(Convert.ToDouble(interval.Frequency));
                    rowIndex++;
                }
                // Skips one row so an empty row separates blocks; the row created here is where
                // the next question's block starts.
                rowIndex++;
                row = sheet.CreateRow(rowIndex);
                cell = row.CreateCell(0);
                cell.CellStyle = style;
            }

            // S and Subject span both header rows, and the Characteristic title spans
            // REPORT_PERSON + 2 to + 12, the eleven statistic columns.
            sheet.AddMergedRegion(new CellRangeAddress(0, 1, (int)ReportPosition.REPORT_PERSON, (int)ReportPosition.REPORT_PERSON));
            sheet.AddMergedRegion(new CellRangeAddress(0, 1, (int)ReportPosition.REPORT_PERSON + 1, (int)ReportPosition.REPORT_PERSON + 1));
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_PERSON + 2, (int)ReportPosition.REPORT_PERSON + 12));
        }

        /// <summary>
        /// Builds "Answer_OpenedMode" from a mode-2 ReportModel: one row per respondent with No.,
        /// ID and Name, then one numeric answer column per question. There are no time or score
        /// columns; the two header rows are followed by data from row 2.
        /// </summary>
        private void BuildIndividualOpenedMode(HSSFWorkbook workbook, List<Question> questions, List<QuestionItem> items, List<RegisterAnswer> registers)
        {
            // Any null list means no sheet is created.
            if (workbook == null || questions == null || items == null || registers == null) return;
            
            Sheet sheet = workbook.CreateSheet("Answer_OpenedMode");
            if (sheet == null) return;

            //ReportModel
            short mode = 2;
            ReportModel model = new ReportModel();
            // Mode 2 selects the opened-mode questions and answers that become Columns and Rows.
            model.Setup(mode, questions, items, registers);

            NPOI.SS.UserModel.IFont font = workbook.CreateFont();
            font.FontName = "Arial";
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)FontBoldWeight.Bold;

            // cell style
            CellStyle style = workbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            CellStyle titleStyle = workbook.CreateCellStyle();
            titleStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            titleStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            titleStyle.FillForegroundColor = HSSFColor.Yellow.Index;
            titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            titleStyle.BorderBottom = BorderStyle.Thin;
            titleStyle.BorderLeft = BorderStyle.Thin;
            titleStyle.BorderRight = BorderStyle.Thin;
            titleStyle.BorderTop = BorderStyle.Thin;
            titleStyle.SetFont(font);

            CellStyle headerStyle = workbook.CreateCellStyle();
            headerStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            headerStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headerStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
            headerStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            headerStyle.BorderBottom = BorderStyle.Thin;
            headerStyle.BorderLeft = BorderStyle.Thin;
            headerStyle.BorderRight = BorderStyle.Thin;
            headerStyle.BorderTop = BorderStyle.Thin;
            headerStyle.SetFont(font);

            Row row0 = null, row1 = null, rowAnswer = null;
            Cell cell = null;
            int colCount = 0;

            // Here colCount equals the number of sheet columns for answers, one per question.
            if (model.Columns.Count > 0)
            {
                colCount = (int)model.Columns.Count;
            }
            else
            {
                colCount = 0;
            }

            // No., ID and Name sit at REPORT_PERSON + 0, + 1 and + 2; answers begin at + 3.
            row0 = sheet.CreateRow(0);
            cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON); cell.CellStyle = titleStyle; cell.SetCellValue("No.");
            cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 1); cell.CellStyle = titleStyle; cell.SetCellValue("Audience");

            row1 = sheet.CreateRow(1);
            cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 1); cell.CellStyle = titleStyle; cell.SetCellValue("ID");
            sheet.SetColumnWidth((int)ReportPosition.REPORT_PERSON + 1, 15 * 256);
            cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 2); cell.CellStyle = titleStyle; cell.SetCellValue("Name");
            sheet.SetColumnWidth((int)ReportPosition.REPORT_PERSON + 2, 15 * 256);

            // Styled filler cells, so the merged title areas show their fill and borders.
            cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 2); cell.CellStyle = titleStyle;
            cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 0);

            // The "Question" title is written only when there are questions; its merge is added at
            // the end.
            if (model.Columns.Count > 0)
            {
                cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 3); cell.CellStyle = titleStyle;
                cell.SetCellValue("Question");

                // numCells counts questions here, one sheet column each.
                int numCells = 0;
                foreach (QuestionColumn column in model.Columns)
                {
                    if (numCells > 0)
                    {
                        cell = row0.CreateCell((int)ReportPosition.REPORT_PERSON + 3 + numCells); cell.CellStyle = headerStyle;
                    }

                    // Row 1 shows each question's number above its answer column.
                    cell = row1.CreateCell((int)ReportPosition.REPORT_PERSON + 3 + numCells); cell.CellStyle = headerStyle;
                    cell.SetCellValue(column.No);
                    numCells++;
                }
            }
            // Respondents fill rows 2 upwards in model.Rows order.
            if (model.Rows.Count > 0)
            {
                int currentRow = 0;
                int rowCount = model.Rows.Count;

                foreach (RegisterRow registerRow in model.Rows)
                {
                    rowAnswer = sheet.CreateRow(2 + currentRow);
                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON); cell.CellStyle = headerStyle;
                    cell.SetCellValue(registerRow.No);
                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 1);cell.CellStyle = headerStyle;
                    String cardID = registerRow.CardID;
                    string clientID = registerRow.ClientID;
                    // The ID column shows CardID unless it is the empty string, then ClientID.
                    if (cardID != string.Empty)
                    {
                        cell.SetCellValue(cardID);
                    }
                    else
                    {
                        cell.SetCellValue(clientID);
                    }
                    cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 2); cell.CellStyle = headerStyle;
                    cell.SetCellValue(registerRow.FullName);
                    //answers
                    if (model.Columns.Count > 0)
                    {
                        int numCells = 0;
                        foreach (QuestionColumn column in model.Columns)
                        {
                            AnswerData data = null;
                            string questionRowID = column.QuestionRowID;
                            if (registerRow.Contains(questionRowID))
                            {
                                data = registerRow[questionRowID];
                            }
                            // As on the multiple-choice sheet, an entry whose Answer prints as
                            // empty becomes 0, and a missing entry stays blank.
                            string answer = data == null ? string.Empty : data.Answer.ToString();
                            if (answer == string.Empty && data != null)
                            {
                                answer = "0";
                            }

                            cell = rowAnswer.CreateCell((int)ReportPosition.REPORT_PERSON + 3 + numCells); cell.CellStyle = style;
                            if (answer != string.Empty)
                            {
                                cell.SetCellValue(Convert.ToDouble(answer));
                            }
                            else
                            {
                                cell.SetCellValue(string.Empty);
                            }

                            numCells++;
                        }

                    }

                    currentRow++;
                }

            }



            // The title merge spans one column per question, e.g. 4 questions span REPORT_CONTENT2
            // to REPORT_CONTENT2 + 3.
            if (colCount <= 0)
            {
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_CONTENT2, (int)ReportPosition.REPORT_CONTENT2));
            }
            else
            {
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_CONTENT2, (int)ReportPosition.REPORT_CONTENT2 + colCount - 1));
            }

            // "Audience" spans ID and Name on row 0, and "No." spans both header rows.
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_PERSON + 1, (int)ReportPosition.REPORT_PERSON + 2));
            sheet.AddMergedRegion(new CellRangeAddress(0, 1, (int)ReportPosition.REPORT_PERSON, (int)ReportPosition.REPORT_PERSON));
        }

        /// <summary>
        /// Builds "Question_PiorityMode" from a Report2DModel in simple 2D table mode and returns
        /// that model for the individual sheet. For each group, the X axis and then the Y axis get
        /// a block: question and choice labels, a row of pair numbers with "Total", counts per
        /// choice and pair, and a Summary row of column totals. A blank row follows each block.
        /// </summary>
        private Report2DModel BuildSummaryPiorityMode(HSSFWorkbook workbook, List<QuestionView> qViews, List<PiorityModeOption> options, List<Question> questions, List<QuestionItem> items, List<RegisterAnswer> registers)
        {
            // Only a null workbook is checked before the sheet is created.
            if (workbook == null) return null;
            
            Sheet sheet = workbook.CreateSheet("Question_PiorityMode");
            // Any null list leaves the just-created sheet empty and returns null, which also makes
            // BuildIndividualPiorityMode skip its sheet.
            if (sheet == null || qViews == null || options == null || questions == null || items == null || registers == null) return null;

            NPOI.SS.UserModel.IFont font = workbook.CreateFont();
            font.FontName = "Arial";
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)FontBoldWeight.Bold;

            // cell style
            CellStyle style = workbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            CellStyle titleStyle = workbook.CreateCellStyle();
            titleStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            titleStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            titleStyle.FillForegroundColor = HSSFColor.Yellow.Index;
            titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            titleStyle.BorderBottom = BorderStyle.Thin;
            titleStyle.BorderLeft = BorderStyle.Thin;
            titleStyle.BorderRight = BorderStyle.Thin;
            titleStyle.BorderTop = BorderStyle.Thin;
            titleStyle.SetFont(font);

            CellStyle headerStyle = workbook.CreateCellStyle();
            headerStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            headerStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headerStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
            headerStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            headerStyle.BorderBottom = BorderStyle.Thin;
            headerStyle.BorderLeft = BorderStyle.Thin;
            headerStyle.BorderRight = BorderStyle.Thin;
            headerStyle.BorderTop = BorderStyle.Thin;
            headerStyle.SetFont(font);

            // Bordered, unfilled style for count and summary cells.
            CellStyle style2 = workbook.CreateCellStyle();
            style2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            style2.BorderBottom = BorderStyle.Thin;
            style2.BorderLeft = BorderStyle.Thin;
            style2.BorderRight = BorderStyle.Thin;
            style2.BorderTop = BorderStyle.Thin;

            Row row = null;
            Cell cell = null;
            int cellIndex = 0;

            // Row 0 holds S, Subject and an "Answer Times/Count" title that is widened at the end
            // to cover the widest block.
            row = sheet.CreateRow(0);
            cell = row.CreateCell(0); cell.CellStyle = titleStyle;
            cell.SetCellValue("S");
            cell = row.CreateCell(1); cell.CellStyle = titleStyle;
            cell.SetCellValue("Subject");
            sheet.SetColumnWidth(1, 40 * 256);
            cell = row.CreateCell(2); cell.CellStyle = titleStyle;
            cell.SetCellValue("Answer Times/Count");

            // rowIndex is the next free sheet row, shared by all blocks in order.
            int rowIndex = 1;
            List<QuestionView> values = null;
            TelreTor.Models.QuestionAxis axis = null;
            TelreTor.Models.Report2DModel model = new TelreTor.Models.Report2DModel();
            // Setup with Simple2DTableMode groups the questions into X/Y axis pairs; Groups is
            // copied to an array before iterating.
            model.Setup((int)TelreTor.Models.StatisticCompareModes.Simple2DTableMode, options, questions, items, registers);
            TelreTor.Models.QuestionSet[] set = model.Groups.ToArray();
            if (set != null && set.Length != 0)
            {
                // Each group can contribute up to two blocks, X first, then Y.
                foreach (TelreTor.Models.QuestionSet group in set)
                {
                    if (group.X != null)
                    {
                        axis = group.X;
                        // sumChoice holds per-pair column totals for this block only; its key is
                        // the zero-based pair index.
                        Dictionary<int, int> sumChoice = new Dictionary<int, int>();
                        // The block covers the views sharing the axis's QuestionRowID, such as the
                        // question view and its choice views.
                        values = qViews.FindAll(delegate(QuestionView value) { return value != null ? value.QuestionRowID == axis.QuestionRowID : false; });
                        // Labels are written first on rows rowIndex onwards; the counts below
                        // reuse these rows through GetRow, which needs the rows to exist.
                        int insertRow = rowIndex;
                        if (values != null && values.Count > 0)
                        {
                            foreach (QuestionView view in values)
                            {
                                row = sheet.CreateRow(insertRow);
                                cell = row.CreateCell(0);
                                cell.CellStyle = style;
                                if (view.QText.Trim() != string.Empty)
                                {
                                    cell.SetCellValue(string.Format("{0}{1}", view.QText, view.QID));
                                }
                                else
                                {
                                    cell.SetCellValue(view.QText);
                                }
                                cell = row.CreateCell(1); cell.SetCellValue(view.DisplayText);

                                insertRow++;
                            }
                        }
                        // The first label row also receives the pair-number header, so the first
                        // matching view is expected to be the question's own view.
                        row = sheet.GetRow(rowIndex);
                        if (axis.Pairs != null)
                        {
                            // cellIndex keeps the largest pair count seen so far, which sizes the
                            // row 0 title.
                            cellIndex = Math.Max(axis.Pairs.Count, cellIndex);
                            for (int i = 0; i < axis.Pairs.Count; i++)
                            {
                                cell = row.CreateCell(2 + i); cell.CellStyle = headerStyle;
                                cell.SetCellValue(i + 1);
                            }
                            // Pair numbers 1..n go in columns 2..n+1, and "Total" follows in
                            // column 2 + n.
                            cell = row.CreateCell(2 + axis.Pairs.Count); cell.CellStyle = headerStyle;
                            cell.SetCellValue("Total");
                        }
                        // Count rows start one row below the header row.
                        rowIndex++;

                        // fill in data
                        if (axis != null && values != null && values.Count > 0)
                        {
                            foreach (QuestionView view in values)
                            {
                                // Only choice views get count rows, and rowIndex advances only for
                                // them, so count i lands on the label row of the i-th choice view
                                // after the question view.
                                if (view.ItemType != (int)QuestionItemType.Question)
                                {
                                    int total = 0;
                                    row = sheet.GetRow(rowIndex);
                                    for (int i = 0; i < axis.Pairs.Count; i++)
                                    {
                                        int subIndex = view.QSubID;
                                        // GetCounter takes the one-based pair number and the
                                        // choice's QSubID; -1 is treated as "no count" and gives
                                        // an empty styled cell.
                                        int counter = axis.GetCounter(i + 1, subIndex);
                                        if (counter == -1)
                                        {
                                            cell = row.CreateCell(2 + i); cell.CellStyle = style2;
                                        }
                                        else
                                        {
                                            cell = row.CreateCell(2 + i); cell.CellStyle = style2;
                                            cell.SetCellValue(counter);
                                            total += counter;
                                            // Column totals build up in sumChoice, while total
                                            // sums the row, e.g. counts 2 and 3 give a row Total
                                            // of 5.
                                            if (!sumChoice.ContainsKey(i))
                                            {
                                                sumChoice.Add(i, 0);
                                            }
                                            sumChoice[i] += counter;
                                        }
                                    }
                                    // The row total goes in the Total column, after the last pair.
                                    cell = row.CreateCell(2 + axis.Pairs.Count); cell.CellStyle = style2;
                                    cell.SetCellValue(total);
                                    rowIndex++;
                                }
                            }
                        }
                        // The Summary row sits right below the last count row and lists each
                        // pair's column total plus a grand total.
                        row = sheet.CreateRow(rowIndex);
                        if (axis != null && axis.Pairs != null && axis.Pairs.Count > 0)
                        {
                            int total = 0;
                            cell = row.CreateCell(1); cell.CellStyle = style2;
                            cell.SetCellValue("Summary");
                            for (int i = 0; i < axis.Pairs.Count; i++)
                            {
                                // A pair that never had a count shows 0 here rather than a blank.
                                int value = sumChoice.ContainsKey(i) ? sumChoice[i] : 0;
                                cell = row.CreateCell(2 + i); cell.CellStyle = style2;
                                cell.SetCellValue(value);
                                total += value;
                            }
                            cell = row.CreateCell(2 + axis.Pairs.Count); cell.CellStyle = style2;
                            cell.SetCellValue(total);
                        }
                        // Summary row, then one empty styled row before the next block.
                        rowIndex++;
                        row = sheet.CreateRow(rowIndex);
                        cell = row.CreateCell(0);
                        cell.CellStyle = style;
                        rowIndex++;
                    }
                    // The Y block repeats the X block exactly, continuing from the current
                    // rowIndex with its own sumChoice.
                    if (group.Y != null)
                    {
                        axis = group.Y;
                        // A fresh dictionary keeps Y's column totals apart from X's.
                        Dictionary<int, int> sumChoice = new Dictionary<int, int>();
                        values = qViews.FindAll(delegate(QuestionView value) { return value != null ? value.QuestionRowID == axis.QuestionRowID : false; });
                        int insertRow = rowIndex;
                        if (values != null && values.Count > 0)
                        {
                            foreach (QuestionView view in values)
                            {
                                row = sheet.CreateRow(insertRow);
                                cell = row.CreateCell(0);
                                cell.CellStyle = style;
                                if (view.QText.Trim() != string.Empty)
                                {
                                    cell.SetCellValue(string.Format("{0}{1}", view.QText, view.QID));
                                }
                                else
                                {
                                    cell.SetCellValue(view.QText);
                                }
                                cell = row.CreateCell(1); cell.SetCellValue(view.DisplayText);

                                insertRow++;
                            }
                        }

                        // The Y header also goes on the first label row written for this axis.
                        row = sheet.GetRow(rowIndex);
                        if (axis.Pairs != null)
                        {
                            cellIndex = Math.Max(axis.Pairs.Count, cellIndex);
                            for (int i = 0; i < axis.Pairs.Count; i++)
                            {
                                cell = row.CreateCell(2 + i); cell.CellStyle = headerStyle;
                                cell.SetCellValue(i + 1);
                            }
                            cell = row.CreateCell(2 + axis.Pairs.Count); cell.CellStyle = headerStyle;
                            cell.SetCellValue("Total");
                        }
                        // Count rows for Y start one row below its header row.
                        rowIndex++;

                        // fill in data
                        if (axis != null && values != null && values.Count > 0)
                        {
                            foreach (QuestionView view in values)
                            {
                                // Same choice-view filter and row advance as the X block.
                                if (view.ItemType != (int)QuestionItemType.Question)
                                {
                                    int total = 0;
                                    row = sheet.GetRow(rowIndex);
                                    for (int i = 0; i < axis.Pairs.Count; i++)
                                    {
                                        int subIndex = view.QSubID;
                                        int counter = axis.GetCounter(i + 1, subIndex);
                                        if (counter == -1)
                                        {
                                            cell = row.CreateCell(2 + i); cell.CellStyle = style2;
                                        }
                                        else
                                        {
                                            cell = row.CreateCell(2 + i); cell.CellStyle = style2;
                                            cell.SetCellValue(counter);
                                            total += counter;
                                            if (!sumChoice.ContainsKey(i))
                                            {
                                                sumChoice.Add(i, 0);
                                            }
                                            sumChoice[i] += counter;
                                        }
                                    }
                                    cell = row.CreateCell(2 + axis.Pairs.Count); cell.CellStyle = style2;
                                    cell.SetCellValue(total);
                                    rowIndex++;
                                }
                            }
                        }
                        // Y's Summary row, built from its own column totals.
                        row = sheet.CreateRow(rowIndex);
                        if (axis != null && axis.Pairs != null && axis.Pairs.Count > 0)
                        {
                            int total = 0;
                            cell = row.CreateCell(1); cell.CellStyle = style2;
                            cell.SetCellValue("Summary");
                            for (int i = 0; i < axis.Pairs.Count; i++)
                            {
                                int value = sumChoice.ContainsKey(i) ? sumChoice[i] : 0;
                                cell = row.CreateCell(2 + i); cell.CellStyle = style2;
                                cell.SetCellValue(value);
                                total += value;
                            }
                            cell = row.CreateCell(2 + axis.Pairs.Count); cell.CellStyle = style2;
                            cell.SetCellValue(total);
                        }
                        // One empty styled row closes the Y block.
                        rowIndex++;
                        row = sheet.CreateRow(rowIndex);
                        cell = row.CreateCell(0);
                        cell.CellStyle = style;
                        rowIndex++;
                    }
                }
            }
            // Styles row 0 from column 3 through 2 + cellIndex, so with column 2 the title covers
            // every pair column plus Total of the widest block.
            for (int i = 0; i < cellIndex; i++)
            {
                row = sheet.GetRow(0);
                cell = row.CreateCell(3 + i); cell.CellStyle = titleStyle;
            }

            // The merge spans cellIndex + 1 columns, one per pair plus Total, e.g. 4 columns for a
            // widest axis of 3 pairs.
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_APPEND, (int)ReportPosition.REPORT_APPEND + cellIndex));
            
            // The populated model is handed back so the individual sheet uses the same groups and
            // rows.
            return model;
        }

        /// <summary>
        /// Builds "Answer_PiorityMode" from the Report2DModel returned by the summary builder: a
        /// four-row header (title, group number, X/Y axis, pair numbers) and one row per
        /// respondent. For each group it writes the X answers and then the Y answers, one column
        /// per pair, or a single blank column for an axis without pairs. White cells mark X,
        /// lemon-chiffon cells mark Y, and black or red text shows whether an answer matches one of
        /// its pair's indexes.
        /// </summary>
        private void BuildIndividualPiorityMode(HSSFWorkbook workbook, Report2DModel model, List<RegisterAnswer> registers)
        {
            // A null model, as returned when the summary had null inputs, means no sheet; the
            // registers argument is not read here.
            if (workbook == null || model == null) return;

            Sheet sheet = workbook.CreateSheet("Answer_PiorityMode");
            if (sheet == null) return;

            // Bold font for headers, plain black font for matching answers, plain red font for the
            // others.
            NPOI.SS.UserModel.IFont font = workbook.CreateFont();
            font.FontName = "Arial";
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)FontBoldWeight.Bold;

            NPOI.SS.UserModel.IFont font4 = workbook.CreateFont();
            font4.FontName = "Arial";
            font4.FontHeightInPoints = 10;
            font4.Color = HSSFColor.Black.Index;

            NPOI.SS.UserModel.IFont font5 = workbook.CreateFont();
            font5.FontName = "Arial";
            font5.FontHeightInPoints = 10;
            font5.Color = HSSFColor.Red.Index;

            // cell style
            CellStyle style = workbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            // White-filled style for X-axis columns whose axis has no pairs; the alignment lines
            // above are set twice with the same values.
            style.FillForegroundColor = HSSFColor.White.Index;
            style.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;

            // strikeStyle is the lemon-chiffon counterpart used for a pairless Y axis; the style2,
            // strikeStyle2, style3 and strikeStyle3 below combine white or lemon fill with black
            // or red text.
            CellStyle strikeStyle = workbook.CreateCellStyle();
            strikeStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            strikeStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            strikeStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            strikeStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            strikeStyle.FillForegroundColor = HSSFColor.LemonChiffon.Index;
            strikeStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;

            CellStyle style2 = workbook.CreateCellStyle();
            style2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            style2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            style2.FillForegroundColor = HSSFColor.White.Index;
            style2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            style2.SetFont(font4);

            CellStyle strikeStyle2 = workbook.CreateCellStyle();
            strikeStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            strikeStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            strikeStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            strikeStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            strikeStyle2.FillForegroundColor = HSSFColor.LemonChiffon.Index;
            strikeStyle2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            strikeStyle2.SetFont(font4);

            CellStyle style3 = workbook.CreateCellStyle();
            style3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            style3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            style3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            style3.FillForegroundColor = HSSFColor.White.Index;
            style3.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            style3.SetFont(font5);

            CellStyle strikeStyle3 = workbook.CreateCellStyle();
            strikeStyle3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            strikeStyle3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            strikeStyle3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            strikeStyle3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            strikeStyle3.FillForegroundColor = HSSFColor.LemonChiffon.Index;
            strikeStyle3.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            strikeStyle3.SetFont(font5);

            // Yellow, centred, bold header style for all four header rows.
            CellStyle headerStyle = workbook.CreateCellStyle();
            headerStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headerStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headerStyle.FillForegroundColor = HSSFColor.Yellow.Index;
            headerStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            headerStyle.BorderBottom = BorderStyle.Thin;
            headerStyle.BorderLeft = BorderStyle.Thin;
            headerStyle.BorderRight = BorderStyle.Thin;
            headerStyle.BorderTop = BorderStyle.Thin;
            headerStyle.SetFont(font);

            // Grey style for the No., ID and Name cells of each respondent.
            CellStyle headerStyle2 = workbook.CreateCellStyle();
            headerStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.General;
            headerStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headerStyle2.FillForegroundColor = HSSFColor.Grey25Percent.Index;
            headerStyle2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            headerStyle2.BorderBottom = BorderStyle.Thin;
            headerStyle2.BorderLeft = BorderStyle.Thin;
            headerStyle2.BorderRight = BorderStyle.Thin;
            headerStyle2.BorderTop = BorderStyle.Thin;
            headerStyle2.SetFont(font);

            Row row0 = null, row1 = null, row2 = null, row3 = null, rowAnswer = null;
            Cell cell = null;
            int colCount = 0;

            // colCount is the total answer-column width: each axis counts its pair count, or 1
            // when it has no pairs.
            if (model.Groups.Count <= 0)
            {
                colCount = 0;
            }
            else
            {
                colCount = 0;
                // Every group is expected to have both X and Y set, since both are read without a
                // null check throughout this method.
                foreach (QuestionSet set in model.Groups)
                {
                    colCount += set.X.Pairs != null ? set.X.Pairs.Count : 1;
                    colCount += set.Y.Pairs != null ? set.Y.Pairs.Count : 1;
                }
            }

            // All four header rows are created up front because the group loop fills cells across
            // them.
            row0 = sheet.CreateRow(0);
            row1 = sheet.CreateRow(1);
            row2 = sheet.CreateRow(2);
            row3 = sheet.CreateRow(3);
            // No. goes in column 0, Audience over columns 1 and 2, and ID and Name on row 2; the
            // cells without text are styled for the merges at the end.
            cell = row0.CreateCell(0);cell.CellStyle = headerStyle;
            cell.SetCellValue("No.");
            cell = row1.CreateCell(0); cell.CellStyle = headerStyle;
            cell = row2.CreateCell(0); cell.CellStyle = headerStyle;
            cell = row3.CreateCell(0); cell.CellStyle = headerStyle;
            cell = row0.CreateCell(1); cell.CellStyle = headerStyle;
            cell.SetCellValue("Audience");
            cell = row0.CreateCell(2); cell.CellStyle = headerStyle;
            cell = row1.CreateCell(1); cell.CellStyle = headerStyle;
            cell = row1.CreateCell(2); cell.CellStyle = headerStyle;
            cell = row2.CreateCell(1); cell.CellStyle = headerStyle;
            cell.SetCellValue("ID");
            cell = row3.CreateCell(1); cell.CellStyle = headerStyle;
            cell = row2.CreateCell(2); cell.CellStyle = headerStyle;
            cell.SetCellValue("Name");
            cell = row3.CreateCell(2); cell.CellStyle = headerStyle;
            // The title starts at column 3, where the answer columns begin.
            cell = row0.CreateCell(3); cell.CellStyle = headerStyle;
            cell.SetCellValue("Group/Question(X/Y)/Times");
            sheet.SetColumnWidth(1, 15 * 256);
            sheet.SetColumnWidth(2, 15 * 256);
            
            if (model.Groups.Count > 0)
            {
                // _last is the running column offset of the current group from column 3; last is
                // reused later to walk the groups backwards when merging.
                int sizeX = 0, sizeY = 0, sizeZ = 0, last = 0, _last = 0;
                string strX = string.Empty, strY = string.Empty;
                foreach (QuestionSet set in model.Groups)
                {
                    // Group width sizeZ is the X width plus the Y width, e.g. 2 X pairs and no Y
                    // pairs give 2 + 1 = 3.
                    sizeX = set.X.Pairs != null ? set.X.Pairs.Count : 1;
                    sizeY = set.Y.Pairs != null ? set.Y.Pairs.Count : 1;
                    sizeZ = sizeX + sizeY;
                    // An axis with pairs is labelled with its number, e.g. "X(2)"; one without
                    // pairs is labelled plainly "X" or "Y".
                    strX = set.X.Pairs != null ? string.Format("X({0})", set.X.No) : "X";
                    strY = set.Y.Pairs != null ? string.Format("Y({0})", set.Y.No) : "Y";
                    // GetCell first so a cell already in the row is reused and styled instead of
                    // being created again.
                    cell = row1.GetCell(3 + _last);
                    if (cell == null)
                    {
                        cell = row1.CreateCell(3 + _last);
                    }
                    cell.CellStyle = headerStyle;
                    // Row 1 shows the group number on the group's first column; the rest of the
                    // group's width is only styled for the merge.
                    cell.SetCellValue(set.No);
                    for (int i = 1; i < sizeZ; i++)
                    {
                        cell = row1.GetCell(3 + _last + i);
                        if (cell == null)
                        {
                            cell = row1.CreateCell(3 + _last + i);
                        }
                        cell.CellStyle = headerStyle;
                    }
                    // Row 2 puts the X label over the group's first sizeX columns and the Y label
                    // right after them.
                    cell = row2.GetCell(3 + _last);
                    if (cell == null)
                    {
                        cell = row2.CreateCell(3 + _last);
                    }
                    cell.CellStyle = headerStyle;
                    cell.SetCellValue(strX);
                    for (int i = 1; i < sizeX; i++)
                    {
                        cell = row2.GetCell(3 + _last + i);
                        if (cell == null)
                        {
                            cell = row2.CreateCell(3 + _last + i);
                        }
                        cell.CellStyle = headerStyle;
                    }
                    cell = row2.GetCell(3 + _last + sizeX);
                    if (cell == null)
                    {
                        cell = row2.CreateCell(3 + _last + sizeX);
                    }
                    cell.CellStyle = headerStyle;
                    cell.SetCellValue(strY);
                    for (int i = 1; i < sizeY; i++)
                    {
                        cell = row2.GetCell(3 + _last + sizeX + i);
                        if (cell == null)
                        {
                            cell = row2.CreateCell(3 + _last + sizeX + i);
                        }
                        cell.CellStyle = headerStyle;
                    }
                    // Pair numbers 1..n are written only when an axis has more than one pair;
                    // otherwise a single "-" marks the column.
                    if (set.X.Pairs != null && set.X.Pairs.Count > 1)
                    {
                        int i = 1;
                        foreach (VisibleChoiceIndexPair pair in set.X.Pairs)
                        {
                            // i runs from 1, so pair i lands in column 3 + _last + i - 1.
                            cell = row3.GetCell(3 + _last + i - 1);
                            if (cell == null)
                            {
                                cell = row3.CreateCell(3 + _last + i - 1);
                            }
                            cell.CellStyle = headerStyle;
                            cell.SetCellValue(i);
                            i++;
                        }
                    }
                    else
                    {
                        cell = row3.GetCell(3 + _last);
                        if (cell == null)
                        {
                            cell = row3.CreateCell(3 + _last);
                        }
                        cell.CellStyle = headerStyle;
                        cell.SetCellValue("-");
                    }
                    // Y pair numbers start after the X width, at 3 + _last + sizeX.
                    if (set.Y.Pairs != null && set.Y.Pairs.Count > 1)
                    {
                        int i = 1;
                        foreach (VisibleChoiceIndexPair pair in set.Y.Pairs)
                        {
                            cell = row3.GetCell(3 + _last + sizeX + i - 1);
                            if (cell == null)
                            {
                                cell = row3.CreateCell(3 + _last + sizeX + i - 1);
                            }
                            cell.CellStyle = headerStyle;
                            cell.SetCellValue(i);
                            i++;
                        }
                    }
                    else
                    {
                        cell = row3.GetCell(3 + _last + sizeX);
                        if (cell == null)
                        {
                            cell = row3.CreateCell(3 + _last + sizeX);
                        }
                        cell.CellStyle = headerStyle;
                        cell.SetCellValue("-");
                    }
                    // Moves the offset past this group so the next group starts directly after it.
                    _last += sizeZ;
                }
                // Merges are laid out from the right: last starts at the total width, and each
                // group is cut off its end.
                last = _last;
                int len = model.Groups.Count;
                for (int i = len - 1; i >= 0; i--)
                {
                    QuestionSet set = model.Groups[i];
                    sizeX = set.X.Pairs != null ? set.X.Pairs.Count : 1;
                    sizeY = set.Y.Pairs != null ? set.Y.Pairs.Count : 1;
                    sizeZ = sizeX + sizeY;
                    // Example with groups of widths 2+1 and 3+2 (total 8): the second group gets Y
                    // columns 9-10, X 6-8 and group 6-10; then last is 3 and the first gets Y 5-5,
                    // X 3-4 and group 3-5.
                    sheet.AddMergedRegion(new CellRangeAddress(2, 2, 3 + last - sizeY, 3 + last - 1));
                    sheet.AddMergedRegion(new CellRangeAddress(2, 2, 3 + last - sizeY - sizeX, 3 + last - sizeY - 1));
                    // The row 1 group number spans the whole group width.
                    sheet.AddMergedRegion(new CellRangeAddress(1, 1, 3 + last - sizeZ, 3 + last - 1));
                    last -= sizeZ;
                }
            }

            // Respondent rows start at 4, under the four header rows.
            int iRow = 0, rowCount = model.Rows.Count;

            foreach (Register2DRow registerRow in model.Rows)
            {
                // Null rows are skipped without using up a sheet row, because iRow advances only
                // for written rows.
                if (registerRow == null) continue;

                rowAnswer = sheet.CreateRow(4 + iRow);
                cell = rowAnswer.CreateCell(0); cell.CellStyle = headerStyle2;
                cell.SetCellValue(registerRow.No);
                cell = rowAnswer.CreateCell(1); cell.CellStyle = headerStyle2;
                String cardID = registerRow.CardID;
                string clientID = registerRow.ClientID;
                // The ID shows CardID unless it is the empty string, then ClientID.
                if (cardID != string.Empty)
                {
                    cell.SetCellValue(cardID);
                }
                else
                {
                    cell.SetCellValue(clientID);
                }
                cell = rowAnswer.CreateCell(2); cell.CellStyle = headerStyle2;
                cell.SetCellValue(registerRow.FullName);
                //answers
                if (model.Groups.Count > 0)
                {
                    // numCells runs across all groups in the same order and widths as the header,
                    // keeping answers under their pair numbers.
                    int numCells = 0;
                    foreach (QuestionSet set in model.Groups)
                    {
                        Answer2DDataSet answerSet = null;
                        string questionRowID = string.Empty;
                        // These widths are recomputed per group; the column advance below follows
                        // them because each pair writes exactly one cell.
                        int sizeX = set.X.Pairs != null ? set.X.Pairs.Count : 1;
                        int sizeY = set.Y.Pairs != null ? set.Y.Pairs.Count : 1;

                        // axis X
                        if (set.X.Pairs != null)
                        {
                            // The respondent's answers for the X question are looked up by row ID;
                            // with no entry, every pair cell is left empty.
                            questionRowID = set.X.QuestionRowID;
                            if (registerRow.Contains(questionRowID))
                            {
                                answerSet = registerRow[questionRowID];
                            }
                            else
                            {
                                answerSet = null;
                            }

                            for (int p = 0; p < set.X.Pairs.Count; p++)
                            {
                                // Answers are indexed by one-based pair number; a missing answer
                                // gives an empty string, and others go through
                                // DecimalUtils.GetProperValue before being printed.
                                string answer = answerSet != null && answerSet[p + 1] != null ? DecimalUtils.GetProperValue(answerSet[p + 1].Answer).ToString() : string.Empty;
                                int indexL = (int)set.X.Pairs[p].Index1 + 1;
                                int indexR = (int)set.X.Pairs[p].Index2 + 1;
                                // Pair indexes are zero-based and are shifted to one-based, e.g.
                                // Index1 0 and Index2 2 give 1 and 3; an answer of "3" sets
                                // incorrectAnswer to true, and "2" leaves it false.
                                bool incorrectAnswer = (answer == indexL.ToString() || answer == indexR.ToString()) ? true : false;

                                // When incorrectAnswer is true the cell uses black text (style2),
                                // otherwise red (style3); empty answers also get red.
                                cell = rowAnswer.CreateCell(3 + numCells); cell.CellStyle = incorrectAnswer == true ? style2 : style3;
                                if (answer != string.Empty)
                                {
                                    // A non-empty answer must parse as an integer for
                                    // Convert.ToInt32.
                                    cell.SetCellValue(Convert.ToInt32(answer));
                                }
                                numCells++;
                            }

                        }
                        else
                        {
                            // An axis without pairs still takes one column, matching the width
                            // counted in the header.
                            cell = rowAnswer.CreateCell(3 + numCells); cell.CellStyle = style;
                            cell.SetCellValue(string.Empty);
                            numCells++;
                        }

                        // axis Y
                        questionRowID = set.Y.QuestionRowID;
                        // Y works like X, using the lemon-chiffon styles; answerSet is set again
                        // in both branches, so X's lookup never leaks into Y.
                        sizeY = set.Y.Pairs != null ? set.Y.Pairs.Count : 1;
                        if (set.Y.Pairs != null)
                        {
                            if (registerRow.Contains(questionRowID))
                            {
                                answerSet = registerRow[questionRowID];
                            }
                            else
                            {
                                answerSet = null;
                            }

                            for (int p = 0; p < set.Y.Pairs.Count; p++)
                            {
                                // Same one-based lookup and matching test as for X.
                                string answer = answerSet != null && answerSet[p + 1] != null ? DecimalUtils.GetProperValue(answerSet[p + 1].Answer).ToString() : string.Empty;
                                int indexL = (int)set.Y.Pairs[p].Index1 + 1;
                                int indexR = (int)set.Y.Pairs[p].Index2 + 1;
                                bool incorrectAnswer = (answer == indexL.ToString() || answer == indexR.ToString()) ? true : false;

                                // Black on lemon when incorrectAnswer is true, red on lemon
                                // otherwise.
                                cell = rowAnswer.CreateCell(3 + numCells); cell.CellStyle = incorrectAnswer == true ? strikeStyle2 : strikeStyle3;
                                if (answer != string.Empty)
                                {
                                    cell.SetCellValue(Convert.ToInt32(answer));
                                }
                                numCells++;
                            }

                        }
                        else
                        {
                            // A pairless Y axis gets one empty lemon-chiffon cell.
                            cell = rowAnswer.CreateCell(3 + numCells); cell.CellStyle = strikeStyle;
                            cell.SetCellValue(string.Empty);
                            numCells++;
                        }
                    }

                }
                // Only written rows advance iRow, so the next respondent goes directly below.
                iRow++;
            }



            // Styles row 0 from column 4 through 2 + colCount, so the title's merged area has a
            // uniform fill.
            for (int i = 1; i < colCount; i++)
            {
                cell = row0.GetCell(3 + i);
                if (cell == null)
                {
                    cell = row0.CreateCell(3 + i);
                }
                cell.CellStyle = headerStyle;
            }

            // The title merge spans all answer columns, e.g. colCount 8 spans REPORT_CONTENT2 to
            // REPORT_CONTENT2 + 7, or a single cell when there are no groups.
            if (colCount <= 0)
            {
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_CONTENT2, (int)ReportPosition.REPORT_CONTENT2));
            }
            else
            {
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, (int)ReportPosition.REPORT_CONTENT2, (int)ReportPosition.REPORT_CONTENT2 + colCount - 1));
            }

            // Name and ID span rows 2-3, Audience spans rows 0-1 over columns 1-2, and No. spans
            // all four header rows.
            sheet.AddMergedRegion(new CellRangeAddress(2, 3, 2, 2));
            sheet.AddMergedRegion(new CellRangeAddress(2, 3, 1, 1));
            sheet.AddMergedRegion(new CellRangeAddress(0, 1, 1, 2));
            sheet.AddMergedRegion(new CellRangeAddress(0, 3, 0, 0));

        }

        /// <summary>
        /// Entry point: loads all data, prepares the averages, runs every sheet builder in order
        /// and writes the workbook to fileName.
        /// </summary>
        public void Export(string fileName)
        {
            // A new in-memory .xls (HSSF) workbook; nothing touches the file until the end.
            HSSFWorkbook workbook = new HSSFWorkbook();

            // The same view list is shared by every summary builder, so Weight values set below
            // are visible to them.
            List<QuestionView> qViews = TelreTorDatabase.Instance.GetQuestionView();

            // Single-choice views come as a header view (QSubID 0) followed by its choice views.
            // Each choice's Weight becomes Amount × QSubID, and the header's Weight becomes the
            // sum of these divided by its TotalAmount.
            if (qViews != null && qViews.Count > 0)
            {
                // totalValue sums the choice weights of the current header; summaryView is that
                // header, or null before the first one.
                decimal totalValue = 0;
                QuestionView summaryView = null;

                // Example: a header with TotalAmount 10, then choices 1, 2 and 3 with amounts 2, 3
                // and 5, give weights 2, 6 and 15, a sum of 23 and an average of 2.3.
                foreach (QuestionView qView in qViews)
                {
                    // Non-single views are skipped without closing the current header, so its
                    // choices are still summed across them.
                    if (qView.QuestionType != (int)QuestionType.Single) continue;
                    // A new header first closes the previous one by storing its average.
                    if (qView.QSubID == 0)
                    {
                        if (summaryView != null)
                        {
                            if (summaryView.TotalAmount != 0)
                            {
                                // Divides the summed weights by the header's total responses; a
                                // zero total gives an average of 0 instead of a division error.
                                summaryView.Weight = Convert.ToDecimal(totalValue / summaryView.TotalAmount);
                            }
                            else
                            {
                                summaryView.Weight = 0;
                            }

                            totalValue = 0;
                            summaryView = null;
                        }

                        // Choice views seen before any header are dropped here, because the sum is
                        // reset when the first header starts.
                        totalValue = 0;
                        summaryView = qView;
                    }
                    else
                    {
                        // Weight uses QSubID as the choice's score, not ChoiceValue.
                        qView.Weight = qView.Amount * qView.QSubID;
                        totalValue = totalValue + qView.Weight;
                    }
                }

                // The last header has no following header to close it, so its average is stored
                // after the loop.
                if (summaryView != null)
                {
                    if (summaryView.TotalAmount != 0)
                    {
                        summaryView.Weight = Convert.ToDecimal(totalValue / summaryView.TotalAmount);
                    }
                    else
                    {
                        summaryView.Weight = 0;
                    }

                    totalValue = 0;
                    summaryView = null;
                }

            }

            // Scoring options, questions of the current presentation, items and register answers
            // are loaded once and passed to the builders.
            List<PiorityModeOption> options = TelreTorDatabase.Instance.GetPiorityOptions();
            List<Question> questions = TelreTorDatabase.Instance.GetQuestions(ProjectService.Instance.CurrentPresentation);
            List<QuestionItem> items = TelreTorDatabase.Instance.GetQuestionItems();
            List<RegisterAnswer> registers = TelreTorDatabase.Instance.GetRegisterAnswerView();



            // Sets the document summary properties that are stored with the workbook.
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "TelreTor 2010";
            workbook.DocumentSummaryInformation = dsi;
            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = "TelreTor 2010";
            si.RevNumber = "2.0.1400";
            workbook.SummaryInformation = si;

            // Builder order sets the sheet order in the file; builders whose inputs are empty or
            // null create no sheet, or an empty one.
            BuildSummaryWorkSheet(workbook, qViews);
            BuildSummaryStandardMode(workbook, qViews);
            BuildIndividualStandardMode(workbook, questions, items, registers);
            BuildSummaryOpenedMode(workbook, qViews, registers);
            BuildIndividualOpenedMode(workbook, questions, items, registers);
            // The model returned here is the only input BuildIndividualPiorityMode needs besides
            // the workbook; null makes it skip its sheet.
            Report2DModel model = BuildSummaryPiorityMode(workbook, qViews, options, questions, items, registers);
            BuildIndividualPiorityMode(workbook, model, registers);
            // FileMode.Create overwrites an existing file of the same name; the whole workbook is
            // serialized in one Write call.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            workbook.Write(fs);
            fs.Close();
        }
    }
}
