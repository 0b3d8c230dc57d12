/*
 * Turns a NETEnumValue into its display name, or into an InstanceDescriptor. The descriptor pairs
 * its three-string constructor with the name, description and enum value, so a designer serializer
 * can emit code that rebuilds it.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace SysLib.CodeDOM
{
    internal class NETEnumValueConverter : BaseTypeConverter
    {
        /// <summary>
        /// Whatever value arrives, the result describes the parameterless constructor.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            Type t = typeof(NETEnumValue);
            ConstructorInfo ci = t.GetConstructor(new Type[] { });
            InstanceDescriptor id = new InstanceDescriptor(ci, new Type[] { });
            return id;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
        {

            Type t = typeof(NETEnumValue);
            NETEnumValue netEnumValue = (NETEnumValue)value;

            // An empty name yields SysLib.CodeDOM.NETEnumValue instead.
            if (destType == typeof(string))
                if (netEnumValue.Name.Length > 0)
                    return netEnumValue.Name;
                else
                    return t.ToString();

            if (destType == typeof(InstanceDescriptor))
            {
                // All three parameters are strings. If the values below are reordered, the
                // constructor is still found, but each value goes to a different parameter.
                Type[] types = new Type[]
                {
                    typeof(string),
                    typeof(string),
                    typeof(string)

                };
                object[] values = new object[]
                {
                    netEnumValue.Name,
                    netEnumValue.Description,
                    netEnumValue.EnumValue

                };

                ConstructorInfo ci = t.GetConstructor(types);
                InstanceDescriptor id = new InstanceDescriptor(ci, values);
                return id;
            }

            // Other destinations go to TypeConverter's default handling.
            return base.ConvertTo(context, info, value, destType);
        }

    }

}
