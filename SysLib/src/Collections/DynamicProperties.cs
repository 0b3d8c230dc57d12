using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace SysLib.Collections
{
    /// <summary>
    /// Internal property descriptor for dynamic properties.
    /// </summary>
    class DynamicPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The bag receives get and set requests for components that are not DynamicObject
        /// instances. The item supplies the type, the default and the name.
        /// </summary>
        private DynamicProperties bag;
        private DynamicProperty item;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="item"></param>
        /// <param name="bag"></param>
        /// <param name="name"></param>
        /// <param name="attrs"></param>
        public DynamicPropertyDescriptor(DynamicProperty item, DynamicProperties bag, string name, Attribute[] attrs) : base(name, attrs)
        {
            this.bag = bag;
            this.item = item;
        }

        /// <summary>
        /// Gets the component type.
        /// </summary>
        public override Type ComponentType
        {
            get { return item.GetType(); }
        }

        /// <summary>
        /// Indicates whether this is a read-only property.
        /// </summary>
        public override bool IsReadOnly
        {
            // This is read-only only when the attributes built from the item, including its extra
            // Attributes, contain ReadOnly(true).
            get { return (Attributes.Matches(ReadOnlyAttribute.Yes)); }
        }

        /// <summary>
        /// Gets the property type.
        /// </summary>
        public override Type PropertyType
        {
            // This is null while the item's type name is empty or unresolved.
            get { return item.PropertyType; }
        }

        /// <summary>
        /// Returns whether this Property can be reset to its default value.
        /// </summary>
        /// <param name="component">Reference to an object.</param>
        /// <returns>true is reset is allowed, false if not.</returns>
        public override bool CanResetValue(object component)
        {
            // An empty default means there is nothing to reset to.
            if (item.DefaultValue == null || item.DefaultValue.Length <= 0)
                return false;
            return !object.Equals(GetValue(component), item.GetDefaultValue());
        }

        /// <summary>
        /// Resets the specific property to its default.
        /// </summary>
        /// <param name="component">Reference to an object.</param>
        public override void ResetValue(object component)
        {
            // GetDefaultValue gives null when the default cannot be converted, so a reset can
            // store null.
            SetValue(component, item.GetDefaultValue());
        }

        /// <summary>
        /// Gets the type converter.
        /// </summary>
        public override TypeConverter Converter
        {
            get { return base.Converter; }
        }

        /// <summary>
        /// Returns whether the specific value should be serialized.
        /// </summary>
        /// <param name="component">Reference to an object.</param>
        /// <returns>true if the value should be persisted, false if not.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // This is always false, so designer code never writes dynamic values through this
            // descriptor. DynamicObject carries them in its DynamicValues collection instead.
            return false;
        }

        /// <summary>
        /// Gets the class value.
        /// </summary>
        /// <param name="component">Reference to an object.</param>
        /// <returns>The object that represents the class value.</returns>
        public override object GetValue(object component)
        {
            // DynamicObject is abstract, so any instance of it is a subclass and is read straight
            // from its value table. That path bypasses OnGetValue and the GetValue event. Other
            // components, and null, go through the bag's event path.
            if (component != null && component.GetType().IsSubclassOf(typeof(DynamicObject)))
                return ((DynamicObject)component)[item.Name];
            else
            {
                // Value starts as null and stays null unless an override or a handler fills it.
                DynamicPropertyEventArgs e = new DynamicPropertyEventArgs(component, item, null);
                bag.OnInternalGetValue(e);
                return e.Value;
            }
        }

        /// <summary>
        /// Sets the class value.
        /// </summary>
        /// <param name="component">Reference to an object.</param>
        /// <param name="value">The value to set.</param>
        public override void SetValue(object component, object value)
        {
            // Routing matches GetValue. DynamicObject instances go through the indexer, which
            // fires its set hooks; others raise SetValue on the bag.
            if (component != null && component.GetType().IsSubclassOf(typeof(DynamicObject)))
                ((DynamicObject)component)[item.Name] = value;
            else
            {
                DynamicPropertyEventArgs e = new DynamicPropertyEventArgs(component, item, value);
                bag.OnInternalSetValue(e);
            }
        }
    }

    #region DynamicProperties

    /// <summary>
    /// DynamicProperties provides a requisite implmentation of the 
    /// ICustomTypeDescriptor interface.  You can derive from this class
    /// to get dynamic, extensible type descriptor behavior.
    /// </summary>
    /// <remarks>
    /// <para>
    /// DynamicProperties is an abstract base class intended to provide basic extensible type descriptor
    /// functionality.  Certain methods have been provided as virtuals to allow inherited 
    /// classes to optionally override custom behavior.  
    /// </para>
    /// <para>
    /// When inheriting from this class to specify your own custom type descriptors, you 
    /// should only need to override the OnGetValue and OnSetValue methods to provide your
    /// core functionality.  Additional methods are provided where modifying the behavior
    /// is also allowable.  Other methods (such as the Type Descriptor base implementation) 
    /// should not have to be changed, expect under highly unusual cases.
    /// </para>
    /// </remarks>
    public abstract class DynamicProperties : ICustomTypeDescriptor
    {
        #region Fields
        private string defaultProperty = "";

        /// <summary>
        /// Each instance owns its own list of definitions.
        /// </summary>
        private DynamicPropertyCollection _properties = new DynamicPropertyCollection();
        /// <summary>
        /// In Default mode only the ordinary reflected properties are shown, until a subclass
        /// switches PropertyMode.
        /// </summary>
        private ObjectPropertyMode mode = ObjectPropertyMode.Default;
        #endregion

        #region Events
        /// <summary>
        /// Event fired when the value of a dynamic property is fetched
        /// </summary>
        public event SysLib.Collections.DynamicPropertyEventHandler GetValue;

        /// <summary>
        /// Event fired when the value of a dynamic property is set
        /// </summary>
        public event SysLib.Collections.DynamicPropertyEventHandler SetValue;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public DynamicProperties()
        {
           
        }

        /// <summary>
        /// Destructor.  Releases all memory of contained collections and objects.
        /// </summary>
        ~DynamicProperties()
        {
            if (_properties != null) _properties.Clear();
            _properties = null;
        }
        #endregion

        #region ICustomTypeDescriptor explicit interface methods

        /// <summary>
        /// Passing true skips custom type descriptors, so these lookups read the class itself and
        /// never call back into this implementation.
        /// </summary>
        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        #endregion

        #region ICustomTypeDescriptor getter implementation

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor is handed this instance as its component, which is what the routing
            // in DynamicPropertyDescriptor.GetValue and SetValue checks.
            return this;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            DynamicProperty dp = null;
            if (defaultProperty != null)
            {
                // The configured name is looked up among the dynamic properties only. If none
                // matches, the reflected default property is used.
                int idx = _properties.IndexOf(defaultProperty);
                if (idx > -1)
                    dp = _properties[idx];
            }
            if (dp != null)
                return new DynamicPropertyDescriptor(dp, this, dp.PropertyName, null);
            else
                return TypeDescriptor.GetDefaultProperty(this, true);
        }
        #endregion

        #region GetDynamicProperties

        /// <summary>
        /// Descriptors are built fresh on every call, one per defined property in collection order,
        /// so changes to the collection show up on the next query.
        /// </summary>
        PropertyDescriptorCollection GetDynamicProperties(Attribute[] attributes)
        {
            System.Collections.ArrayList rgProps = new System.Collections.ArrayList();
            DynamicPropertyDescriptor descr = null;
            foreach (DynamicProperty item in _properties)
            {
                System.Collections.ArrayList attrList = new System.Collections.ArrayList();
                attrList.Add(new NonSerializedAttribute());
                if (item.Category != null)
                    attrList.Add(new CategoryAttribute(item.Category));
                if (item.Description != null)
                    attrList.Add(new DescriptionAttribute(item.Description));
                if (item.EditorTypeName != null)
                    attrList.Add(new EditorAttribute(item.EditorTypeName, typeof(UITypeEditor)));
                if (item.ConverterTypeName != null)
                    attrList.Add(new TypeConverterAttribute(item.ConverterTypeName));
                // Extra attributes come after the built-in ones. This is how ReadOnly, Browsable
                // and similar settings reach the grid.
                if (item.Attributes != null)
                    attrList.AddRange(item.Attributes);
                Attribute[] attrs = (Attribute[])attrList.ToArray(typeof(Attribute));

                // The descriptor is named by Name, the same key the DynamicObject value table
                // uses.
                descr = new DynamicPropertyDescriptor(item, this, item.Name, attrs);
                rgProps.Add(descr);
            }
            PropertyDescriptor[] props = (PropertyDescriptor[])rgProps.ToArray(typeof(PropertyDescriptor));
            return new PropertyDescriptorCollection(props);
        }
        #endregion

        #region Standard GetProperties Implementation
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            if (mode == ObjectPropertyMode.Default)
                return TypeDescriptor.GetProperties(GetType());
            else
                if (mode == ObjectPropertyMode.Dynamic)
                return GetDynamicProperties(attributes);

            // Any other mode merges both lists, reflected properties first and dynamic ones after.
            PropertyDescriptorCollection attrs = TypeDescriptor.GetProperties(GetType());
            PropertyDescriptorCollection dynprops = GetDynamicProperties(attributes);
            System.Collections.ArrayList rgAll = new System.Collections.ArrayList();
            if (attrs != null && attrs.Count > 0)
                foreach (PropertyDescriptor descr in attrs)
                    rgAll.Add(descr);
            if (dynprops != null && dynprops.Count > 0)
                foreach (PropertyDescriptor descr in dynprops)
                    rgAll.Add(descr);
            return new PropertyDescriptorCollection(
                (PropertyDescriptor[])rgAll.ToArray(typeof(PropertyDescriptor)));
        }
        #endregion

        #region Event Raisers

        /// <summary>
        /// This internal bridge lets the descriptor reach the protected virtual hooks.
        /// </summary>
        internal void OnInternalGetValue(DynamicPropertyEventArgs e)
        {
            OnGetValue(e);
        }

        internal void OnInternalSetValue(DynamicPropertyEventArgs e)
        {
            OnSetValue(e);
        }

        /// <summary>
        /// RefreshTypeDescriptor forces the type descriptor to refresh, and can be
        /// called by an inherited class on-demand to force a refresh to take place.  
        /// </summary>
        /// <remarks>
        /// If you are using the OnRefreshTypeDescriptor method to change internal
        /// property list data, spcified as part of the DynamicPropertyCollection, for your
        /// inheritor of this class, then you must cause this method to be called whenever
        /// the underlying fields have been changed.  For example, in a property grid situation,
        /// the Property.Refresh method should be called, which in turn will call the Type 
        /// Descriptor, which will refresh the type attributes accordingly.
        /// </remarks>
        protected void RefreshTypeDescriptor()
        {
            // The subclass hook runs first, so any state it resets is gone before the cached
            // descriptors for this type are dropped and rebuilt from this instance. DynamicObject
            // clears its stored values there.
            OnRefreshTypeDescriptor();
            DynamicTypeDescriptorCache.RemovePropertyDescriptors(GetType());
            DynamicTypeDescriptorCache.AddPropertyDescriptors(this);
        }

        /// <summary>
        /// OnRefreshTypeDescriptor is called from RefreshTypeDescriptor, immediately prior
        /// to the type descriptor itself being refreshed.  
        /// </summary>
        protected virtual void OnRefreshTypeDescriptor()
        {
            return;
        }

        /// <summary>
        /// This method is overridden by inherited classes to provide the actual
        /// get implementation of the custom type descriptor.
        /// </summary>
        /// <param name="e">The DynamicPropertyEventArgs reference used to pass the current dynamic property being gotten.</param>
        protected virtual void OnGetValue(DynamicPropertyEventArgs e)
        {
            if (GetValue != null)
                GetValue(this, e);
        }
        /// <summary>
        /// This method is overridden by inherited classes to provide the actual
        /// set implementation of the custom type descriptor.
        /// </summary>
        /// <param name="e">The DynamicPropertyEventArgs reference used to pass the current dynamic property being gotten.</param>
        protected virtual void OnSetValue(DynamicPropertyEventArgs e)
        {
            if (SetValue != null)
                SetValue(this, e);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the mode the property manager will operate under (dynamic, static, or custom).  This
        /// controls how the property manager will retrieve information for the properties it uses.  
        /// See ObjectPropertyMode for more information.
        /// </summary>
        protected ObjectPropertyMode PropertyMode
        {
            set
            {
                // A refresh, and any reset the subclass does with it, happens only when the mode
                // actually changes.
                if (mode != value)
                {
                    mode = value;
                    RefreshTypeDescriptor();
                }
            }
            get
            {
                return mode;
            }
        }

        /// <summary>
        /// Gets or sets the default property for a dynamic property implmentation.  
        /// Each implementer of DynamicProperties in turn can specify its own
        /// default property, that it's user may use to perform application-defined default
        /// property actions.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        public string DefaultProperty
        {
            get { return defaultProperty; }
            // The name is not checked against the collection. An unknown name just falls back in
            // GetDefaultProperty.
            set { defaultProperty = value; }
        }

        /// <summary>
        /// Gets a DynamicPropertyCollection of properties that are currently bound
        /// to the Type Descriptor for dynamic properties.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DynamicPropertyCollection Properties
        {
            get { return _properties; }
        }

        #endregion
    }
    #endregion
}
