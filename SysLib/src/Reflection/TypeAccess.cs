using System;
using System.Collections;
using System.Reflection;
using SysLib.Reflection.Emit;

namespace SysLib.Reflection {
    /// <summary>
    /// Per-type accessor built from an assembly of generated types. Instances come only from
    /// Create, normally through the shared cache.
    /// </summary>
    public sealed class TypeAccess {
        private Type _type;
        private Hashtable _propertyHash;
        private IObjectFactory _objectFactory;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">Type.</param>
        private TypeAccess(Type type) {
            this._propertyHash = new Hashtable();
            this._type = type;

            // Generated types are found by name: the full type name with '.' and '+' replaced by
            // '_'. For A.B+C the factory is A_B_CFactory.
            AssemblyAssist assist = PropertyAccessFactory.CreateAssemblyAssist(this._type);
            Assembly _assembly = assist.AssemblyBuilder;
            TypeEx tEx = new TypeEx(type);
            string typeName = string.Empty;

            // IObjectFactory
            typeName = type.FullName.Replace(".", "_").Replace("+", "_") + "Factory";
            // The as-cast leaves Factory null when no such type exists, and CreateInstance then
            // returns null.
            this._objectFactory = _assembly.CreateInstance(typeName) as IObjectFactory;

            // PropertyInfo
            PropertyInfo[] pis = tEx.GetProperties();
            if (pis != null && pis.Length > 0) {
                IPropertyAccess pAccess;
                foreach (PropertyInfo pi in pis) {
                    // For property Name on A.B+C this is A_B_CNameProperty. Two properties with
                    // the same name would make Add throw.
                    typeName = this._type.FullName.Replace(".", "_").Replace("+", "_") + pi.Name + "Property";
                    pAccess = _assembly.CreateInstance(typeName) as IPropertyAccess;
                    this._propertyHash.Add(pi.Name, PropertyAccess.Create(this, pi, pAccess));
                }
            }
        }
        /// <summary>
        /// Destructor.
        /// </summary>
        ~TypeAccess() {
            if (_propertyHash != null) {
                _propertyHash.Clear();
            }
            _propertyHash = null;
            _objectFactory = null;
            _type = null;
        }

        /// <summary>
        /// Gets the factory.
        /// </summary>
        internal IObjectFactory Factory {
            get {
                return this._objectFactory;
            }
        }
        /// <summary>
        /// Gets the architype.
        /// </summary>
        public Type TargetType {
            get {
                return _type;
            }
        }
        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="propertyName">Property Name.</param>
        public PropertyAccess this[string propertyName] {
            get {
                // Unknown names return null. The lookup is case-sensitive.
                if (!this._propertyHash.Contains(propertyName)) {
                    return null;
                }
                return (PropertyAccess)this._propertyHash[propertyName];
            }
        }

        /// <summary>
        /// Creates a new instance of type accessor.
        /// </summary>
        /// <param name="type">Type.</param>
        internal static TypeAccess Create(Type type) {
            return new TypeAccess(type);
        }

        /// <summary>
        /// Creates a new instance of object.
        /// </summary>
        /// <param name="type">Type.</param>
        public static object CreateInstance(Type type) {
            if (type == null) {
                return null;
            }
            // The first call for a type builds and caches its accessor.
            TypeAccess typeAccessor = __PropertyAccess.Instance[type];
            if (typeAccessor == null || typeAccessor.Factory == null) {
                return null;
            }
            return typeAccessor.Factory.Create();
        }
    }
}
