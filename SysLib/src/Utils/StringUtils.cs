using System;
using System.Globalization;

namespace SysLib.Utils
{
    /// <summary>
    /// Tests on the text of numbers as a user types them.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// True when the text is a whole number (an optional sign, then digits).
        /// </summary>
        public static bool IsInteger(string text)
        {
            long value;
            return text != null && long.TryParse(text.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>
        /// True when the text is a number, whole or decimal.
        /// </summary>
        public static bool IsNumber(string text)
        {
            decimal value;
            return text != null && decimal.TryParse(text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value);
        }
    }
}
