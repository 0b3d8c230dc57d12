/*
 * Formats a decimal without trailing fractional zeros, then parses that text back into a decimal,
 * so the value stays the same but loses surplus scale.
 */
using System;

namespace TelreTor
{
    public class DecimalUtils
    {
        public static string ConvertToString(decimal value)
        {
            string sRes = string.Empty;
            string sValue = value.ToString();
            // Only '.' marks a fraction here, and any text without it is returned unchanged.
            // Example: 12.500 becomes "12.5", 3.00 becomes "3" and 0.00 becomes "0".
            if (sValue.Contains("."))
            {
                string sTemp = string.Empty;
                int iPos = sValue.Length-1;
                while(iPos>0)
                {
                    if(sValue[iPos]!='0')
                    {
                        if (sValue[iPos] == '.')
                        {
                            --iPos;
                        }
                        break;
                    }
                    --iPos;
                }
                sTemp = sValue.Substring(0, iPos+1);
                sRes = sTemp;
            }
            else
            {
                sRes = sValue;
            }
            return sRes;
        }
        public static decimal GetProperValue(decimal value)
        {
            string sTemp = ConvertToString(value);
            return decimal.Parse(sTemp);
        }
    }
}
