/*
 * Holds a table of native database type names, one string per common logical data type, which
 * callers read to get the name a given database uses for, say, an integer or a variable-length
 * string. Each property is a plain get/set over its own backing field, with no validation or
 * conversion. All of them start as empty strings until a caller assigns them. Only code in this
 * assembly can create an instance, and the class is marked serializable so a filled-in table can
 * be saved and reloaded.
 */
using System;
using SysLib.DataAccess.Models.Sql;
using System.ComponentModel;
namespace SysLib.DataAccess.Models.Sql {
	[Serializable]
	public class DbTypeNames {
		/// <summary>
		/// Because the constructor is internal, only code in this assembly can construct one; other
		/// assemblies can still read and set the properties on an instance they are given.
		/// </summary>
		internal DbTypeNames() {}
		~DbTypeNames() {}
		/// <summary>
		/// Category and Description are the attributes property grids use to group these members
		/// under Types and show their help text; they change nothing for callers that use the
		/// properties directly.
		/// </summary>
		[Category("Types"), Description("Get/Set Native Type for Byte.")]
		public string Byte {
			get { return this._byte; }
			set { this._byte = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for Short Integer.")]
		public string Short {
			get { return this._short; }
			set { this._short = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for Integer.")]
		public string Int {
			get { return this._int; }
			set { this._int = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for Long Integer.")]
		public string Long {
			get { return this._long; }
			set { this._long = value; }
		}
		/// <summary>
		/// Because this member is named DateTime, an unqualified DateTime written inside this class
		/// resolves to the property, so the system type must be written as System.DateTime here;
		/// the same holds for Byte, Decimal, Double, Char, Boolean and Guid.
		/// </summary>
		[Category("Types"), Description("Get/Set Native Type for DateTime.")]
		public string DateTime {
			get { return this._dateTime; }
			set { this._dateTime = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for decimal.")]
		public string Decimal {
			get { return this._decimal; }
			set { this._decimal = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for real.")]
		public string Real {
			get { return this._real; }
			set { this._real = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for float.")]
		public string Float {
			get { return this._float; }
			set { this._float = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for double.")]
		public string Double {
			get { return this._double; }
			set { this._double = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for money or currency.")]
		public string Money {
			get { return this._money; }
			set { this._money = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for Numeric.")]
		public string Numeric {
			get { return this._numeric; }
			set { this._numeric = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for binary.")]
		public string Binary {
			get { return this._binary; }
			set { this._binary = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for variable binary.")]
		public string VarBinary {
			get { return this._varbinary; }
			set { this._varbinary = value;}
		}
		[Category("Types"), Description("Get/Set Native Type Varchar.")]
		public string Char {
			get { return this._char; }
			set { this._char = value; }
		}
		[Category("Types"), Description("Get/Set Native Type Varchar.")]
		public string VarChar {
			get { return this._varchar; }
			set { this._varchar = value; }
		}
		[Category("Types"), Description("Get/Set Native Type NChar.")]
		public string NChar {
			get { return this._nchar; }
			set { this._nchar = value; }
		}
		[Category("Types"), Description("Get/Set Native Type NVarchar.")]
		public string NVarChar {
			get { return this._nVarchar; }
			set { this._nVarchar = value; }
		}
		[Category("Types"), Description("Get/Set Native Type NText.")]
		public string Text {
			get { return this._text; }
			set { this._text = value; }
		}
		[Category("Types"), Description("Get/Set Native Type NText.")]
		public string NText {
			get { return this._ntext; }
			set { this._ntext = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for boolean.")]
		public string Boolean {
			get { return this._boolean; }
			set { this._boolean = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for Image data type.")]
		public string Image {
			get { return this._image; }
			set { this._image = value; }
		}
		[Category("Types"), Description("Get/Set Native Type for Guid.")]
		public string Guid {
			get { return this._guid; }
			set { this._guid = value; }
		}
		/// <summary>
		/// Every backing field starts as an empty string, so a getter returns an empty string,
		/// never null, until its setter is called; a setter given null stores null as it is.
		/// </summary>
		private string _byte = string.Empty;
		private string _short = string.Empty;
		private string _int = string.Empty;
		private string _long = string.Empty;
		private string _dateTime = string.Empty;
		private string _char = string.Empty;
		private string _varchar = string.Empty;
		private string _nchar = string.Empty;
		private string _nVarchar = string.Empty;
		private string _text = string.Empty;
		private string _ntext = string.Empty;
		private string _decimal = string.Empty;
		private string _float = string.Empty;
		private string _real = string.Empty;
		private string _double = string.Empty;
		private string _money = string.Empty;
		private string _numeric = string.Empty;
		private string _binary = string.Empty;
		private string _varbinary = string.Empty;
		private string _boolean = string.Empty;
		private string _image = string.Empty;
		private string _guid = string.Empty;
	}
}
