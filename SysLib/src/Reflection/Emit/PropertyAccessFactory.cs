using System;
using System.Reflection;
using System.Reflection.Emit;

namespace SysLib.Reflection.Emit {
    /// <summary>
    /// Emits, for one type, an IObjectFactory that creates it and an IPropertyAccess per property
    /// that reads and writes it without reflection. For A.B+C the factory is named A_B_CFactory
    /// and the accessor of property Name A_B_CNameProperty.
    /// </summary>
    public static class PropertyAccessFactory {
        /// <summary>
        /// Emits the accessor types of a type into a new dynamic assembly. A type code outside its
        /// assembly cannot see gets none (TypeAccess then falls back to reflection); a type
        /// without a public parameterless constructor gets no factory.
        /// </summary>
        /// <param name="type">Type.</param>
        public static AssemblyAssist CreateAssemblyAssist(Type type) {
            string prefix = type.FullName.Replace(".", "_").Replace("+", "_");
            AssemblyAssist assist = new AssemblyAssist(prefix + "_Access");
            if (!type.IsVisible) {
                return assist;
            }

            ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);
            if (!type.IsAbstract && !type.IsInterface && (ctor != null || type.IsValueType)) {
                EmitFactory(assist.ModuleBuilder, prefix + "Factory", type, ctor);
            }
            foreach (PropertyInfo pi in new TypeEx(type).GetProperties()) {
                if (pi.PropertyType.IsByRef || pi.PropertyType.IsPointer || !pi.PropertyType.IsVisible) {
                    continue;
                }
                EmitProperty(assist.ModuleBuilder, prefix + pi.Name + "Property", type, pi);
            }
            return assist;
        }

        private static TypeBuilder DefineType(ModuleBuilder module, string name, Type interfaceType) {
            TypeBuilder tb = module.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Class, typeof(object), new Type[] { interfaceType });
            tb.DefineDefaultConstructor(MethodAttributes.Public);
            return tb;
        }

        private static MethodBuilder DefineInterfaceMethod(TypeBuilder tb, string name, Type returnType, Type[] parameters) {
            return tb.DefineMethod(name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Final,
                returnType, parameters);
        }

        private static void EmitFactory(ModuleBuilder module, string name, Type type, ConstructorInfo ctor) {
            TypeBuilder tb = DefineType(module, name, typeof(IObjectFactory));
            ILGenerator il = DefineInterfaceMethod(tb, "Create", typeof(object), Type.EmptyTypes).GetILGenerator();
            if (type.IsValueType) {
                LocalBuilder local = il.DeclareLocal(type);
                il.Emit(OpCodes.Ldloca_S, local);
                il.Emit(OpCodes.Initobj, type);
                il.Emit(OpCodes.Ldloc, local);
                il.Emit(OpCodes.Box, type);
            } else {
                il.Emit(OpCodes.Newobj, ctor);
            }
            il.Emit(OpCodes.Ret);
            tb.CreateType();
        }

        private static void EmitTarget(ILGenerator il, Type type) {
            il.Emit(OpCodes.Ldarg_1);
            if (type.IsValueType) {
                il.Emit(OpCodes.Unbox, type);
            } else {
                il.Emit(OpCodes.Castclass, type);
            }
        }

        private static void EmitThrowNotSupported(ILGenerator il, string message) {
            il.Emit(OpCodes.Ldstr, message);
            il.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(new Type[] { typeof(string) }));
            il.Emit(OpCodes.Throw);
        }

        private static void EmitProperty(ModuleBuilder module, string name, Type type, PropertyInfo pi) {
            TypeBuilder tb = DefineType(module, name, typeof(IPropertyAccess));
            Type propertyType = pi.PropertyType;

            ILGenerator il = DefineInterfaceMethod(tb, "Get", typeof(object), new Type[] { typeof(object) }).GetILGenerator();
            MethodInfo getter = pi.GetGetMethod();
            if (getter == null) {
                EmitThrowNotSupported(il, "Property " + pi.Name + " cannot be read.");
            } else {
                EmitTarget(il, type);
                il.Emit(type.IsValueType ? OpCodes.Call : OpCodes.Callvirt, getter);
                if (propertyType.IsValueType) {
                    il.Emit(OpCodes.Box, propertyType);
                }
                il.Emit(OpCodes.Ret);
            }

            il = DefineInterfaceMethod(tb, "Set", typeof(void), new Type[] { typeof(object), typeof(object) }).GetILGenerator();
            MethodInfo setter = pi.GetSetMethod();
            if (setter == null) {
                EmitThrowNotSupported(il, "Property " + pi.Name + " cannot be written.");
            } else {
                EmitTarget(il, type);
                il.Emit(OpCodes.Ldarg_2);
                if (propertyType.IsValueType) {
                    il.Emit(OpCodes.Unbox_Any, propertyType);
                } else {
                    il.Emit(OpCodes.Castclass, propertyType);
                }
                il.Emit(type.IsValueType ? OpCodes.Call : OpCodes.Callvirt, setter);
                il.Emit(OpCodes.Ret);
            }
            tb.CreateType();
        }
    }
}
