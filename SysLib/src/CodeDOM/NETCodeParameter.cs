using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
    [Serializable()]
    [TypeConverter(typeof(NETParameterConverter))]
    public class NETParameter : BaseDOM
    {
        #region Properties variables
        /// <summary>
        /// These defaults apply after the parameterless constructor, which XmlSerializer uses, so
        /// attributes missing from the XML keep "" and false.
        /// </summary>
        private bool _isRef = false;
        private string _name = "";
        private string _description = "";
        private string _dataType = "";
        #endregion
        #region Constructors and destructors
        /// <summary>
        /// Default constructors
        /// </summary>
        public NETParameter()
            : base()
        {
        }

        /// <summary>
        /// Custom constructors
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="parameterType">Data Type</param>
        /// <param name="description">Description</param>
        /// <param name="isRef">True - define parameter as ref</param>
        public NETParameter(string name, string parameterType, string description, bool isRef)
            : base()
        {
            // Values are stored as given; a null here replaces the "" default, and XmlSerializer
            // writes no attribute for a null string.
            _name = name;
            _dataType = parameterType;
            _description = description;
            _isRef = isRef;
        }

        /// <summary>
        /// Desctructor
        /// </summary>
        ~NETParameter()
        {
        }
        #endregion
        #region Public properties
        /// <summary>
        /// XmlAttribute writes each property as an attribute of the parameter element, so each
        /// value has to be a simple type.
        /// </summary>
        [XmlAttribute()]
        [Category("Generals")]
        [Description("Get/Set Type Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        [Description("Get/Set Description")]
        [XmlAttribute()]
        [Category("Generals")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        /// <summary>
        /// Holds the type name as plain text in _dataType; nothing here checks that it names a real
        /// type.
        /// </summary>
        [Category("Generals")]
        [Description("Get/Set Parameter Type")]
        [XmlAttribute()]
        public string ParameterType
        {
            get
            {
                return _dataType;
            }
            set
            {
                _dataType = value;
            }
        }
        /// <summary>
        /// Get/Set Is Ref
        /// </summary>
        [Description("Get/Set Is Parater require ref keyword")]
        [Category("Generals")]
        [XmlAttribute()]
        public bool IsRef
        {
            // Serialized as "true" or "false"; when the attribute is absent the value stays false.
            get
            {
                return _isRef;
            }
            set
            {
                _isRef = value;
            }
        }
        #endregion
    }

    public class NETParameterCollection : BaseDOMCollection
    {
        #region Constructor and destructors
        /// <summary>
        /// Default constructorsss
        /// </summary>
        public NETParameterCollection()
            : base()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~NETParameterCollection()
        {
        }
        #endregion
        #region Gerneral Functions
        /// <summary>
        /// Add new NETParameter to collection (!Don't allow empty object)
        /// </summary>
        /// <param name="value">Value to add</param>
        /// <returns>Index of object</returns>
        public int Add(NETParameter value)
        {
            // Null is rejected with -1 instead of an exception, so a -1 result means nothing was
            // added.
            if (value == null)
                return -1;
            return List.Add(value);
        }
        /// <summary>
        /// Add new NETParameter array to collection
        /// </summary>
        /// <param name="values">Values to add</param>
        public void AddRange(NETParameter[] values)
        {
            if (values == null)
                return;
            // Each item goes through Add, so null entries are skipped silently and Count can grow
            // by less than values.Length.
            foreach (NETParameter type in values)
                Add(type);
        }
        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="value">Value to remove</param>
        public void Remove(NETParameter value)
        {
            // Removing null does nothing.
            if (value == null)
                return;
            List.Remove(value);
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Get NETParameter at index location
        /// </summary>
        public NETParameter this[int index]
        {
            get
            {
                return (NETParameter)List[index];
            }
        }
        /// <summary>
        /// Return to array
        /// </summary>
        public NETParameter[] ToArray()
        {
            // Copies the items into a typed NETParameter[] instead of object[].
            return (NETParameter[])InnerList.ToArray(typeof(NETParameter));
        }
        #endregion
    }
}
