using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// A generated class: like NETStructure, plus custom attribute lines, a modifier, a base type
	/// and nested types. All member and nested-type collections are created with the object and
	/// never replaced. Attributes and BaseInterfaces are null until they are assigned.
	/// </summary>
	[TypeConverter(typeof(NETClassConverter))]
	[Serializable()]
	public class NETClass : BaseDOM
	{
		private string _name = @"";
		private string[] _attrs;
		private string _baseType = @"";
		private string[] _baseInterfaces;
		private string _description = @"";
		private TypeAccess _typeAccess = TypeAccess.Public;
		private ClassModifier _modifier = ClassModifier.Default;
		private NETConstructorCollection _constructors = new NETConstructorCollection(); 
		private NETFieldCollection _fields = new NETFieldCollection(); 
		private NETPropertyCollection _properties = new NETPropertyCollection(); 
		private NETMethodCollection _methods = new NETMethodCollection();
		private NETEventCollection _events = new NETEventCollection();
		private NETDelegateCollection _delegates = new NETDelegateCollection();
		private NETEnumCollection _enums = new NETEnumCollection();
		private NETInterfaceCollection _interfaces = new NETInterfaceCollection();
		private NETStructureCollection _structs = new NETStructureCollection();
		private NETClassCollection _classes = new NETClassCollection();

		public NETClass()
		{
		}

		/// <summary>
		/// Each member array is copied only when it is non-null and non-empty, so passing null for
		/// any of them gives an empty collection.
		/// </summary>
		public NETClass(string name, string[] attrs, TypeAccess scope, ClassModifier modifier, string baseType, string[] baseInterfaces, string description, NETConstructor[] constructors, NETField[] fields, NETProperty[] properties, NETMethod[] methods)
		{
			_name = name;
			_attrs = attrs;
			_typeAccess = scope;
			_modifier = modifier;
			_baseType = baseType;
			_baseInterfaces = baseInterfaces;
			_description = description;
			if(constructors != null && constructors.Length>0)
			{
				_constructors.AddRange(constructors);
			}
			if(fields != null && fields.Length>0)
			{
				_fields.AddRange(fields);
			}
			if(properties != null && properties.Length>0)
			{
				_properties.AddRange(properties);
			}
			if(methods != null && methods.Length>0)
			{
				_methods.AddRange(methods);
			}
		}

		~NETClass()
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

		/// <summary>
		/// Each string is written verbatim, brackets included, on its own line above the class.
		/// </summary>
		[System.Xml.Serialization.XmlArray()]
		[Category("Generals")]
		[Description("Get/Set Custom Attributes")]
		public string[] Attributes{
			get{
				return _attrs;
			}
			set{
				_attrs = value;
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
		[Category("Scope and Modifier")]
		[Description("Get/Set Class Modifier")]
		public ClassModifier Modifier{
			get{
				return _modifier;
			}
			set{
				_modifier = value;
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

		[System.Xml.Serialization.XmlArray()]
		[Category("Inherits")]
		[Description("Get/Set Base Interfaces")]
		public string[] BaseInterfaces{
			get{
				return _baseInterfaces;
			}
			set{
				_baseInterfaces = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Members")]
		[Description("Access Constructor Member")]
		public NETConstructorCollection Constructors{
			get{
				return _constructors;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Members")]
		[Description("Access Fields Member")]
		public NETFieldCollection Fields{
			get{
				return _fields;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Members")]
		[Description("Access Properties Member")]
		public NETPropertyCollection Properties{
			get{
				return _properties;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Members")]
		[Description("Access Methods Member")]
		public NETMethodCollection Methods{
			get{
				return _methods;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Members")]
		[Description("Access Events Member")]
		public NETEventCollection Events{
			get{
				return _events;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Nested Types")]
		[Description("Access Nested Delegates")]
		public NETDelegateCollection Delegates{
			get{
				return _delegates;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Nested Types")]
		[Description("Access Nested Enums")]
		public NETEnumCollection Enums{
			get{
				return _enums;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Nested Types")]
		[Description("Access Nested Interfaces")]
		public NETInterfaceCollection Interfaces{
			get{
				return _interfaces;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Nested Types")]
		[Description("Access Nested Structs")]
		public NETStructureCollection Structs{
			get{
				return _structs;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Nested Types")]
		[Description("Access Nested Classes")]
		public NETClassCollection Classes{
			get{
				return _classes;
			}
		}
	}

	public class NETClassCollection : BaseDOMCollection
	{	
		public NETClassCollection()
		{
		}

		~NETClassCollection()
		{
		}

		public int Add(NETClass value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETClass[] values) 
		{
			if(values == null)
				return;
			foreach (NETClass c in values)
				this.Add(c);
		}

		public void Remove(NETClass value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETClass this[int index] 
		{
			get { return (NETClass) List[index]; }
		}

		public NETClass[] ToArray() 
		{
			return (NETClass[]) InnerList.ToArray( typeof(NETClass));
		}
	}
}
