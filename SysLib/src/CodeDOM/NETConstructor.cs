/*
 * Models a constructor as plain data: name, description, access scope, modifier, its own parameter
 * list, and an init mode with a second parameter list. Each value is exposed as a property tagged
 * for the property grid and for XML serialization. A typed collection keeps constructor entries in
 * insertion order, ignores null values on add and remove, and returns items by index or as an
 * array. Values are only stored here; nothing in this code checks that the init mode and the init
 * parameters agree.
 */
using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	[TypeConverter(typeof(NETConstructorConverter))]
	[Serializable()]
	public class NETConstructor : BaseDOM
	{
		private MemberModifier _modifier;
		private ConstructorInitMode _initMode;
		private string _name = @""; 
		private string _description = @""; 
		private MemberAccess _scope = MemberAccess.Public;
		/// <summary>
		/// Both parameter lists are created with the object and never replaced, because their
		/// properties have no setter, so callers edit them in place.
		/// </summary>
		private NETParameterCollection _parameters = new NETParameterCollection();
		private NETParameterCollection _initparameters = new NETParameterCollection();

		public NETConstructor()
		{
		}

		/// <summary>
		/// A null or empty array leaves the matching list empty. The collection's Add drops null
		/// entries inside an array, so {a, null, b} yields two parameters. Strings are stored as
		/// given, so a null name or description replaces the empty default.
		/// </summary>
		public NETConstructor(string name, MemberAccess scope, MemberModifier modifier, string description, NETParameter[] parameters, ConstructorInitMode initMode, NETParameter[] initParameters)
		{
			_name = name;
			_description = description;
			_scope = scope;
			_modifier = modifier;
			if(parameters != null && parameters.Length>0)
			{
				_parameters.AddRange(parameters);
			}
			_initMode = initMode;
			if(initParameters != null && initParameters.Length>0)
			{
				_initparameters.AddRange(initParameters);
			}
		}

		~NETConstructor()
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

		[Category("Generals")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Access Methods Parameters")]
		public NETParameterCollection Parameters{
			get{
				return _parameters;
			}
		}

		[Category("Constructors")]
		[Description("Get/Set Constructor Init Mode")]
		[System.Xml.Serialization.XmlAttribute()]
		public ConstructorInitMode InitMode{
			get{
				return _initMode;
			}
			set{
				_initMode = value;
			}
		}

		[Category("Constructors")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Access Constructor Init Parameters")]
		public NETParameterCollection InitParameters{
			get{
				return _initparameters;
			}
		}
	}

	public class NETConstructorCollection : BaseDOMCollection
	{	
		public NETConstructorCollection()
		{
		}

		~NETConstructorCollection()
		{
		}

		/// <summary>
		/// Returns the new item's index, or -1 for a null value without adding it, so a caller can
		/// tell a skipped item from a stored one.
		/// </summary>
		public int Add(NETConstructor value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETConstructor[] values) 
		{
			if(values == null)
				return;
			foreach (NETConstructor c in values)
				this.Add(c);
		}

		public void Remove(NETConstructor value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETConstructor this[int index] 
		{
			get { return (NETConstructor) List[index]; }
		}

		public NETConstructor[] ToArray() 
		{
			return (NETConstructor[]) InnerList.ToArray( typeof(NETConstructor));
		}
	}
}
