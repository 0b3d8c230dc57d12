/*
 * Marks a parameter or return value with an optional output parameter name, stored without its
 * leading '@' or ':' prefix, and reports whether a name was given.
 */
using System;

namespace SysLib.DataAccess
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
    public sealed class SqlReturnAttribute : System.Attribute
    {
        private bool _isNameSet = false;
        private string _paramName;

        public SqlReturnAttribute()
        {
        }

        public SqlReturnAttribute(string OutputParameter)
        {
            // Only prefixed names are kept: "@Total" and ":Total" both become "Total", while
            // "Total" leaves the name null and IsNameSet false.
            if (OutputParameter.StartsWith("@"))
                _paramName = OutputParameter.TrimStart('@');
            else if (OutputParameter.StartsWith(":"))
                _paramName = OutputParameter.TrimStart(':');
            _isNameSet = !(String.IsNullOrEmpty(_paramName));
        }

        public bool IsNameSet
        {
            get { return _isNameSet; }
        }

        public string ParameterName
        {
            get { return _paramName; }
        }
    }
}
