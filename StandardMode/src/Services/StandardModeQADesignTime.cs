/*
 * Design-time question editing for the standard mode, where each override takes a QuestionSlide
 * model (and sometimes its items), checks it, and turns it into calls on
 * TelreTorDatabase.Instance. Rows are identified either by the current presentation and slide
 * name, or by the question row id stored on the model. Marking a slide creates the question row,
 * while most item, rule, timer and value methods look the question up again through
 * model.QuestionRowID and return quietly when nothing is found. A slide therefore needs a row id
 * that refers to an existing row before those calls take effect. AddTemplate imports template
 * slides and marks their tagged shapes in one pass.
 */
using System.Collections.Generic;
using System.Linq;

using TelreTor.Models;
using TelreTor.Domains;
using SysLib.Maths;

namespace TelreTor.Services
{
    public class StandardModeQADesignTime : QADesignTime
    {
        /// <summary>
        /// The slide is always marked as a choice question (type 1) with subtype 0 and an empty
        /// group name, and the same values go to the model and the new database row; with no
        /// current presentation nothing changes.
        /// </summary>
        public override void MarkAsQuestionSlide(QuestionSlide model, short questionSubType, string questionGroupName)
        {
            if (model == null)
            {
                return;
            }

            // Get current presentation instance
            Presentation presentation = ProjectService.Instance.CurrentPresentation;
            if (presentation != null)
            {
                byte answerOrgIsItem = 1; // 1: AnswerOrgIsItem
                short questionType = 1; // choice-slide
                short questionSubTypeReset = 0;
                string questionGroupNameReset = string.Empty;
                // The model is updated before the database call, so it carries these values
                // whatever AddQuestion does.
                model.QuestionType = questionType;
                model.QuestionSubType = questionSubTypeReset;
                model.QuestionGroupName = questionGroupNameReset;

                // Create a database record
                TelreTorDatabase.Instance.AddQuestion(presentation, model.SlideName, questionType, questionSubTypeReset, answerOrgIsItem, questionGroupNameReset);
            }
        }

        /// <summary>
        /// The row is removed using the model's current row id, and only afterwards are type and id
        /// cleared, since clearing first would lose the id the removal needs.
        /// </summary>
        public override void UnmarkQuestionSlide(QuestionSlide model)
        {
            if (model == null)
            {
                return;
            }

            // Remove this QuestionSlide from database
            TelreTorDatabase.Instance.RemoveQuestion(model.QuestionRowID);

            model.QuestionType = 0; // 0: None
            model.QuestionRowID = string.Empty; // row is removed
        }

        /// <summary>
        /// The question's Question item is removed only when the row id finds a question and the
        /// model reports no automation error.
        /// </summary>
        public override void ClearQuestionItem(QuestionSlide model)
        {
            if (model == null)
            {
                return;
            }

            // Get Question
            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);

            if (question != null && !model.IsAutomationError)
            {
                // Remove database of this item
                TelreTorDatabase.Instance.RemoveQuestionItem(question, QuestionItemType.Question);
            }
        }

        /// <summary>
        /// An item's row id and type are reset only when the database reports exactly one removed
        /// row, so a removal that fails leaves the item still pointing at its row.
        /// </summary>
        public override void ClearChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
        {
            if (model == null || items == null || items.Length == 0)
            {
                return;
            }

            // Get Question
            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);

            if (question != null && !model.IsAutomationError)
            {
                foreach (QuestionSlideItem item in items)
                {
                    if (item.InDatabase && item.ItemRowID != string.Empty) // Remove choice-row item only when it's in database
                    {
                        // A choice-list item is deleted as a Choice row and an answer item as a
                        // ChoiceControl row; all other item types are left untouched.
                        if (item.ItemType == QAItemType.ChoiceList || item.ItemType == QAItemType.Answer)
                        {
                            int result = 0;
                            if (item.ItemType == QAItemType.ChoiceList)
                            {
                                // Remove database of this item
                                result = TelreTorDatabase.Instance.RemoveQuestionItem(item.ItemRowID, QuestionItemType.Choice);
                            }
                            else if (item.ItemType == QAItemType.Answer)
                            {
                                result = TelreTorDatabase.Instance.RemoveQuestionItem(item.ItemRowID, QuestionItemType.Answer);
                            }
                            // Any other count, such as 0 when no row matched, keeps the item's row
                            // id and type unchanged.
                            if (result == 1) // result = Successfully remove 1 row
                            {
                                item.ItemRowID = string.Empty;
                                // Because -1 is not 0, a later SetAsChoiceItems call will write
                                // this item again as a choice.
                                item.ItemType = -1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing an answer turns it back into a choice by passing the single item to
        /// SetAsChoiceItems, which applies that method's question lookup and marking rule.
        /// </summary>
        public override void ClearAnswerItem(QuestionSlide model, QuestionSlideItem item)
        {
            if (model == null || item == null)
            {
                return;
            }

            SetAsChoiceItems(model, new QuestionSlideItem[] { item });
        }

        /// <summary>
        /// Unlike the choice and answer setters, this does not look the question up by row id; the
        /// slide is identified by presentation and slide name, and nothing happens without a
        /// current presentation.
        /// </summary>
        public override void SetAsQuestionItem(QuestionSlide model, QuestionSlideItem item)
        {
            if (model == null || item == null)
            {
                return;
            }

            // Get current ppt instance
            Presentation presentation = ProjectService.Instance.CurrentPresentation;

            if (presentation != null)
            {
                // New a database record
                TelreTorDatabase.Instance.MarkQuestionItem(presentation, model.SlideName, item.ControlName, item.DisplayText, item.ParagraphLineIndex, item.BulletType, item.StartNumber, item.CurrentNumber);
            }
        }

        /// <summary>
        /// Every choice record hangs off the question found by the model's row id; without that
        /// question no item is written.
        /// </summary>
        public override void SetAsChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
        {
            if (model == null || items == null || items.Length == 0)
            {
                return;
            }

            // Get Question
            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);

            if (question == null)
            {
                return;
            }

            foreach (QuestionSlideItem item in items)
            {
                // An item is skipped only when it is already in the database with type 0; an item
                // still stored but with type -1 after ClearChoiceItems, or any item not yet
                // stored, gets a new choice record.
                if ((item.ItemType != 0) || (!item.InDatabase))
                {
                    // New a database record
                    TelreTorDatabase.Instance.MarkChoiceItem(question, item.ControlName, item.DisplayText, item.ParagraphLineIndex, item.BulletType, item.StartNumber, item.CurrentNumber);
                }
            }
        }

        /// <summary>
        /// The item is written as an answer without checking its type or database state first,
        /// unlike SetAsChoiceItems.
        /// </summary>
        public override void SetAsAnswerItem(QuestionSlide model, QuestionSlideItem item)
        {
            if (model == null || item == null)
            {
                return;
            }

            // Get Question
            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);

            if (question == null)
            {
                return;
            }

            TelreTorDatabase.Instance.MarkAnswerItem(question, item.ControlName, item.DisplayText, item.ParagraphLineIndex, item.BulletType, item.StartNumber, item.CurrentNumber);
        }

        /// <summary>
        /// The two rule methods and the timer method share one guard: the model must exist, be in
        /// the database and carry a nonempty row id, otherwise the call is skipped silently.
        /// </summary>
        public override void ApplyDefaultRule(QuestionSlide model)
        {	
            if (model != null && model.InDatabase && model.QuestionRowID != string.Empty)
            {
                TelreTorDatabase.Instance.ApplyDefaultRule(model.QuestionRowID);
            }
        }

        public override void ApplyChoiceListRule(QuestionSlide model)
        {
            if (model != null && model.InDatabase && model.QuestionRowID != string.Empty) 
            {
                TelreTorDatabase.Instance.ApplyChoiceListRule(model.QuestionRowID);
            }
                
        }

        /// <summary>
        /// timerType and timeInSecond are passed through to the database unchanged.
        /// </summary>
        public override void ApplyTimerSetting(QuestionSlide model, int timerType, int timeInSecond)
        {
            if (model != null && model.InDatabase && model.QuestionRowID != string.Empty)
            {
                TelreTorDatabase.Instance.UpdateTimerSetting(model.QuestionRowID, timerType, timeInSecond);
            }
        }

        /// <summary>
        /// The value is written to the choice row by the item's row id alone, without looking up
        /// the question.
        /// </summary>
        public override void ApplyChoiceValue(QuestionSlide model, QuestionSlideItem item, decimal newValue)
        {
            // Exit directly if the given item without data in the database.
            if (model == null || item == null)
                return;
            if (!model.InDatabase)
                return;
            if (!item.InDatabase) 
                return;
          
            if (item.ItemRowID == string.Empty)
                return;

            TelreTorDatabase.Instance.SetChoiceValue(item.ItemRowID, newValue);
        }

        /// <summary>
        /// Slides from the template file are added to the presentation, and each returned slide
        /// name gets a question row of the template's QA mode type.
        /// </summary>
        public override void AddTemplate(PPTTemplate output)
        {
            if (output == null || output.TemplateFileName == string.Empty)
            {
                return;
            }

            List<string> slideNames = SysLib.Office.PowerPoint.PPTApplication.Instance.AddSlideFromFile(output.TemplateFileName);
            if (slideNames != null && slideNames.Count > 0)
            {
                // Get current presentation instance
                Presentation presentation = ProjectService.Instance.CurrentPresentation;
                
                short questionType = output.QAModeId;
                
                int index = 0;
                foreach (string slideName in slideNames)
                {
                    //-- Mark as question slide ...
                    Question question = TelreTorDatabase.Instance.AddQuestion(presentation, slideName, questionType, 0, 0, string.Empty);
                    // Slides and template entries are matched by position, so if the file yields 3
                    // slides but Slides has 2 entries, the third slide gets a question row but no
                    // marked shapes.
                    if (question != null && index < output.Slides.Count && output.Slides[index] != null)
                    {
                        SlideTemplate slideTemplate = output.Slides[index];
                        foreach (ShapeTemplate shape in slideTemplate.Shapes)
                        {
                            // Shapes tagged Q become question items and shapes tagged C become
                            // choice items, stored with empty text, zero bullet values and the
                            // shape's line index; other tags are skipped.
                            if (shape.Tag == ShapeTag.Q)
                            {
                                TelreTorDatabase.Instance.MarkQuestionItem(presentation, slideName, shape.ShapeName, string.Empty, shape.LineIndex, (short)0, 0, 0);
                            }
                            else if (shape.Tag == ShapeTag.C)
                            {
                                TelreTorDatabase.Instance.MarkChoiceItem(presentation, slideName, shape.ShapeName, string.Empty, shape.LineIndex, (short)0, 0, 0);
                            }
                        }
                    }

                    // The index advances for every slide, even when AddQuestion returns null, so
                    // later slides stay aligned with their template entries.
                    index++;
                }
            }
        }
    }
}
