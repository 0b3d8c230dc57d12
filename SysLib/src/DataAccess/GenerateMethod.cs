using System;
using System.Data.Common;
using SysLib.Components;
using SysLib.Reflection;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Generates a column value (identity, next key, GUID, server date) for the ORM. Each subclass
	/// names itself with a static GenerateMethodName and is made by its static Create().
	/// </summary>
	public abstract class GenerateMethod
	{
		/// <summary>
		/// Name of CurrentIdentityValue.
		/// </summary>
		public const string Identity = "CurrentIdentityValue";
		/// <summary>
		/// Name of NextGuidValue.
		/// </summary>
		public const string NextGuid = "NextGuidValue";
		/// <summary>
		/// Name of CurrentDateTimeValue.
		/// </summary>
		public const string SystemDate = "CurrentDateTimeValue";
		/// <summary>
		/// Name of NextMaxValue.
		/// </summary>
		public const string NextMax = "NextMaxValue";

		private string _tableName = string.Empty;
		private string _columnName = string.Empty;
		private string _parameters = string.Empty;

		/// <summary>
		/// Table of the column.
		/// </summary>
		public string TableName
		{
			get { return _tableName; }
			set { _tableName = value; }
		}

		/// <summary>
		/// Column whose value is generated.
		/// </summary>
		public string ColumnName
		{
			get { return _columnName; }
			set { _columnName = value; }
		}

		/// <summary>
		/// Parameters given with the attribute.
		/// </summary>
		public string Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Takes the parameters given with the attribute.
		/// </summary>
		public virtual void SetParameters(string parameters)
		{
			_parameters = parameters;
		}

		/// <summary>
		/// Generates the value.
		/// </summary>
		public abstract GenerateResult Generate(ConnectionManager manager, DbTransaction transaction);

		/// <summary>
		/// Creates the generate method registered under a name, or null when none has that name.
		/// </summary>
		/// <param name="name">Generate method name, e.g. "CurrentIdentityValue".</param>
		public static GenerateMethod Create(string name)
		{
			return TypeUtils.Create(typeof(GenerateMethod), "GenerateMethodName", name, "Create") as GenerateMethod;
		}
	}
}
