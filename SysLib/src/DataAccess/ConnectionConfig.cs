using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Data.Common;
using SysLib.Reflection;
using SysLib.IO;
using SysLib.Design;
using SysLib.DataAccess.Models.Sql;

namespace SysLib.DataAccess 
{
	/// <summary>
	/// Provides access for loading and saving connection configuration.
	/// </summary>
	[Serializable]
	public class ConnectionSetting
	{
		#region Private Fields
		/// <summary>
		/// Config is typed as the abstract base so the file has one fixed root type. SaveToFile and
		/// LoadFromFile list the provider subclasses as extra types so the concrete subclass can be
		/// written and read here.
		/// </summary>
		private ConnectionConfig _config = null;
		#endregion

		#region Public Methods
		#region Constructor and Destructor
		/// <summary>
		/// Construct ConnectionSetting object.
		/// </summary>
		public ConnectionSetting() {}

		/// <summary>
		/// Release all resources.
		/// </summary>
		~ConnectionSetting()
		{
			this._config = null;
		}
		#endregion
		#endregion

		#region Public Properties
		/// <summary>
		/// Connection configuration.
		/// </summary>
		public ConnectionConfig Config
		{
			get
			{
				return this._config;
			}

			set
			{
				this._config = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Defines a DBMS for accessing database.
	/// </summary>
	[Serializable]
	public abstract class ConnectionConfig
	{
		#region Private Fields
		/// <summary>
		/// TypeName to identify connection-provider class
		/// </summary>
		private static Type _baseType = typeof(ConnectionConfig);

		/// <summary>
		/// Constant Variable to identify "ConnectionProviderName".
		/// </summary>
		private static string staticPropertyName = "ConnectionProviderName";

		/// <summary>
		/// list of image.
		/// </summary>
		private static Dictionary<string, Image> _imageHash = new Dictionary<string, Image>();

		private ConnectionFactory _connectionFactory = null;
		private SqlModel _model = null;
		/// <summary>
		/// Field initializers must match the DefaultValue attributes on their properties.
		/// XmlSerializer leaves out a value equal to DefaultValue when saving and keeps the
		/// initializer when loading, so if the two differ, that value changes across a save and
		/// load.
		/// </summary>
		private string _userName = string.Empty;
		private string _password = string.Empty;

		private string _extendedConnectionString = string.Empty;

		private bool _autoDeteckBroken = false;
		private int _checkSedond = 30;

		private int iTimeOut = 30;
		private int _commandTimeout = 30;

		private string _testQuery = string.Empty;

		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// Construction method.
		/// </summary>
		public ConnectionConfig()
		{
			// The abstract GetTestQuery runs from the base constructor, before any subclass
			// constructor body. An override sees only the subclass field initializers and must not
			// rely on fields set in the subclass constructor.
			this._testQuery = this.GetTestQuery();
		}

		/// <summary>
		/// Release all resources.
		/// </summary>
		~ConnectionConfig()
		{
			this._connectionFactory = null;
			GarbageCollector.FreeGC(this);
		}
		#endregion

		#region Protected Method

		protected abstract string GetUniqueName();
		/// <summary>
		/// Get connection string.
		/// </summary>
		/// <returns>Full connection string else null.</returns>
		public abstract string GetConnectionString();

		protected abstract ConnectionFactory CreateConnectionFactory();
		protected abstract SqlModel CreateModel();
		public abstract DateTime GetSystemDate(DbConnection connection, DbTransaction transaction);
		protected abstract string GetTestQuery();

		/// <summary>
		/// Initialize names for all types that are provided by Ado.NET managed provider.
		/// </summary>
		/// <param name="type">Database type that provide content for names.</param>
		public abstract void InitNativeTypes(DbTypeNames type);

		internal string TestQuery
		{
			get
			{
				return this._testQuery;
			}
		}

		#endregion

		#region Protected Virtual Method

		/// <summary>
		/// Get select statement to be used for retrieving next identity field value.
		/// </summary>
		/// <param name="tableName">Table name to get next identity value.</param>
		/// <param name="columnName">Column name to get next identity value.</param>
		/// <returns>select statement.</returns>
		public virtual string SelectIdentity(string tableName, string columnName)
		{
			// No key filter and no criteria, so the max is taken over the whole column. Criteria
			// is "" rather than null because SelectMax reads its Length.
			return this.SelectMax(tableName, null, null, columnName, "");
		}

		/// <summary>
		/// Get select statement to be used for retrieving the aggregate max of data.
		/// </summary>
		/// <param name="tableName">Table name to get max value.</param>
		/// <param name="compoundKeys">field name of compound key.</param>
		/// <param name="compoundValues">field value of compound key.</param>
		/// <param name="fieldName">field name that would be get max value.</param>
		/// <param name="criteria">criteria.</param>
		/// <returns></returns>
		public virtual string SelectMax(string tableName, string[] compoundKeys, string[] compoundValues, string fieldName, string criteria)
		{
			// Invalid input returns an empty string rather than throwing. This covers an empty
			// table or field name, and key and value arrays that are not both null or not of equal
			// length. A null tableName, fieldName or criteria throws NullReferenceException
			// instead.
			string SQL = string.Empty;
			if (tableName.Length <= 0)
				return SQL;
			if (compoundKeys == null && compoundValues != null)
				return SQL;
			if (compoundKeys != null && compoundValues == null)
				return SQL;
			if (compoundKeys != null && compoundValues != null && compoundKeys.Length != compoundValues.Length)
				return SQL;
			if (fieldName.Length <= 0)
				return SQL;

			int length = 0;
			if (compoundKeys != null)
			{
				length = compoundKeys.Length;
			}
			// Only the table name passes through the formatter. fieldName, keys, values and
			// criteria are inserted as given, so values must already be SQL literals, e.g. from
			// SqlValueFormatter.ToSqlString.
			SQL += "select Max(" + fieldName + ") from " + this.Model.Formatter.FormatTableName(tableName);
			// Example: table "T", keys {"a","b"}, values {"1","'x'"}, field "id", criteria "c > 0"
			// gives "select Max(id) from <formatted T> where (a = 1) and (b = 'x') and (c > 0)".
			// Empty key arrays take the else branch, so the criteria alone follows "where".
			if ((compoundKeys != null) && (compoundKeys.Length > 0))
			{
				SQL += " where ";
				for (int i = 0; i < length; i++)
				{
					string key = compoundKeys[i];
					string val = compoundValues[i];

					SQL += "(" + key + " = " + val + ")";
					if (i < length - 1) SQL += " and ";
				}
				if (criteria.Length > 0)
					SQL += " and (" + criteria + ")";
			}
			else
			{
				if (criteria.Length > 0)
					SQL += " where (" + criteria + ")";
			}

			return SQL;
		}

		/// <summary>
		///  If from manager connect but manager is not running will connect from each managers.
		///  And collect all the tasks and desires jobs from each daemons according to their local-machine.
		/// </summary>
		public virtual DbTask[] GetTasks()
		{
			// The base returns null, not an empty array.
			return null;
		}

		/// <summary>
		/// Lets code in this assembly trigger the protected OnConnected hook.
		/// </summary>
		internal void DoConnected(DbConnection connection, DbTransaction transaction)
		{
			this.OnConnected(connection, transaction);
		}

		protected virtual string GetDefaultOwner()
		{
			return string.Empty;
		}

		/// <summary>
		/// Raises after schema and type information has been updated.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="transaction"></param>
		protected virtual void OnConnected(DbConnection connection, DbTransaction transaction)
		{
			
		}

		internal string DefaultOwner
		{
			get
			{
				return this.GetDefaultOwner();
			}
		}

		internal string GetInternalUniqueName()
		{
			return this.GetUniqueName();
		}
		#endregion

		#region Public Methods
		public override string ToString()
		{
			return this.GetUniqueName();
		}

		#region EventOn and RaiseEvent

		//----------------------------------------------
		/// <summary>
		/// ConnectionConfigChanged event.
		/// Raised when some connection config is changed.
		/// </summary>
		[Category("Connection")]
		[Description("ConnectionConfigChanged event. Raised when some connection config is changed.")]
		public event EventHandler ConnectionConfigChanged;
		//----------------------------------------------

		/// <summary>
		/// Raise Event.
		/// </summary>
		/// <param name="del">Delegate of event.</param>
		/// <param name="args">Event arguments.</param>
		protected void RaiseEvent(Delegate del, params object[] args)
		{
			if (del == null) return;
			DelegateInvoker.Invoke(del, args);
		}

		protected void OnConnectionConfigChanged()
		{
			this.RaiseEvent(
				this.ConnectionConfigChanged,
				this,
				EventArgs.Empty
			);
		}
		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Connection's UserName.
		/// </summary>
		[Description("Get/Set Connection's User Name")]
		[Category("Security")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		[PropertyOrder(20)]
		[DefaultValue("")]
		[XmlAttribute]
		public string UserName
		{
			get
			{
				return this._userName;
			}
			set
			{
				// Raises ConnectionConfigChanged only when the value actually changes, so
				// assigning the same value again notifies no one.
				if (this._userName != value)
				{
					this._userName = value;
					this.OnConnectionConfigChanged();
				}
			}
		}

		/// <summary>
		/// Connection's password.
		/// </summary>
		[Description("Get/Set User's Password")]
		[Category("Security")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		[PropertyOrder(21)]
		[DefaultValue("")]
		[PasswordPropertyText(true)]
		[XmlAttribute]
		public string Password
		{
			get
			{
				return this._password;
			}
			set
			{
				if (this._password != value)
				{
					this._password = value;
					this.OnConnectionConfigChanged();
				}
			}
		}

		/// <summary>
		/// Get/Set Extended Connection's string.
		/// </summary>
		[Description("Get/Set Extend Connection String")]
		[Category("Optional")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		[PropertyOrder(22)]
		[DefaultValue("")]
		[XmlAttribute]
		public string ExtendConnectionString
		{
			get
			{
				return this._extendedConnectionString;
			}
			set
			{
				if (this._extendedConnectionString != value)
				{
					this._extendedConnectionString = value;
					this.OnConnectionConfigChanged();
				}
			}
		}

		/// <summary>
		/// Default time to wait while trying to establish connection before terminating the attempt 
		/// and generating an error. [System.Data.OleDb.OleDbConnection] 
		/// Indicates the time in seconds to wait for a connection to open. 
		/// The default value is 15 seconds. [System.Data.Odbc.OdbcConnection] 
		/// </summary>
		[Description("Get/Set Connection Timeout (default = 30 s)")]
		[Category("Timeout")]
		[PropertyOrder(23)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		[DefaultValue(30)]
		[XmlAttribute]
		public int TimeOut
		{
			get
			{
				return this.iTimeOut;
			}
			set
			{
				if (this.iTimeOut != value)
				{
					this.iTimeOut = value;
					this.OnConnectionConfigChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the wait time before terminating the attempt to execute a command 
		/// and generating an error. System.Data.OleDb.OleDbCommand 
		/// Gets or sets the time in seconds to wait for the command to execute. 
		/// The default value is 30 seconds. System.Data.Odbc.OdbcCommand 
		/// </summary>
		[Description("Get/Set Time out for command")]
		[Category("Timeout")]
		[PropertyOrder(24)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		[DefaultValue(30)]
		[XmlAttribute]
		public int CommandTimeout
		{
			get
			{
				return this._commandTimeout;
			}
			set
			{
				if (this._commandTimeout != value)
				{
					// Unlike UserName, Password, ExtendConnectionString and TimeOut, this setter
					// does not raise ConnectionConfigChanged; neither do AutoDetectBroken and
					// AutoDetectInterval.
					this._commandTimeout = value;
				}
			}
		}

		/// <summary>
		/// Determines provider of database.
		/// </summary>
		[Description("Get Provider's Name")]
		[Category("Connection")]
		[Browsable(true)]
		[XmlIgnore]
		public string ProviderName
		{
			get
			{
				// staticPropertyName is passed to TypeUtils here and in Create and
				// GetProviderNames. It must stay equal to the name of the static
				// ConnectionProviderName property.
				return TypeUtils.GetReferenceName(this, staticPropertyName);
			}
		}

		[Browsable(false)]
		[Category("Connection")]
		[XmlIgnore]
		public ConnectionFactory ConnectionFactory
		{
			get
			{
				// Created on first read by the subclass and then kept for the life of this object.
				if (this._connectionFactory == null)
				{
					lock (this)
					{
						this._connectionFactory = this.CreateConnectionFactory();
					}
				}
				return this._connectionFactory;
			}
		}

		[Browsable(false)]
		[Category("Connection")]
		[XmlIgnore]
		public SqlModel Model
		{
			get
			{
				// Created on first read and then reused; SelectMax reaches the formatter through
				// this property.
				if (this._model == null)
				{
					lock (this)
					{
						this._model = this.CreateModel();
					}
				}
				return this._model;
			}
		}

		/// <summary>
		/// Get/Set Auto detect broken connection.
		/// Note that when used ExecuteReader or ExecuteDataReader from
		/// ConnectionManager please make sure to set this proeprty to
		/// false before execute and set this property back to true when
		/// execute completed to prevent access connection that in execution process.
		/// </summary>
		[Description("Get/Set Auto detect broken connection. Note that when used ExecuteReader or ExecuteDataReader from ConnectionManager please make sure to set this proeprty to false before execute and set this property back to true when execute completed to prevent access connection that in execution process.")]
		[Category("Auto Detect")]
		[PropertyOrder(30)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		[XmlAttribute]
		public bool AutoDetectBroken
		{
			// No DefaultValue attribute here, so XmlSerializer always writes this value.
			get
			{
				return this._autoDeteckBroken;
			}
			set
			{
				if (this._autoDeteckBroken != value)
				{
					this._autoDeteckBroken = value;
				}
			}
		}

		/// <summary>
		/// Get/Set Auto detect broken Interval in second.
		/// Note that when used ExecuteReader or ExecuteDataReader from
		/// ConnectionManager please make sure to set this proeprty to
		/// false before execute and set this property back to true when
		/// execute completed.
		/// </summary>
		[Description("Get/Set Auto detect broken Interval in second. (default 30 second.)")]
		[Category("Auto Detect")]
		[PropertyOrder(31)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(30)]
		[Browsable(true)]
		[XmlAttribute]
		public int AutoDetectInterval
		{
			get
			{
				return this._checkSedond;
			}
			set
			{
				if (this._checkSedond != value)
				{
					this._checkSedond = value;
				}
			}
		}
		#endregion

		#region Public Static Methods
		/// <summary>
		/// Create a connection configuration according to provider's type name.
		/// </summary>
		/// <param name="providerName">Provider's type name.</param>
		/// <returns></returns>
		public static ConnectionConfig Create(string providerName)
		{
			ConnectionConfig config = null;

			// With no provider subclasses registered, the result is null and no creation is
			// attempted.
			Type[] providers = ConnectionConfig.GetProviders();

			// No Database type registered.
			if (providers == null || providers.Length <= 0)
			{
				config = null;
			}
			else
			{
				object obj = TypeUtils.Create(_baseType, staticPropertyName, providerName, "Create");
				// The created object is accepted only when its type derives from ConnectionConfig;
				// anything else, including null, yields null.
				if (obj != null && obj.GetType().IsSubclassOf(_baseType))
				{
					config = obj as ConnectionConfig;
				}
				else
				{
					return config;
				}
			}
			return config;
		}

		/// <summary>
		/// Get provider name of all connection-provider.
		/// </summary>
		/// <returns>List of provider name.</returns>
		public static string[] GetProviderNames()
		{
			return TypeUtils.GetInheritedTypeNames(_baseType, staticPropertyName);
		}

		/// <summary>
		/// Get list of registered provider resource.
		/// </summary>
		/// <returns>List of registered provider resource.</returns>
		public static Type[] GetProviders()
		{
			return TypeUtils.GetInheritedTypes(_baseType);
		}

		/// <summary>
		/// Refresh registered provider resource.
		/// </summary>
		/// <param name="refresh">Whether to refresh list.</param>
		/// <returns>List of registered provider resource.</returns>
		public static Type[] GetProviders(bool refresh)
		{
			return TypeUtils.GetInheritedTypes(_baseType, refresh);
		}

		public static string ConnectionProviderName
		{
			get
			{
				return "Not Specificed";
			}
		}

		/// <summary>
		/// Get image of provider resource.
		/// </summary>
		/// <param name="providerName">Provider's name.</param>
		/// <returns>Image of provider resource.</returns>
		public static Image GetProviderResourceImage(string providerName)
		{
			// Results are cached per provider name in a static dictionary shared by all instances.
			// A null image is cached too, so a provider that cannot be created or has no image is
			// not tried again. A null providerName throws from the dictionary.
			if (!_imageHash.ContainsKey(providerName))
			{
				Image image = null;
				// An instance is created only to learn its concrete type, whose static
				// GetProviderResourceImage is then called by name.
				object obj = ConnectionConfig.Create(providerName);
				if (obj != null)
				{
					Type objType = obj.GetType();
					object res = DynamicAccess.CallStatic(objType, "GetProviderResourceImage");
					if (res != null && res is Image)
					{
						image = res as Image;
					}
				}
				_imageHash.Add(providerName, image);
			}
			return _imageHash[providerName];
		}

		/// <summary>
		/// override this method to return image of Provider resource.
		/// </summary>
		/// <returns></returns>
		public static Image GetProviderResourceImage()
		{
			return null;
		}

		#region Save and Load Connection Config
		/// <summary>
		/// Save current configuration to a file.
		/// </summary>
		/// <param name="fileName">File name to be saved to.</param>
		/// <returns>true for success else fail.</returns>
		public bool SaveToFile(string fileName)
		{
			return ConnectionConfig.SaveToFile(fileName, this);
		}

		/// <summary>
		/// Save specific connection configuration to a file.
		/// </summary>
		/// <param name="fileName">File name to be saved to.</param>
		/// <param name="config">Connection configuration to be saved.</param>
		/// <returns>true for success else fail.</returns>
		public static bool SaveToFile(string fileName, ConnectionConfig config)
		{
			// prepare extra types
			Type[] extraTypesStore = SysLib.Xml.XmlManager.ExtraTypes;
			// Config is typed as the abstract base, so the serializer must be given every provider
			// subclass. The previous global list is kept and put back afterwards so other users of
			// XmlManager keep their own.
			SysLib.Xml.XmlManager.ExtraTypes = ConnectionConfig.GetProviders();

			ConnectionSetting setting = new ConnectionSetting();
			setting.Config = config;

			bool ret = SysLib.Xml.XmlManager.SaveToFile(fileName, setting);

			// restore extra types
			SysLib.Xml.XmlManager.ExtraTypes = extraTypesStore;

			return ret;
		}

		/// <summary>
		/// Load connection configuration from a file.
		/// </summary>
		/// <param name="fileName">File name to be loaded.</param>
		/// <returns>Loaded connection configuration else null.</returns>
		public static ConnectionConfig LoadFromFile(string fileName)
		{
			// prepare extra types
			Type[] extraTypesStore = SysLib.Xml.XmlManager.ExtraTypes;
			// Same extra-type swap as SaveToFile, needed to read back the concrete subclass.
			SysLib.Xml.XmlManager.ExtraTypes = ConnectionConfig.GetProviders();

			ConnectionConfig config = null;
			ConnectionSetting setting = SysLib.Xml.XmlManager.LoadFromFile<ConnectionSetting>(fileName);
			// If no setting is read, the result is null.
			if (setting != null)
			{
				config = setting.Config;
			}

			// restore extra types
			SysLib.Xml.XmlManager.ExtraTypes = extraTypesStore;

			return config;
		}
		#endregion

		/// <summary>
		/// Provides method to create configuration for connection.
		/// Override this method in inherited class.
		/// </summary>
		/// <returns>sub-class configuration for connection.</returns>
		public static ConnectionConfig Create()
		{
			// Subclasses declare their own static Create; Create(providerName) passes this method
			// name to TypeUtils.
			return null;
		}
		#endregion
	}

	/// <summary>
	/// abstract class.
	/// Provides method for native driver for each provider that supported.
	/// </summary>
	public abstract class NativeConfig : ConnectionConfig
	{
		#region Public Methods
		#region Constructor and Destructor
		/// <summary>
		/// Construct NativeConfig object.
		/// </summary>
		public NativeConfig() {}

		/// <summary>
		/// Relase all resources.
		/// </summary>
		~NativeConfig() {}
		#endregion
		#endregion
	}
}
