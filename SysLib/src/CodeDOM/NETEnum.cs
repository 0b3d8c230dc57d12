using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// A generated enum. BaseType holds the full CLR name of the underlying type ("System.Int32");
	/// an empty BaseType writes no base clause.
	/// </summary>
	[TypeConverter(typeof(NETEnumConverter))]
	[Serializable()]
	public class NETEnum : BaseDOM
	{
		private string _name = @"";
		private string _baseType = @"";
		private string _description = @"";
		private TypeAccess _typeAccess = TypeAccess.Public;
		private NETEnumValueCollection _values = new NETEnumValueCollection();

		public NETEnum()
		{
		}

		/// <summary>
		/// A null or empty values array leaves Values empty.
		/// </summary>
		public NETEnum(string name, TypeAccess scope, string baseType, string description, NETEnumValue[] values)
		{
			_name = name;
			_typeAccess = scope;
			_baseType = baseType;
			_description = description;
			if(values != null && values.Length>0)
			{
				_values.AddRange(values);
			}
		}

		~NETEnum()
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
		[Description("Get/Set Enum Base Type")]
		public string BaseType{
			get{
				return _baseType;
			}
			set{
				_baseType = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Members")]
		[Description("Access Enum Values")]
		public NETEnumValueCollection Values{
			get{
				return _values;
			}
		}
	}

	public class NETEnumCollection : BaseDOMCollection
	{	
		public NETEnumCollection()
		{
		}

		~NETEnumCollection()
		{
		}

		public int Add(NETEnum value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETEnum[] values) 
		{
			if(values == null)
				return;
			foreach (NETEnum c in values)
				this.Add(c);
		}

		public void Remove(NETEnum value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETEnum this[int index] 
		{
			get { return (NETEnum) List[index]; }
		}

		public NETEnum[] ToArray() 
		{
			return (NETEnum[]) InnerList.ToArray( typeof(NETEnum));
		}
	}
}
