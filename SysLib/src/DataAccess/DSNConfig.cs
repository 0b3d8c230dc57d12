/*
 * Holds the settings of an ODBC data source reached by DSN name and turns them into an ODBC
 * connection string and a table of SQL type names. The DSN type, driver name and DSN name are
 * stored here, while timeout, user name, password and extra connection text come from OdbcConfig.
 * Each setter here raises OnConnectionConfigChanged only when the value actually changes.
 * GetConnectionString picks the FILEDSN or DSN keyword by DSN type, CreateModel passes this object
 * to a new DSNSqlModel, and InitNativeTypes fills a DbTypeNames table according to the driver
 * name. The attributes tie the properties to DSNConfigTypeConverter and to the DsnDriverEditor and
 * DsnNameEditor drop-downs.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SysLib.DataAccess
{
	[
	Serializable,
	TypeConverter(typeof(SysLib.DataAccess.Design.DSNConfigTypeConverter)),
	]
	public class DSNConfig : OdbcConfig
	{
		public DSNConfig()
		{
		}

		/// <summary>
		/// Assigns through the properties, so each of the three DSN-specific values that differs
		/// from its default raises OnConnectionConfigChanged.
		/// </summary>
		public DSNConfig(DSNType dsnType, string driverName, string dsnName, int timeOut, string userName, string password, string extendedConnectionString) : this()
		{
			this.DSNType = dsnType;
			this.DriverName = driverName;
			this.DSNName = dsnName;
			this.TimeOut = timeOut;
			this.UserName = userName;
			this.Password = password;
			this.ExtendConnectionString = extendedConnectionString;
		}

		~DSNConfig()
		{
		}

		/// <summary>
		/// Wraps the DSN name in brackets, so "Sales" gives "[Sales]" and an empty name gives "[]".
		/// </summary>
		protected override string GetUniqueName()
		{
			return "[" + _dsnName + "]";
		}

		/// <summary>
		/// The initial value matches the DefaultValue attribute, so the XML serializer and the
		/// designer treat SystemDSN as unchanged.
		/// </summary>
		private DSNType _dsnType = DSNType.SystemDSN;
		/// <summary>Get/Set DSN Type</summary>
		[
		XmlAttribute,
		Browsable(true),
		DefaultValue(DSNType.SystemDSN),
		Category("Connection"),
		Description("Get/Set DSN Type"),
		RefreshProperties(RefreshProperties.Repaint),
		SysLib.Design.PropertyOrder(1),
		]
		public DSNType DSNType
		{
			get 
			{ 
				return _dsnType;
			}
			set 
			{ 
				// Comparing first means that assigning the current value raises no change
				// notification; the other two setters follow the same rule.
				if(_dsnType!=value)
				{
					_dsnType = value;
					OnConnectionConfigChanged();
				}
			}
		}

		private string _driverName="";
		/// <summary>Get/Set DSN Driver Name</summary>
		[
		XmlAttribute,
		Browsable(true),
		DefaultValue(""),
		Editor(typeof(SysLib.DataAccess.Design.DsnDriverEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Connection"),
		Description("Get/Set DSN Driver Name"),
		RefreshProperties(RefreshProperties.Repaint),
		SysLib.Design.PropertyOrder(2),
		]
		public string DriverName
		{
			get 
			{ 
				return _driverName;
			}
			set 
			{ 
				if(_driverName!=value)
				{
					_driverName = value;
					OnConnectionConfigChanged();
				}
			}
		}

		/// <summary>
		/// Also used by GetUniqueName, and DsnNameEditor offers its choices according to DSNType.
		/// </summary>
		private string _dsnName="";
		/// <summary>Get/Set DSN Name</summary>
		[
		XmlAttribute,
		Browsable(true),
		DefaultValue(""),
		Editor(typeof(SysLib.DataAccess.Design.DsnNameEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Connection"),
		Description("Get/Set DSN Name"),
		RefreshProperties(RefreshProperties.Repaint),
		SysLib.Design.PropertyOrder(3),
		]
		public string DSNName
		{
			get 
			{ 
				return _dsnName;
			}
			set 
			{ 
				if(_dsnName!=value)
				{
					_dsnName = value;
					OnConnectionConfigChanged();
				}
			}
		}

		/// <summary>
		/// Returns an empty string when no DSN name is set. Otherwise it writes FILEDSN= for
		/// FileDSN and DSN= for every other type, and adds UID and PWD only when UserName is
		/// non-empty. It then appends ExtendConnectionString. Example: SystemDSN, name Sales, user
		/// sa, password x and extra text Timeout=5 give DSN=Sales;UID=sa;PWD=x;Timeout=5.
		/// </summary>
		public override string GetConnectionString()
		{
			string ret="";
			if(_dsnName==null || _dsnName.Length<=0) return ret;

			if(_dsnType==SysLib.DataAccess.DSNType.FileDSN)
			{
				if(this.UserName.Length<=0)
				{
					ret+="FILEDSN=" + _dsnName + ";";
				}
				else
				{
					ret+="FILEDSN=" + _dsnName + ";UID=" + UserName + ";PWD=" + Password + ";";
				}
			}
			else
			{
				if(this.UserName.Length<=0)
				{
					ret+="DSN=" + _dsnName + ";";
				}
				else
				{
					ret+="DSN=" + _dsnName + ";UID=" + UserName + ";PWD=" + Password + ";";
				}
			}
			
			// Every branch above already ends in a semicolon, so the extra text follows directly
			// after it.
			if(this.ExtendConnectionString.Length>0) 
			{
				if(!ret.EndsWith(";")) ret+=";";
				ret+=this.ExtendConnectionString;
			}
			return ret;
		}

		protected override SysLib.DataAccess.Models.Sql.SqlModel CreateModel()
		{
			return new SysLib.DataAccess.Models.Sql.DSNSqlModel(this);;
		}

		/// <summary>
		/// A null table is ignored. The branches are tested in order, and the first whose
		/// driver-name test passes overwrites every listed entry. When none passes, the OdbcConfig
		/// mapping is used.
		/// </summary>
		public override void InitNativeTypes(SysLib.DataAccess.Models.Sql.DbTypeNames type)
		{
			if(type==null) return;

			if(this.DriverName.IndexOf("", StringComparison.InvariantCultureIgnoreCase)==0)
			{
				type.Boolean="SMALLINT";
				type.DateTime="TIMESTAMP";
				type.Byte="SMALLINT";
				type.Short="SMALLINT";
				type.Int="INTEGER";
				type.Long="BIGINT";
				type.Money="NUMERIC";
				type.Numeric="NUMERIC";
				type.Decimal="DECIMAL";
				type.Double="DOUBLE PRECISION";
				type.Real="FLOAT";
				type.Float="FLOAT";
				type.Char="CHAR";
				type.NChar="CHAR";
				type.VarChar="VARCHAR";
				type.NVarChar="VARCHAR";
				type.Text="BLOB SUB_TYPE TEXT";
				type.NText="BLOB SUB_TYPE TEXT";
				type.Guid="VARCHAR";
				type.Image="BLOB SUB_TYPE BLR";
				type.Binary="BLOB SUB_TYPE BLR";
				type.VarBinary="BLOB SUB_TYPE BLR";
			}
			else if(this.DriverName.IndexOf("", StringComparison.InvariantCultureIgnoreCase)==0)
			{
				type.Boolean="BIT";
				type.DateTime="DATETIME";
				type.Byte="BYTE";
				type.Short="SMALLINT";
				type.Int="INTEGER";
				type.Long="INTEGER";
				type.Money="CURRENCY";
				type.Numeric="CURRENCY";
				type.Decimal="CURRENCY";
				type.Double="DOUBLE";
				type.Real="REAL";
				type.Float="REAL";
				type.Char="CHAR";
				type.NChar="CHAR";
				type.VarChar="VARCHAR";
				type.NVarChar="VARCHAR";
				type.Text="LONGCHAR";
				type.NText="LONGCHAR";
				type.Guid="GUID";
				type.Image="";
				type.Binary="BINARY";
				type.VarBinary="VARBINARY";
			}
			else if(this.DriverName.IndexOf("", StringComparison.InvariantCultureIgnoreCase)==0)
			{
				type.Boolean="LOGICAL";
				type.DateTime="DATETIME";
				type.Byte="NUMBER";
				type.Short="NUMBER";
				type.Int="NUMBER";
				type.Long="NUMBER";
				type.Money="CURRENCY";
				type.Numeric="NUMBER";
				type.Decimal="NUMBER";
				type.Double="NUMBER";
				type.Real="NUMBER";
				type.Float="NUMBER";
				type.Char="VARCHAR";
				type.NChar="VARCHAR";
				type.VarChar="VARCHAR";
				type.NVarChar="VARCHAR";
				type.Text="VARCHAR";
				type.NText="VARCHAR";
				type.Guid="VARCHAR";
				type.Image="";
				type.Binary="";
				type.VarBinary="";
			}
			else
			{
				base.InitNativeTypes(type);
			}
		}


		/// <summary>
		/// Static, like Create, so it can be read without an instance.
		/// </summary>
		public static string ConnectionProviderName
		{
			get{return "DSN (Odbc)";}
		}

		/// <summary>
		/// Returns a DSNConfig with every setting at its default, typed as the ConnectionConfig
		/// base.
		/// </summary>
		public static ConnectionConfig Create()
		{
			return new DSNConfig();
		}
	}
}
