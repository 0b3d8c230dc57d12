/*
 * Runtime checks and statistics for the standard mode: answer values are read as one-based choice
 * numbers, and the answers registered for the current slide are rounded and collected into a
 * StatisticModel.
 */
using System;
using System.Linq;

using SysLib.Forms;
using SysLib.Maths;
using TelreTor.Utils;
using TelreTor.Domains;
using TelreTor.Models;

namespace TelreTor.Services
{
    public class StandardModeQARuntime : QARuntime
    {
        protected override bool IsNeedPiorityWindow()
        {
            return false;
        }

        /// <summary>
        /// An answer is valid when, rounded to an integer (ties to even), it names a choice from 1
        /// to Choices.Count; with 4 choices, 3 gives index 2 and passes, while 0 gives -1 and 5
        /// gives 4, both rejected; values beyond Int32 make the conversion throw and count as
        /// invalid.
        /// </summary>
        public override bool IsValidAnswerValue(decimal answerValue)
        {
            if (this.Choices != null && this.Choices.Count > 0)
            {
                int choiceIndex = -1;
                try
                {
                    choiceIndex = Convert.ToInt32(answerValue) - 1;
                }
                catch
                {
                    choiceIndex = -1;
                }

                if (choiceIndex >= 0 && choiceIndex < this.Choices.Count)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when there is no current slide or it has no row id; otherwise the model
        /// uses class width 1, no bound margin and 4 decimals.
        /// </summary>
        public override StatisticModel GetStatisticModel()
        {
            // Get choice times statistic
            StatisticModel model = null;

            QuestionSlide slide = QAModel.Instance.CurrentSlide;
            if (slide != null && !string.IsNullOrEmpty(slide.QuestionRowID))
            {
                // Check if exceed the maximum answer range
                model = new StatisticModel();
                // For class frequency distribution
                model.FrequencyDistribution.Parameters.RangeInterval = 1M; // Class width
                model.FrequencyDistribution.Parameters.BoundMargin = 0M;
                model.FrequencyDistribution.Parameters.Decimals = 4;
                model.FrequencyDistribution.Parameters.MaximumDigitAllowForData = 0U;

                // With bounds 0 and 9999 the range test below always runs, so answers under 0 or
                // above 9999 are left out of the samples.
                decimal minValue = 0;
                decimal maxValue = 9999;
                QARegister[] registers = QAModel.Instance.Registers.ToArray();
                if (registers != null && registers.Length > 0)
                {
                    foreach (QARegister qaRegister in registers)
                    {
                        // Empty answers and "-" are not counted.
                        if (qaRegister.AnswerText != string.Empty && qaRegister.AnswerText != "-")
                        {
                            if (minValue >= 0 && maxValue >= 0 && minValue != maxValue)
                            {
                                if (qaRegister.AnswerAsDecimal < minValue || qaRegister.AnswerAsDecimal > maxValue)
                                {
                                    continue;
                                }
                            }

                            // Each kept answer is rounded to 4 decimals, for example 2.71828
                            // becomes 2.7183.
                            decimal val = Decimal.Round(qaRegister.AnswerAsDecimal, model.FrequencyDistribution.Parameters.Decimals);
                            model.Samples.Add(val);
                        }
                    }
                }

                // Statistic
                // Calculate Frequency Distribution, Descriptive Statistics (Mean, Std. Dev.)
                model.Calculate();
            }

            return model;
        }
    }
}
