/*
 * Runtime rules for open ended questions: answer validation, and statistics built from the
 * registered answers. OnPrepare caches the current slide's stored statistic parameters in _option.
 * IsValidAnswerValue checks answers against that cached range, so validation reflects the
 * parameters as of the last prepare. GetStatisticModel reads the parameters again on each call and
 * feeds the filtered, rounded answers into a StatisticModel.
 */
using TelreTor.Services;
using SysLib.Maths;
using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Controls;

namespace TelreTor.Services
{
    /// <summary>
    /// The running mode version of opened question.
    /// </summary>
    public class OpenedModeQARuntime : QARuntime
    {
        /// <summary>
        /// Null when no current slide or row ID was present at prepare time; while it is null every
        /// answer is rejected.
        /// </summary>
        private OpenedModeOption _option;

        /// <summary>
        /// Gets a boolean value that determines whether the message window have a priority or not.
        /// </summary>
        /// <returns></returns>
        protected override bool IsNeedPiorityWindow()
        {
            return false;
        }

        protected override void OnPrepare()
        {
            _option = null;
            string qRowID = QAModel.Instance.CurrentSlide != null ? QAModel.Instance.CurrentSlide.QuestionRowID : string.Empty;
            if (!string.IsNullOrEmpty(qRowID))
            {
                _option = TelreTorDatabase.Instance.GetStatisticParameters(qRowID);
            }
            else
            {
                _option = null;
            }
        }

        /// <summary>
        /// Check if an answer value is valid to this mode.
        /// </summary>
        /// <param name="answerValue">The value to check.</param>
        /// <returns></returns>
        public override bool IsValidAnswerValue(decimal answerValue)
        {
            // Both bounds are inclusive: with MinAnswer 1 and MaxAnswer 10, an answer of 10 is
            // accepted and 10.5 is not.
            return _option != null && (answerValue >= _option.MinAnswer && answerValue <= _option.MaxAnswer);
        }

        /// <summary>
        /// Resolves a statistic object.
        /// </summary>
        /// <returns></returns>
        public override StatisticModel GetStatisticModel()
        {
            // Stays null, and is returned as null, when there is no current slide or it has no row
            // ID.
            StatisticModel root = null;

            QuestionSlide qSlide = QAModel.Instance.CurrentSlide;
            if ((qSlide != null) && !string.IsNullOrEmpty(qSlide.QuestionRowID))
            {
                root = new StatisticModel();

                OpenedModeOption option = TelreTorDatabase.Instance.GetStatisticParameters(qSlide.QuestionRowID);
                decimal maxBound = 0;
                decimal minBound = 0;
                if (option != null)
                {
                    root.FrequencyDistribution.Parameters.RangeInterval = option.ClassInterval;
                    root.FrequencyDistribution.Parameters.BoundMargin = decimal.Zero;
                    root.FrequencyDistribution.Parameters.Decimals = 4;
                    root.FrequencyDistribution.Parameters.MaximumDigitAllowForData = (uint)option.DecimalPlaces;
                    minBound = option.MinAnswer;
                    maxBound = option.MaxAnswer;
                }
                else
                {
                    // Without stored parameters the defaults are an interval of 1, no decimal
                    // digits allowed, and a range of 0 to 9999.
                    root.FrequencyDistribution.Parameters.RangeInterval = decimal.One;
                    root.FrequencyDistribution.Parameters.BoundMargin = decimal.Zero;
                    root.FrequencyDistribution.Parameters.Decimals = 4;
                    root.FrequencyDistribution.Parameters.MaximumDigitAllowForData = 0;
                    minBound = 0;
                    maxBound = 9999;
                }

                QARegister[] registers = QAModel.Instance.Registers.ToArray();
                if ((registers != null) && (registers.Length > 0))
                {
                    foreach (QARegister register in registers)
                    {
                        // Empty answers and "-" are skipped.
                        if (register.AnswerText == string.Empty || register.AnswerText == "-")
                            continue;

                        // The range filter applies only when both bounds are non-negative and
                        // differ; with bounds 0 and 0, or a negative minimum, every answer is
                        // kept.
                        if ((minBound >= 0) && (maxBound >= 0) && (minBound != maxBound))
                        {
                            if (register.AnswerAsDecimal < minBound || register.AnswerAsDecimal > maxBound)
                                continue;
                        }

                        // Answers are rounded to the 4 decimals set above, so 3.14159 becomes
                        // 3.1416, before being added as samples; Calculate runs even when no
                        // sample was added.
                        decimal value = decimal.Round(register.AnswerAsDecimal, root.FrequencyDistribution.Parameters.Decimals);
                        root.Samples.Add(value);
                    }
                }
                root.Calculate();
            }

            return root;
        }
    }
}
