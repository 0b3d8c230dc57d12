using System;
using SysLib;


namespace SysLib.Utils
{
	/// <summary>
	/// Summary description for Radix.
	/// </summary>
	public class Radix
    {
        /// <summary>
        /// Changes a number into an array of its number in the given base
        /// </summary>
        /// <param name="value">number</param>
        /// <param name="baseVal">Base to convert to</param>
        public static uint[] ChangeBase(uint value, uint baseVal)
        {
            // Digits come out most significant first. ChangeBase(10, 2) gives {1,0,1,0}, and zero
            // gives {0}. baseVal must be 2 or more, and 0 throws on the division.
            if (value == Convert.ToUInt32(0))
            {
                return new uint[] { Convert.ToUInt32(0) };
            }
            // Counts the digits: for 10 in base 2 the quotient runs 5, 2, 1, 0, so order ends at
            // 4.
            uint temp = Convert.ToUInt32(value / baseVal);
            int order = 1;

            while (temp > 0)
            {
                order++;
                temp = Convert.ToUInt32(temp / baseVal);
            }
            
            uint[] returnArray = new uint[order];
            temp = value;
            for(int i=0;i<order-1;i++)
            {
                int cur = order - i - 1;
                // The power is computed through double. It is exact here because every power that
                // fits a uint is below 2^53.
                uint divisor = Convert.ToUInt32(Math.Pow(Convert.ToDouble(baseVal),Convert.ToDouble(cur)));
                uint remain = Convert.ToUInt32(temp/divisor);
                returnArray[i] = remain;
                temp -= (remain*divisor);
            }

            returnArray[order - 1] = temp;

            return returnArray;
        }

    }
}
