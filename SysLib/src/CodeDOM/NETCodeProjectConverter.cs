using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// Shows a project by its Name and describes it as a call to its two-argument constructor.
	/// </summary>
	internal class NETCodeProjectConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETCodeProject);

			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type type = typeof(NETCodeProject);
			NETCodeProject prj = (NETCodeProject)value;
			if (destType == typeof(string))
			{
				if (prj.Name.Length > 0)
					return prj.Name;
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string), typeof(NETCodeNameSpace[])};
				object[] values = new object[]{prj.Name, prj.Namespaces.ToArray()};

				ConstructorInfo constructor = type.GetConstructor(types);
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
