/*
 * Stores design-time changes to open ended question slides in the database through
 * TelreTorDatabase. Marking a slide adds a question row and an open ended option row for it. The
 * other methods look up the question by the slide's QuestionRowID and add, mark or remove its
 * question, choice and answer items, or update its rules, timer and choice values. Each method
 * returns silently on a null slide. AddTemplate inserts template slides into the presentation and
 * registers each one as a question.
 */
using System;
using System.Collections.Generic;
using SysLib.Maths;
using SysLib.Office.PowerPoint;

using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Configs;

namespace TelreTor.Services
{
    public class OpenedModeQADesignTime : QADesignTime
    {
        /// <summary>
        /// Nothing is stored when no presentation is open. The slide is recorded with fixed values:
        /// question type 2, subtype 0, an empty group name and flag 1. The model gets the same
        /// values before the row is added.
        /// </summary>
        public override void MarkAsQuestionSlide(QuestionSlide model, short questionSubType, string questionGroupName)
        {
            if (model == null)
                return;
            Presentation presentation = ProjectService.Instance.CurrentPresentation;
            if (presentation != null)
            {
                byte flag = 1;
                short questionType = 2;
                short questionSubTypeValue = (short)0;
                string questionGroupNameValue = string.Empty;

                model.QuestionType = questionType;
                model.QuestionSubType = questionSubTypeValue;
                model.QuestionGroupName = questionGroupNameValue;
                Question question = TelreTorDatabase.Instance.AddQuestion(presentation, model.SlideName, questionType, questionSubTypeValue, flag, questionGroupNameValue);
                // The open ended option row is added only when the question row was created.
                if (question != null)
                    TelreTorDatabase.Instance.AddOpenedModeOption(question.QuestionRowID);
            }
        }

        public override void UnmarkQuestionSlide(QuestionSlide model)
        {
            if (model == null)
                return;
            // After the row is removed, the model is reset to type 0 and an empty row ID so it no
            // longer points at the removed row.
            TelreTorDatabase.Instance.RemoveQuestion(model.QuestionRowID);
            model.QuestionType = 0;
            model.QuestionRowID = string.Empty;
        }

        public override void ClearQuestionItem(QuestionSlide model)
        {
            if (model == null)
                return;
            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
            // Nothing is removed while the slide is flagged with an automation error, or when no
            // stored question matches its row ID.
            if (question != null && !model.IsAutomationError)
            {
                TelreTorDatabase.Instance.RemoveQuestionItem(question, QuestionItemType.Question);
            }
        }

        public override void ClearChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
        {
            if (model == null)
                return;
            if (items == null || items.Length == 0)
                return;
            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
            if (question != null && !model.IsAutomationError)
            {
                foreach (QuestionSlideItem item in items)
                {
                    // Only items stored as choices with a row ID are removed. When the removal
                    // reports 1, the item's row ID is cleared and its type set to -1 so it no
                    // longer counts as a stored choice; otherwise the item is left as it was.
                    if (item.InDatabase == true && item.ItemRowID != string.Empty && item.ItemType == (short)QuestionItemType.Choice)
                    {
                        int val = TelreTorDatabase.Instance.RemoveQuestionItem(item.ItemRowID, QuestionItemType.Choice);
                        if (val == 1)
                        {
                            item.ItemRowID = string.Empty;
                            item.ItemType = -1;
                        }
                    }
                }
            }
        }

        public override void ClearAnswerItem(QuestionSlide model, QuestionSlideItem item)
        {
            if (model == null || item == null)
                return;
            // Clearing an answer item turns it back into a choice by passing it alone to
            // SetAsChoiceItems.
            this.SetAsChoiceItems(model, new QuestionSlideItem[] { item });
        }

        public override void SetAsQuestionItem(QuestionSlide model, QuestionSlideItem item)
        {
            if (model == null || item == null)
                return;
            Presentation presentation = ProjectService.Instance.CurrentPresentation;
            // Unlike the choice and answer methods, this marks the item by presentation and slide
            // name and does not look up the question row.
            if (presentation != null)
                TelreTorDatabase.Instance.MarkQuestionItem(presentation, model.SlideName, item.ControlName, item.DisplayText, item.ParagraphLineIndex, item.BulletType, item.StartNumber, item.CurrentNumber);
        }

        public override void SetAsChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
        {
            if (model == null)
                return;
            if (items == null || items.Length == 0)
                return;
            
            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
            if (question == null)
                return;
            foreach (QuestionSlideItem item in items)
            {
                // Items already stored as choices are skipped; an item of any other type, or one
                // not yet stored, is marked as a choice of the question.
                if ((item.ItemType != (short)QuestionItemType.Choice) || (item.InDatabase == false))
                {
                    TelreTorDatabase.Instance.MarkChoiceItem(question, item.ControlName, item.DisplayText, item.ParagraphLineIndex, item.BulletType, item.StartNumber, item.CurrentNumber);                    
                }
            }
        }

        public override void SetAsAnswerItem(QuestionSlide model, QuestionSlideItem item)
        {
            if (model == null || item == null)
                return;

            Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
            if (question == null)
                return;

            TelreTorDatabase.Instance.MarkAnswerItem(question, item.ControlName, item.DisplayText, item.ParagraphLineIndex, item.BulletType, item.StartNumber, item.CurrentNumber);
        }

        public override void ApplyDefaultRule(QuestionSlide model)
        {
            if (model == null)
                return;

            // Default and choice-list rules, and timer settings below, are sent only for slides
            // already stored with a row ID.
            if ((model.InDatabase == true) && (model.QuestionRowID != string.Empty))
            {
                TelreTorDatabase.Instance.ApplyDefaultRule(model.QuestionRowID);
            }
        }

        public override void ApplyChoiceListRule(QuestionSlide model)
        {
            if (model == null)
                return;

            if ((model.InDatabase == true) && (model.QuestionRowID != string.Empty))
            {
                TelreTorDatabase.Instance.ApplyChoiceListRule(model.QuestionRowID);
            }
        }

        public override void ApplyTimerSetting(QuestionSlide model, int timerType, int timeInSecond)
        {
            if (model == null)
                return;

            if ((model.InDatabase == true) && (model.QuestionRowID != string.Empty))
            {
                TelreTorDatabase.Instance.UpdateTimerSetting(model.QuestionRowID, timerType, timeInSecond);
            }
        }

        public override void ApplyChoiceValue(QuestionSlide model, QuestionSlideItem item, decimal newValue)
        {
            if (model == null)
                return;

            // The value is written only when both the slide and the item are stored and the item
            // has a row ID; a null item is ignored.
            if (model.InDatabase == true && item != null && item.InDatabase == true && item.ItemRowID != string.Empty)
            {
                TelreTorDatabase.Instance.SetChoiceValue(item.ItemRowID, newValue);
            }
        }

        public override void AddTemplate(PPTTemplate output)
        {
            // Returns at once when there is no template or its file name is empty.
            if (output == null || output.TemplateFileName == string.Empty)
                return;

            // Add slide
            List<string> slideIDs = PPTApplication.Instance.AddSlideFromFile(output.TemplateFileName);
            if (slideIDs != null && slideIDs.Count > 0)
            {
                Presentation presentation = ProjectService.Instance.CurrentPresentation;
                short questionType = output.QAModeId;
                // i walks output.Slides in step with the returned slide IDs, so the n-th inserted
                // slide takes its question-item markings from the n-th slide template. Slides
                // beyond the template count get a question row and option row but no marked items.
                int i = 0;
                foreach (string id in slideIDs)
                {
                    // Template slides are added with flag 0 and the template's QAModeId as
                    // question type, unlike MarkAsQuestionSlide, which uses flag 1 and type 2.
                    Question question = TelreTorDatabase.Instance.AddQuestion(presentation, id, questionType, 0, 0, string.Empty);
                    if (question != null)
                        TelreTorDatabase.Instance.AddOpenedModeOption(question.QuestionRowID);

                    if (question != null)
                    {
                        if (i < output.Slides.Count)
                        {
                            if (output.Slides[i] != null)
                            {
                                SlideTemplate slideTemplate = output.Slides[i];
                                foreach (ShapeTemplate shape in slideTemplate.Shapes)
                                {
                                    // Only shapes tagged Q are marked, as question items with
                                    // empty display text and zero bullet and numbering values;
                                    // slides whose question row could not be created are skipped.
                                    if (shape.Tag == ShapeTag.Q)
                                    {
                                        TelreTorDatabase.Instance.MarkQuestionItem(presentation, id, shape.ShapeName, string.Empty, shape.LineIndex, 0, 0, 0);
                                    }
                                }
                            }
                        }
                    }

                    i++;
                }
            }
        }
    }
}
