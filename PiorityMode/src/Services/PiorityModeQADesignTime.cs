/*
 * Handles design-time marking for a question mode whose slides carry a question type, subtype and
 * group name. Each mark, unmark, clear, rule, timer or value change on a QuestionSlide model is
 * passed on to TelreTorDatabase.Instance. Most methods first fetch the stored Question by the
 * model's QuestionRowID and do nothing when the model, its items or that lookup is missing.
 * Marking a slide or a question item needs ProjectService.Instance.CurrentPresentation to be set.
 * AddTemplate inserts template slides, gives them X and Y subtypes in turn under one shared group
 * name, and marks their question and choice shapes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Services;
using SysLib.IO;
using SysLib.Office.PowerPoint;
using SysLib.Maths;
using SysLib.Services;

namespace TelreTor.Services
{
	public class PiorityModeQADesignTime : QADesignTime
	{
		public override void MarkAsQuestionSlide(QuestionSlide model, short questionSubType, string questionGroupName)
		{
			if (model == null) return;
			Presentation presentation = ProjectService.Instance.CurrentPresentation;
			if (presentation != null)
			{
				// The question is stored with a free flag of 1 here, while AddTemplate passes 0.
				byte isFree = Convert.ToByte(1);
				// The question type is always this mode's value; only the subtype and group name
				// come from the caller.
				short pt = ((short)TelreTor.QuestionType.PiorityMode);

				model.QuestionType = pt;
				model.QuestionSubType = questionSubType;
				model.QuestionGroupName = questionGroupName;

				Question question = TelreTorDatabase.Instance.AddQuestion(
					presentation, model.SlideName, pt, questionSubType, isFree, questionGroupName);
			}
		}

		public override void UnmarkQuestionSlide(QuestionSlide model)
		{
			if (model == null) return;
			// The database row is removed first, and then the model is reset to type 0 with an
			// empty row ID, which the Apply methods below treat as not stored.
			TelreTorDatabase.Instance.RemoveQuestion(model.QuestionRowID);
			model.QuestionType = 0;
			model.QuestionRowID = string.Empty;
		}

		public override void ClearQuestionItem(QuestionSlide model)
		{
			if (model == null) return;
			Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
			if (question != null)
			{
				// When the model reports an automation error, the stored question item is left in
				// place.
				if (!model.IsAutomationError)
				{
					TelreTorDatabase.Instance.RemoveQuestionItem(question, QuestionItemType.Question);
				}
			}
		}

		public override void ClearChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
		{
			if (model == null || items == null || items.Length == 0) return;
			Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
			if (question != null)
			{
				if (!model.IsAutomationError)
				{
					foreach (QuestionSlideItem item in items)
					{
						// Only items that are flagged InDatabase, have a non-empty row ID and are
						// of Choice type are removed; all other items are skipped without notice.
						if (item.InDatabase && item.ItemRowID != string.Empty && item.ItemType == (short)TelreTor.QuestionItemType.Choice)
						{
							int rc = TelreTorDatabase.Instance.RemoveQuestionItem(item.ItemRowID, QuestionItemType.Choice);
							// The item is reset only when exactly one row was removed, so a
							// removal that fails or does nothing keeps its row ID and type.
							if (rc == 1)
							{
								item.ItemRowID = string.Empty;
								item.ItemType = -1;
							}
						}
					}
				}
			}
		}

		public override void ClearAnswerItem(QuestionSlide model, QuestionSlideItem item)
		{
			if (model == null || item == null) return;
			// An answer is cleared by marking the item as a choice again, so it passes through the
			// checks in SetAsChoiceItems.
			QuestionSlideItem[] items = new QuestionSlideItem[] { item };
			SetAsChoiceItems(model, items);
		}

		public override void SetAsQuestionItem(QuestionSlide model, QuestionSlideItem item)
		{
			if (model == null || item == null) return;
			Presentation presentation = ProjectService.Instance.CurrentPresentation;
			if (presentation != null)
			{
				// The item is stored by presentation and slide name, so this does not depend on
				// GetQuestion finding a row.
				TelreTorDatabase.Instance.MarkQuestionItem(
					presentation,
					model.SlideName,
					item.ControlName,
					item.DisplayText,
					item.ParagraphLineIndex,
					item.BulletType,
					item.StartNumber,
					item.CurrentNumber);
			}
		}

		public override void SetAsChoiceItems(QuestionSlide model, QuestionSlideItem[] items)
		{
			if (model == null || items == null || items.Length == 0) return;
			Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
			if (question == null) return;
			foreach (QuestionSlideItem item in items)
			{
				// Items already stored as choice-list entries are not marked again; every other
				// item, answer items included, is marked as a choice.
				if (item.ItemType == QAItemType.ChoiceList && item.InDatabase) continue; // skip if it's set

				TelreTorDatabase.Instance.MarkChoiceItem(
					question,
					item.ControlName,
					item.DisplayText,
					item.ParagraphLineIndex,
					item.BulletType,
					item.StartNumber,
					item.CurrentNumber);
			}
		}

		public override void SetAsAnswerItem(QuestionSlide model, QuestionSlideItem item)
		{
			if (model == null || item == null) return;
			Question question = TelreTorDatabase.Instance.GetQuestion(model.QuestionRowID);
			if (question == null) return;
			TelreTorDatabase.Instance.MarkAnswerItem(
				question,
				item.ControlName,
				item.DisplayText,
				item.ParagraphLineIndex,
				item.BulletType,
				item.StartNumber,
				item.CurrentNumber);
		}

		public override void ApplyDefaultRule(QuestionSlide model)
		{
			// The Apply methods act only on a model that is stored and has a non-empty row ID;
			// otherwise they do nothing.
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

		public override void ApplyTimerSetting(QuestionSlide model, int timerType, int timeInSecond)
		{
			if (model != null && model.InDatabase && model.QuestionRowID != string.Empty)
			{
				TelreTorDatabase.Instance.UpdateTimerSetting(model.QuestionRowID, timerType, timeInSecond);
			}
		}

		public override void ApplyChoiceValue(QuestionSlide model, QuestionSlideItem item, decimal newValue)
		{
			// The new value is written by the item's own row ID, so the item must also be stored.
			if (model != null && model.InDatabase && item != null && item.InDatabase && item.ItemRowID != string.Empty)
			{
				TelreTorDatabase.Instance.SetChoiceValue(item.ItemRowID, newValue);
			}
		}

		public override void AddTemplate(PPTTemplate output)
		{
			// At least two template slides are required, because slides are used in X/Y pairs; a
			// smaller template is ignored.
			if (output == null || output.TemplateFileName == string.Empty || output.Slides == null || output.Slides.Count < 2) return;
			List<string> slideNames = PPTApplication.Instance.AddSlideFromFile(output.TemplateFileName);
			// AddSlideFromFile gives the names of the inserted slides, and at least two are needed
			// to form a pair.
			if (slideNames == null || slideNames.Count < 2) return;
			Presentation presentation = ProjectService.Instance.CurrentPresentation;
			short qaModeId = output.QAModeId;
			short subType = ((short)PioritySubType.X);
			int index = 0;
			// One group name is shared by every inserted slide. The question itself takes the
			// group name from the pairInfo that SetSlideX or SetSlideY returns.
			string uniqueGroupName = TelreTorDatabase.Instance.GetUniqueGroupName();
			string uniqueGroupNameX = string.Empty;
			string uniqueGroupNameY = string.Empty;
			PiorityModeOption pairInfo = null;
			Question question = null;
			// Example: four inserted slides get subtypes X, Y, X, Y and template slides 0 to 3; a
			// slide past the end of output.Slides still gets a question but no shapes are marked
			// on it.
			foreach (string slideName in slideNames)
			{
				if (subType == (short)PioritySubType.X)
				{
					pairInfo = TelreTorDatabase.Instance.SetSlideX(slideName, uniqueGroupName);
				}
				else if (subType == (short)PioritySubType.Y)
				{
					pairInfo = TelreTorDatabase.Instance.SetSlideY(slideName, uniqueGroupName);
				}
				else
					pairInfo = null;

				// When no pairInfo comes back, no question is added and no shapes are marked, but
				// index and subType still advance so the alternation stays in step.
				if (pairInfo != null)
				{
					question = TelreTorDatabase.Instance.AddQuestion(
						presentation, slideName, qaModeId, subType, 0, pairInfo.QuestionGroupName);
				}
				else
					question = null;

				if (question != null && index < output.Slides.Count && output.Slides[index] != null)
				{
					SlideTemplate slide = output.Slides[index];
					foreach (ShapeTemplate shape in slide.Shapes)
					{
						// Shapes tagged Q become question items and shapes tagged C become choice
						// items, stored with empty text and zero bullet and numbering values.
						if (shape.Tag == ShapeTag.Q)
						{
							TelreTorDatabase.Instance.MarkQuestionItem(presentation, slideName, shape.ShapeName, string.Empty, shape.LineIndex, 0, 0, 0);
						}
						else if (shape.Tag == ShapeTag.C)
						{
							TelreTorDatabase.Instance.MarkChoiceItem(presentation, slideName, shape.ShapeName, string.Empty, shape.LineIndex, 0, 0, 0);
						}
					}
				}

				index++;
				subType++;
				// Going past Y wraps back to X, so slides alternate as long as Y directly follows
				// X in PioritySubType.
				if (subType > (short)PioritySubType.Y) subType = (short)PioritySubType.X;
			}
		}
	}
}
