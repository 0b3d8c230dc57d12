/*
 * Holds the data for a statistic that spans two questions: the row ids of the X and Y questions, a
 * PiorityStatisticModel for each axis, and a list of Choice2DCounter entries. It has no logic of
 * its own; QAModel.RebuildStatisticModel obtains it from the runtime when the manager's Info.Id is
 * 3.
 */
using System.Collections.Generic;
using SysLib.Maths;
using TelreTor.Domains;

namespace TelreTor.Models
{
    public class QAStatistic2DModel
    {
        private PiorityStatisticModel _statX;
        private PiorityStatisticModel _statY;
        private List<Choice2DCounter> _stat2DModel;        

        /// <summary>
        /// Question row ids default to an empty string rather than null.
        /// </summary>
        private string _questionRowIdX = string.Empty;
        private string _questionRowIdY = string.Empty;

        public string QuestionRowIDX
        {
            get { return _questionRowIdX; }
            set { _questionRowIdX = value; }
        }
        public string QuestionRowIDY
        {
            get { return _questionRowIdY; }
            set { _questionRowIdY = value; }
        }
        public PiorityStatisticModel StatisticX
        {
            get { return _statX; }
            set { _statX = value; }
        }
        public PiorityStatisticModel StatisticY
        {
            get { return _statY; }
            set { _statY = value; }
        }
        /// <summary>
        /// Starts null, like both axis models; only an assignment gives it a value.
        /// </summary>
        public List<Choice2DCounter> Statistic2DModel
        {
            get { return _stat2DModel; }
            set { _stat2DModel = value; }
        }        
    }
}
