/*
 * Pairs a choice number, fixed at construction with no setter, with two counts, X and Y, that
 * callers set freely. Equality and hashing use the choice number alone, so changing either count
 * never alters how the object compares.
 */
using System;
namespace SysLib.Maths
{
    public class Choice2DCounter
    {
        private int _choiceNo;
        private int _xcount;
        private int _ycount;

        private Choice2DCounter()
        {

        }
        public Choice2DCounter(int choiceNo)
            : this()
        {
            _choiceNo = choiceNo;
        }
        ~Choice2DCounter()
        {

        }
        #region methods
        /// <summary>
        /// Two counters are equal when their choice numbers give equal hash codes, which for an int
        /// means equal choice numbers. Counts are ignored, so List.IndexOf finds a counter by its
        /// number alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || !(obj is Choice2DCounter))
            {
                return false;
            }
            return (this.GetHashCode().Equals(obj.GetHashCode()));
        }
        public override int GetHashCode()
        {
            return _choiceNo.GetHashCode();
        }
        #endregion
        #region properties

        public int ChoiceNo
        {
            get
            {
                return _choiceNo;
            }

        }
        public int XCount
        {
            get
            {
                return _xcount;
            }
            set
            {
                if (_xcount != value)
                {
                    _xcount = value;
                }
            }
        }
        public int YCount
        {
            get
            {
                return _ycount;
            }
            set
            {
                if (_ycount != value)
                {
                    _ycount = value;
                }
            }
        }
        #endregion
    }//end of class
}
