/*
 * Counts how often one choice number occurs. The number is fixed at construction and is the
 * identity for equality and hashing. Statistic1D.Add looks a counter up by number and raises its
 * Count by one.
 */
using System;
namespace SysLib.Maths
{
    public class ChoiceCounter
    {
        private int _choiceNo;
        private int _count;
        private ChoiceCounter()
        {
            

        }
        public ChoiceCounter(int choiceNo)
            : this()
        {

            _choiceNo = choiceNo;
           
        }
        ~ChoiceCounter()
        {

        }
        /// <summary>
        /// Matches on choice number alone, through its int hash code, so a fresh counter with the
        /// same number finds a stored one whatever its Count.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || !(obj is ChoiceCounter))
            {
                return false;
            }
            return (this.GetHashCode().Equals(obj.GetHashCode()));
        }
        public override int GetHashCode()
        {
            return _choiceNo.GetHashCode();
        }

        #region properties
       
        public int ChoiceNo
        {
            get
            {
                return _choiceNo;
            }

        }
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                if (_count != value)
                {
                    _count = value;
                }
            }
        }
        #endregion
    }//end of class

}
