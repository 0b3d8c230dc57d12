/*
 * Models a field as plain data: name, and the data type and initial value as text, plus
 * description, access scope and modifier. These are exposed as properties for the property grid
 * and as XML attributes. Unlike the event and constructor models, a field's scope defaults to
 * Private. A typed collection keeps fields in insertion order, skips nulls on add and remove, and
 * returns items by index or as an array.
 */
using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	[TypeConverter(typeof(NETFieldConverter))]
	[Serializable()]
	public class NETField : BaseDOM
	{
		private MemberModifier _modifier;

		private string _name = @""; 
		private string _description = @""; 
		private string _dataType = @"";
		/// <summary>
		/// Kept as text; nothing here parses it or checks it against _dataType.
		/// </summary>
		private string _initValue = @"";
		private MemberAccess _scope = MemberAccess.Private;

		public NETField()
		{
		}

		/// <summary>
		/// The argument order differs from the field order: initValue comes after modifier and
		/// before description. Swapping those two strings still compiles but stores each in the
		/// other's place.
		/// </summary>
		public NETField(string name, string dataType, MemberAccess scope, MemberModifier modifier, string initValue, string description)
		{
			_name = name;
			_dataType = dataType;
			_description = description;
			_scope = scope;
			_modifier = modifier;
			_initValue = initValue;
		}

		~NETField()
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
		[Description("Get/Set DataType in case that member is Method DataType is Return Type")]
		public string DataType{
			get{
				return _dataType;
			}
			set{
				_dataType = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttribute()]
		[Category("Scope and Modifier")]
		[Description("Get/Set Member Access Scope")]
		public MemberAccess Scope{
			get{
				return _scope;
			}
			set{
				_scope = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttribute()]
		[Category("Scope and Modifier")]
		[Description("Get/Set Member Modifier")]
		public MemberModifier Modifier{
			get{
				return _modifier;
			}
			set{
				_modifier = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute()]
		[Category("Generals")]
		[Description("Get/Set Field Initialize Value")]
		public string InitValue{
			get{
				return _initValue;
			}
			set{
				_initValue = value;
			}
		}
	}

	public class NETFieldCollection : BaseDOMCollection
	{	
		public NETFieldCollection()
		{
		}

		~NETFieldCollection()
		{
		}

		public int Add(NETField value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETField[] values) 
		{
			if(values == null)
				return;
			foreach (NETField c in values)
				this.Add(c);
		}

		public void Remove(NETField value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETField this[int index] 
		{
			get { return (NETField) List[index]; }
		}

		/// <summary>
		/// Copies the current items into a new NETField array in list order, so later changes to
		/// the collection do not affect the returned array.
		/// </summary>
		public NETField[] ToArray() 
		{
			return (NETField[]) InnerList.ToArray( typeof(NETField));
		}
	}
}
