/*
 * Models a structure as plain data: name, description, type access, base interface names, and four
 * member lists for constructors, fields, properties and methods. The four lists are created with
 * the object and exposed through getters only. Callers fill them through the parameterized
 * constructor or by editing them in place, and XmlSerializer and the designer work on their
 * contents. A typed collection keeps structures in insertion order, skips nulls on add and remove,
 * and returns them by index or as an array.
 */
using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	[TypeConverter(typeof(NETStructureConverter))]
	[Serializable()]
	public class NETStructure : BaseDOM
	{
		private string _name = @"";
		/// <summary>
		/// Has no initializer, so it is null unless a constructor argument or the setter supplies
		/// one. The array reference is stored, not copied.
		/// </summary>
		private string[] _baseInterfaces;
		private string _description = @"";
		private TypeAccess _typeAccess = TypeAccess.Public;
		private NETConstructorCollection _constructors = new NETConstructorCollection(); 
		private NETFieldCollection _fields = new NETFieldCollection(); 
		private NETPropertyCollection _properties = new NETPropertyCollection(); 
		private NETMethodCollection _methods = new NETMethodCollection();

		public NETStructure()
		{
		}

		/// <summary>
		/// Each member array is copied into its list only when it is non-null and non-empty. The
		/// list's Add drops null entries inside an array, so fields {f1, null} store one field.
		/// baseInterfaces is kept as given, null included.
		/// </summary>
		public NETStructure(string name, TypeAccess scope, string[] baseInterfaces, string description, NETConstructor[] constructors, NETField[] fields, NETProperty[] properties, NETMethod[] methods)
		{
			_name = name;
			_description = description;
			_typeAccess = scope;
			_baseInterfaces = baseInterfaces;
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

		~NETStructure()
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

		[Description("Get/Set Description")]
		[System.Xml.Serialization.XmlAttribute()]
		[Category("Generals")]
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
		
		/// <summary>
		/// Content visibility tells the designer to serialize the collection's items instead of
		/// assigning the collection itself, which has no setter.
		/// </summary>
		[Category("Members")]
		[Description("Access Constructor Member")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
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

		[Category("Members")]
		[Description("Access Properties Member")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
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
	}
	public class NETStructureCollection : BaseDOMCollection
	{	
		public NETStructureCollection()
		{
		}

		~NETStructureCollection()
		{
		}

		public int Add(NETStructure value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETStructure[] values) 
		{
			if(values == null)
				return;
			foreach (NETStructure c in values)
				this.Add(c);
		}

		public void Remove(NETStructure value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		/// <summary>
		/// Casts the stored object back to NETStructure; this collection's Add accepts only that
		/// type.
		/// </summary>
		public NETStructure this[int index] 
		{
			get { return (NETStructure) List[index]; }
		}

		public NETStructure[] ToArray() 
		{
			return (NETStructure[]) InnerList.ToArray( typeof(NETStructure));
		}
	}
}
