/*
 * Holds a single observation as a pair: an answer number and the choice number given for it.
 * Unlike the counters, both values can be changed after construction, and with no equality
 * override two samples compare by reference.
 */
namespace SysLib.Maths
{
    public class Sample1D
    {
        private int _answerNo;
        private int _choiceNo;

        public Sample1D()
        {
            
        }
        /// <summary>
        /// Chains to the parameterless constructor, which does nothing, then stores both numbers.
        /// </summary>
        public Sample1D(int answerNo,int choiceNo)
            :this()
        {
            _answerNo = answerNo;
            
            _choiceNo = choiceNo;

        }
        ~Sample1D()
        {
            
        }
    #region Properties
        public int AnswerNo
        {
            get
            {
                return _answerNo;
            }
            set
            {
                if (_answerNo != value)
                {
                    _answerNo = value;
                }
            }
        }

    
        public int ChoiceNo
        {
            get
            {
                return _choiceNo;
            }
            set
            {
                if (_choiceNo != value)
                {
                    _choiceNo = value;
                }
            }
        }
    #endregion
    }
}
