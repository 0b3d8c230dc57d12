/*
 * Turns a NETDelegate into its display name, or into an InstanceDescriptor. The descriptor pairs
 * its five-argument constructor (name, return type, scope, description, parameters) with the
 * current values, so a designer serializer can emit code that rebuilds it.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace SysLib.CodeDOM
{
    internal class NETDelegateConverter : BaseTypeConverter
    {
        /// <summary>
        /// Ignores the value and always describes the public parameterless constructor.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            Type t = typeof(NETDelegate);
            ConstructorInfo ci = t.GetConstructor(new Type[] { });
            InstanceDescriptor id = new InstanceDescriptor(ci, new Type[] { });
            return id;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
        {

            Type t = typeof(NETDelegate);
            NETDelegate netDelegate = (NETDelegate)value;

            // With an empty name, the result is the type's full name, SysLib.CodeDOM.NETDelegate.
            if (destType == typeof(string))
                if (netDelegate.Name.Length > 0)
                    return netDelegate.Name;
                else
                    return t.ToString();

            if (destType == typeof(InstanceDescriptor))
            {
                // Both arrays share one order. Swapping the two string entries would still find
                // the constructor, but it would pass the return type as the name.
                Type[] types = new Type[]
                {
                    typeof(string),
                    typeof(string),
                    typeof(TypeAccess),
                    typeof(string),
                    typeof(NETParameter[])
                };
                object[] values = new object[]
                {
                    netDelegate.Name,
                    netDelegate.ReturnType,
                    netDelegate.Scope,
                    netDelegate.Description,
                    netDelegate.Parameters.ToArray()
                };

                ConstructorInfo ci = t.GetConstructor(types);
                InstanceDescriptor id = new InstanceDescriptor(ci, values);
                return id;
            }

            // Other targets reach TypeConverter's default, which throws NotSupportedException.
            return base.ConvertTo(context, info, value, destType);
        }

    }
}
