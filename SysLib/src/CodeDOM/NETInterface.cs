/*
 * Models an interface as plain data: name, description, type access, base interface names, and the
 * property and method members it declares. The member lists are created with the object and
 * reachable only through getters. They are filled by the parameterized constructor or by editing
 * them in place. The companion collection derives directly from CollectionBase, keeps interfaces
 * in insertion order and ignores nulls.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace SysLib.CodeDOM
{
	[TypeConverter(typeof(NETInterfaceConverter))]
	[Serializable()]
	public class NETInterface : BaseDOM
	{
		/// <summary>
		/// Stays null until set. The constructor stores the caller's array reference, so later
		/// edits to that array show through here.
		/// </summary>
		private string[] _baseInterfaces;
		private string _name = @""; 
		private string _description = @""; 
		private TypeAccess _typeAccess = TypeAccess.Public;
		private NETPropertyCollection _properties = new NETPropertyCollection();
		private NETMethodCollection _methods = new NETMethodCollection();

		public NETInterface()
		{
		}

		public NETInterface(string name, TypeAccess scope, string[] baseInterfaces, string description, NETProperty[] properties, NETMethod[] methods)
		{
			_name = name;
			_description = description;
			_typeAccess = scope;
			_baseInterfaces = baseInterfaces;
            // Null or empty arrays are skipped, leaving that member list empty.
            if(properties != null && properties.Length>0)
            {
                _properties.AddRange(properties);
            }
            if(methods != null && methods.Length>0)
            {
                _methods.AddRange(methods);
            }
		}

		~NETInterface()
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
		
		/// <summary>
		/// XmlSerializer writes this as an array element with child items, rather than as an
		/// attribute like the scalar properties.
		/// </summary>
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
		[Description("Access Properties Member")]
		public NETPropertyCollection Properties{
			get{
				return _properties;
			}
		}

		[Category("Members")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Access Methods Member")]
		public NETMethodCollection Methods{
			get{
				return _methods;
			}
		}
	}

	public class NETInterfaceCollection : CollectionBase
	{	
		public NETInterfaceCollection()
		{
		}

		~NETInterfaceCollection()
		{
		}

		public int Add(NETInterface value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETInterface[] values) 
		{
			if(values == null)
				return;
			foreach (NETInterface c in values)
				this.Add(c);
		}

		/// <summary>
		/// CollectionBase's list throws ArgumentException if the value is not in the collection;
		/// only null is screened out here.
		/// </summary>
		public void Remove(NETInterface value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETInterface this[int index] 
		{
			get { return (NETInterface) List[index]; }
		}

		public NETInterface[] ToArray() 
		{
			return (NETInterface[]) InnerList.ToArray( typeof(NETInterface));
		}
	}
}
