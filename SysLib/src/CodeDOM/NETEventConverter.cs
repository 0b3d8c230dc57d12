/*
 * Turns a NETEvent into display text or into an InstanceDescriptor for rebuilding it through a
 * constructor call. ConvertFrom disregards its input and describes the parameterless constructor.
 * ConvertTo passes name, delegate type, scope, modifier, description and category to a
 * six-parameter constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	internal class NETEventConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETEvent);

			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type type = typeof(NETEvent);
			// The cast comes before any destType check, so a value that is not a NETEvent throws
			// for every destination type.
			NETEvent ne = (NETEvent)value;
			if (destType == typeof(string))
			{
				if (ne.Name.Length > 0)
					return ne.Name;
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string), typeof(string), typeof(MemberAccess),typeof(MemberModifier ), typeof(string),typeof(string)};
				object[] values = new object[]{ne.Name, ne.DelegateType,ne.Scope, ne.Modifier, ne.Description, ne.Category};

				ConstructorInfo constructor = type.GetConstructor(types);
				// Passing true marks the descriptor as complete, so the constructor arguments
				// alone describe the event.
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
