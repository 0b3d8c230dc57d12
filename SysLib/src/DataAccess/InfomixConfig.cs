/*
 * Holds an Informix ODBC connection setup: driver, server, host, protocol, service, database and
 * option fields sit beside the inherited user, password, timeout and extra connection text.
 * Setters write the fields and raise OnConnectionConfigChanged; DriverName raises it on every
 * assignment, while the other setters here skip values that did not change. GetConnectionString
 * turns these fields into an ODBC key=value string. GetUniqueName builds a cache key from server
 * and database. CreateModel and InitNativeTypes supply the Informix SQL model and its column type
 * names.
 */
using System;
using System.ComponentModel;

using System.Xml;
using System.Xml.Serialization;

using SysLib.Security;
using SysLib.Design;

using SysLib.DataAccess.Models.Sql;
using SysLib.DataAccess.Design;

namespace SysLib.DataAccess
{
    /// <summary>
    /// หน้าที่  <c>InfomixConfig</c>  คือ Class ที่ ใช้ สำหรับตัด สินใจ เลือกการ connect ที่ Odbc
    /// มี  Connection  Strings User Password
    /// Detail ที่แสดงบน UI คุณสมบัติ ของ Visual Studio
    /// ชนิด database ที่รองรับ  Informix
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(InfomixConfigTypeConverter))]
    public class InfomixConfig : OdbcConfig
    {
        #region Class's Constructors

        /// <summary>
        /// Class's Constructors
        /// </summary>
        public InfomixConfig() : base()
        {
        }

        /// <summary>
        /// Class's Constructors
        /// </summary>
        /// <param name="driverName"></param>
        /// <param name="informixServerName"></param>
        /// <param name="hostName"></param>
        /// <param name="protocol"></param>
        /// <param name="serviceName"></param>
        /// <param name="databaseName"></param>
        /// <param name="option"></param>
        /// <param name="timeOut"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="extendedConnectionString"></param>
        public InfomixConfig(string driverName, string informixServerName, string hostName, InformixProtocol protocol, string serviceName, string databaseName, string option, int timeOut, string userName, string password, string extendedConnectionString)
            : this()
        {
            // Each assignment goes through its property setter, so a change notification can fire
            // once per field that differs from its default; DriverName notifies even when the
            // value is unchanged.
            this.DriverName = driverName;
            this.InformixServerName = informixServerName;
            this.HostName = hostName;
            this.Protocol = protocol;
            this.ServiceName = serviceName;
            this.DatabaseName = databaseName;
            this.Option = option;
            this.TimeOut = timeOut;
            this.UserName = userName;
            this.Password = password;
            this.ExtendConnectionString = extendedConnectionString;
        }

        /// <summary>
        /// Class's Destructor
        /// </summary>
        ~InfomixConfig()
        {
        }

        #endregion Class's Constructors

        #region Class's Private Methods

        /// <summary>
        /// หน้าที่  คืน ค่าชื่อ Protocol เป็น Text
        /// </summary>
        /// <returns></returns>
        private string GetProtocolText()
        {
            // Only olsoctcp has a text form; any other InformixProtocol value gives an empty
            // string, which appears in the connection string as "PRO=;".
            if (this._protocol == InformixProtocol.olsoctcp)
            {
                return "olsoctcp";
            }
            return "";
        }

        /// <summary>
        /// หน้าที่  คืน ค่าซึ่งจะทำเป็น  Key สำหรับ Cache
        /// ประกอบ ด้วย [<c>InformixServerName</c>-<c>DatabaseName</c>]
        /// </summary>
        /// <returns></returns>
        protected override string GetUniqueName()
        {
            // Example: server "ol_srv" and database "stores7" give "[ol_srv-stores7]"; two configs
            // with the same server and database get the same key even if host or user differ.
            return "[" + this._informixServerName + "-" + this._databaseName + "]";
        }

        /// <summary>
        /// หน้าที่ คืน ค่าประกอบ ของ connection string จาก element ต่างๆ
        /// </summary>
        /// <returns></returns>
        public override string GetConnectionString()
        {
            string result = string.Empty;

            // If server, user, database or service is null or empty, the result is an empty string
            // rather than a partial one; DriverName, HostName and Password are not checked.
            if (this.InformixServerName == null || this.InformixServerName.Length <= 0) { return result; }
            if (this.UserName == null || this.UserName.Length <= 0) { return result; }
            if (this.DatabaseName == null || this.DatabaseName.Length <= 0) { return result; }
            if (this.ServiceName == null || this.ServiceName.Length <= 0) { return result; }

            // Keys are added in a fixed order. Trace: driver "D", server "s", host "h", olsoctcp,
            // service "turbo", no option, database "db", user "u", password "p" gives
            // "DRIVER=D;SRVR=s;HOST=h;PRO=olsoctcp;SERV=turbo;DATABASE=db;UID=u;PWD=p;".
            result += "DRIVER=" + this.DriverName + ";";
            result += "SRVR=" + this.InformixServerName + ";";
            result += "HOST=" + this.HostName + ";";
            result += "PRO=" + this.GetProtocolText() + ";";
            result += "SERV=" + this.ServiceName + ";";

            // _option is added only when it is set and not empty.
            if (this._option != null && this._option.Length > 0)
            {
                result += "OPT=" + this._option + ";";
            }
            result += "DATABASE=" + this.DatabaseName + ";";
            result += "UID=" + this.UserName + ";";
            result += "PWD=" + this.Password + ";";

            // The extra text is appended raw after PWD; the EndsWith check adds a ';' only if the
            // text built so far lacks one.
            if (this.ExtendConnectionString.Length > 0)
            {
                if (result.EndsWith(";") == false)
                {
                    result += ";";
                }
                result += this.ExtendConnectionString;
            }

            return result;
        }

        /// <summary>
        /// หน้าที่  คืน ค่า query สำหรับ ทดสอบ connection
        /// </summary>
        /// <returns></returns>
        protected override String GetTestQuery()
        {
            // The query reads the syscolumns catalog and returns one aggregate row, so the test
            // needs no user table.
            return "select min(1) from syscolumns";
        }

        /// <summary>
        /// หน้าที่  สร้าง <c>InformixSqlModel</c> ใหม่
        /// </summary>
        protected override SqlModel CreateModel()
        {
            // The model receives this config so it can reach the connection settings.
            return new InformixSqlModel(this);
        }

        /// <summary>
        /// หน้าที่  กำหนดชื่อ ชนิด ของ database นี้ให้กับ <c>DbTypeNames</c>
        /// </summary>
        /// <param name="type"></param>
        public override void InitNativeTypes(DbTypeNames type)
        {
            // A null target is ignored; otherwise every generic type slot is overwritten with an
            // Informix name, and Boolean is set to an empty name.
            if (type == null) { return; }

            // underlying types
            type.Boolean = "";
            // FRACTION(5) keeps five digits of fractional seconds, from year down to fraction.
            type.DateTime = "DATETIME YEAR TO FRACTION(5)";
            type.Byte = "BYTE";
            type.Short = "SMALLINT";
            type.Int = "INTEGER";
            // Long shares INTEGER with Int.
            type.Long = "INTEGER";

            // Money
            type.Money = "MONEY";

            // numbers
            type.Numeric = "DECIMAL";
            type.Decimal = "DECIMAL";
            // Double is mapped to DECIMAL, not FLOAT like Real and Float.
            type.Double = "DECIMAL";
            type.Real = "FLOAT";
            type.Float = "FLOAT";

            // strings
            type.Char = "CHAR";
            // National character types fall back to the same plain CHAR, VARCHAR and TEXT names as
            // their non-national forms.
            type.NChar = "CHAR";
            type.VarChar = "VARCHAR";
            type.NVarChar = "VARCHAR";
            type.Text = "TEXT";
            type.NText = "TEXT";
            // Guid values are stored as VARCHAR text.
            type.Guid = "VARCHAR";

            // byte block
            type.Image = "BYTE";
            // Every binary kind maps to BYTE, the same name as Byte above.
            type.Binary = "BYTE";
            type.VarBinary = "BYTE";
        }

        #endregion Class's Private Methods

        #region Class's Public Properties and Events

        /// <summary>
        /// Class's Properties
        /// </summary>
        [Category("Connection")]
        [Browsable(true)]
        [Description("Get/Set Informix Driver Name")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(InformixDriverNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute()]
        [PropertyOrder(5)]
        public string DriverName
        {
            get { return this._driver; }
            set
            {
                // No equality guard here, so assigning the same driver name still raises the
                // change notification.
                this._driver = value;
                this.OnConnectionConfigChanged();
            }
        }

        /// <summary>
        /// Class's Properties
        /// </summary>
        [Description("Get/Set Informix Server Name like ol_xxx")]
        [Browsable(true)]
        [DefaultValue("")]
        [Category("Connection")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute()]
        [PropertyOrder(2)]
        public string InformixServerName
        {
            get { return this._informixServerName; }
            set
            {
                // Reassigning the same server name returns early without a notification; the
                // setters below follow the same guard.
                if (this._informixServerName == value) { return; }
                this._informixServerName = value;
                this.OnConnectionConfigChanged();
            }
        }

        /// <summary>
        /// Class's Properties
        /// </summary>
        [Description("Get/Set Host Name")]
        [Browsable(true)]
        [DefaultValue("")]
        [Category("Connection")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute()]
        [PropertyOrder(1)]
        public string HostName
        {
            get { return this._hostName; }
            set
            {
                if (this._hostName == value) { return; }
                this._hostName = value;
                this.OnConnectionConfigChanged();
            }
        }

        /// <summary>
        /// Class's Properties
        /// </summary>
        [Category("Connection")]
        [Browsable(true)]
        [DefaultValue(InformixProtocol.olsoctcp)]
        [Description("Get/Set Protocol")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute()]
        [PropertyOrder(6)]
        public InformixProtocol Protocol
        {
            // The protocol is read by GetProtocolText; values other than olsoctcp give an empty
            // PRO entry.
            get { return this._protocol; }
            set
            {
                if (this._protocol == value) { return; }
                this._protocol = value;
                this.OnConnectionConfigChanged();
            }
        }

        /// <summary>
        /// Class's Properties
        /// </summary>
        [Browsable(true)]
        [Category("Connection")]
        [DefaultValue("turbo")]
        [Description("Get/Set Service Name like turbo")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute()]
        [PropertyOrder(3)]
        public string ServiceName
        {
            // The DefaultValue "turbo" matches the field initializer, so the designer treats
            // "turbo" as unchanged; GetConnectionString needs this non-empty.
            get { return this._serviceName; }
            set
            {
                if (this._serviceName == value) { return; }
                this._serviceName = value;
                this.OnConnectionConfigChanged();
            }
        }

        /// <summary>
        /// Class's Properties
        /// </summary>
        [Category("Connection")]
        [Browsable(true)]
        [DefaultValue("stores7")]
        [Description("Get/Set Database Name")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute()]
        [PropertyOrder(4)]
        public string DatabaseName
        {
            // The DefaultValue "stores7" matches the field initializer; the database name is also
            // half of the cache key from GetUniqueName.
            get { return this._databaseName; }
            set
            {
                if (this._databaseName == value) { return; }
                this._databaseName = value;
                this.OnConnectionConfigChanged();
            }
        }

        /// <summary>
        /// Class's Properties
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Connection")]
        [DefaultValue("")]
        [Description("Get/Set Option")]
        [System.Xml.Serialization.XmlAttribute()]
        [PropertyOrder(7)]
        [Browsable(true)]
        public string Option
        {
            // An empty or null option leaves the OPT entry out of the connection string entirely.
            get { return this._option; }
            set
            {
                if (this._option == value) { return; }
                this._option = value;
                this.OnConnectionConfigChanged();
            }
        }

        #endregion Class's Public Properties and Events

        #region Class's Private Fields

        // protocol ที่เลือกใช้
        private InformixProtocol _protocol;

        // ชื่อ driver
        private String _driver = "INFORMIX 3.32 32 BIT";

        // ชื่อ server
        private String _informixServerName = "";

        // ชื่อ host
        private String _hostName = "";

        // ชื่อ service
        private String _serviceName = "turbo";

        // ชื่อ database
        private String _databaseName = "stores7";

        // รหัส Option
        private String _option = "";

        #endregion Class's Private Fields

        #region Class's Public static Class , Methods

        /// <summary>
        /// หน้าที่  คืน ค่า ชื่อ Connection Provider ที่ใช้ เป็น XML Name สำหรับ การ มอง
        /// </summary>
        public static string ConnectionProviderName
        {
            // This is fixed display text and does not depend on any instance.
            get { return "Infomix (Odbc)"; }
        }

        /// <summary>
        /// หน้าที่  สร้าง <c>InfomixConfig</c> ใหม่
        /// </summary>
        /// <returns></returns>
        public static ConnectionConfig Create()
        {
            // The new instance carries the field initializers: the driver name, service "turbo"
            // and database "stores7", with empty server, host and option.
            return new InfomixConfig();
        }

        #endregion Class's Public static Class , Methods
    }
}
