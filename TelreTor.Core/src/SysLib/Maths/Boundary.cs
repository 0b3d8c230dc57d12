/*
 * Holds a closed decimal range and a cached midpoint, which the two-bound constructor and both
 * setters recompute whenever a bound changes. Equality and hashing go through the "lower-upper"
 * text, so two instances whose bounds print alike count as equal.
 */
#region Usings

using System;

#endregion

namespace SysLib.Maths
{
    /// <summary>
    /// 边界
    /// </summary>
    public class Boundary
    {
        private decimal _lower;
        /// <summary>
        /// The defaults describe the range 0 to 1, so the preset midpoint of 0.5 already agrees
        /// with them without a recompute.
        /// </summary>
        private decimal _upper = 1;
        private decimal _mid = 0.5M;

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public Boundary()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="lower">下界线</param>
        /// <param name="upper">上界线</param>
        public Boundary(decimal lower, decimal upper)
            : this()
        {
            _lower = lower;
            _upper = upper;
            CalcMidPoint();
        }

        #endregion

        #region Methods

        /// <summary>
        /// 计算中位点
        /// </summary>
        private void CalcMidPoint()
        {
            // Example: bounds 2 and 5 give (5 + 2) / 2 = 3.5, and decimal division keeps the
            // fraction.
            _mid = Convert.ToDecimal((_upper + _lower)/2);
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}", _lower, _upper);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Boundary))
            {
                return false;
            }

            // Because the hash comes from the text form, a boundary from 1 to 2 equals any other
            // boundary whose text is "1-2".
            return this.GetHashCode() == (obj as Boundary).GetHashCode();
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// 边界范围是否包含value
        /// </summary>
        public bool Contains(decimal value)
        {
            // Both ends are inclusive, so 2 and 5 both lie inside 2-5; if the lower bound exceeds
            // the upper, no value passes.
            return value >= _lower && value <= _upper;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 边界下限
        /// </summary>
        public decimal Lower
        {
            get { return _lower; }
            set
            {
                // Setting the value the bound already has skips the midpoint recompute.
                if (_lower != value)
                {
                    _lower = value;
                    CalcMidPoint();
                }
            }
        }

        /// <summary>
        /// 边界上限
        /// </summary>
        public decimal Upper
        {
            get { return _upper; }
            set
            {
                if (_upper != value)
                {
                    _upper = value;
                    CalcMidPoint();
                }
            }
        }

        /// <summary>
        /// 边界中位点
        /// </summary>
        public decimal MidPoint
        {
            get { return _mid; }
        }

        #endregion
    }
}
