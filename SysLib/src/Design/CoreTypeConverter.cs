using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace SysLib.Design
{
	/// <summary>
	/// Base of the configuration type converters: the object expands in a property grid showing
	/// only the properties named by Properties, in that order, and shows itself as one line of
	/// text (ConvertToDisplayString).
	/// </summary>
	public abstract class CoreTypeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// The type whose properties are listed.
		/// </summary>
		protected abstract Type ObjectType { get; }

		/// <summary>
		/// Names of the properties shown, in display order. A name the type lacks is skipped.
		/// </summary>
		protected abstract string[] Properties { get; }

		/// <summary>
		/// Text shown for the value; empty for null.
		/// </summary>
		protected virtual string ConvertToDisplayString(CultureInfo culture, object value)
		{
			if (value == null)
				return string.Empty;
			return value.ToString();
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return ConvertToDisplayString(culture, value);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection all = TypeDescriptor.GetProperties(ObjectType, attributes);
			List<PropertyDescriptor> shown = new List<PropertyDescriptor>();
			foreach (string name in Properties)
			{
				PropertyDescriptor pd = all.Find(name, false);
				if (pd != null)
					shown.Add(pd);
			}
			return new PropertyDescriptorCollection(shown.ToArray(), true);
		}
	}
}
