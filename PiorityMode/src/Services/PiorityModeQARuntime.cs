/*
 * Handles runtime validation and statistics for the X/Y slide mode. OnPrepare sets up
 * PiorityControllerService for the current slide and caches its list of visible choice index
 * pairs, one pair for each answer round. An answer is valid only when its value names one of the
 * two choices shown in its round. GetStatistic2DModel loads the stored answers for the current
 * slide's group, splits them by subtype into X and Y statistics, and combines these into a 2D
 * counter list. OnPrepare must run first, because validation returns false and statistics return
 * null while the pair list is unset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TelreTor.Models;
using SysLib.IO;
using SysLib.Maths;
using SysLib.Services;

namespace TelreTor.Services
{
	public class PiorityModeQARuntime : QARuntime
	{
		private List<VisibleChoiceIndexPair> _pairs = null;

		/// <summary>
		/// Returns true unconditionally for this mode.
		/// </summary>
		protected override bool IsNeedPiorityWindow()
		{
			return true;
		}

		protected override void OnPrepare()
		{
			QuestionSlide questionSlide = QAModel.Instance.CurrentSlide;
			PiorityControllerService.Instance.Setup(questionSlide);
			// The pair list is read after Setup, so it belongs to the current slide; both
			// validation paths use this cached list.
			_pairs = PiorityControllerService.Instance.Pairs;
		}
		public override bool IsValidAnswerValue(decimal answerValue)
		{
			if (_pairs != null)
			{
				QuestionSlide questionSlide = QAModel.Instance.CurrentSlide;
				// Example: if pair 0 is (2, 5), the first answer (CurrentAnswerTimes 1, index 0)
				// accepts only 3 or 6, because answer values count from 1 and pair indexes from 0.
				int index = questionSlide.CurrentAnswerTimes - 1;
				if (index < 0 || index >= _pairs.Count) return false;
				VisibleChoiceIndexPair pair = _pairs[index];
				// Convert.ToInt32 rounds a fractional decimal to the nearest integer, with ties
				// going to the even number, before the comparison.
				int answerValueInt = Convert.ToInt32(answerValue);
				return answerValueInt == (pair.Index1 + 1) || answerValueInt == (pair.Index2 + 1);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Does the same check for an explicit round number, so stored answers can be checked
		/// against their own AnswerNo rather than the current round.
		/// </summary>
		private bool IsValidAnswerValue(int answerTime, decimal answerValue)
		{
			if (_pairs != null)
			{
				QuestionSlide questionSlide = QAModel.Instance.CurrentSlide;
				int index = answerTime - 1;
				if (index < 0 || index >= _pairs.Count) return false;
				VisibleChoiceIndexPair pair = _pairs[index];
				int answerValueInt = Convert.ToInt32(answerValue);
				return answerValueInt == (pair.Index1 + 1) || answerValueInt == (pair.Index2 + 1);
			}
			else
			{
				return false;
			}
		}

		public override QAStatistic2DModel GetStatistic2DModel()
		{
			QAStatistic2DModel statistic2DModel = null;
			List<Choice2DCounter> statistic2DCounters = null;
			QuestionSlide questionSlide = QAModel.Instance.CurrentSlide;
			if (_pairs != null && questionSlide != null && !string.IsNullOrEmpty(questionSlide.QuestionRowID))
			{
				{
					string questionGroupName = questionSlide.QuestionGroupName;
					// Single quotes in the group name are doubled before the name is placed in the
					// filter text.
					string query = string.Format("QuestionGroupName = '{0}'", (questionGroupName ?? string.Empty).Replace("'", "''"));
					var answers = (List<TelreTor.Domains.QuestionRegisterAnswer>)TelreTorDatabase.Instance.DbManager.Select<TelreTor.Domains.QuestionRegisterAnswer>(query);
					if (answers != null)
					{
						string questionRowIDX = string.Empty;
						string questionRowIDY = string.Empty;
						PiorityStatisticModel statisticX = new PiorityStatisticModel();
						PiorityStatisticModel statisticY = new PiorityStatisticModel();
						foreach (var answer in answers)
						{
							// Answers with an empty address or a value of 0 are left out of both
							// statistics.
							if (answer.Address == string.Empty || answer.AnswerValue == 0) continue;
							// Subtype 1 feeds X and subtype 2 feeds Y, and the first row ID seen
							// for each becomes that axis's question row ID; other subtypes are
							// ignored.
							if (answer.QuestionSubType == 1)
							{
								if (questionRowIDX == string.Empty)
								{
									questionRowIDX = answer.QuestionRowID;
								}
								if (IsValidAnswerValue(answer.AnswerNo, answer.AnswerValue))
								{
									statisticX.Add(answer.AnswerNo, Convert.ToInt32(answer.AnswerValue));
								}
							}
							else if (answer.QuestionSubType == 2)
							{
								if (questionRowIDY == string.Empty)
								{
									questionRowIDY = answer.QuestionRowID;
								}
								if (IsValidAnswerValue(answer.AnswerNo, answer.AnswerValue))
								{
									statisticY.Add(answer.AnswerNo, Convert.ToInt32(answer.AnswerValue));
								}
							}
						}
						statisticX.Calculate();
						// Overalls are sorted by descending Count through negation, with null
						// entries treated as 0; Statistics are then sorted by ascending AnswerNo.
						statisticX.Overalls.Sort((s1, s2) => {
                            var c1 = s1 != null ? -s1.Count : 0;
                            var c2 = s2 != null ? -s2.Count : 0;
                            return c1.CompareTo(c2);
                        });
						statisticX.Statistics.Sort((s1, s2) => {
                            var c1 = s1 != null ? s1.AnswerNo : 0;
                            var c2 = s2 != null ? s2.AnswerNo : 0;
                            return c1.CompareTo(c2);
                        });
						statisticY.Calculate();
						statisticY.Overalls.Sort((s1, s2) => {
                            var c1 = s1 != null ? -s1.Count : 0;
                            var c2 = s2 != null ? -s2.Count : 0;
                            return c1.CompareTo(c2);
                        });
						statisticY.Statistics.Sort((s1, s2) =>
                            {
                                var c1 = s1 != null ? s1.AnswerNo : 0;
                                var c2 = s2 != null ? s2.AnswerNo : 0;
                                return c1.CompareTo(c2);
							});
						// The combined counters are sorted by ascending ChoiceNo before they are
						// stored in the model.
						statistic2DCounters = PiorityStatisticModel.Build2DCounter(statisticX, statisticY);
						statistic2DCounters.Sort((s1, s2) => {
							var c1 = s1 != null ? s1.ChoiceNo : 0;
							var c2 = s2 != null ? s2.ChoiceNo : 0;
							return c1.CompareTo(c2);
						});
						statistic2DModel = new QAStatistic2DModel();
						statistic2DModel.QuestionRowIDX = questionRowIDX;
						statistic2DModel.QuestionRowIDY = questionRowIDY;
						statistic2DModel.StatisticX = statisticX;
						statistic2DModel.StatisticY = statisticY;
						statistic2DModel.Statistic2DModel = statistic2DCounters;
					}
				}
			}
			// Null when there is no pair list, no current slide or row ID, or the select returns
			// null.
			return statistic2DModel;
		}

		public override void EnterPlayMode()
		{
			PiorityControllerService.Instance.Play();
		}
	}
}
