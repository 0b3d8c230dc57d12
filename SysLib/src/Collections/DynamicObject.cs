using System;
using System.Collections;
using System.Reflection; 
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace SysLib.Collections
{
    #region DynamicValueConverter class
    /// <summary>
    /// This lets the designer write each DynamicValue as a call to its two-argument constructor.
    /// </summary>
    class DynamicValueConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            Type t = typeof(DynamicValue);
            
            // Only an exact DynamicValue is handled. Subclasses and other destinations go to the
            // base converter.
            if (destinationType == typeof(InstanceDescriptor) && value.GetType() == t)
            {
                // The argument types must keep matching DynamicValue(string, object). If that
                // constructor changes, the lookup returns null and conversion falls back to the
                // base.
                ConstructorInfo ci = t.GetConstructor(new Type[] { typeof(string), typeof(object) });
                if (ci != null)
                {
                    try
                    {
                        DynamicValue o = (DynamicValue)value;
                        // Name and value are passed as constructor arguments, so the value itself
                        // must be something the code serializer can write.
                        return new InstanceDescriptor(ci, new object[] { o.PropertyName, o.Value });
                    }
                    catch (Exception ex) { throw ex; }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion
    
    /// <summary>
    /// Represents the value of a dynamic property, which supports serialization to code.
    /// </summary>
    [TypeConverter(typeof(DynamicValueConverter))]
    public class DynamicValue : ObjectElement
    {
        private string _name = "";
        private object _value;

        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicValue()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="PropertyName">The name of the property the value represents.</param>
        /// <param name="PropertyValue">The value the object contains.</param>
        public DynamicValue(string PropertyName, object PropertyValue)
        {
            _name = PropertyName;
            _value = PropertyValue;
        }

        /// <summary>
        /// Gets or sets the property name this object represents.
        /// </summary>
        [Browsable(false)]
        public string PropertyName { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Gets or sets the value of this object.
        /// </summary>
        [Browsable(false)]
        public object Value { get { return _value; } set { _value = value; } }
    }

    /// <summary>
    /// Represents a collection of DynamicValues objects.
    /// </summary>
    public class DynamicValueCollection : System.Collections.CollectionBase
    {
        private DynamicObject _owner;
        /// <summary>
        /// The collection is a snapshot: one DynamicValue per defined property, in collection
        /// order. Reading each value through the owner's indexer adds a null entry for any property
        /// not yet set.
        /// </summary>
        internal DynamicValueCollection(DynamicObject owner)
        {
            _owner = owner;
            for (int i = 0; i < _owner.Properties.Count; i++)
            {
                string name = _owner.Properties[i].Name;
                object value = _owner[name];
                List.Add(new DynamicValue(name, value));
            }
        }
        private int Add(object value)
        {
            return 0;
        }

        /// <summary>
        /// Clears the collection of DynamicValue objects.
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Remove the element at the specified index.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {

        }

        /// <summary>
        /// Adds an array of DynamicValue objects to the collection.
        /// </summary>
        /// <param name="values">The array of DynamicValue objects to add to the collection.</param>
        public void AddRange(DynamicValue[] values)
        {
            // Designer code for this Content collection hands stored values back through AddRange.
            // Null values are skipped, so a property holding null keeps whatever it had. The rest
            // go through the owner's indexer and fire its set hooks. The array itself must not be
            // null.
            foreach (DynamicValue value in values)
                if (value.Value != null)
                    _owner[value.PropertyName] = value.Value;
        }
    }

    #region BasicObjectConverter class

    /// <summary>
    /// Provides the basic functionality for converting a custom inherited object type.
    /// </summary>
    /// <remarks>
    /// This conversion only works for supporting simple conversions and serialization
    /// of the type without any additional functionality.  To support functionality for 
    /// a specific object, such as creating an instance template based on its property values,
    /// you would inherit from this class instead and override the desired properties or
    /// methods.  Since this functionality is specific to an object, the BasicObjectConverter
    /// takes a parameter in the constructor for the Type of the object to convert.
    /// </remarks>
    public class BasicObjectConverter : TypeConverter
    {
        private Type _ObjectType;
        /// <summary>
        /// Gets the type of the object this converter works with.
        /// </summary>
        protected Type TypeOfObject { get { return _ObjectType; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ObjectType">The Type of the object to convert.</param>
        protected BasicObjectConverter(Type ObjectType)
        {
            _ObjectType = ObjectType;
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type
        /// of this converter, using the specified context.
        /// </summary>
        /// <returns>This basic implementation returns true if the specific Type is InstanceDescriptor, else the base return value.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">An optional CultureInfo.  If not specified, System.Globalization.CultureInfo.CurrentCulture is used.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value to.</param>
        /// <returns>If value is non-null and of the specific type supported by this converter, then the return value is an InstanceDescriptor, else the default base return value is returned.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only an exact type match is handled. The parameterless constructor is emitted with
            // isComplete false, so the designer still writes the object's properties after
            // creating it.
            if (destinationType == typeof(InstanceDescriptor) && value.GetType() == _ObjectType)
            {
                ConstructorInfo ci = _ObjectType.GetConstructor(new Type[] { });
                // Without a public parameterless constructor, the request falls to the base
                // converter.
                if (ci != null)
                    return new InstanceDescriptor(ci, new object[] { }, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion

    #region DynamicObjectConverter class

    /// <summary>
    /// Provides the functionality for converting a custom inherited dynamic object type.
    /// </summary>
    /// <remarks>
    /// This conversion only works for supporting simple conversions and serialization
    /// of a dynamic type without any additional functionality.  To support more specific functionality for 
    /// a specific object, such as creating an instance template based on its property values,
    /// you would inherit from this class instead and override the desired properties or
    /// methods.  Since this functionality is specific to an object, the DynamicObjectConverter
    /// takes a parameter in the constructor for the Type of the object to convert.
    /// </remarks>
    public class DynamicObjectConverter : BasicObjectConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objectType">The Type of the object to convert.</param>
        public DynamicObjectConverter(Type objectType) : base(objectType) { }
    }
    #endregion

    /// <summary>
    /// Represents a property-based class that derives from the DynamicProperties class.  
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class expands upon the typed functionality of its base classes to provide 
    /// full-fledged dynamic objects property management.  Using this class, the object
    /// can be wholely defined at run time, giving it additional flexibility and allowing
    /// the source of a the schema to be an external XML file (or any variety of other sources).
    /// </para>
    /// <para>
    /// Since this class derives directly from DynamicProperties, you can additionally override or 
    /// provide functionality to the class as well using OnGetValue and OnSetValue events, and provide
    /// your own type converter as well.
    /// </para>
    /// </remarks>
    public abstract class DynamicObject : DynamicProperties
    {
        /// <summary>
        /// Values are keyed by property name. Keys are not checked against the defined properties,
        /// so any name can be stored.
        /// </summary>
        private Hashtable propValues;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DynamicObject()
        {
            propValues = new Hashtable();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DynamicObject()
        { }

        #region Property access

        /// <summary>
        /// Gets or sets the value of a dynamic property.
        /// </summary>
        /// <param name="propertyName">The name of the dynamic property to retrieve or set.</param>
        public object this[string propertyName]
        {
            get
            {
                // Reading an unknown name adds it with null, so even reads grow the table.
                if (!propValues.Contains(propertyName))
                    propValues.Add(propertyName, null);
                return propValues[propertyName];
            }
            set
            {
                if (!propValues.Contains(propertyName))
                    propValues.Add(propertyName, null);
                // For a first assignment, the old value is null.
                object old = propValues[propertyName];
                // The pre-set hook still sees the old value in the table. The complete hook and
                // the change notification run only after the new value is stored.
                OnDynamicPropertySetValue(propertyName, old, value);
                propValues[propertyName] = value;
                OnDynamicPropertySetValueComplete(propertyName, old, value);
                OnRaisePropertyChangedEvent(propertyName);
            }
        }
        /// <summary>
        /// Occurs just before a dynamic property's value has been set. 
        /// </summary>
        protected virtual void OnDynamicPropertySetValue(string propertyName, object oldValue, object newValue)
        { }

        /// <summary>
        /// Occurs after a dynamic property's value has been set. 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnDynamicPropertySetValueComplete(string propertyName, object oldValue, object newValue)
        { }

        /// <summary>
        /// Allows you to hook the OnPropertyChanged events so you may also notify your object that a change has occurred.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void OnRaisePropertyChangedEvent(string propertyName)
        { }
        #endregion

        #region Overrides

        /// <summary>
        /// Override for the event is called to clear the list of hashed values when the type descriptor has been refreshed.
        /// </summary>
        protected override void OnRefreshTypeDescriptor()
        {
            // Any refresh, including one caused by changing PropertyMode, discards every stored
            // value. The clearing happens before the base hook runs.
            propValues.Clear();
            base.OnRefreshTypeDescriptor();
        }

        /// <summary>
        /// Override for the OnGetValue method.
        /// </summary>
        /// <param name="e">The DynamicPropertyEventArgs passed from the underlying type descriptor.</param>
        protected override void OnGetValue(DynamicPropertyEventArgs e)
        {
            // The Hashtable indexer returns null for a missing name without adding it, unlike
            // this[]. Handlers attached to GetValue run after the stored value is filled in and
            // can replace it.
            e.Value = propValues[e.Property.Name];
            base.OnGetValue(e);
        }

        /// <summary>
        /// Override for the OnSetValue method.
        /// </summary>
        /// <param name="e">The DynamicPropertyEventArgs passed from the underlying type descriptor.</param>
        protected override void OnSetValue(DynamicPropertyEventArgs e)
        {
            // This writes the table directly, so the set hooks and the change notification of
            // this[] are not raised on this path.
            propValues[e.Property.Name] = e.Value;
            base.OnSetValue(e);
        }
        #endregion

        /// <summary>
        /// Gets a DynamicValueCollection of values used to represent the dynamic object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public DynamicValueCollection DynamicValues
        {
            get
            {
                // Each read returns a new snapshot, which the designer reads because of Content
                // visibility. Only AddRange on it writes back to the object.
                return new DynamicValueCollection(this);
            }
        }
    }
}
