using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// A generated delegate type. A ReturnType of "System.Void" is written as "void".
	/// </summary>
	[TypeConverter(typeof(NETDelegateConverter))]
	[Serializable()]
	public class NETDelegate : BaseDOM
	{
		private string _name = @"";
		private string _returnType = @"";
		private string _description = @"";
		private TypeAccess _typeAccess = TypeAccess.Public;
		private NETParameterCollection _parameters = new NETParameterCollection();

		public NETDelegate()
		{
		}

		/// <summary>
		/// A null or empty parameters array leaves Parameters empty.
		/// </summary>
		public NETDelegate(string name, string returnType, TypeAccess scope, string description, NETParameter[] parameters)
		{
			_name = name;
			_returnType = returnType;
			_typeAccess = scope;
			_description = description;
			if(parameters != null && parameters.Length>0)
			{
				_parameters.AddRange(parameters);
			}
		}

		~NETDelegate()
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
		[Description("Get/Set Return Type of Delegate")]
		public string ReturnType{
			get{
				return _returnType;
			}
			set{
				_returnType = value;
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

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Generals")]
		[Description("Access Delegate Parameters")]
		public NETParameterCollection Parameters{
			get{
				return _parameters;
			}
		}
	}

	public class NETDelegateCollection : BaseDOMCollection
	{	
		public NETDelegateCollection()
		{
		}

		~NETDelegateCollection()
		{
		}

		public int Add(NETDelegate value)
		{     
			if(value == null)
				return -1;
			return List.Add(value); 
		}

		public void AddRange(NETDelegate[] values) 
		{
			if(values == null)
				return;
			foreach (NETDelegate c in values)
				this.Add(c);
		}

		public void Remove(NETDelegate value)
		{ 
			if(value == null)
				return;
			List.Remove(value); 
		}

		public NETDelegate this[int index] 
		{
			get { return (NETDelegate) List[index]; }
		}

		public NETDelegate[] ToArray() 
		{
			return (NETDelegate[]) InnerList.ToArray( typeof(NETDelegate));
		}
	}
}
