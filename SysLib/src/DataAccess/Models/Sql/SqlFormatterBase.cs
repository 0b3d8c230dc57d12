using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using SysLib.Reflection;
using System.ComponentModel.Design;
using SysLib.DataAccess.Models.Sql;

namespace SysLib.DataAccess.Models.Sql
{
	/// <summary>
	/// abstract class
	/// Provides access for value formatting for all RDBMS that inherited.
	/// </summary>
	public abstract class SqlValueFormatter
	{
		#region Private Fields
		/// <summary>
		/// Connection configuration.
		/// </summary>
		private ConnectionConfig _config = null;
		#endregion

		#region Destructor
		/// <summary>
		/// Release all resources
		/// </summary>
		~SqlValueFormatter()
		{
			this._config = null;
			GarbageCollector.FreeGC(this);
		}
		#endregion

		#region Public Methods

		#region Abstract Methods
		/// <summary>
		/// abstract method
		/// Format table name.
		/// </summary>
		/// <param name="tableName">table name that can be string combined with schema. e.g tableName_or_viewName or [dbo].[tableName]</param>
		/// <returns>formatted table name.</returns>
		public abstract string FormatTableName(string tableName);
		
		/// <summary>
		/// abstract method
		/// Format column name.
		/// </summary>
		/// <param name="tableName">
		/// Name of the table.
		/// </param>
		/// <param name="columnName">
		/// column name.
		/// e.g. FormatColumnName( "table", "column" );
		/// </param>
		/// <returns>Returns formatted column name.</returns>
		/// DBO.table.column
		/// OWNERNAME.table.column
		/// SCHEMA.table.column
		/// table.column
		/// column
		public abstract string FormatColumnName(string tableName, string columnName);
		
		/// <summary>
		/// DBO.table.column
		/// OWNERNAME.table.column
		/// SCHEMA.table.column
		/// table.column
		/// column
		/// </summary>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public virtual string FormatColumnName(string columnName)
		{
			// An empty table name asks the subclass for the column alone, so FormatColumnName
			// overrides must accept string.Empty as tableName.
			return this.FormatColumnName(string.Empty, columnName);
		}

		/// <summary>
		/// abstract method
		/// Format parametric value
		/// </summary>
		/// <param name="name">name that can be [field] or @field</param>
		/// <returns>formatted name.</returns>
		public abstract string FormatParameterName(string name);
		#endregion

		#region ToSqlString Methods
		#region Date/Time
		/// <summary>
		/// Convert DateTime value to sql string.
		/// </summary>
		/// <param name="value">DateTime value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(DateTime value)
		{
			// Date and time is the default; only the overload with dateOnly set drops the time
			// part.
			return this.ToSqlString(value, false);
		}

		/// <summary>
		/// Convert DateTime value to sql string.
		/// </summary>
		/// <param name="value">DateTime value to be converted.</param>
		/// <param name="dateOnly">flag that indicate date format only.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(DateTime value, bool dateOnly)
		{
			string datetime = null;
			if (dateOnly == true)
			{
				datetime = @"dd/MM/yyyy";
				// Invariant culture keeps "/" as written instead of the thread culture's date
				// separator. The order is day, month, year, so the database must read these
				// literals day-first.
				return "'" + value.ToString(datetime, DateTimeFormatInfo.InvariantInfo) + "'";
			}
			else
			{
				// 24-hour clock with seconds; fractional seconds are dropped.
				datetime = @"dd/MM/yyyy HH:mm:ss";
				return "'" + value.ToString(datetime, DateTimeFormatInfo.InvariantInfo) + "'"; 
			}
		}
		#endregion

		#region String
		/// <summary>
		/// Convert string to sql string.
		/// </summary>
		/// <param name="value">string value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(string value)
		{
			// Doubling each single quote keeps the value inside one literal: it's becomes 'it''s'.
			// A null value throws NullReferenceException.
			return "'" + value.ToString().Replace("'", "''") + "'";
		}
		#endregion

		#region Decimal
		/// <summary>
		/// Convert decimal value to sql string.
		/// </summary>
		/// <param name="value">decimal value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(decimal value)
		{
			// Invariant culture always writes "." as the decimal separator, so 1.5 stays 1.5 even
			// where the current culture would write 1,5.
			return value.ToString(CultureInfo.InvariantCulture);
		}
		#endregion

		#region Float
		/// <summary>
		/// Convert float value to sql string.
		/// </summary>
		/// <param name="value">float value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(float value)
		{
			// Invariant culture keeps "." as the decimal separator. Very large or very small
			// values come out in exponent form, e.g. 1E+10.
			return value.ToString(CultureInfo.InvariantCulture);
		}
		#endregion

		#region Short
		/// <summary>
		/// Convert short value to sql string.
		/// </summary>
		/// <param name="value">short value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(short value)
		{
			return value.ToString();
		}
		#endregion

		#region Integer
		/// <summary>
		/// Convert integer value to sql string.
		/// </summary>
		/// <param name="value">integer value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(int value)
		{
			return value.ToString();
		}
		#endregion

		#region Long Integer
		/// <summary>
		/// Convert long integer value to sql string.
		/// </summary>
		/// <param name="value">long integer value to be converted.</param>
		/// <returns>Converted string value.</returns>
		public virtual string ToSqlString(long value)
		{
			return value.ToString();
		}
		#endregion

		#region Unsigned Short
		/// <summary>
		/// Convert unsigned integer value to sql string.
		/// </summary>
		/// <param name="value">unsigned Integer value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(ushort value)
		{
			return value.ToString();
		}
		#endregion

		#region Unsigned Integer
		/// <summary>
		/// Convert unsingned integer value to sql string.
		/// </summary>
		/// <param name="value">Unsigned integer value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(uint value)
		{
			return value.ToString();
		}
		#endregion

		#region Unsigned Long Integer
		/// <summary>
		/// Convert unsigned long integer value to sql string.
		/// </summary>
		/// <param name="value">Unsigned long integer value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(ulong value)
		{
			return value.ToString();
		}
		#endregion

		#region Boolean
		/// <summary>
		/// Convert boolean value to sql string.
		/// </summary>
		/// <param name="value">Boolean value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(bool value)
		{
			// Booleans become the numbers 1 and 0, not true and false keywords.
			if (value == true)
				return "1";
			else
				return "0";
		}
		#endregion

		#region Image
		/// <summary>
		/// Convert Image value to sql string.
		/// </summary>
		/// <param name="value">Image value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(Image value)
		{
			// Null becomes the unquoted SQL keyword null.
			if (value == null)
				return "null";
			else
				return value.ToString();
		}
		#endregion

		#region Guid
		/// <summary>
		/// Convert Guid value to sql string.
		/// </summary>
		/// <param name="value">Guid value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		public virtual string ToSqlString(Guid value)
		{
			// Guid.ToString() gives the 36-character hyphenated form, wrapped as a string literal.
			return "'" + value.ToString() + "'";
		}
		#endregion

		#region Object
		/// <summary>
		/// Convert object value to sql string.
		/// </summary>
		/// <param name="value">object value to be converted.</param>
		/// <returns>Converted sql string.</returns>
		/// <remarks>
		/// Using RTTI to determine type of input value and call each method
		/// to format sql string.
		/// </remarks>
		public virtual string ToSqlString(object value)
		{
			// Null gives an empty string, not the keyword null that the Image overload returns.
			if (value == null)
				return string.Empty;

			// Matching is by exact runtime type, so each branch can unbox with a plain cast. Types
			// not listed, such as double, byte or char, fall through to an empty string. Each
			// branch calls the virtual overload, so subclass overrides apply, and DateTime
			// includes the time.
			Type type = value.GetType();


			if (type == typeof(String))
				return this.ToSqlString((String)value);
			if (type == typeof(System.String))
				return this.ToSqlString((System.String)value);
			if (type == typeof(System.Guid))
				return this.ToSqlString((System.Guid)value);
			if (type == typeof(System.Drawing.Image))
				return this.ToSqlString((System.Drawing.Image)value);
			if (type == typeof(System.Boolean))
				return this.ToSqlString((System.Boolean)value);
			if (type == typeof(System.UInt64))
				return this.ToSqlString((System.UInt64)value);
			if (type == typeof(System.UInt32))
				return this.ToSqlString((System.UInt32)value);
			if (type == typeof(System.UInt16))
				return this.ToSqlString((System.UInt16)value);
			if (type == typeof(System.Int64))
				return this.ToSqlString((System.Int64)value);
			if (type == typeof(System.Int32))
				return this.ToSqlString((System.Int32)value);
			if (type == typeof(System.Int16))
				return this.ToSqlString((System.Int16)value);
			if (type == typeof(System.Single))
				return this.ToSqlString((System.Single)value);
			if (type == typeof(System.Decimal))
				return this.ToSqlString((System.Decimal)value);
			if (type == typeof(System.DateTime))
				return this.ToSqlString((System.DateTime)value);
			
			// not found
			return string.Empty;
		}
		#endregion
		#endregion
		#endregion

		#region Protected Method
		internal void SetConnectionConfig(ConnectionConfig config)
		{
			// Set from inside this assembly; Config stays null until then.
			this._config = config;
		}
		/// <summary>
		/// Connection configuration.
		/// </summary>
		protected internal ConnectionConfig Config
		{
			get
			{
				return this._config;
			}
		}
		/// <summary>
		/// Provides method for reporting message or debuging.
		/// </summary>
		/// <param name="message">Message to be reported</param>
		/// <param name="callingMethodName">Specify calling method name. in general, callingMethodName will be the method name indicated that call this method.</param>
		protected internal void Info(string message, string callingMethodName)
		{
			// Uses the runtime type name so messages name the concrete formatter subclass.
			DebugManager.Instance.Info(message, this.GetType().Name, callingMethodName);
		}

		/// <summary>
		/// Provides method for exception handling.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="exception">Exception to be handled.</param>
		/// <param name="callingMethodName">Specify calling method name. in general.callingMethodName will be the method name indicated that call this method.</param>
		protected internal void Err(string message, Exception exception, string callingMethodName)
		{
			// Reported under the concrete subclass name together with the calling method name.
			ExceptionManager.Instance.Report(
				message,
				exception,
				ExceptionMode.Ignore,
				this.GetType().Name,
				callingMethodName
			);
		}
		#endregion
	}

	/// <summary>
	/// abstract class
	/// Provides access for sql format statement that can be used with
	/// DDL (Data Defination Language).
	/// </summary>
	public abstract class SqlDDLFormatter
	{
		#region Private Fields
		/// <summary>
		/// Connection configuration.
		/// </summary>
		private ConnectionConfig _config = null;
		#endregion

		#region Destructor
		/// <summary>
		/// Release all resources
		/// </summary>
		~SqlDDLFormatter()
		{
			this._config = null;
			GarbageCollector.FreeGC(this);
		}
		#endregion
		#region Public Methods

		#region Format Methods
		/// <summary>
		/// abstract method
		/// Generate table constraint script.
		/// </summary>
		/// <param name="def">table definition.</param>
		/// <param name="types">Database type's names.</param>
		/// <returns>Table constraint's script.</returns>
		public abstract string GenerateTableConstraintScript(SqlDDLTable def, List<DbProviderDataType> types);

		/// <summary>
		/// abstract method
		/// Generate script for table column.
		/// </summary>
		/// <param name="col">table column definition.</param>
		/// <param name="types">Database type's names.</param>
		/// <returns>Table column's script.</returns>
		public abstract string GenerateTableColumnScript(SqlDDLColumn col, List<DbProviderDataType> types);

		/// <summary>
		/// abstract method
		/// Generate table script.
		/// </summary>
		/// <param name="def">Table definition.</param>
		/// <param name="types">Database type's names.</param>
		/// <returns>Table's script.</returns>
		public abstract string GenerateTableScript(SqlDDLTable def, List<DbProviderDataType> types);

		/// <summary>
		/// abstract method
		/// Generate view script.
		/// </summary>
		/// <param name="def">View definition.</param>
		/// <param name="types">Database type's names.</param>
		/// <returns>View's script.</returns>
		public abstract string GenerateViewScript(SqlDDLView def, List<DbProviderDataType> types);
		#endregion

		#endregion


		#region Protected Method
		internal void SetConnectionConfig(ConnectionConfig config)
		{
			// Set from inside this assembly; Config stays null until then.
			this._config = config;
		}
		/// <summary>
		/// Connection configuration.
		/// </summary>
		protected internal ConnectionConfig Config
		{
			get
			{
				return this._config;
			}
		}
		/// <summary>
		/// Get log category of this object
		/// </summary>
		/// <returns>log category name</returns>
		protected virtual string GetLogCategory()
		{
			return "SqlDDLFormatter";
		}
		/// <summary>
		/// Provides method for reporting message or debuging.
		/// </summary>
		/// <param name="message">Message to be reported.</param>
		/// <param name="callingMethodName">Specify calling method name. in general.callingMethodName will be the method name indicated that call this method.</param>
		protected internal void Info(string message, string callingMethodName)
		{
			// Uses the runtime type name, not GetLogCategory, so messages name the concrete
			// subclass.
			DebugManager.Instance.Info(
				message,
				this.GetType().Name,
				callingMethodName
			);
		}

		/// <summary>
		/// Provides method for exception handling.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="exception">Exception to be handled.</param>
		/// <param name="callingMethodName">Specify calling method name. in general.callingMethodName will be the method name indicated that call this method.</param>
		protected internal void Err(string message, Exception exception, string callingMethodName)
		{
			ExceptionManager.Instance.Report(
				message,
				exception,
				ExceptionMode.Ignore,
				this.GetType().Name,
				callingMethodName
			);
		}
		#endregion
	}
}
