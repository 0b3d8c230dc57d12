using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Schema collection to read (a name given to DbConnection.GetSchema).
	/// </summary>
	public class DbMetaData
	{
		private string _collectionName;

		public DbMetaData(string collectionName)
		{
			_collectionName = collectionName;
		}

		/// <summary>
		/// Schema collection name, e.g. "Tables".
		/// </summary>
		public string CollectionName
		{
			get { return _collectionName; }
		}
	}

	/// <summary>
	/// One restriction value of a schema collection, at its position.
	/// </summary>
	public class DbRestriction
	{
		private int _index;
		private string _name;
		private string _value;

		public DbRestriction(int index, string name, string value)
		{
			_index = index;
			_name = name;
			_value = value;
		}

		/// <summary>
		/// Position among the collection's restrictions.
		/// </summary>
		public int Index { get { return _index; } }
		/// <summary>
		/// Restriction name.
		/// </summary>
		public string Name { get { return _name; } }
		/// <summary>
		/// Value; empty means no restriction.
		/// </summary>
		public string Value { get { return _value; } }
	}

	/// <summary>
	/// Turns one schema row into an object, or null to skip the row.
	/// </summary>
	public delegate T SchemaInfoConvertor<T>(DataRow row, SchemaInfo<T> schema, ConnectionFactory factory);

	/// <summary>
	/// How to read objects of one kind from a provider's schema collections.
	/// </summary>
	public class SchemaInfo<T>
	{
		private DbMetaData _metaData;
		private DbRestriction[] _restrictions;
		private SchemaInfoConvertor<T> _convert;

		/// <summary>
		/// Schema collection.
		/// </summary>
		public DbMetaData MetaData { get { return _metaData; } set { _metaData = value; } }
		/// <summary>
		/// Restrictions.
		/// </summary>
		public DbRestriction[] Restrictions { get { return _restrictions; } set { _restrictions = value; } }
		/// <summary>
		/// Row converter.
		/// </summary>
		public SchemaInfoConvertor<T> Convert { get { return _convert; } set { _convert = value; } }

		/// <summary>
		/// The restriction values in position order, null where none is set.
		/// </summary>
		public string[] GetRestrictionValues()
		{
			if (_restrictions == null || _restrictions.Length == 0)
			{
				return new string[0];
			}
			int count = 0;
			foreach (DbRestriction r in _restrictions)
			{
				count = Math.Max(count, r.Index + 1);
			}
			string[] values = new string[count];
			foreach (DbRestriction r in _restrictions)
			{
				values[r.Index] = string.IsNullOrEmpty(r.Value) ? null : r.Value;
			}
			return values;
		}
	}

	/// <summary>
	/// Creates the provider objects (connection, command, parameter, adapter) of a connection config.
	/// </summary>
	public abstract class ConnectionFactory
	{
		private ConnectionConfig _config;

		protected ConnectionFactory(ConnectionConfig config)
		{
			_config = config;
		}

		/// <summary>
		/// The config the factory works for.
		/// </summary>
		public ConnectionConfig Config
		{
			get { return _config; }
		}

		/// <summary>
		/// Creates a closed connection with the config's connection string.
		/// </summary>
		public abstract DbConnection CreateConnection();

		/// <summary>
		/// Creates a command on a connection, in a transaction when one is given.
		/// </summary>
		public abstract DbCommand CreateCommand(DbConnection connection, DbTransaction transaction);

		/// <summary>
		/// Creates a parameter with a value.
		/// </summary>
		public abstract DbParameter CreateParameter(string name, object value);

		/// <summary>
		/// Creates a parameter for a column of the given provider type, size, precision and scale.
		/// </summary>
		public abstract DbParameter CreateParameter(DbCommand command, string name, int providerDbTypeID, int size, byte precision, byte scale);

		/// <summary>
		/// Creates a data adapter that selects with the command.
		/// </summary>
		public abstract DbDataAdapter CreateDataAdapter(DbCommand selectCommand);

		/// <summary>
		/// Fills the command's parameters from the stored procedure it calls.
		/// </summary>
		public abstract void DerivedParameters(DbCommand command);

		/// <summary>
		/// The tables and views the owner has.
		/// </summary>
		public abstract List<DbTable> GetTables(DbConnection connection, string owner);

		/// <summary>
		/// The provider's data types, as its "DataTypes" schema collection lists them.
		/// </summary>
		public virtual DataTable GetDataTypes(DbConnection connection)
		{
			return connection.GetSchema("DataTypes");
		}

		/// <summary>
		/// Prefix of parameter names.
		/// </summary>
		public virtual string GetParameterPrefix()
		{
			return "@";
		}

		/// <summary>
		/// Name of the parameter that takes a procedure's return value.
		/// </summary>
		public virtual string GetDefaultReturnParameterName()
		{
			return GetParameterPrefix() + "RETURN_VALUE";
		}
	}

	/// <summary>
	/// A connection factory over one ADO.NET provider's classes.
	/// </summary>
	public abstract class ConnectionFactory<TConn, TTx, TCmd, TParam, TAdapter, TBuilder> : ConnectionFactory
		where TConn : DbConnection, new()
		where TTx : DbTransaction
		where TCmd : DbCommand, new()
		where TParam : DbParameter, new()
		where TAdapter : DbDataAdapter, new()
		where TBuilder : DbCommandBuilder, new()
	{
		protected ConnectionFactory(ConnectionConfig config)
			: base(config)
		{
		}

		/// <summary>
		/// Whether a connection can be made now (e.g. its client libraries are in place).
		/// </summary>
		protected virtual bool CanCreateConnection()
		{
			return true;
		}

		/// <summary>
		/// Adjusts derived parameters.
		/// </summary>
		protected virtual void OnDerivedDbParameters(TCmd command)
		{
		}

		/// <summary>
		/// Sets the provider-specific type of a parameter; by default the type follows the value.
		/// </summary>
		protected virtual void SetProviderDbTypeID(TParam parameter, int providerDbTypeID)
		{
		}

		/// <summary>
		/// How to read the owner's tables: the "Tables" collection, TABLE_NAME and TABLE_TYPE,
		/// system tables left out.
		/// </summary>
		protected virtual SchemaInfo<DbTable> GetTableSchemaInfo(string owner)
		{
			SchemaInfo<DbTable> sinfo = new SchemaInfo<DbTable>();
			sinfo.MetaData = new DbMetaData("Tables");
			sinfo.Restrictions = new DbRestriction[0];
			sinfo.Convert = new SchemaInfoConvertor<DbTable>(CreateDbTableFromSchema);
			return sinfo;
		}

		/// <summary>
		/// How to read the owner's views; null when the "Tables" collection lists them already.
		/// </summary>
		protected virtual SchemaInfo<DbTable> GetViewSchemaInfo(string owner)
		{
			return null;
		}

		private static DbTable CreateDbTableFromSchema(DataRow row, SchemaInfo<DbTable> schema, ConnectionFactory factory)
		{
			if (row["TABLE_NAME"] == DBNull.Value)
			{
				return null;
			}
			string type = row.Table.Columns.Contains("TABLE_TYPE") ? row["TABLE_TYPE"].ToString() : "TABLE";
			if (type.ToUpperInvariant().Contains("SYSTEM") || type.ToUpperInvariant().StartsWith("ACCESS"))
			{
				return null;
			}
			DbTable tb = new DbTable();
			tb.TableName = row["TABLE_NAME"].ToString();
			tb.ProviderTableType = type;
			return tb;
		}

		public override DbConnection CreateConnection()
		{
			if (!CanCreateConnection())
			{
				throw new DataAccessException("Cannot create connection.");
			}
			TConn connection = new TConn();
			connection.ConnectionString = Config.GetConnectionString();
			return connection;
		}

		public override DbCommand CreateCommand(DbConnection connection, DbTransaction transaction)
		{
			TCmd command = new TCmd();
			command.Connection = connection;
			if (transaction != null)
			{
				command.Transaction = transaction;
			}
			command.CommandTimeout = Config.CommandTimeout;
			return command;
		}

		public override DbParameter CreateParameter(string name, object value)
		{
			TParam parameter = new TParam();
			parameter.ParameterName = name;
			parameter.Value = value;
			return parameter;
		}

		public override DbParameter CreateParameter(DbCommand command, string name, int providerDbTypeID, int size, byte precision, byte scale)
		{
			TParam parameter = new TParam();
			parameter.ParameterName = name;
			SetProviderDbTypeID(parameter, providerDbTypeID);
			parameter.Size = size;
			parameter.Precision = precision;
			parameter.Scale = scale;
			return parameter;
		}

		public override DbDataAdapter CreateDataAdapter(DbCommand selectCommand)
		{
			TAdapter adapter = new TAdapter();
			adapter.SelectCommand = selectCommand;
			return adapter;
		}

		/// <summary>
		/// Calls the command builder's static DeriveParameters, then OnDerivedDbParameters.
		/// </summary>
		public override void DerivedParameters(DbCommand command)
		{
			MethodInfo mi = typeof(TBuilder).GetMethod("DeriveParameters", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(TCmd) }, null);
			if (mi == null)
			{
				throw new NotSupportedException(typeof(TBuilder).Name + " cannot derive parameters.");
			}
			try
			{
				mi.Invoke(null, new object[] { command });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
			OnDerivedDbParameters((TCmd)command);
		}

		public override List<DbTable> GetTables(DbConnection connection, string owner)
		{
			List<DbTable> tables = new List<DbTable>();
			foreach (SchemaInfo<DbTable> sinfo in new SchemaInfo<DbTable>[] { GetTableSchemaInfo(owner), GetViewSchemaInfo(owner) })
			{
				if (sinfo == null || sinfo.MetaData == null || sinfo.Convert == null)
				{
					continue;
				}
				DataTable schema = connection.GetSchema(sinfo.MetaData.CollectionName, sinfo.GetRestrictionValues());
				foreach (DataRow row in schema.Rows)
				{
					DbTable table = sinfo.Convert(row, sinfo, this);
					if (table != null)
					{
						tables.Add(table);
					}
				}
			}
			return tables;
		}
	}
}
