using System;

namespace SysLib.DataAccess
{
	/// <summary>
	/// A table column as the provider describes it.
	/// </summary>
	[Serializable]
	public class DbColumn
	{
		private string _columnName = string.Empty;
		private int _columnSize = 0;
		private int _numericPrecision = 0;
		private int _numericScale = 0;
		private int _providerTypeID = 0;
		private Type _dataType = null;
		private bool _allowDBNull = true;
		private bool _isKey = false;
		private bool _isIdentity = false;
		private bool _isAutoIncrement = false;

		/// <summary>
		/// Column name.
		/// </summary>
		public string ColumnName { get { return _columnName; } set { _columnName = value; } }
		/// <summary>
		/// Size (characters or bytes).
		/// </summary>
		public int ColumnSize { get { return _columnSize; } set { _columnSize = value; } }
		/// <summary>
		/// Numeric precision.
		/// </summary>
		public int NumericPrecision { get { return _numericPrecision; } set { _numericPrecision = value; } }
		/// <summary>
		/// Numeric scale.
		/// </summary>
		public int NumericScale { get { return _numericScale; } set { _numericScale = value; } }
		/// <summary>
		/// Provider-specific type ID.
		/// </summary>
		public int ProviderTypeID { get { return _providerTypeID; } set { _providerTypeID = value; } }
		/// <summary>
		/// .NET type of the values.
		/// </summary>
		public Type DataType { get { return _dataType; } set { _dataType = value; } }
		/// <summary>
		/// Whether the column takes null.
		/// </summary>
		public bool AllowDBNull { get { return _allowDBNull; } set { _allowDBNull = value; } }
		/// <summary>
		/// Whether the column is part of the primary key.
		/// </summary>
		public bool IsKey { get { return _isKey; } set { _isKey = value; } }
		/// <summary>
		/// Whether the column is an identity column.
		/// </summary>
		public bool IsIdentity { get { return _isIdentity; } set { _isIdentity = value; } }
		/// <summary>
		/// Whether the database numbers the column itself.
		/// </summary>
		public bool IsAutoIncrement { get { return _isAutoIncrement; } set { _isAutoIncrement = value; } }

		public override string ToString()
		{
			return _columnName;
		}
	}
}
