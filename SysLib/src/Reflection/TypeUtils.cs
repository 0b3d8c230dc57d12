using System;
using System.Collections.Generic;
using System.Reflection;

namespace SysLib.Reflection
{
	/// <summary>
	/// Finds the classes derived from a base class in the loaded assemblies, and the name each
	/// publishes through a static property, so one can be created by that name.
	/// </summary>
	public static class TypeUtils
	{
		private static readonly Dictionary<Type, Type[]> _inheritedTypes = new Dictionary<Type, Type[]>();

		/// <summary>
		/// The concrete classes derived from a base class (cached after the first call).
		/// </summary>
		public static Type[] GetInheritedTypes(Type baseType)
		{
			return GetInheritedTypes(baseType, false);
		}

		/// <summary>
		/// The concrete classes derived from a base class.
		/// </summary>
		/// <param name="baseType">Base class.</param>
		/// <param name="refresh">Search the assemblies again instead of using the cache.</param>
		public static Type[] GetInheritedTypes(Type baseType, bool refresh)
		{
			lock (_inheritedTypes)
			{
				Type[] types;
				if (!refresh && _inheritedTypes.TryGetValue(baseType, out types))
				{
					return types;
				}
				List<Type> found = new List<Type>();
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] assemblyTypes;
					try
					{
						assemblyTypes = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						assemblyTypes = e.Types;
					}
					catch
					{
						continue;
					}
					foreach (Type t in assemblyTypes)
					{
						if (t != null && t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseType))
						{
							found.Add(t);
						}
					}
				}
				types = found.ToArray();
				_inheritedTypes[baseType] = types;
				return types;
			}
		}

		/// <summary>
		/// The value of a static string property of the object's class, e.g. its provider name.
		/// </summary>
		public static string GetReferenceName(object obj, string staticPropertyName)
		{
			if (obj == null)
			{
				return string.Empty;
			}
			return GetReferenceName(obj.GetType(), staticPropertyName);
		}

		private static string GetReferenceName(Type type, string staticPropertyName)
		{
			PropertyInfo pi = type.GetProperty(staticPropertyName, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
			if (pi == null)
			{
				return string.Empty;
			}
			object value = pi.GetValue(null, null);
			return value == null ? string.Empty : value.ToString();
		}

		/// <summary>
		/// The names the derived classes publish through a static property.
		/// </summary>
		public static string[] GetInheritedTypeNames(Type baseType, string staticPropertyName)
		{
			List<string> names = new List<string>();
			foreach (Type t in GetInheritedTypes(baseType))
			{
				names.Add(GetReferenceName(t, staticPropertyName));
			}
			return names.ToArray();
		}

		/// <summary>
		/// Creates the derived class whose static property has the given name, through its static
		/// creation method. Returns null when no class has that name.
		/// </summary>
		/// <param name="baseType">Base class.</param>
		/// <param name="staticPropertyName">Static property holding the name.</param>
		/// <param name="name">Name to find.</param>
		/// <param name="createMethodName">Static method without parameters that creates the object.</param>
		public static object Create(Type baseType, string staticPropertyName, string name, string createMethodName)
		{
			foreach (Type t in GetInheritedTypes(baseType))
			{
				if (GetReferenceName(t, staticPropertyName) == name)
				{
					MethodInfo mi = t.GetMethod(createMethodName, BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
					if (mi != null)
					{
						return mi.Invoke(null, null);
					}
					return Activator.CreateInstance(t);
				}
			}
			return null;
		}
	}
}
