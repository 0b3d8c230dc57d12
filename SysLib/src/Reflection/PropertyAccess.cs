using System;
using System.Reflection;

namespace SysLib.Reflection {
    /// <summary>
    /// Reads and writes one property of a type through its emitted accessor (or through
    /// reflection when none could be emitted). The static GetValue and SetValue find the accessor
    /// by the object's type and the property name.
    /// </summary>
    public sealed class PropertyAccess {
        private TypeAccess _owner;
        private PropertyInfo _propertyInfo;
        private IPropertyAccess _access;

        private PropertyAccess(TypeAccess owner, PropertyInfo propertyInfo, IPropertyAccess access) {
            _owner = owner;
            _propertyInfo = propertyInfo;
            _access = access;
        }

        /// <summary>
        /// Creates the accessor of a property.
        /// </summary>
        internal static PropertyAccess Create(TypeAccess owner, PropertyInfo propertyInfo, IPropertyAccess access) {
            return new PropertyAccess(owner, propertyInfo, access);
        }

        /// <summary>
        /// The type accessor this belongs to.
        /// </summary>
        public TypeAccess Owner {
            get { return _owner; }
        }

        /// <summary>
        /// The property.
        /// </summary>
        public PropertyInfo PropertyInfo {
            get { return _propertyInfo; }
        }

        /// <summary>
        /// Property name.
        /// </summary>
        public string Name {
            get { return _propertyInfo.Name; }
        }

        /// <summary>
        /// Property type.
        /// </summary>
        public Type PropertyType {
            get { return _propertyInfo.PropertyType; }
        }

        /// <summary>
        /// Reads the property of the target.
        /// </summary>
        public object Get(object target) {
            if (_access != null) {
                return _access.Get(target);
            }
            return _propertyInfo.GetValue(target, null);
        }

        /// <summary>
        /// Writes the property of the target. The value must already be of the property's type;
        /// a value of another type throws (InvalidCastException) rather than being converted.
        /// </summary>
        public void Set(object target, object value) {
            if (_access != null) {
                _access.Set(target, value);
                return;
            }
            _propertyInfo.SetValue(target, value, null);
        }

        private static PropertyAccess Find(object obj, string propertyName) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            TypeAccess typeAccess = __PropertyAccess.Instance[obj.GetType()];
            PropertyAccess access = typeAccess == null ? null : typeAccess[propertyName];
            if (access == null) {
                throw new MissingMemberException(obj.GetType().FullName, propertyName);
            }
            return access;
        }

        /// <summary>
        /// Reads a property of an object.
        /// </summary>
        public static object GetValue(object obj, string propertyName) {
            return Find(obj, propertyName).Get(obj);
        }

        /// <summary>
        /// Writes a property of an object; the value must be of the property's type.
        /// </summary>
        public static void SetValue(object obj, string propertyName, object value) {
            Find(obj, propertyName).Set(obj, value);
        }
    }
}
