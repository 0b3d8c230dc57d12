using System;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Whether a provider data type takes null.
	/// </summary>
	public enum DbProviderDataTypeNullable
	{
		/// <summary>
		/// The provider does not say.
		/// </summary>
		Unknown,
		/// <summary>
		/// The type takes null.
		/// </summary>
		AllowNull,
		/// <summary>
		/// The type does not take null.
		/// </summary>
		NotAllowed
	}

	/// <summary>
	/// A data type of the provider (from the DataTypes schema), used to write DDL.
	/// </summary>
	[Serializable]
	public class DbProviderDataType
	{
		private string _typeName = string.Empty;
		private int _providerDbType = 0;
		private long _columnSize = 0;
		private string _createFormat = string.Empty;
		private string _createParameters = string.Empty;
		private string _dataType = string.Empty;
		private bool _isAutoIncrementable = false;
		private DbProviderDataTypeNullable _nullable = DbProviderDataTypeNullable.Unknown;

		/// <summary>
		/// Type name as written in DDL.
		/// </summary>
		public string TypeName { get { return _typeName; } set { _typeName = value; } }
		/// <summary>
		/// Provider type ID.
		/// </summary>
		public int ProviderDbType { get { return _providerDbType; } set { _providerDbType = value; } }
		/// <summary>
		/// Largest size.
		/// </summary>
		public long ColumnSize { get { return _columnSize; } set { _columnSize = value; } }
		/// <summary>
		/// Format string of the type in DDL.
		/// </summary>
		public string CreateFormat { get { return _createFormat; } set { _createFormat = value; } }
		/// <summary>
		/// Parameters of the type in DDL, e.g. "max length" or "precision,scale".
		/// </summary>
		public string CreateParameters { get { return _createParameters; } set { _createParameters = value; } }
		/// <summary>
		/// .NET type name of the values.
		/// </summary>
		public string DataType { get { return _dataType; } set { _dataType = value; } }
		/// <summary>
		/// Whether the type can number itself.
		/// </summary>
		public bool IsAutoIncrementable { get { return _isAutoIncrementable; } set { _isAutoIncrementable = value; } }
		/// <summary>
		/// Whether the type takes null.
		/// </summary>
		public DbProviderDataTypeNullable Nullable { get { return _nullable; } set { _nullable = value; } }

		public override string ToString()
		{
			return _typeName;
		}
	}
}
