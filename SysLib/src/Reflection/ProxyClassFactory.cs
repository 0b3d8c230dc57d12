using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using SysLib.Reflection.Emit;

namespace SysLib.Reflection {
    /// <summary>
    /// Makes abstract classes marked [AutoImplement] concrete at run time: each gets a derived
    /// class whose abstract properties keep their values in fields. Abstract methods that are not
    /// property accessors throw NotImplementedException. The derived class is built once per type.
    /// </summary>
    public static class ProxyClassFactory {
        private static readonly Dictionary<Type, Type> _proxyTypes = new Dictionary<Type, Type>();
        private static AssemblyAssist _assist = null;

        /// <summary>
        /// Creates an instance of the type, through its derived proxy class when it is abstract.
        /// </summary>
        /// <param name="type">Class to create.</param>
        public static object Create(Type type) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            return Activator.CreateInstance(GetProxyType(type), true);
        }

        /// <summary>
        /// The concrete class for a type: the type itself when it is not abstract, else its proxy.
        /// </summary>
        public static Type GetProxyType(Type type) {
            if (!type.IsAbstract) {
                return type;
            }
            if (type.IsInterface || type.IsSealed) {
                throw new NotSupportedException("Cannot implement " + type.FullName + ".");
            }
            lock (_proxyTypes) {
                Type proxy;
                if (!_proxyTypes.TryGetValue(type, out proxy)) {
                    if (_assist == null) {
                        _assist = new AssemblyAssist("SysLib.Reflection.Proxies");
                    }
                    proxy = BuildProxyType(_assist.ModuleBuilder, type);
                    _proxyTypes.Add(type, proxy);
                }
                return proxy;
            }
        }

        private static Type BuildProxyType(ModuleBuilder module, Type baseType) {
            string name = baseType.FullName.Replace("+", "_") + "_Proxy" + _proxyTypes.Count;
            TypeBuilder tb = module.DefineType(name, TypeAttributes.Public | TypeAttributes.Class, baseType);

            ConstructorInfo baseCtor = baseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (baseCtor == null || baseCtor.IsPrivate) {
                throw new NotSupportedException(baseType.FullName + " has no parameterless constructor to call.");
            }
            ILGenerator il = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes).GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, baseCtor);
            il.Emit(OpCodes.Ret);

            List<MethodInfo> implemented = new List<MethodInfo>();
            foreach (PropertyInfo pi in baseType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                MethodInfo getter = pi.GetGetMethod(true);
                MethodInfo setter = pi.GetSetMethod(true);
                bool abstractGet = getter != null && getter.IsAbstract;
                bool abstractSet = setter != null && setter.IsAbstract;
                if ((!abstractGet && !abstractSet) || pi.GetIndexParameters().Length > 0) {
                    continue;
                }
                FieldBuilder field = tb.DefineField("_" + pi.Name, pi.PropertyType, FieldAttributes.Private);
                if (abstractGet) {
                    il = DefineOverride(tb, getter).GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, field);
                    il.Emit(OpCodes.Ret);
                    implemented.Add(getter);
                }
                if (abstractSet) {
                    il = DefineOverride(tb, setter).GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Stfld, field);
                    il.Emit(OpCodes.Ret);
                    implemented.Add(setter);
                }
            }

            for (Type t = baseType; t != null && t.IsAbstract; t = t.BaseType) {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!mi.IsAbstract || implemented.Exists(m => SameSignature(m, mi))) {
                        continue;
                    }
                    il = DefineOverride(tb, mi).GetILGenerator();
                    il.Emit(OpCodes.Ldstr, mi.Name);
                    il.Emit(OpCodes.Newobj, typeof(NotImplementedException).GetConstructor(new Type[] { typeof(string) }));
                    il.Emit(OpCodes.Throw);
                    implemented.Add(mi);
                }
            }
            return tb.CreateType();
        }

        private static bool SameSignature(MethodInfo a, MethodInfo b) {
            if (a.Name != b.Name) {
                return false;
            }
            ParameterInfo[] pa = a.GetParameters();
            ParameterInfo[] pb = b.GetParameters();
            if (pa.Length != pb.Length) {
                return false;
            }
            for (int i = 0; i < pa.Length; i++) {
                if (pa[i].ParameterType != pb[i].ParameterType) {
                    return false;
                }
            }
            return true;
        }

        private static MethodBuilder DefineOverride(TypeBuilder tb, MethodInfo method) {
            MethodAttributes visibility = method.Attributes & MethodAttributes.MemberAccessMask;
            if (visibility == MethodAttributes.FamORAssem && method.DeclaringType.Assembly != tb.Assembly) {
                visibility = MethodAttributes.Family;
            }
            ParameterInfo[] parameters = method.GetParameters();
            Type[] types = new Type[parameters.Length];
            for (int i = 0; i < parameters.Length; i++) {
                types[i] = parameters[i].ParameterType;
            }
            MethodBuilder mb = tb.DefineMethod(method.Name,
                visibility | MethodAttributes.Virtual | MethodAttributes.HideBySig | (method.Attributes & MethodAttributes.SpecialName),
                method.ReturnType, types);
            tb.DefineMethodOverride(mb, method);
            return mb;
        }
    }
}
