using System;
using System.Collections.Generic;
using System.Reflection;

namespace SysLib.Reflection.Emit {
    /// <summary>
    /// Type information as the property accessors need it.
    /// </summary>
    public class TypeEx {
        private Type _type;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">Type.</param>
        public TypeEx(Type type) {
            _type = type;
        }

        /// <summary>
        /// The type.
        /// </summary>
        public Type Type {
            get { return _type; }
        }

        /// <summary>
        /// The public instance properties without index parameters, one per name: a property
        /// hidden with "new" in a derived class gives way to the derived one.
        /// </summary>
        public PropertyInfo[] GetProperties() {
            List<PropertyInfo> result = new List<PropertyInfo>();
            Dictionary<string, PropertyInfo> byName = new Dictionary<string, PropertyInfo>();
            for (Type t = _type; t != null; t = t.BaseType) {
                foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
                    if (pi.GetIndexParameters().Length > 0 || byName.ContainsKey(pi.Name)) {
                        continue;
                    }
                    byName.Add(pi.Name, pi);
                    result.Add(pi);
                }
            }
            if (_type.IsInterface) {
                foreach (Type i in _type.GetInterfaces()) {
                    foreach (PropertyInfo pi in i.GetProperties()) {
                        if (pi.GetIndexParameters().Length == 0 && !byName.ContainsKey(pi.Name)) {
                            byName.Add(pi.Name, pi);
                            result.Add(pi);
                        }
                    }
                }
            }
            return result.ToArray();
        }
    }
}
