/*
 * Abstract serializable base for DDL definitions, carrying one operation type that XmlSerializer
 * writes as an XML attribute.
 */
using System;
using SysLib.DataAccess.Models.Sql;
using System.ComponentModel;
using System.Xml.Serialization;
namespace SysLib.DataAccess.Models.Sql {
	[Serializable]
	public abstract class SqlDDLDef
	{
		public SqlDDLDef()
		{
		}
		~SqlDDLDef() {}

		[Category("DDL"), Description("Get/Set Operation Type.")]
		[XmlAttribute()]
		public SqlDDLDefOps Ops { get { return this._ops; }
			set {this._ops = value;}
		}

		private SqlDDLDefOps _ops;
	}
}
