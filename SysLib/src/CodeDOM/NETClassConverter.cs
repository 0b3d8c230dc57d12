/*
 * Turns a NETClass into its display name, or into an InstanceDescriptor. The descriptor pairs the
 * class's eleven-argument constructor with its current property values, so a designer serializer
 * can emit code that rebuilds it. Converting from any value yields a descriptor for the
 * parameterless constructor.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace SysLib.CodeDOM
{
    internal class NETClassConverter : BaseTypeConverter
    {
        /// <summary>
        /// The incoming value is not read. The result always describes a call to the public
        /// parameterless constructor.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            Type t = typeof(NETClass);
            ConstructorInfo ci = t.GetConstructor(new Type[] { });
            InstanceDescriptor id = new InstanceDescriptor(ci, new Type[] { });
            return id;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
        {

            Type t = typeof(NETClass);
            // The cast runs before the destination check, so every call needs a NETClass value.
            NETClass netClass = (NETClass)value;

            // An empty name falls back to the type's full name, for example
            // SysLib.CodeDOM.NETClass.
            if (destType == typeof(string))
                if (netClass.Name.Length > 0)
                    return netClass.Name;
                else
                    return t.ToString();

            if (destType == typeof(InstanceDescriptor))
            {
                // Each entry must match the value at the same index below and the constructor's
                // parameter order.
                Type[] types = new Type[]
                {
                    typeof(string),
                    typeof(string[]),
                    typeof(TypeAccess),
                    typeof(ClassModifier),
                    typeof(string),
                    typeof(string[]),
                    typeof(string),
                    typeof(NETConstructor[]),
                    typeof(NETField[]),
                    typeof(NETProperty[]),
                    typeof(NETMethod[])
                };
                object[] values = new object[]
                {
                    netClass.Name,
                    netClass.Attributes,
                    netClass.Scope,
                    netClass.Modifier,
                    netClass.BaseType,
                    netClass.BaseInterfaces,
                    netClass.Description,
                    netClass.Constructors.ToArray(),
                    netClass.Fields.ToArray(),
                    netClass.Properties.ToArray(),
                    netClass.Methods.ToArray()
                };

                // GetConstructor returns null when no public constructor has exactly these
                // parameter types.
                ConstructorInfo ci = t.GetConstructor(types);
                InstanceDescriptor id = new InstanceDescriptor(ci, values);
                return id;
            }

            return base.ConvertTo(context, info, value, destType);
        }

    }

}
