using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// Shows a import by its ImportNamespace and describes it as a call to its one-argument constructor.
	/// </summary>
	internal class NETCodeImportConverter : BaseTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			Type type = typeof(NETCodeImport);

			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
			return new InstanceDescriptor(constructor, Type.EmptyTypes, true);
		}
			
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			Type type = typeof(NETCodeImport);
			NETCodeImport imp = (NETCodeImport)value;
			if (destType == typeof(string))
			{
				if (imp.ImportNamespace.Length > 0)
					return imp.ImportNamespace;
				return type.ToString();
			}			
			else if (destType == typeof(InstanceDescriptor))
			{
				Type[]	types = new Type[]{typeof(string)};
				object[] values = new object[]{imp.ImportNamespace};

				ConstructorInfo constructor = type.GetConstructor(types);
				return new InstanceDescriptor(constructor, values, true);
			}
			else 
				return base.ConvertTo(context, info, value, destType);
		}	
	}
}
