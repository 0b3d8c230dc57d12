/*
 * Turns a NETStructure into display text or into an InstanceDescriptor for rebuilding it with one
 * constructor call. ConvertFrom ignores its input and describes the parameterless constructor.
 * ConvertTo passes name, scope, base interfaces, description and the constructor, field, property
 * and method lists to an eight-parameter constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	internal class NETStructureConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETStructure);

			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type type = typeof(NETStructure);
			NETStructure	nd=(NETStructure)value;
			if (destType == typeof(string))
			{
				if (nd.Name.Length > 0)
					return nd.Name;
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string), typeof(TypeAccess), typeof(string[]), 
											  typeof(string), typeof(NETConstructor[]),typeof(NETField[]),
											  typeof(NETProperty[]),typeof(NETMethod[])};
				// Each of the four member lists is copied to an array in the same order as its
				// array type above, so the rebuilt structure receives all its members in one call.
				object[] values = new object[]{nd.Name, nd.Scope, nd.BaseInterfaces,nd.Description, 
												   nd.Constructors.ToArray(),nd.Fields.ToArray(),
												   nd.Properties.ToArray(),nd.Methods.ToArray()};
				ConstructorInfo constructor = type.GetConstructor(types);
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
