/*
 * Converts a NETMethod to display text or to an InstanceDescriptor naming the constructor call
 * that rebuilds it. ConvertFrom disregards its input and describes the parameterless constructor.
 * ConvertTo passes name, return type, scope, modifier, description and parameters to a
 * six-parameter constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	internal class NETMethodConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETMethod);
			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type type = typeof(NETMethod);
			NETMethod nm = (NETMethod)value;
			if (destType == typeof(string))
			{
				if (nm.Name.Length > 0)
					return nm.Name;
				// A method with an empty Name shows as SysLib.CodeDOM.NETMethod.
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string), typeof(string), typeof(MemberAccess),
											  typeof(MemberModifier ), typeof(string),typeof(NETParameter[])};
				// ReturnType takes the second string slot. Parameters is copied to a NETParameter
				// array to match the last parameter type.
				object[] values = new object[]{nm.Name, nm.ReturnType,nm.Scope, nm.Modifier, nm.Description,nm.Parameters.ToArray()};					  			 
	
				ConstructorInfo constructor = type.GetConstructor(types);			
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
