/*
 * Describes a database connection through an OLE DB Data Link (.udl) file, as a configuration
 * class built on OleDbConfig. The connection string names only the link file, and any extended
 * connection string is appended after it. Setting FileName raises the base class's change
 * notification. The path also serves as the unique name, and CreateModel pairs the configuration
 * with a UDLSqlModel.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using System.Data.Common;
using System.Data.OleDb;
using SysLib.Design;
using SysLib.DataAccess.Models.Sql;
using SysLib.DataAccess.Design;

namespace SysLib.DataAccess
{
    #region UDL Connection Configuration
    //===========================================================================
    // Configuration using Data Link (*.udl)
    //===========================================================================
    [Serializable]
    [TypeConverter(typeof(UDLConfigTypeConverter))]
    public class UDLConfig : OleDbConfig
    {
        private string sLinkFile = "";

        public UDLConfig()
            : base()
        {
        }

        public UDLConfig(string fileName, int timeOut, 
            string userName, string password, string extendedConnectionString)
            : this()
        {
            // These assignments go through the properties, so a non-empty file name raises the
            // change notification during construction.
            this.FileName = fileName;
            this.TimeOut = timeOut;
            this.UserName = userName;
            this.Password = password;
            this.ExtendConnectionString = extendedConnectionString;
        }

        ~UDLConfig()
        {
        }

        protected override string GetUniqueName()
        {
            // Two configurations pointing at the same link file therefore report the same unique
            // name.
            return FileName;
        }

        public override string GetConnectionString()
        {
            // For example, FileName "a.udl" with extended "Mode=Read" yields "File
            // Name=a.udl;Mode=Read".
            StringBuilder sb = new StringBuilder();

            //--- Link File ---
            sb.Append("File Name=" + this.FileName + ";");

            //-- Extended Connection String ---
            if (this.ExtendConnectionString.Length > 0)
            {
                if (!sb.ToString().EndsWith(";"))
                {
                    sb.Append(";");
                }

                sb.Append(this.ExtendConnectionString);
            }

            return (sb.ToString());
        }

        protected override SqlModel CreateModel()
        {
            return (new UDLSqlModel(this));
        }

        [Category("Connection")]
        [Browsable(true)]
        [XmlAttribute]
        [PropertyOrder(1)]
        [Description("get/set DataLink File Name (*.udl)")]
        [Editor(typeof(UDLFileNameEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string FileName
        {
            get { return sLinkFile; }
            set
            {
                // Assigning the current value again raises no notification.
                if (sLinkFile != value)
                {
                    sLinkFile = value;

                    OnConnectionConfigChanged();
                }
            }
        }

        public static string ConnectionProviderName
        {
            get { return ("Universal Data Link (OLEDB)"); }
        }

        /// <summary>
        /// Returns a configuration with an empty file name, typed as the base ConnectionConfig.
        /// </summary>
        public static ConnectionConfig Create()
        {
            return (new UDLConfig());
        }
    }
    #endregion
}
