/*
 * Tells design-time serialization how to rebuild a NETAttribute. ConvertTo describes an existing
 * instance either as display text or as a call to its four-argument constructor. ConvertFrom
 * ignores its input and points at the parameterless constructor.
 */
namespace SysLib.CodeDOM
{
	using System;
    using System.Reflection;
    using System.ComponentModel;
	using System.Drawing.Design;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;

    internal class NETAttributeConverter : BaseTypeConverter
    {	
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value)
        {
            Type type = typeof(NETAttribute);
            ConstructorInfo attributeConstructorInfo = type.GetConstructor(Type.EmptyTypes);
            return new InstanceDescriptor(attributeConstructorInfo, Type.EmptyTypes, true);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value, System.Type destType)
        {	
            Type attributeType = typeof (NETAttribute);
            // The cast requires value to be a NETAttribute and throws InvalidCastException for any
            // other type, even when destType is neither of the handled cases.
            NETAttribute att = (NETAttribute)value;

            if(destType == typeof(String))
            {
                // An empty Name falls back to the type's full name, e.g.
                // SysLib.CodeDOM.NETAttribute.
                if (att.Name.Length > 0)
                    return att.Name;
                else
                    return attributeType.ToString();
            }
            else if(destType == typeof(InstanceDescriptor))
            {
                Type[] constructorParamsTypeArray = new Type[]{
                    typeof(String), typeof(TypeAccess), typeof(string), typeof(string)};
                object[] constructorParam = new Object[]{
                    att.Name, att.Scope, att.BaseType, att.Description};
                // Argument order must match the Type array above. Passing true marks the
                // description as complete, so no further property assignments are needed to
                // recreate the instance.
                ConstructorInfo attributeConstructorInfo = attributeType.GetConstructor(constructorParamsTypeArray);

                return new InstanceDescriptor(attributeConstructorInfo, constructorParam, true);            
            }
            return base.ConvertTo (context, info, value, destType);
        }   
    }
}
