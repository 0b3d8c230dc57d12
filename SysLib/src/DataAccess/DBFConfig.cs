/*
 * Holds connection settings for dBASE IV files read through the Jet OLE DB provider, where the
 * data source is a folder rather than a single file. Directory stores that folder and raises the
 * base change notification whenever its value changes. GetConnectionString builds the OLE DB
 * string from it plus any extra text, and CreateModel hands this config to a DBFSqlModel. The
 * static Create and ConnectionProviderName members supply a blank instance and a display name.
 */
using System;
using System.ComponentModel ;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml.Serialization ;
using SysLib;
using SysLib.Design ;
using SysLib.DataAccess.Models.Sql ;

namespace SysLib.DataAccess {
    /// <summary>
    /// Summary description for DBFConfig.
    /// </summary>
    /// 
    
    [Serializable]
    public class DBFConfig : OleDbConfig{
        #region Attributing metadata section
        private string sDirName="";
        #endregion

        #region Constructors/Destructors
        public DBFConfig():base() {}

        /// <summary>
        /// Values are assigned through the properties, not the fields, so a non-empty directory
        /// already raises the change notification during construction.
        /// </summary>
        public DBFConfig( string directory, int timeOut, string userName, string password, string extendedConnectionString ):this() {
            Directory = directory ;
            
            TimeOut = timeOut ;
            UserName = userName ;
            Password = password ;
            
            ExtendConnectionString = extendedConnectionString ;
        }

        ~DBFConfig() {
        }
        #endregion

        #region Capability related methods area
        protected override string GetUniqueName() {
            // Example: a Directory of C:\data gives "C:\data[*.DBF]".
            return Directory + "[*.DBF]";
        }
        #endregion

        #region Public methods area
        public override string GetConnectionString() {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + 
                                      this.sDirName + ";Extended Properties=dBASE IV;";
            // Extra text is appended only when it is non-empty. For example, "Mode=Read" gives
            // "...;Extended Properties=dBASE IV;Mode=Read".
            if ( ExtendConnectionString.Length > 0 ) {
                if ( !connectionString.EndsWith(";") ) {
                    connectionString += ";" ;
                }
                connectionString += ExtendConnectionString;
            }
            return connectionString;
        }

        protected override SqlModel CreateModel() {
            return new DBFSqlModel( this );
        }
        #endregion Public methods area


        #region Getter/Setter area
        [Browsable ( true ) ]
	    [Description ( "get/set Directory Name" ) ]
        [Category ( "Connection" ) ]
	    [PropertyOrder(1) ]
	    [Editor ( typeof ( System.Windows.Forms.Design.FolderNameEditor ), typeof ( System.Drawing.Design.UITypeEditor ) ) ]
        [XmlAttribute ]
        [RefreshProperties(RefreshProperties.Repaint)]

        [DefaultValue ( "" )]
        public string Directory {
            get{ return this.sDirName;}
            set{
                // Assigning the current value does nothing, so listeners are told only of real
                // changes.
                if ( this.sDirName != value ) {
                    this.sDirName = value ;
                    OnConnectionConfigChanged ( ) ;
                }
            }
        }
        #endregion Getter/Setter area

        #region Creation and storage related methods area
        public static string ConnectionProviderName { get { return "DBF Data File (OleDb)"; } }

        /// <summary>
        /// Returns an instance with an empty directory, which callers then fill in through the
        /// properties.
        /// </summary>
        public static ConnectionConfig Create( ) { return new DBFConfig(); }
        #endregion Creation and storage related methods area
    }
}
