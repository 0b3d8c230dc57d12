/*
 * Converts a NETField to display text or to an InstanceDescriptor describing the constructor call
 * that recreates it. ConvertFrom discards its input and refers to the parameterless constructor.
 * ConvertTo maps the field's members onto a six-parameter constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	internal class NETFieldConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETField);

			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type type = typeof(NETField);
			NETField fd = (NETField)value;
			if (destType == typeof(string))
			{
				if (fd.Name.Length > 0)
					return fd.Name;
				// With an empty Name, the display text is the full type name,
				// SysLib.CodeDOM.NETField.
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string), typeof(string), typeof(MemberAccess),
											  typeof(MemberModifier ), typeof(string),typeof(string)};
				// InitValue sits fifth, before Description, in the fifth string slot of types.
				// Swapping the two would still find the constructor but pass the values crosswise.
				object[] values = new object[]{fd.Name, fd.DataType,fd.Scope, fd.Modifier, fd.InitValue,fd.Description};

				ConstructorInfo constructor = type.GetConstructor(types);
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
