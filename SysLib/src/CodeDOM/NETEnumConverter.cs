/*
 * Turns a NETEnum into its display name, or into an InstanceDescriptor. The descriptor pairs its
 * five-argument constructor with the enum's name, scope, base type, description and values, so a
 * designer serializer can emit code that rebuilds it.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace SysLib.CodeDOM
{
    internal class NETEnumConverter : BaseTypeConverter
    {
        /// <summary>
        /// The value is never read. The descriptor names the parameterless constructor with no
        /// arguments.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            Type t = typeof(NETEnum);
            ConstructorInfo ci = t.GetConstructor(new Type[] { });
            InstanceDescriptor id = new InstanceDescriptor(ci, new Type[] { });
            return id;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
        {

            Type t = typeof(NETEnum);
            // Because the cast comes first, a value that is not a NETEnum throws whatever
            // destination is asked for.
            NETEnum netEnum = (NETEnum)value;

            if (destType == typeof(string))
                if (netEnum.Name.Length > 0)
                    return netEnum.Name;
                else
                    return t.ToString();

            if (destType == typeof(InstanceDescriptor))
            {
                Type[] types = new Type[]
                {
                    typeof(string),
                    typeof(TypeAccess),
                    typeof(string),
                    typeof(string),
                    typeof(NETEnumValue[])
                };
                // Values line up by index with the types above, so the base type fills the
                // constructor's second string parameter.
                object[] values = new object[]
                {
                    netEnum.Name,
                    netEnum.Scope,
                    netEnum.BaseType,
                    netEnum.Description,
                    netEnum.Values.ToArray()
                };

                // A null result here means no public constructor matches these types.
                ConstructorInfo ci = t.GetConstructor(types);
                InstanceDescriptor id = new InstanceDescriptor(ci, values);
                return id;
            }

            return base.ConvertTo(context, info, value, destType);
        }

    }

}
