/*
 * Holds four strings that describe one license module entry, all empty by default, and formats
 * them as a single line for display.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SysLib.License
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class LicenseModuleDefinition
    {
		#region Constructors and Destructors

		public LicenseModuleDefinition()
		{

		}

		/// <summary>
		/// Assigns all four fields directly, so a null argument is stored as null rather than
		/// replaced by the empty default.
		/// </summary>
		public LicenseModuleDefinition(string signature, string key, string value, string typeName)
			: this()
		{
			_signature = signature;
			_key = key;
			_value = value;
			_typeName = typeName;
		}

		~LicenseModuleDefinition()
		{

		}

		#endregion Constructors and Destructors

		#region === Overrides ===
		/// <summary>
		/// For example, Signature "A", Key "B", Value "C" and TypeName "D" give "A.B = C, D".
		/// </summary>
		public override string ToString()
		{
			string str = "{0}.{1} = {2}, {3}";
			return String.Format(str, Signature, Key, Value, TypeName);
		}

		#endregion === Overrides ===

		#region === Properties ===

		public string Signature
		{
			get { return _signature; }
			set { _signature = value; }
		}

		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public string TypeName
		{
			get { return _typeName; }
			set { _typeName = value; }
		}
		#endregion === Properties ===

		#region === Field Declare's ===
		/// <summary>
		/// With these empty defaults, an instance built with the parameterless constructor returns
		/// empty strings, not null, from every property.
		/// </summary>
		private string _signature = string.Empty;
		private string _key = string.Empty;
		private string _value = string.Empty;
		private string _typeName = string.Empty;
		#endregion === Field Declare's ===
	}
}
