/*
 * Represents one namespace import as a serializable object, with NETCodeImportCollection keeping a
 * typed list of them. The namespace string is serialized as an XML attribute and shown in property
 * editors under "Imports". The collection's typed methods wrap the inherited List and InnerList,
 * and its Add and Remove ignore null.
 */
using System;

namespace SysLib.CodeDOM
{
	using System.Xml.Serialization;
	using System.ComponentModel;
	//------------------------------------------------------
	[Serializable]
	[TypeConverter(typeof(NETCodeImportConverter))]
	public class NETCodeImport : BaseDOM
	{
		public NETCodeImport()
		{
		}
		//---------------------------
		public NETCodeImport(string importNamespace)
		{
			// No null check is made here, so passing null replaces the empty-string default with
			// null.
			_namespace = importNamespace;
		}
		~NETCodeImport()
		{
		}
		string _namespace = "";
		[XmlAttribute]
		[Description("Get/Set Import Namespace")]
		[Category("Imports")]
		public string ImportNamespace
		{
			get {return _namespace;}
			set {_namespace = value;}
		}
	}
	//------------------------------------------------------
	public class NETCodeImportCollection : BaseDOMCollection
	{
		public NETCodeImportCollection()
		{
		}
		~NETCodeImportCollection()
		{
		}
		//------------------------------------------------------------
		public int Add(NETCodeImport value)
		{
			// Null is not stored and yields -1 instead of a list index.
			if (value == null) {return -1;}
			return List.Add(value);
		}
		//------------------------------------------------------------
		public void AddRange(NETCodeImport[] values)
		{
			if (values == null){return;}
			// Each element goes through Add, so null entries are skipped rather than stopping the
			// loop.
			foreach(NETCodeImport value in values){Add(value);}
		}
		//------------------------------------------------------------
		public void Remove(NETCodeImport value)
		{
			if (value == null){return;}
			List.Remove(value);
		}
		//------------------------------------------------------------
		public NETCodeImport this[int index]
		{
			get{return (NETCodeImport)(List[index]);}
		}
		//------------------------------------------------------------
		public NETCodeImport[] ToArray()
		{
			// Copying with the element type produces a NETCodeImport array, which is what makes
			// the cast valid.
			return (NETCodeImport[])(InnerList.ToArray(typeof(NETCodeImport)));
		}
	}
}
