/*
 * Turns a NETInterface into display text or into an InstanceDescriptor for recreating it by a
 * constructor call. ConvertFrom ignores its input and describes the parameterless constructor.
 * ConvertTo supplies name, scope, base interfaces, description and the property and method lists.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	internal class NETInterfaceConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETInterface);

			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type	type	= typeof(NETInterface);
			NETInterface	nif = (NETInterface)value;
			if (destType == typeof(string))
			{
				if (nif.Name.Length > 0)
					return nif.Name;
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string), typeof(TypeAccess), typeof(string[]), typeof(string), typeof(NETProperty[]),typeof(NETMethod[])};
				// BaseInterfaces is passed straight through as a string[]. The property and method
				// lists are copied with ToArray to fit the array parameters.
				object[] values = new object[]{nif.Name, nif.Scope, nif.BaseInterfaces, nif.Description, nif.Properties.ToArray(),nif.Methods.ToArray()};

				// GetConstructor needs a public constructor whose parameter types match this list
				// in order.
				ConstructorInfo constructor = type.GetConstructor(types);
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
