/*
 * Supplies the Oracle-specific pieces of the generic connection factory: System.Data.OracleClient
 * types, colon-prefixed parameter names, cursor parameter direction, and how to list tables and
 * views for one owner. Before a connection can be made it checks that the native client libraries
 * are in place. Its schema callbacks turn rows from the Tables and Views metadata collections into
 * DbTable entries.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.Common;

using SysLib.DataAccess.Models;
using SysLib.DataAccess.Utils;



namespace SysLib.DataAccess
{
    public class OracleDirectConnectionFactory : ConnectionFactory<OracleConnection,
                                                                OracleTransaction,
                                                                OracleCommand,
                                                                OracleParameter,
                                                                OracleDataAdapter,
                                                                OracleCommandBuilder>
    {
        public OracleDirectConnectionFactory(ConnectionConfig config) : base(config)
        {
        }

        /// <summary>
        /// Answers with the result of OracleUtils.InstallOracle10gClientDll, which extracts the
        /// native client files beside the executable when any is missing.
        /// </summary>
        protected override bool CanCreateConnection() { return OracleUtils.InstallOracle10gClientDll(); }
        /// <summary>
        /// Derived procedure parameters of type Cursor are switched to Output, since OracleClient
        /// returns REF CURSOR results through output parameters.
        /// </summary>
        protected override void OnDerivedDbParameters(OracleCommand command)
        {
            foreach(OracleParameter p in command.Parameters)
            {
                if(p.OracleType == OracleType.Cursor)
                    p.Direction = ParameterDirection.Output;
            }
        }
        /// <summary>
        /// The integer is cast straight to OracleType, so callers must pass an OracleType value.
        /// </summary>
        protected override void SetProviderDbTypeID(OracleParameter parameter, int providerDbTypeID)
        { parameter.OracleType = (OracleType)providerDbTypeID; }

        public override string GetParameterPrefix() { return ":"; }
        /// <summary>
        /// Gives ":RETURN_VALUE".
        /// </summary>
        public override string GetDefaultReturnParameterName()
        { return GetParameterPrefix() + "RETURN_VALUE"; }

        protected override SchemaInfo<DbTable> GetTableSchemaInfo(string owner)
        {
            SchemaInfo<DbTable> sinfo = new SchemaInfo<DbTable>();
            sinfo.MetaData = new DbMetaData("Tables");
            // The owner is uppercased because Oracle stores unquoted names in uppercase, so "app"
            // filters on "APP". The table restriction is left empty.
            sinfo.Restrictions = new DbRestriction[]{new DbRestriction(1, "Owner", owner.ToUpper()),
                                                       new DbRestriction(2, "Table", "")};
            sinfo.Convert = new SchemaInfoConvertor<DbTable> (CreateDbTableFromSchema);
            return sinfo;
        }
        protected override SchemaInfo<DbTable> GetViewSchemaInfo(string owner)
        {
            SchemaInfo<DbTable> sinfo = new SchemaInfo<DbTable>();
            sinfo.MetaData = new DbMetaData("Views");
            sinfo.Restrictions = new DbRestriction[]{new DbRestriction(1, "Owner", owner.ToUpper()),
                                                       new DbRestriction(2, "View", "")};
            sinfo.Convert = new SchemaInfoConvertor<DbTable> (CreateDbViewFromSchema);
            return sinfo;
        }

        /// <summary>
        /// Returns null for rows with no TABLE_NAME; otherwise it copies the name and TABLE_TYPE.
        /// </summary>
        static private DbTable CreateDbTableFromSchema(DataRow row, SchemaInfo<DbTable> schema, ConnectionFactory factory)
        {
            DbTable tb = null;
            if(row["TABLE_NAME"] != DBNull.Value)
            {
                tb = new DbTable();
                tb.TableName = row["TABLE_NAME"].ToString();
                tb.ProviderTableType = row["TABLE_TYPE"].ToString();
            }
            return tb;
        }
        static private DbTable CreateDbViewFromSchema(DataRow row, SchemaInfo<DbTable> schema, ConnectionFactory factory)
        {
            DbTable tb = null;
            if(row["VIEW_NAME"] != DBNull.Value)
            {
                tb = new DbTable();
                tb.TableName = row["VIEW_NAME"].ToString();
                tb.ProviderTableType = row["VIEW_TYPE"].ToString();
                // A null VIEW_TYPE becomes an empty string through DBNull.ToString, so such views
                // are typed "VIEW".
                if (tb.ProviderTableType == string.Empty)
                    tb.ProviderTableType = "VIEW";
            }
            return tb;
        }

    }
}
