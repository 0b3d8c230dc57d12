/*
 * Converts NETProperty values for design-time use, either to a display string or to an
 * InstanceDescriptor naming a constructor and its arguments so a serializer can rebuild the
 * property by calling that constructor. ConvertFrom ignores its input and always describes the
 * parameterless constructor with no arguments.
 */
namespace SysLib.CodeDOM {
    internal class NETPropertyConverter : BaseTypeConverter {
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value) {
            System.Type type = typeof(NETProperty);
            // An empty type array makes GetConstructor look up the parameterless constructor.
            System.Type[] types = new System.Type[0]{};
            System.Reflection.ConstructorInfo ci = type.GetConstructor(types);
            return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new System.Collections.ArrayList(), true);
        }
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value, System.Type destType) {
            System.Type instanceType = typeof(NETProperty);
            // A value of any other type makes this cast throw.
            NETProperty propertyValue = (NETProperty)value;
            if (destType == typeof(string)) {
                // An empty Name falls back to the full type name, "SysLib.CodeDOM.NETProperty".
                if (propertyValue.Name.Length > 0) {
                    return propertyValue.Name;
                 } else {
                    return instanceType.ToString();
                }
            } else if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                // These nine types must match, in order, the values below and the constructor's
                // parameters, or GetConstructor finds no match.
                System.Type[] types = new System.Type[] {
                        typeof(string),
                        typeof(string[]),
                        typeof(string),
                        typeof(MemberAccess),
                        typeof(MemberModifier),
                        typeof(NETPropertyMode),
                        typeof(string),
                        typeof(string),
                        typeof(NETParameter[])};
                // IndexerParameters is turned into an array so it matches the NETParameter[]
                // parameter.
                object[] values = new object[] {
                        propertyValue.Name,
                        propertyValue.Attributes,
                        propertyValue.DataType,
                        propertyValue.Scope,
                        propertyValue.Modifier, 
                        propertyValue.PropertyMode,
                        propertyValue.Description, 
                        propertyValue.Category, 
                        propertyValue.IndexerParameters.ToArray()};
                System.Reflection.ConstructorInfo ci = instanceType.GetConstructor(types);
                // Passing true marks the descriptor complete: the constructor call alone rebuilds
                // the object.
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, values, true);
            } else {
                return base.ConvertTo(context, info, value, destType);
            }
        }
    }
}
