/*
 * Models an event as plain data: name, description, category, the delegate type as a string,
 * access scope and modifier. Each value is a property marked for the property grid and for XML
 * attributes. A companion collection stores events in insertion order, ignores nulls on add and
 * remove, and returns items by index or as a typed array.
 */
using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	[TypeConverter(typeof(NETEventConverter))]
	[Serializable()]
	public class NETEvent : BaseDOM
	{
		private MemberModifier _modifier;
		private string _name = @""; 
		private string _description = @""; 
		private string _category = @""; 
		/// <summary>
		/// Backs DelegateType and holds the type's name as text; nothing here resolves or checks
		/// it.
		/// </summary>
		private string _dataType = @""; 
		/// <summary>
		/// Events default to Public access when built with the parameterless constructor.
		/// </summary>
		private MemberAccess _scope = MemberAccess.Public;

		public NETEvent()
		{
		}

		/// <summary>
		/// Copies each argument straight into its field with no null check, so passing null for a
		/// string replaces the empty default with null.
		/// </summary>
		public NETEvent(string name, string delegateType, MemberAccess scope, MemberModifier modifier, string description, string category)
		{
			_name = name;
			_dataType = delegateType;
			_description = description;
			_category = category;
			_scope = scope;
			_modifier = modifier;
		}

		~NETEvent()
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
		[Description("Get/Set Category")]
		public string Category{
			get{
				return _category;
			}
			set{
				_category = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute()]
		[Category("Generals")]
		[Description("Get/Set Event Delegate Type")]
		public string DelegateType{
			get{
				return _dataType;
			}
			set{
				_dataType = value;
			}
		}
		
		[Category("Scope and Modifier")]
		[Description("Get/Set Member Access Scope")]
		[System.Xml.Serialization.XmlAttribute()]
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
	}

	public class NETEventCollection : BaseDOMCollection
	{	
		public NETEventCollection()
		{
		}

		~NETEventCollection()
		{
		}

		public int Add(NETEvent value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		/// <summary>
		/// Each element goes through Add, so nulls inside the array are skipped. With n items
		/// already stored, {e1, null, e2} puts e1 at index n and e2 at index n+1.
		/// </summary>
		public void AddRange(NETEvent[] values) 
		{
			if(values == null)
				return;
			foreach (NETEvent c in values)
				this.Add(c);
		}

		public void Remove(NETEvent value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETEvent this[int index] 
		{
			get { return (NETEvent) List[index]; }
		}

		public NETEvent[] ToArray() 
		{
			return (NETEvent[]) InnerList.ToArray( typeof(NETEvent));
		}
	}
}
