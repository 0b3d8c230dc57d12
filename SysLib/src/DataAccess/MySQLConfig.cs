/*
 * Holds the settings for reaching a MySQL server through ODBC and turns them into an ODBC
 * connection string. The fields here add server, database, port, option and driver version to the
 * timeout, user, password and extra-string settings inherited from OdbcConfig, and each setter
 * here calls OnConnectionConfigChanged only when the value actually changes. GetConnectionString
 * builds the string from the current property values for the chosen driver version, and returns an
 * empty string when server, user or database is missing. The TypeConverter attribute ties the
 * class to MySQLConfigTypeConverter, and CreateModel pairs the instance with a MySQLSqlModel.
 */
using System;
using System.ComponentModel;
using SysLib.DataAccess.Design;

namespace SysLib.DataAccess
{
    /// <summary>
    /// 
    /// </summary>
    [TypeConverter(typeof(MySQLConfigTypeConverter))]
    [Serializable]
    public class MySQLConfig : OdbcConfig
    {
        /// <summary>
        /// Zero means no port is set; GetConnectionString writes a Port entry only for values above
        /// zero, and for driver 2.x the default Option also depends on it.
        /// </summary>
        private int _portNumber = 0;
        /// <summary>
        /// Matches the DefaultValue attribute on OdbcVersion, so a fresh config builds a 3.51
        /// driver string.
        /// </summary>
        private MySQLDriverVersion _myOdbcVersion = MySQLDriverVersion.MyODBCv3x51;
        /// <summary>
        /// Matches the DefaultValue attribute on ServerName.
        /// </summary>
        private string _serverName = "localhost";
        /// <summary>
        /// Empty by default, and GetConnectionString returns "" while it stays empty, so a new
        /// config yields no connection string until a database is named.
        /// </summary>
        private string _databaseName = "";
        /// <summary>
        /// Null or empty means GetConnectionString falls back to a built-in Option value chosen by
        /// driver version and port.
        /// </summary>
        private string _option = "";

        #region Constructor & destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MySQLConfig() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="databaseName"></param>
        /// <param name="portNumber"></param>
        /// <param name="option"></param>
        /// <param name="odbcVersion"></param>
        /// <param name="timeOut"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="extendedConnectionString"></param>
        public MySQLConfig(string serverName, string databaseName, int portNumber, string option, MySQLDriverVersion odbcVersion, int timeOut, string userName, string password, string extendedConnectionString)
            : this()
        {
            // The MySQL-specific setters further down raise OnConnectionConfigChanged only when
            // the argument differs from the field default, e.g. serverName "localhost" or
            // portNumber 0 raise nothing for those properties.
            this.TimeOut = timeOut;
            this.UserName = userName;
            this.Password = password;
            this.ExtendConnectionString = extendedConnectionString;
            this.ServerName = serverName;
            this.DatabaseName = databaseName;
            this.Option = option;
            this.PortNumber = portNumber;
            this.OdbcVersion = odbcVersion;
        }

        ~MySQLConfig() 
        {
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override string GetUniqueName()
        {
            // Only server and database form the name, e.g. server "localhost" and database "shop"
            // give "[localhost-shop]"; configs differing only in port, user or driver get the same
            // name.
            return "[" + _serverName + "-" + _databaseName + "]";
        }

        /// <summary>
        /// 获取数据库连接字符串
        /// </summary>
        /// <returns>数据库连接字符串</returns>
        public override string GetConnectionString()
        {
            // Stays empty and is returned as-is when a required piece is missing, so callers get
            // "" rather than a partial string.
            string conn = "";
            if (this.ServerName == null || this.ServerName.Length <= 0)
            {
                return conn;
            }
            if (this.UserName == null || this.UserName.Length <= 0)
            {
                return conn;
            }
            if (this.DatabaseName == null || this.DatabaseName.Length <= 0)
            {
                return conn;
            }

            // Driver 2.x uses the {mySQL} driver name and the Server, Database, Uid and Pwd keys,
            // with the Option entry written before Database.
            if (this.OdbcVersion == MySQLDriverVersion.MyODBCv2x)
            {
                conn = conn + "DRIVER={mySQL};";
                conn = conn + "Server=" + this.ServerName + ";";
                if (this.PortNumber > 0)
                {
                    conn = conn + "Port=" + this.PortNumber.ToString() + ";";
                }
                // _option is added only when it is set and not empty.
                if (_option != null && _option.Length > 0)
                {
                    conn = conn + "Option=" + _option + ";";
                }
                else
                {
                    // With no explicit option, the default depends only on whether a port is set:
                    // 131072 with a port, 16834 without.
                    if (this.PortNumber > 0)
                    {
                        conn = conn + "Option=131072;";
                    }
                    else
                    {
                        conn = conn + "Option=16834;";
                    }
                }

                conn = conn + "Database=" + this.DatabaseName + ";";
                conn = conn + "Uid=" + this.UserName + ";";
                // Password is concatenated as-is; a null password yields "Pwd=;" because string
                // concatenation treats null as empty.
                conn = conn + "Pwd=" + this.Password + ";";
            }
            else
            {
                // Besides 2.x only MyODBCv3x51 builds a string; any other enum value leaves conn
                // empty, so only the extended string, if any, ends up in the result.
                if (this.OdbcVersion == MySQLDriverVersion.MyODBCv3x51)
                {
                    // Example with server db1, port 3307, database shop, user u, password p and no
                    // option: DRIVER={MySQL ODBC 3.51
                    // Driver};SERVER=db1;Port=3307;DATABASE=shop;USER=u;PASSWORD=p;OPTION=3;
                    conn = conn + "DRIVER={MySQL ODBC 3.51 Driver};";
                    conn = conn + "SERVER=" + this.ServerName + ";";
                    if (this.PortNumber > 0)
                    {
                        conn = conn + "Port=" + this.PortNumber.ToString() + ";";
                    }
                    conn = conn + "DATABASE=" + this.DatabaseName + ";";
                    conn = conn + "USER=" + this.UserName + ";";
                    conn = conn + "PASSWORD=" + this.Password + ";";

                    if (_option != null && _option.Length > 0)
                    {
                        conn = conn + "Option=" + this._option + ";";
                    }
                    else
                    {
                        // Default option used by the 3.51 branch whenever Option is null or empty,
                        // regardless of port.
                        conn = conn + "OPTION=3;";
                    }
                }
            }

            // ExtendConnectionString must not be null here, as its Length is read directly; a ';'
            // separator is added first when conn lacks one, so an empty conn becomes ";" followed
            // by the extra text.
            if (this.ExtendConnectionString.Length > 0)
            {
                if (conn.EndsWith(";") == false)
                {
                    conn = conn + ";";
                }
                conn = conn + this.ExtendConnectionString;
            }
            return conn;
        }

        protected override SysLib.DataAccess.Models.Sql.SqlModel CreateModel()
        {
            // Overrides the base factory so this config is paired with a MySQLSqlModel constructed
            // from this instance.
            return new SysLib.DataAccess.Models.Sql.MySQLSqlModel(this);
        }

        /// <summary>
        /// 
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [Category("Connection")]
        [DefaultValue(MySQLDriverVersion.MyODBCv3x51)]
        [Description("Get/Set (My)Odbc Version")]
        public MySQLDriverVersion OdbcVersion
        {
            set
            {
                // The notification is raised only on a real change, so assigning the current value
                // again does nothing.
                if (_myOdbcVersion != value)
                {
                    _myOdbcVersion = value;
                    OnConnectionConfigChanged();
                }
            }
            get
            {
                return _myOdbcVersion;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [Category("Connection")]
        [DefaultValue("localhost")]
        [Description("Get/Set Server Name like localhost")]
        public string ServerName
        {
            set
            {
                // Strings compare by value here, so setting an equal name raises no change
                // notification.
                if (_serverName == value)
                {
                    return;
                }
                _serverName = value;
                OnConnectionConfigChanged();
            }
            get
            {
                return _serverName;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [Category("Connection")]
        [DefaultValue("")]
        [Description("Get/Set Database Name")]
        public string DatabaseName
        {
            set
            {
                // Same change-only rule as ServerName; an empty value makes GetConnectionString
                // return "".
                if (_databaseName == value)
                {
                    return;
                }
                _databaseName = value;
                OnConnectionConfigChanged();
            }
            get
            {
                return _databaseName;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [Category("Connection")]
        [DefaultValue(0)]
        [Description("Get/Set Port Number (0 for unused port)")]
        public int PortNumber
        {
            set
            {
                // Negative values are stored as given and, like zero, leave the Port entry out of
                // the connection string.
                if (_portNumber == value)
                {
                    return;
                }
                _portNumber = value;
                OnConnectionConfigChanged();
            }
            get
            {
                return _portNumber;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [Category("Connection")]
        [DefaultValue("")]
        [Description("Get/Set Option")]
        public string Option
        {
            set
            {
                // Any non-empty value replaces the built-in Option default in GetConnectionString;
                // setting null or "" restores that default.
                if (_option == value)
                {
                    return;
                }
                _option = value;
                OnConnectionConfigChanged();
            }
            get
            {
                return _option;
            }
        }

        /// <summary>
        /// 数据提供者名称
        /// </summary>
        public static string ConnectionProviderName
        {
            get
            {
                // Fixed display name for this provider, available without an instance.
                return "MySQL (MyODBC)";
            }
        }

        /// <summary>
        /// 创建数据快捷查询连接配置
        /// </summary>
        /// <returns>数据快捷查询连接配置</returns>
        public static ConnectionConfig Create()
        {
            // Returns a config with every default in place (server localhost, port 0, driver 3.51,
            // empty database), typed as the base ConnectionConfig.
            return new MySQLConfig();
        }
    }
}
