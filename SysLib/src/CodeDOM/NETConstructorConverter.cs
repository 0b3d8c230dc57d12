/*
 * Converts a NETConstructor to display text or to an InstanceDescriptor naming the constructor
 * call that rebuilds it. ConvertFrom ignores its input and describes the parameterless
 * constructor. ConvertTo gathers the object's members into arguments for a seven-parameter
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	internal class NETConstructorConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETConstructor);
			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type type = typeof(NETConstructor);
			NETConstructor	nec=(NETConstructor)value;
			if (destType == typeof(string))
			{
				if (nec.Name.Length > 0)
					return nec.Name;
				// An empty Name falls back to the full type name, SysLib.CodeDOM.NETConstructor.
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string), typeof(MemberAccess),typeof(MemberModifier ),typeof(string),typeof(NETParameter[]),typeof(ConstructorInitMode),typeof(NETParameter[])};
				// Each value lines up by position with the type above it. The two parameter lists
				// are copied to arrays to match the constructor's array parameters.
				object[] values = new object[]{nec.Name, nec.Scope, nec.Modifier, nec.Description,nec.Parameters.ToArray(),nec.InitMode,nec.InitParameters.ToArray()};
				ConstructorInfo constructor = type.GetConstructor(types);
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
