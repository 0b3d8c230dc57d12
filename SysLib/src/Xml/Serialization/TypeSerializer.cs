using System;

namespace SysLib.Xml.Serialization
{
    /// <summary>
    /// Summary description for TypeSerializer.
    /// </summary>
    public class TypeSerializer : Serializer
    {
        /// <summary>
        /// Override Init default value
        /// </summary>
        protected override void InitDefaultValue()
        {
            ConvertFrom(typeof(string));
        }

        /// <summary>
        /// Convert from value to object
        /// </summary>
        /// <param name="value">Value</param>
        public override void ConvertFrom(object value)
        {
            // A null or non-Type value leaves the stored name unchanged. Only the full name is
            // kept, not the assembly, so the name must be resolvable again by Type.GetType.
            if (value != null && value is Type)
            {
                Type t = (Type) value; 
                _dataType = t.FullName;
            }
        }

        /// <summary>
        /// Convert from object to value
        /// </summary>
        public override object ConvertTo()
        {
            if (_dataType.Length <= 0)
            {
                _dataType = "System.String";
            }

            object t;
            
            // get new type instance
            try
            {
                // Throwing on failure and ignoring case means any name that cannot be resolved
                // lands in the catch. Types outside mscorlib and the calling assembly are not
                // found from a full name alone.
                t = Type.GetType(_dataType, true, true);
            }
            catch
            {
                // An unresolvable name falls back to string rather than raising an error.
                t = typeof(string);
            }
            
            // return type instance
            return t;
        }

        #region Property

        public string DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }
        private string _dataType = "System.String";

        #endregion
    }
}
