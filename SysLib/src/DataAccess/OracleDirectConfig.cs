/*
 * Holds the settings for a direct Oracle connection and turns them into a provider connection
 * string, resolving the host name to an IP address once and reusing it until HostName changes.
 * Each connection setting's setter calls OnConnectionConfigChanged only when the value really
 * changes. The same object also supplies the connection factory and SQL model built on it, and the
 * Oracle names for generic column types. It also provides a server clock that reads SYSDATE once
 * and then extrapolates from the local clock, unless UseDateCache is off.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;

using SysLib.Design;
using SysLib.DataAccess.Design;
using SysLib.DataAccess.Models.Sql;

namespace SysLib.DataAccess
{
    [Serializable]
    [TypeConverter(typeof(OracleDirectConfigTypeConverter))]
    public class OracleDirectConfig : NativeConfig
    {

        public OracleDirectConfig()
        { }
        /// <summary>
        /// Assigns through the properties rather than the fields, so each value passes its setter's
        /// change check and notification, and HostName clears any cached IP.
        /// </summary>
        public OracleDirectConfig(string hostName,
                                string serviceName,
                                int portNumber,
                                string protocol,
                                int timeOut,
                                string userName,
                                string password,
                                string extendedConnectionString) : this()
        {
            this.HostName = hostName;
            this.ServiceName = serviceName;
            this.PortNumber = portNumber;
            this.Protocol = protocol;
            this.TimeOut = timeOut;
            this.UserName = userName;
            this.Password = password;
            this.ExtendConnectionString = extendedConnectionString;
        }
        ~OracleDirectConfig()
        { }

        /// <summary>
        /// For example, HostName "db1" and ServiceName "ORCL" give "[db1-ORCL]". Port, protocol and
        /// user play no part.
        /// </summary>
        protected override string GetUniqueName()
        {
            return String.Format("[{0}-{1}]", this.HostName, this.ServiceName);
        }

        string _protocol = "TCP";
        [PropertyOrder(4)]
        [Description("get/set communication protocol")]
        [Category("Connection")]
        [Browsable(true)]
        [XmlAttribute]
        [DefaultValue("TCP")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Protocol
        {
            get { return _protocol; }
            set
            {
                if ( _protocol != value )
                {
                    _protocol = value;
                    OnConnectionConfigChanged();
                }
            }
        }
        
        string _serverName = "";
        [PropertyOrder(1)]
        [Description("get/set Oracle Server or Host Name (or IP)")]
        [Category("Connection")]
        [Browsable(true)]
        [XmlAttribute]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(NetworkConputerNameEditor), typeof(UITypeEditor))]
        public string HostName
        {
            get { return _serverName; }
            // Clearing _hostIP forces GetConnectionString to resolve the new name again instead of
            // reusing the old address.
            set
            {
                if ( _serverName != value )
                {
                    _serverName = value;
                    _hostIP = string.Empty;
                    OnConnectionConfigChanged();
                }
            }
        }

        string sServiceName = "";
        [PropertyOrder(2)]
        [Description("get/set DataSource Name (Oracle Service Unique Name)")]
        [Category("Connection")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [XmlAttribute]
        [DefaultValue("")]
        public string ServiceName
        {
            get { return sServiceName; }
            set
            {
                if ( sServiceName != value )
                {
                    sServiceName = value;
                    OnConnectionConfigChanged();
                }
            }
        }


        /// <summary>
        /// The field initializer and DefaultValue must agree. XmlSerializer omits a value equal to
        /// DefaultValue, so a mismatch would change what a reload yields.
        /// </summary>
        int _portNumber = 1521;
        [PropertyOrder(3)]
        [Description("get/set Port Number")]
        [Category("Connection")]
        [Browsable(true)]
        [XmlAttribute]
        [DefaultValue(1521)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int PortNumber
        {
            get { return _portNumber; }
            set
            {
                if ( _portNumber != value )
                {
                    _portNumber = value;
                    OnConnectionConfigChanged();
                }
            }
        }


        /// <summary>
        /// Cached resolved address of HostName. Empty means not yet resolved.
        /// </summary>
        string _hostIP = string.Empty;
        public override string GetConnectionString()
        {
            // Resolves only when nothing is cached and a host is set, and takes the first address
            // DNS returns. A DNS failure falls back to the host name itself. A lookup that returns
            // no addresses leaves the cache empty, so HOST= is blank and the next call tries
            // again.
            if ( _hostIP == string.Empty && HostName != string.Empty)
            {
                try
                {
                    System.Net.IPAddress[] a_ip = System.Net.Dns.GetHostAddresses(HostName);
                    if(a_ip != null && a_ip.Length > 0)
                        _hostIP = a_ip[0].ToString();
                }
                catch
                {
                    _hostIP = HostName;
                }
            }

            string constr = "SERVER=(DESCRIPTION=(ADDRESS=" +
                            "(PROTOCOL=" + this.Protocol.Trim() + ")" +
                            "(HOST=" + _hostIP.Trim() + ")" +
                            "(PORT=" + PortNumber.ToString() + "))" +
                            "(CONNECT_DATA=(SERVICE_NAME=" + ServiceName.Trim() + ")));" +
                            "User ID=" + UserName.Trim() + ";Password=" + Password + ";";
            return constr;
        }

        protected override ConnectionFactory CreateConnectionFactory() { return new OracleDirectConnectionFactory(this); }
        protected override SqlModel CreateModel() { return new OracleDirectSqlModel(this); }

        /// <summary>
        /// bDateCache backs UseDateCache. datecache holds the last SYSDATE read, with MinValue
        /// meaning none yet. tmpdate holds the local time taken just after that query.
        /// </summary>
        private bool bDateCache = true;
        private DateTime tmpdate = DateTime.Now;
        private DateTime datecache = DateTime.MinValue;
        /// <summary>
        /// Does nothing unless given an open OracleConnection, and enlists the command only in an
        /// OracleTransaction. A failed query or a non-DateTime result leaves datecache unchanged,
        /// yet tmpdate is still reset.
        /// </summary>
        private void GetServerDate(DbConnection connection,DbTransaction transaction)
        {
            if ( connection == null || connection.State != ConnectionState.Open || !(connection is OracleConnection) )
                return;
            OracleCommand oraCmd = (connection as OracleConnection).CreateCommand();
            if(transaction != null && transaction is OracleTransaction )
                oraCmd.Transaction = (OracleTransaction)transaction;
            oraCmd.CommandText = "select sysdate from dual";
            lock (this)
            {
                object ssysdate = null;
                try
                {
                    ssysdate = oraCmd.ExecuteScalar();
                }
                catch{}
                if ( ssysdate != null
                    && ssysdate != DBNull.Value
                    && ssysdate.GetType() == typeof(DateTime))
                {
                    datecache = (DateTime)ssysdate;
                }
            }
            if(oraCmd!=null)
                oraCmd.Dispose();
            oraCmd = null;
 
            tmpdate = DateTime.Now;
        }
        /// <summary>
        /// The first call with an open connection reads SYSDATE and falls back to local time if
        /// nothing was read. After that, with caching on, it adds the local time elapsed since the
        /// query. For example, if the server said 10:00:00 when the local clock read 09:58:00, a
        /// call at local 10:03:00 returns 10:05:00. With caching off it queries on every call and
        /// returns datecache as it then stands.
        /// </summary>
        private DateTime GetDate(DbConnection connection, DbTransaction transaction)
        {
            // A closed or missing connection yields local time and leaves the cache untouched.
            if(connection == null || connection.State != ConnectionState.Open)
            {
                return DateTime.Now;
            }
            if(datecache == DateTime.MinValue)
            {
                GetServerDate(connection, transaction);
                if(datecache == DateTime.MinValue)
                    return DateTime.Now;
                return datecache;
            }
            if(bDateCache)
                return datecache.AddTicks(DateTime.Now.Ticks - tmpdate.Ticks);
            GetServerDate(connection, transaction);
            return datecache;
        }
        public override DateTime GetSystemDate(DbConnection connection, DbTransaction transaction)
        {
            return GetDate(connection, transaction);
        }
        [PropertyOrder(5)]
        [Description("get/set to use Date Cache for reduce traffic")]
        [Category("Connection")]
        [Browsable(true)]
        [XmlAttribute]
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool UseDateCache
        {
            get { return bDateCache; }
            set { bDateCache = value; }
        }

        protected override string GetTestQuery()
        {
            return "SELECT 1 FROM DUAL";
        }
       
        /// <summary>
        /// All integer, money and decimal kinds collapse to NUMBER and the three binary kinds to
        /// LONG RAW, so a name here cannot be traced back to a single generic type. Guid values are
        /// stored as VARCHAR2.
        /// </summary>
        public override void InitNativeTypes(DbTypeNames type)
        {
            if ( type == null ) return;
            // create SQL type definitions
            type.Boolean = "NUMBER";
            type.DateTime = "DATE";
            type.Byte = "NUMBER";
            type.Short = "NUMBER";
            type.Int = "NUMBER";
            type.Long = "NUMBER";
            type.Money = "NUMBER";
            type.Numeric = "NUMBER";
            type.Decimal = "NUMBER";
            type.Double = "NUMBER";
            type.Real = "FLOAT";
            type.Float = "FLOAT";
            type.Char = "CHAR";
            type.NChar = "NCHAR";
            type.VarChar = "VARCHAR2";
            type.NVarChar = "NVARCHAR2";
            type.Text = "LONG";
            type.NText = "LONG";
            type.Guid = "VARCHAR2";
            type.Image = "LONG RAW";
            type.Binary = "LONG RAW";
            type.VarBinary = "LONG RAW";
        }

        /// <summary>
        /// The login user doubles as the default schema owner.
        /// </summary>
        protected override string GetDefaultOwner()
        {
            return UserName;
        }

        /// <summary>
        /// The static provider name, icon and factory method describe and create this config type
        /// without needing an existing instance.
        /// </summary>
        public static string ConnectionProviderName { get { return "Oracle (Native)"; } }
        public static System.Drawing.Image GetProviderResourceImage()
        { return DataAccessResourceImage.GetImage("SysLib.Resource.DataAccess.Images.oracle.jpg"); }
        public static ConnectionConfig Create() { return new OracleDirectConfig(); }
    }

}
