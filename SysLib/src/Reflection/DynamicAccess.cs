using System;
using System.Reflection;

namespace SysLib.Reflection
{
    /// <summary>
    /// Late-bound access to objects: create by type, get and set properties (or fields) by name
    /// and call methods by name.
    /// </summary>
    public static class DynamicAccess
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Creates an instance through the type's parameterless constructor, public or not.
        /// </summary>
        public static object Create(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Reads a property, or a field when no property has that name.
        /// </summary>
        public static object Get(object obj, string name)
        {
            Type type = obj.GetType();
            PropertyInfo prop = FindProperty(type, name);
            if (prop != null)
                return prop.GetValue(obj, null);
            FieldInfo field = type.GetField(name, InstanceMembers);
            if (field != null)
                return field.GetValue(obj);
            throw new MissingMemberException(type.FullName, name);
        }

        /// <summary>
        /// Writes a property, or a field when no property has that name.
        /// </summary>
        public static void Set(object obj, string name, object value)
        {
            Type type = obj.GetType();
            PropertyInfo prop = FindProperty(type, name);
            if (prop != null)
            {
                prop.SetValue(obj, value, null);
                return;
            }
            FieldInfo field = type.GetField(name, InstanceMembers);
            if (field == null)
                throw new MissingMemberException(type.FullName, name);
            field.SetValue(obj, value);
        }

        /// <summary>
        /// Calls an instance method by name with the given arguments.
        /// </summary>
        public static object Call(object obj, string name, params object[] args)
        {
            return obj.GetType().InvokeMember(name, InstanceMembers | BindingFlags.InvokeMethod, null, obj, args);
        }

        /// <summary>
        /// Calls a static method by name with the given arguments.
        /// </summary>
        public static object CallStatic(Type type, string name, params object[] args)
        {
            return type.InvokeMember(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.FlattenHierarchy, null, null, args);
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            // The most derived declaration wins where a property is hidden with 'new'.
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo prop = t.GetProperty(name, InstanceMembers | BindingFlags.DeclaredOnly);
                if (prop != null)
                    return prop;
            }
            return null;
        }
    }

    /// <summary>
    /// Creates instances of T through its parameterless constructor, public or not.
    /// </summary>
    public static class DynamicAccess<T>
    {
        public static T Create()
        {
            return (T)DynamicAccess.Create(typeof(T));
        }
    }
}
