using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
    [Serializable()]
    [TypeConverter(typeof(NETCodeProjectConverter))]
    public class NETCodeProject : BaseDOM
    {
        #region Property Variables
        private string _name = "";
        /// <summary>
        /// Created here so Namespaces never returns null; the same instance is kept for the life of
        /// the object.
        /// </summary>
        private NETCodeNameSpaceCollection _namespaces = new NETCodeNameSpaceCollection();
        #endregion
        #region Constructors and destructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public NETCodeProject()
            : base()
        {
        }

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="name">Project name</param>
        /// <param name="nameSpaces">Namespaces</param>
        public NETCodeProject(string name, NETCodeNameSpace[] nameSpaces)
            : base()
        {
            // Stored as given, so a null name replaces the "" default.
            _name = name;
            // A null or empty array leaves the collection empty instead of failing.
            if (nameSpaces != null && nameSpaces.Length > 0)
                _namespaces.AddRange(nameSpaces);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~NETCodeProject()
        {
        }
        #endregion
        #region Public Properties
        [Category("Projects")]
        [Description("Get/Set Project Name")]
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
        /// <summary>
        /// Content makes the designer serialize the items inside Namespaces rather than assign a
        /// new collection, which matters because the property has no setter.
        /// </summary>
        [Category("Namespaces")]
        [Description("Access Namespace on project")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NETCodeNameSpaceCollection Namespaces
        {
            get
            {
                return _namespaces;
            }
        }
        #endregion
    }

    public class NETCodeProjectCollection : BaseDOMCollection
    {
        #region Constructor and destructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public NETCodeProjectCollection()
            : base()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~NETCodeProjectCollection()
        {
        }
        #endregion
        #region Gerneral Functions
        /// <summary>
        /// Add new NETCodeProject to collection (!Don't allow empty object)
        /// </summary>
        /// <param name="value">Value to add</param>
        /// <returns>Index of object</returns>
        public int Add(NETCodeProject value)
        {
            // Null is rejected with -1 rather than an exception, so callers must check the
            // returned index.
            if (value == null)
                return -1;
            return List.Add(value);
        }
        /// <summary>
        /// Add new NETCodeProject array to collection
        /// </summary>
        /// <param name="values">Values to add</param>
        public void AddRange(NETCodeProject[] values)
        {
            if (values == null)
                return;
            // Each item goes through Add, so null entries are skipped: three items with one null
            // add two.
            foreach (NETCodeProject type in values)
                Add(type);
        }
        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="value">Value to remove</param>
        public void Remove(NETCodeProject value)
        {
            if (value == null)
                return;
            List.Remove(value);
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Get NETCodeProject at index location
        /// </summary>
        public NETCodeProject this[int index]
        {
            get
            {
                return (NETCodeProject)List[index];
            }
        }
        /// <summary>
        /// Return to array
        /// </summary>
        public NETCodeProject[] ToArray()
        {
            // Copies the items into a typed array so callers get NETCodeProject[] rather than
            // object[].
            return (NETCodeProject[])InnerList.ToArray(typeof(NETCodeProject));
        }
        #endregion
    }
}
