/*
 * Holds one lazily created PPTFormatter that picks a placeholder text formatter from the version
 * string assigned to Version. Setting a new non-null value reparses it and replaces Formatter.
 * Until then Formatter is null, and an empty version clears it again.
 */
using System;

namespace SysLib.Office.PowerPoint
{
    public class PPTFormatter
    {
        private static PPTFormatter _instance = null;

        private PlaceHolderTextFormatter _formatter = null;

        public static PPTFormatter Instance
        {
            get
            {
                if (null == _instance)
                {
                    // Uses a double-checked lock so that concurrent first calls create only one
                    // instance, and the outer check skips the lock once the instance exists.
                    lock (typeof(PPTFormatter))
                    {
                        if (null == _instance)
                        {
                            _instance = new PPTFormatter();
                        }
                    }
                }
                return _instance;
            }
        }

        private string _officeVersion = string.Empty;

        private PPTFormatter()
        {
        }

        ~PPTFormatter()
        {
            _formatter = null;
        }

        private void UpdateFormatter()
        {
            if (_officeVersion == string.Empty)
            {
                _formatter = null;
                return;
            }

            decimal decimalVersion = 0;
            try
            {
                // Invariant culture treats the dot as the decimal separator whatever the user's
                // locale is, so "12.0" parses to 12.
                decimalVersion = Convert.ToDecimal(_officeVersion, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                // An unparseable version ends up at 0 and falls through to the
                // Common2000TextFormatter branch.
                decimalVersion = 0;
            }

            // The ranges are half-open. For example, "11.0" gives 11 and selects
            // Common2003TextFormatter, any value of 12 or more selects Common2007TextFormatter,
            // and anything below 10 selects Common2000TextFormatter.
            if (decimalVersion >= 10m && decimalVersion < 11m)
            {
                _formatter = new Common2002TextFormatter();
                return;
            }
            else if (decimalVersion >= 11m && decimalVersion < 12m)
            {
                _formatter = new Common2003TextFormatter();
                return;
            }
            else if (decimalVersion >= 12m)
            {
                _formatter = new Common2007TextFormatter();
                return;
            }
            else
            {
                _formatter = new Common2000TextFormatter();
                return;
            }
        }

        public PlaceHolderTextFormatter Formatter
        {
            get { return _formatter; }
        }

        public string Version
        {
            get { return _officeVersion; }
            set
            {
                if (value == null)
                {
                    return;
                }

                if (_officeVersion != value)
                {
                    _officeVersion = value;
                    UpdateFormatter();
                }
            }
        }
    }
}
