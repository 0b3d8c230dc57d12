/*
 * Tells the designer which conversions the code-model converters support: string in, and string or
 * InstanceDescriptor out. The subclasses do the actual converting.
 */
using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
    internal abstract class BaseTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            if (t == typeof(string))
                return true;
            return base.CanConvertFrom(context, t);
        }
        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // Every other destination type gets TypeConverter's default answer.
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) ||
                destType == typeof(string))
                return true;
            return base.CanConvertTo(context, destType);
        }
    }
}
