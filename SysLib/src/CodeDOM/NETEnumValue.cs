using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// One member of a generated enum. An empty EnumValue writes the member without " = value".
	/// </summary>
	[TypeConverter(typeof(NETEnumValueConverter))]
	[Serializable()]
	public class NETEnumValue : BaseDOM
	{
		private string _name = @"";
		private string _description = @"";
		private string _enumValue = @"";

		public NETEnumValue()
		{
		}

		public NETEnumValue(string name, string description, string enumValue)
		{
			_name = name;
			_description = description;
			_enumValue = enumValue;
		}

		~NETEnumValue()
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
		[Category("Generals")]
		[Description("Get/Set Enum Value")]
		public string EnumValue{
			get{
				return _enumValue;
			}
			set{
				_enumValue = value;
			}
		}
	}

	public class NETEnumValueCollection : BaseDOMCollection
	{	
		public NETEnumValueCollection()
		{
		}

		~NETEnumValueCollection()
		{
		}

		public int Add(NETEnumValue value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETEnumValue[] values) 
		{
			if(values == null)
				return;
			foreach (NETEnumValue c in values)
				this.Add(c);
		}

		public void Remove(NETEnumValue value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETEnumValue this[int index] 
		{
			get { return (NETEnumValue) List[index]; }
		}

		public NETEnumValue[] ToArray() 
		{
			return (NETEnumValue[]) InnerList.ToArray( typeof(NETEnumValue));
		}
	}
}
