/*
 * Keeps one static table that maps types to their PropertyDescriptorCollection, and entries are
 * only ever added for strict subclasses of DynamicProperties. GetProperties fills the table lazily
 * by creating an instance of the type and asking it, as an ICustomTypeDescriptor, for its
 * properties, while other types go straight to TypeDescriptor. The Add methods insert or replace
 * an entry, and Remove drops one.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace SysLib.Collections {
    /// <summary>
    /// Dynamic Type Descriptor Cache
    /// </summary>
    internal class DynamicTypeDescriptorCache {
        private static Hashtable typeHash = new Hashtable();
        public static PropertyDescriptorCollection Find(Type objectType) {
            if (typeHash.Contains(objectType)) {
                return (PropertyDescriptorCollection)typeHash[objectType];

            } else {
                return null;
            }
        }
        public static Boolean Contains(Type objectType) {
            return typeHash.Contains(objectType);
        }

        public static void AddPropertyDescriptors(Type objectType, PropertyDescriptorCollection value) {
            // A null or empty collection, or a type not strictly derived from DynamicProperties,
            // is ignored and leaves any existing entry as it was; DynamicProperties itself fails
            // IsSubclassOf.
            if (value == null || value.Count <= 0 || !(objectType.IsSubclassOf(typeof(DynamicProperties)))) {
                return;
            }
            if (!typeHash.Contains(objectType)) {
                // Add type to hashtable
                typeHash.Add(objectType, value);

            } else {
                // replace descriptors
                typeHash[objectType] = value;
            }
        }

        public static void AddPropertyDescriptors(object value) {
            if (value == null || !(value.GetType().IsSubclassOf(typeof(DynamicProperties)))) {
                return;
            }
            // The descriptors come from this one instance, and they replace whatever is cached for
            // its whole type.
            PropertyDescriptorCollection props = ((ICustomTypeDescriptor)value).GetProperties();
            if (!typeHash.Contains(value.GetType())) {
                // Add type to hashtable
                typeHash.Add(value.GetType(), props);

            } else {
                // replace descriptors
                typeHash[value.GetType()] = props;
            }
        }

        public static void RemovePropertyDescriptors(Type objectType) {
            if (typeHash.Contains(objectType)) {
                typeHash.Remove(objectType);
            }
        }

        public static PropertyDescriptorCollection GetProperties(Type objectType) {
            if (objectType != null && (objectType.IsSubclassOf(typeof(DynamicProperties)))) {
                if (!typeHash.Contains(objectType)) {
                    PropertyDescriptorCollection props;
                    // Needs a public parameterless constructor on the type; the descriptors are
                    // cached afterwards, so later calls skip creating an instance.
                    object dynAttr = System.Activator.CreateInstance(objectType);
                    if (dynAttr == null) {
                        props = TypeDescriptor.GetProperties(objectType);
                    } else {
                        props = ((ICustomTypeDescriptor)dynAttr).GetProperties();
                    }
                    typeHash.Add(objectType, props);
                }
                return (PropertyDescriptorCollection)typeHash[objectType];

            } else {
                // Types outside DynamicProperties are not cached and are looked up through
                // TypeDescriptor on every call.
                return TypeDescriptor.GetProperties(objectType);
            }
        }

    }
}
