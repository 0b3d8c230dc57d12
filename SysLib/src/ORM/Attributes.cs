using System;

namespace SysLib.ORM
{
	/// <summary>
	/// Maps a class to a database table.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class TableNameAttribute : Attribute
	{
		private string _tableName = string.Empty;
		private bool _readOnly = false;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tableName">Table name.</param>
		public TableNameAttribute(string tableName)
		{
			_tableName = tableName;
		}

		/// <summary>
		/// Table name.
		/// </summary>
		public string TableName
		{
			get { return _tableName; }
		}

		/// <summary>
		/// A read-only table is only selected; insert, update and delete are refused.
		/// </summary>
		public bool ReadOnly
		{
			get { return _readOnly; }
			set { _readOnly = value; }
		}
	}

	/// <summary>
	/// Maps a property to a table column.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class ColumnNameAttribute : Attribute
	{
		private string _columnName = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="columnName">Column name.</param>
		public ColumnNameAttribute(string columnName)
		{
			_columnName = columnName;
		}

		/// <summary>
		/// Column name.
		/// </summary>
		public string ColumnName
		{
			get { return _columnName; }
		}
	}

	/// <summary>
	/// Marks a property whose value the database generates, so it is left out of inserts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class AutoGenerateAttribute : Attribute
	{
	}

	/// <summary>
	/// Names the generate method (SysLib.DataAccess.GenerateMethod) that fills a property, and when
	/// it is called.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class GenerateMethodAttribute : Attribute
	{
		private MethodCall _call;
		private string _generateMethodName = string.Empty;
		private string _parameters = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="call">When the method is called.</param>
		/// <param name="generateMethodName">Generate method name, e.g. "CurrentIdentityValue".</param>
		public GenerateMethodAttribute(MethodCall call, string generateMethodName)
			: this(call, generateMethodName, string.Empty)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="call">When the method is called.</param>
		/// <param name="generateMethodName">Generate method name.</param>
		/// <param name="parameters">Parameters handed to the method.</param>
		public GenerateMethodAttribute(MethodCall call, string generateMethodName, string parameters)
		{
			_call = call;
			_generateMethodName = generateMethodName;
			_parameters = parameters;
		}

		/// <summary>
		/// When the method is called.
		/// </summary>
		public MethodCall Call
		{
			get { return _call; }
		}

		/// <summary>
		/// Generate method name.
		/// </summary>
		public string GenerateMethodName
		{
			get { return _generateMethodName; }
		}

		/// <summary>
		/// Parameters handed to the method.
		/// </summary>
		public string Parameters
		{
			get { return _parameters; }
		}
	}
}
