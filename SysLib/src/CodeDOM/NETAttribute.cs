using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// A generated attribute class: its name, access scope, base type and description.
	/// </summary>
	[TypeConverter(typeof(NETAttributeConverter))]
	[Serializable()]
	public class NETAttribute : BaseDOM
	{
		private string _name = @"";
		private string _baseType = @"";
		private string _description = @"";
		private TypeAccess _typeAccess = TypeAccess.Public;

		public NETAttribute()
		{
		}

		public NETAttribute(string name, TypeAccess scope, string baseType, string description)
		{
			_name = name;
			_typeAccess = scope;
			_baseType = baseType;
			_description = description;
		}

		~NETAttribute()
		{
		}

		[System.Xml.Serialization.XmlAttribute()]
		[Category("Generals")]
		[Description("Get/Set Type Name")]
		public string Name{
			get{
				return _name;
			}
			set{
				_name = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute()]
		[Category("Generals")]
		[Description("Get/Set Description")]
		public string Description{
			get{
				return _description;
			}
			set{
				_description = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute()]
		[Category("Scope and Modifier")]
		[Description("Get/Set Type Access Scope")]
		public TypeAccess Scope{
			get{
				return _typeAccess;
			}
			set{
				_typeAccess = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute()]
		[Category("Inherits")]
		[Description("Get/Set Base Type")]
		public string BaseType{
			get{
				return _baseType;
			}
			set{
				_baseType = value;
			}
		}
	}
}
