using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using SysLib.Design;

namespace SysLib.Collections
{
    #region DynamicProperty class

    /// <summary>
    /// Represents a single property.
    /// </summary> 
    /// <remarks>
    /// <para>
    /// This class holds all necessary information for a single property.  
    /// </para>
    /// </remarks>
    [Serializable]
    public class DynamicProperty : ObjectElement
    {
        /// <summary>
        /// The Type fields hold the real state. The ...TypeName properties only translate strings
        /// to and from them, so a name that cannot be resolved leaves the field null rather than
        /// keeping the text.
        /// </summary>
        private Type _propertyType;
        private Attribute[] _attributes;
        /// <summary>
        /// Text settings start as empty strings, and the constructors pass "" for anything not
        /// supplied. They are null only when a caller assigns null.
        /// </summary>
        private string _category = "";
        private string _description = "";
        private string _defaultValue = "";
        private Type _converterType;
        private Type _editorType;

        #region private property rewrite

        /// <summary>
        /// The name is kept in the inherited Name, so PropertyName and Name can never differ. The
        /// descriptor and the DynamicObject value table both key on Name.
        /// </summary>
        private string _propertyName
        {
            get { return Name; }
            set { Name = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicProperty()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        public DynamicProperty(string propertyName, string propertyTypeName)
            : this(propertyName, propertyTypeName, "", "", "", null, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyType"></param>
        public DynamicProperty(string propertyName, Type propertyType)
            : this(propertyName, propertyType.FullName, "", "", "", null, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="category"></param>
        /// <param name="description"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, string category, string description)
            : this(propertyName, propertyTypeName, category, description, "", null, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="defaultValue"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, string defaultValue)
            : this(propertyName, propertyTypeName, "", "", defaultValue, null, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="category"></param>
        /// <param name="description"></param>
        /// <param name="defaultValue"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, string category, string description, string defaultValue)
            : this(propertyName, propertyTypeName, category, description, defaultValue, null, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="attributes"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, Attribute[] attributes)
            : this(propertyName, propertyTypeName, "", "", "", attributes, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="category"></param>
        /// <param name="description"></param>
        /// <param name="attributes"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, string category, string description, Attribute[] attributes)
            : this(propertyName, propertyTypeName, category, description, "", attributes, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="category"></param>
        /// <param name="description"></param>
        /// <param name="defaultValue"></param>
        /// <param name="attributes"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, string category, string description, string defaultValue, Attribute[] attributes)
            : this(propertyName, propertyTypeName, category, description, defaultValue, attributes, "", "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="category"></param>
        /// <param name="description"></param>
        /// <param name="defaultValue"></param>
        /// <param name="attributes"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, string category, string description, string defaultValue, Attribute[] attributes, string converterTypeName)
            : this(propertyName, propertyTypeName, category, description, defaultValue, attributes, converterTypeName, "")
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyTypeName"></param>
        /// <param name="category"></param>
        /// <param name="description"></param>
        /// <param name="defaultValue"></param>
        /// <param name="attributes"></param>
        public DynamicProperty(string propertyName, string propertyTypeName, string category, string description, string defaultValue, Attribute[] attributes, string converterTypeName, string editorTypeName)
        {
            // Every shorter constructor ends here with "" for missing text and null for missing
            // attributes. Type names go through the ...TypeName setters: null or empty leaves the
            // type null, and any other text is resolved with FindType. The overload taking a Type
            // passes its FullName, so that Type must not be null, and it comes back only if
            // FindType can find it by that name.
            LockEvents();
            _propertyName = propertyName;
            PropertyTypeName = propertyTypeName;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
            Attributes = attributes;
            ConverterTypeName = converterTypeName;
            EditorTypeName = editorTypeName;
            UnlockEvents();
        }

        ~DynamicProperty()
        {
            _propertyType = null;
            _attributes = null;
            _converterType = null;
            _editorType = null;
        }

        /// <summary>
        /// Retrieves the default value as an object type for this DynamicProperty instance.  
        /// </summary>
        /// <returns>An Object of the value type as defined by this DynamicProperty instance's PropertyTypeName property.</returns>
        /// <remarks>
        /// This method returns the DynamicProperty's default value property in the DynamicProperty's specified data type.  For 
        /// example, if a string is the default value specified for this property, and the property's type is Int32, an object 
        /// contaning a value of Int32 will be returned.
        /// </remarks>
        public virtual object GetDefaultValue()
        {
            object ret;

            // With an empty default or an unresolved type there is nothing to convert, so this
            // returns null instead of throwing.
            if (_defaultValue == null || _defaultValue.Length <= 0 || PropertyType == null)
                return null;
            try
            {
                // ChangeType parses with the current culture and needs a target type that supports
                // IConvertible. For example, "12" with Int32 gives 12. "abc" with Int32, or any
                // default for a type such as Point, fails and gives null.
                ret = Convert.ChangeType(_defaultValue, PropertyType);
            }
            catch
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Gets or sets the name of this property.
        /// </summary>
        [XmlAttribute]
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets the name of this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [PropertyOrder(1)]
        public string PropertyName
        {
            get { return _propertyName; }
            set { if (_propertyName != value) _propertyName = value; }
        }

        /// <summary>
        /// Gets or sets the type of this property.
        /// </summary>
        [Browsable(false)]
        [Category("Information")]
        [Description("Gets or sets the type of this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlIgnore]
        [PropertyOrder(2)]
        public Type PropertyType
        {
            // XmlSerializer does not write Type values, hence XmlIgnore here. PropertyTypeName
            // carries the type in XML and in the grid.
            get { return _propertyType; }
            set { if (_propertyType != value) _propertyType = value; }
        }

        /// <summary>
        /// Gets or sets the fully qualfied name of the type of this property.
        /// </summary>
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets the fully qualfied name of the type of this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
        [PropertyOrder(2)]
        public string PropertyTypeName
        {
            // FullName has no assembly part, so reading this back relies on FindType finding the
            // type by namespace and name alone. An unset type reads as "", not null.
            get { return (_propertyType != null) ? _propertyType.FullName : ""; }
            set
            {
                // Null or empty clears the type directly. Any other text replaces it with whatever
                // FindType returns.
                if (value == null || value == string.Empty)
                    _propertyType = null;
                else
                    PropertyType = FindType(value);
            }
        }

        /// <summary>
        /// Gets or sets the category name of this property.
        /// </summary>
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets the category name of this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
        [PropertyOrder(3)]
        public string Category
        {
            get { return _category; }
            set { if (_category != value) _category = value; }
        }

        /// <summary>
        /// Gets or sets the help text description of this property.
        /// </summary>
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets the help text description of this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
        [PropertyOrder(4)]
        public string Description
        {
            get { return _description; }
            set { if (_description != value) _description = value; }
        }

        /// <summary>
        /// Gets or sets the default value of this property.
        /// </summary>
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets the default value of this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
        [PropertyOrder(5)]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { if (_defaultValue != value) _defaultValue = value; }
        }

        /// <summary>
        /// Gets or sets a collection of additional Attributes for this property.  This can
        /// be used to specify attributes beyond those supported intrinsically by the DynamicProperty
        /// class, such as ReadOnly and Browsable.
        /// </summary>
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets a collection of additional Attributes for this property.  This can be used to specify attributes beyond those supported intrinsically by the DynamicProperty class, such as ReadOnly and Browsable.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlElement]
        [PropertyOrder(6)]
        public Attribute[] Attributes
        {
            // The array is stored by reference, so later changes to the caller's array show up the
            // next time descriptors are built from it.
            get { return _attributes; }
            set { if (_attributes != value) _attributes = value; }
        }

        /// <summary>
        /// Gets or sets the type converter type for this property.
        /// </summary>
        [Browsable(false)]
        [Category("Information")]
        [Description("Gets or sets the type converter type for this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlIgnore]
        [PropertyOrder(7)]
        public Type ConverterType
        {
            // This is kept out of XML and the grid like PropertyType; ConverterTypeName is the
            // persisted form.
            get { return _converterType; }
            set { if (_converterType != value) _converterType = value; }
        }

        /// <summary>
        /// Gets or sets the fully qualified name of the type converter type for this property.
        /// </summary>
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets the fully qualified name of the type converter type for this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
        [PropertyOrder(7)]
        public string ConverterTypeName
        {
            // Same rules as PropertyTypeName: FullName on read, "" when unset, FindType on write.
            get { return (_converterType != null) ? _converterType.FullName : ""; }
            set
            {
                if (value == null || value == string.Empty)
                    _converterType = null;
                else
                    ConverterType = FindType(value);
            }
        }

        /// <summary>
        /// Gets or sets the the editor type for this property.
        /// </summary>
        [Browsable(false)]
        [Category("Information")]
        [Description("Gets or sets the the editor type for this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlIgnore]
        [PropertyOrder(8)]
        public Type EditorType
        {
            get { return _editorType; }
            set { if (_editorType != value) _editorType = value; }
        }

        /// <summary>
        /// Gets or sets the fully qualified name of the editor type for this property.
        /// </summary>
        [Browsable(true)]
        [Category("Information")]
        [Description("Gets or sets the fully qualified name of the editor type for this property.")]
        [RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
        [PropertyOrder(8)]
        public string EditorTypeName
        {
            // Same rules as PropertyTypeName: FullName on read, "" when unset, FindType on write.
            get { return (_editorType != null) ? _editorType.FullName : ""; }
            set
            {
                if (value == null || value == string.Empty)
                    _editorType = null;
                else
                    EditorType = FindType(value);
            }
        }
    }

    #endregion

    #region DynamicPropertyCollection class

    /// <summary>
    /// Represents a collection property
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class is a collection class that stores a collection of DynamicProperty
    /// class objects.  This class makes use of the CollectionBase functionality.  Please
    /// see CollectionBase in MSDN for further information.
    /// </para>
    /// </remarks>
    [ListBindable(BindableSupport.No)]
    public class DynamicPropertyCollection : ObjectElementCollectionBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DynamicPropertyCollection()
        {
            DefaultPrefix = "Property";
        }

        ~DynamicPropertyCollection()
        { }

        /// <summary>
        /// Define the object type that this collection will be using.  You must override
        /// this to create a typed collection.
        /// </summary>
        protected override Type ObjectType { get { return typeof(DynamicProperty); } }

        /// <summary>
        /// Adds a new DynamicProperty object to the collection.
        /// </summary>
        /// <param name="value">The DynamicProperty object to add to the collection.</param>
        /// <returns>The index of the added object.</returns>
        public int Add(DynamicProperty value)
        {
            // Null and duplicate names are both refused with -1 rather than an exception. Callers
            // must check for -1 to know whether anything was added.
            if (value == null)
                return -1;
            // A property whose name is already present is dropped. This keeps names unique for the
            // name indexer and for the DynamicObject value table.
            if (Contains(value.PropertyName))
                return -1;
            return List.Add(value);
        }

        /// <summary>
        /// Adds an array of items to the collection.
        /// </summary>
        /// <param name="values">A DynamicProperty object array to add to the collection.</param>
        public void AddRange(DynamicProperty[] values)
        {
            // A null array is ignored. Each element then goes through Add, so nulls and repeated
            // names inside the array are skipped one by one while the rest are added.
            if (values == null)
                return;
            foreach (DynamicProperty value in values)
                Add(value);
        }

        /// <summary>
        /// Removes the specified DynamicProperty object from the collection.
        /// </summary>
        /// <param name="value">The DynamicProperty object to remove from the collection.</param>
        public void Remove(DynamicProperty value)
        {
            if (value == null)
                return;
            // Only null is ignored. A property that is not in the collection makes List.Remove
            // throw ArgumentException.
            List.Remove(value);
        }

        /// <summary>
        /// Gets a DynamicProperty element from the list at the specified index.
        /// </summary>
        /// <remarks>
        /// This is the indexer for this collection, allowing access to the items within
        /// the collection by index.
        /// </remarks>
        public DynamicProperty this[int index]
        {
            // An out-of-range index throws from the inner list.
            get { return (DynamicProperty)List[index]; }
        }

        /// <summary>
        /// Gets an item from the c based on its name.
        /// </summary>
        /// <remarks>
        /// This property retrieves the specific DynamicProperty instance indicated by the name.  
        /// Since this collection uses hashing, this is an efficient way of retrieving the DynamicProperty object
        /// from the collection.
        /// </remarks>
        public DynamicProperty this[string name]
        {
            get
            {
                // A missing name, or an entry under that name that is not a DynamicProperty, both
                // give null.
                object o = GetByKey(name);
                if (o != null && o is DynamicProperty)
                    return (DynamicProperty)o;
                else
                    return null;
            }
        }

        /// <summary>
        /// Copies the elements of this collection to a new array.  
        /// </summary>
        /// <remarks>
        /// The DynamicPropertyCollection maintains an array internally to the class 
        /// used for hashing, so it is beneficial to use this method to convert this 
        /// collection to an array.
        /// </remarks>
        public DynamicProperty[] ToArray()
        {
            // Each call makes a fresh shallow copy. Reordering the array does not touch the
            // collection, but its elements are the same DynamicProperty instances.
            return (DynamicProperty[])InnerList.ToArray(typeof(DynamicProperty));
        }
    }

    #endregion
}
