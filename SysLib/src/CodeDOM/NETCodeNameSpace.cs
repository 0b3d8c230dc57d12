using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// One namespace of a code project: its using lines and the types it holds. The generator
	/// writes the types grouped by kind: delegates, enums, interfaces, structs, classes.
	/// </summary>
	[Serializable()]
	public class NETCodeNameSpace : BaseDOM
	{
		private string _namespace = @"";
		private NETCodeImportCollection _imports = new NETCodeImportCollection();
		private NETDelegateCollection _delegates = new NETDelegateCollection();
		private NETEnumCollection _enums = new NETEnumCollection();
		private NETInterfaceCollection _interfaces = new NETInterfaceCollection();
		private NETStructureCollection _structs = new NETStructureCollection();
		private NETClassCollection _classes = new NETClassCollection();

		public NETCodeNameSpace()
		{
		}

		~NETCodeNameSpace()
		{
		}

		[System.Xml.Serialization.XmlAttribute()]
		[Category("Generals")]
		[Description("Get/Set Namespace Name")]
		public string Namespace{
			get{
				return _namespace;
			}
			set{
				_namespace = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Imports")]
		[Description("Access Imported Namespaces")]
		public NETCodeImportCollection Imports{
			get{
				return _imports;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Types")]
		[Description("Access Delegates")]
		public NETDelegateCollection Delegates{
			get{
				return _delegates;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Types")]
		[Description("Access Enums")]
		public NETEnumCollection Enums{
			get{
				return _enums;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Types")]
		[Description("Access Interfaces")]
		public NETInterfaceCollection Interfaces{
			get{
				return _interfaces;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Types")]
		[Description("Access Structs")]
		public NETStructureCollection Structs{
			get{
				return _structs;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Types")]
		[Description("Access Classes")]
		public NETClassCollection Classes{
			get{
				return _classes;
			}
		}
	}

	public class NETCodeNameSpaceCollection : BaseDOMCollection
	{	
		public NETCodeNameSpaceCollection()
		{
		}

		~NETCodeNameSpaceCollection()
		{
		}

		public int Add(NETCodeNameSpace value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETCodeNameSpace[] values) 
		{
			if(values == null)
				return;
			foreach (NETCodeNameSpace c in values)
				this.Add(c);
		}

		public void Remove(NETCodeNameSpace value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETCodeNameSpace this[int index] 
		{
			get { return (NETCodeNameSpace) List[index]; }
		}

		public NETCodeNameSpace[] ToArray() 
		{
			return (NETCodeNameSpace[]) InnerList.ToArray( typeof(NETCodeNameSpace));
		}
	}
}
