/*
 * Abstract ODBC connection configuration built on ConnectionConfig. It supplies an ODBC connection
 * factory bound to itself, a probe query, the system date and a native type map. The date comes
 * from the local clock rather than the database, and every native type name is blanked.
 */
using System;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.Common;
using System.Data.OleDb;

using SysLib.DataAccess.Models.Sql;

namespace SysLib.DataAccess
{
    public abstract class OdbcConfig : ConnectionConfig
    {

        #region                    => Constructor
        public OdbcConfig()
            : base()
        {
        }
        ~OdbcConfig()
        {
        }
        #endregion

        /// <summary>
        /// Return Created Odbc Connection Factory
        /// </summary>
        protected override ConnectionFactory CreateConnectionFactory()
        {
            // The factory is given this configuration instance.
            return new OdbcConnectionFactory(this);
        }

        /// <summary>
        /// Return Local System Date Time
        /// </summary>
        /// <param name="connection">Active Connection if SQL Needed</param>
        /// <param name="transaction">Transaction Use for Query if Needed</param>
        public override DateTime GetSystemDate(DbConnection connection, DbTransaction transaction)
        {
            // Reads the local machine clock and ignores connection and transaction, so the result
            // can differ from the database server's time.
            return DateTime.Now;
        }

        /// <summary>
        /// Prepare DB Test Query
        /// </summary>
        protected override string GetTestQuery()
        {
            // A minimal probe that needs only a working connection and returns a single row.
            return "SELECT 1";
        }

        public override void InitNativeTypes(DbTypeNames type)
        {
            // A null map is left untouched; otherwise each of the 22 listed names is set to an
            // empty string.
            if (type == null)
                return;


            type.Boolean = string.Empty;
            type.DateTime = string.Empty;
            type.Byte = string.Empty;
            type.Short = string.Empty;
            type.Int = string.Empty;
            type.Long = string.Empty;
            type.Money = string.Empty;
            type.Numeric = string.Empty;
            type.Decimal = string.Empty;
            type.Double = string.Empty;
            type.Real = string.Empty;
            type.Float = string.Empty;
            type.Char = string.Empty;
            type.NChar = string.Empty;
            type.VarChar = string.Empty;
            type.NVarChar = string.Empty;
            type.Text = string.Empty;
            type.NText = string.Empty;
            type.Guid = string.Empty;
            type.Image = string.Empty;
            type.Binary = string.Empty;
            type.VarBinary = string.Empty;


        }
    }
}
