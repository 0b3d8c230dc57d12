/*
 * Collects answer/choice samples, groups them into one bucket per answer number, and totals each
 * choice across all buckets. Add and Clear change the sample list under a lock on the instance.
 * Calculate rebuilds the buckets and totals from scratch, so its results cover only the samples
 * present when it runs and must be recomputed after later adds. Build2DCounter joins the totals of
 * two models by choice number, and runs Calculate on any model whose totals are empty.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace SysLib.Maths
{
    /// <summary>
    /// 优先度统计模型
    /// </summary>
    public class PiorityStatisticModel
    {
        /// <summary>
        /// Set while Calculate runs, so a nested or overlapping call returns at once instead of
        /// rebuilding lists that are still being filled.
        /// </summary>
        private bool _onCalc = false;

        /// <summary>
        /// 来自受访者的原始数据
        /// </summary>
        private List<Sample1D> _samples = new List<Sample1D>();

        /// <summary>
        /// X统计
        /// </summary>
        private List<Statistic1D> _statistics = new List<Statistic1D>();

        /// <summary>
        /// 自动汇总
        /// </summary>
        private List<ChoiceCounter> _overalls = new List<ChoiceCounter>();

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public PiorityStatisticModel()
        {
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~PiorityStatisticModel()
        {
            // Empties the samples, then drops the reference to the list.
            Clear();
            _samples = null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 添加统计一个样本到桶中
        /// </summary>
        private void AddStatistic(Sample1D sample)
        {
            if (sample == null)
            {
                return;
            }

            Statistic1D statistic = null;

            // The probe carries only the answer number, so whether IndexOf finds a match depends
            // on the bucket type's equality; when nothing matches, a new bucket is appended.
            Statistic1D subject = new Statistic1D(sample.AnswerNo);
            int idx = _statistics.IndexOf(subject);
            if (idx == -1)
            {
                statistic = new Statistic1D(sample.AnswerNo);
                _statistics.Add(statistic);
            }
            else
            {
                statistic = _statistics[idx];
            }

            statistic.Add(sample.ChoiceNo);
        }

        /// <summary>
        /// 统计计算
        /// </summary>
        public void Calculate()
        {
            //防止重入
            if (_onCalc)
            {
                return;
            }

            //清空旧的统计结果
            _statistics.Clear();
            // Results are cleared before the null check, so a model without a sample list ends up
            // with empty totals.
            _overalls.Clear();

            if (_samples == null)
            {
                return;
            }

            //标记锁定计算
            _onCalc = true;

            // The sample list is read under the lock Add and Clear take, so a concurrent Add
            // waits until this loop ends.
            lock (this)
            {
                foreach (Sample1D sample in _samples)
                {
                    //添加统计数据到桶中
                    this.AddStatistic(sample);
                }
            }

            //计算汇总
            foreach (Statistic1D stat in _statistics)
            {
                ChoiceCounter overallCounter = null;
                // Each bucket's choice counts are added into one overall counter per choice; for
                // example, choice 3 counted 2 in one answer's bucket and 1 in another's gives an
                // overall of 3.
                foreach (ChoiceCounter counter in stat.Choices)
                {
                    int overallIdx = _overalls.IndexOf(counter);
                    if (overallIdx == -1)
                    {
                        overallCounter = new ChoiceCounter(counter.ChoiceNo);
                        _overalls.Add(overallCounter);
                    }
                    else
                    {
                        overallCounter = _overalls[overallIdx];
                    }

                    overallCounter.Count += counter.Count;
                }
            }

            //解开锁定
            _onCalc = false;
        }

        /// <summary>
        /// 添加样本
        /// </summary>
        /// <param name="answerNo">答案编号</param>
        /// <param name="choiceNo">选项编号</param>
        public void Add(int answerNo, int choiceNo)
        {
            lock (this)
            {
                // The field is set to null only by the finalizer; the list is recreated here so
                // the sample is still stored.
                if (_samples == null)
                {
                    _samples = new List<Sample1D>();
                }
                _samples.Add(new Sample1D(answerNo, choiceNo));
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // With no sample list there is nothing to clear; the computed statistics and totals
            // are kept either way.
            if (_samples != null)
            {
                lock (this)
                {
                    _samples.Clear();
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the model's own list rather than a snapshot, so callers see later adds and
        /// clears.
        /// </summary>
        public List<Sample1D> Sameples
        {
            get { return _samples; }
        }

        public List<Statistic1D> Statistics
        {
            get { return _statistics; }
        }

        public List<ChoiceCounter> Overalls
        {
            get { return _overalls; }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// 建立二维统计模型
        /// </summary>
        /// <param name="xModel">X模型</param>
        /// <param name="yModel">Y模型</param>
        /// <returns>二维统计数据</returns>
        public static List<Choice2DCounter> Build2DCounter(
            PiorityStatisticModel xModel, PiorityStatisticModel yModel)
        {
            List<Choice2DCounter> twoDCounters = new List<Choice2DCounter>();

            if (xModel != null)
            {
                // Calculate runs only when the totals are empty, so totals computed before newer
                // samples were added are used as they stand.
                if (xModel.Overalls == null || xModel.Overalls.Count <= 0)
                {
                    //计算汇总
                    xModel.Calculate();
                }

                if (xModel.Overalls != null)
                {
                    Choice2DCounter choice2DCounter = null;
                    Choice2DCounter subjCounter = null;

                    // Each overall count becomes the X side of the entry for its choice number,
                    // and the entry is created when that choice is not yet listed.
                    foreach (ChoiceCounter counter in xModel.Overalls)
                    {
                        subjCounter = new Choice2DCounter(counter.ChoiceNo);
                        int choice2DIdx = twoDCounters.IndexOf(subjCounter);
                        if (choice2DIdx == -1)
                        {
                            choice2DCounter = new Choice2DCounter(counter.ChoiceNo);
                            twoDCounters.Add(choice2DCounter);
                        }
                        else
                        {
                            choice2DCounter = twoDCounters[choice2DIdx];
                        }

                        choice2DCounter.XCount += counter.Count;
                    }
                }
            }

            if (yModel != null)
            {
                if (yModel.Overalls == null || yModel.Overalls.Count <= 0)
                {
                    //计算汇总
                    yModel.Calculate();
                }

                if (yModel.Overalls != null)
                {
                    Choice2DCounter choice2DCounter = null;
                    Choice2DCounter subjCounter = null;

                    // Example: X totals {1: 3, 2: 1} and Y totals {2: 4, 5: 2} give entries 1 with
                    // X 3; 2 with X 1 and Y 4; and 5 with Y 2. A choice that appears on one side
                    // only gets nothing added on the other.
                    foreach (ChoiceCounter counter in yModel.Overalls)
                    {
                        subjCounter = new Choice2DCounter(counter.ChoiceNo);
                        int choice2DIdx = twoDCounters.IndexOf(subjCounter);
                        if (choice2DIdx == -1)
                        {
                            choice2DCounter = new Choice2DCounter(counter.ChoiceNo);
                            twoDCounters.Add(choice2DCounter);
                        }
                        else
                        {
                            choice2DCounter = twoDCounters[choice2DIdx];
                        }

                        choice2DCounter.YCount += counter.Count;
                    }
                }
            }

            // A null model contributes nothing, so passing two nulls returns an empty list.
            return twoDCounters;
        }

        #endregion
    }
}
