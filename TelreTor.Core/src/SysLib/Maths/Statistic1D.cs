/*
 * Tallies how often each choice number is recorded for one answer number. Add keeps one
 * ChoiceCounter per distinct choice, in the order choices first appear, and raises its count.
 * Clear empties the tallies, and Choices exposes the live list. Equality and hashing use the
 * answer number only.
 */
using System;
using System.Collections.Generic;
namespace SysLib.Maths
{
    public class Statistic1D
    {
        private int _answerNo;
        private List<ChoiceCounter> _choices = new List<ChoiceCounter>();
        private Statistic1D()
        {

        }
        public Statistic1D(int answerNo)
        {

            _answerNo = answerNo;
        }
        ~Statistic1D()
        {

        }
        public override bool Equals(object obj)
        {
            if ((obj == null) || !(obj is Statistic1D))
            {
                return false;
            }
            return (this.GetHashCode().Equals(obj.GetHashCode()));
        }
        public override int GetHashCode()
        {
            return _answerNo.GetHashCode();
        }
        /// <summary>
        /// Finds the counter through a throwaway ChoiceCounter, since ChoiceCounter equality
        /// matches choice numbers only. A missing counter is appended starting at zero, then
        /// incremented. Add(3), Add(3), Add(5) gives counter 3 with Count 2, then counter 5 with
        /// Count 1.
        /// </summary>
        public void Add(int choiceNo)
        {
            if (_choices == null)
            {
                lock (this)
                {
                    _choices = new List<ChoiceCounter>();
                }
            }
            ChoiceCounter choice = null;
            ChoiceCounter choiceSearch = new ChoiceCounter(choiceNo);
            int index = _choices.IndexOf(choiceSearch);
            if (index == -1)
            {
                choice = new ChoiceCounter(choiceNo);
                _choices.Add(choice);
            }
            else
            {
                choice = _choices[index];
            }

            choice.Count += 1;
        }
        public void Clear()
        {
            if (_choices != null)
            {
                lock (this)
                {
                    _choices.Clear();
                }
            }
        }
        #region properties
        public int AnswerNo
        {
            get
            {
                return _answerNo;
            }

        }
        public List<ChoiceCounter> Choices
        {
            get
            {
                return _choices;
            }
        }
        #endregion
    }//end of class


}
