// Stands in for the OLE DB data reader over a Microsoft Access database: rows come from SQLite,
// and each value is given the .NET type Jet gives the column's Access type (LONG and COUNTER are
// Int32, SHORT Int16, BYTE Byte, YESNO Boolean, CURRENCY Decimal, ...), where SQLite would give
// Int64 or Double.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace AccessDb
{
	/// <summary>
	/// Forward-only reader of Access rows.
	/// </summary>
	public class AccessDataReader : DbDataReader
	{
		private readonly DbDataReader _inner;

		internal AccessDataReader(DbDataReader inner)
		{
			_inner = inner;
		}

		/// <summary>
		/// The .NET type Jet gives an Access column type, or null when the name is not an Access type.
		/// </summary>
		public static Type GetJetType(string declaredType)
		{
			if (string.IsNullOrEmpty(declaredType))
			{
				return null;
			}
			string name = declaredType.ToUpperInvariant();
			int paren = name.IndexOf('(');
			if (paren >= 0)
			{
				name = name.Substring(0, paren);
			}
			switch (name.Trim())
			{
				case "COUNTER": case "AUTOINCREMENT": case "IDENTITY":
				case "INTEGER": case "INT": case "LONG": case "INTEGER4": case "INT4":
					return typeof(int);
				case "SHORT": case "SMALLINT": case "INTEGER2": case "INT2":
					return typeof(short);
				case "BYTE": case "TINYINT": case "INTEGER1":
					return typeof(byte);
				case "BIT": case "YESNO": case "LOGICAL": case "LOGICAL1": case "BOOLEAN":
					return typeof(bool);
				case "CURRENCY": case "MONEY": case "DECIMAL": case "NUMERIC": case "DEC":
					return typeof(decimal);
				case "DOUBLE": case "FLOAT": case "FLOAT8": case "NUMBER": case "IEEEDOUBLE":
					return typeof(double);
				case "SINGLE": case "REAL": case "FLOAT4": case "IEEESINGLE":
					return typeof(float);
				case "DATETIME": case "DATE": case "TIME": case "TIMESTAMP":
					return typeof(DateTime);
				case "GUID": case "UNIQUEIDENTIFIER":
					return typeof(Guid);
				case "TEXT": case "CHAR": case "VARCHAR": case "MEMO": case "LONGTEXT": case "NOTE":
				case "NTEXT": case "STRING": case "ALPHANUMERIC": case "CHARACTER": case "NCHAR": case "NVARCHAR":
					return typeof(string);
				case "BINARY": case "VARBINARY": case "LONGBINARY": case "IMAGE": case "OLEOBJECT": case "GENERAL":
					return typeof(byte[]);
				default:
					return null;
			}
		}

		private Type GetJetType(int ordinal)
		{
			string declared;
			try
			{
				declared = _inner.GetDataTypeName(ordinal);
			}
			catch
			{
				declared = null;
			}
			return GetJetType(declared);
		}

		private static object ToJet(object value, Type type)
		{
			if (value == null || value == DBNull.Value || type == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type == typeof(Guid))
			{
				byte[] bytes = value as byte[];
				return bytes != null ? new Guid(bytes) : new Guid(value.ToString());
			}
			if (type == typeof(byte[]) || !(value is IConvertible))
			{
				return value;
			}
			if (type == typeof(DateTime) && value is string)
			{
				return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		public override object GetValue(int ordinal)
		{
			return ToJet(_inner.GetValue(ordinal), GetJetType(ordinal) ?? ExpressionType(ordinal));
		}

		/// <summary>
		/// A column without a declared type is an expression (COUNT, MAX ...): Jet has no 64-bit
		/// integers, so its whole numbers come back as Long (Int32).
		/// </summary>
		private Type ExpressionType(int ordinal)
		{
			return _inner.GetFieldType(ordinal) == typeof(long) ? typeof(int) : null;
		}

		public override int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
			{
				values[i] = GetValue(i);
			}
			return count;
		}

		public override Type GetFieldType(int ordinal)
		{
			return GetJetType(ordinal) ?? ExpressionType(ordinal) ?? _inner.GetFieldType(ordinal);
		}

		public override DataTable GetSchemaTable()
		{
			DataTable schema = _inner.GetSchemaTable();
			if (schema != null && schema.Columns.Contains("DataType"))
			{
				for (int i = 0; i < schema.Rows.Count && i < FieldCount; i++)
				{
					Type type = GetJetType(i);
					if (type != null)
					{
						schema.Rows[i]["DataType"] = type;
					}
				}
			}
			return schema;
		}

		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override int Depth { get { return _inner.Depth; } }
		public override int FieldCount { get { return _inner.FieldCount; } }
		public override bool HasRows { get { return _inner.HasRows; } }
		public override bool IsClosed { get { return _inner.IsClosed; } }
		public override int RecordsAffected { get { return _inner.RecordsAffected; } }

		public override bool Read() { return _inner.Read(); }
		public override bool NextResult() { return _inner.NextResult(); }
		public override void Close() { _inner.Close(); }
		public override string GetName(int ordinal) { return _inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return _inner.GetOrdinal(name); }
		public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
		public override bool IsDBNull(int ordinal) { return _inner.IsDBNull(ordinal); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override Guid GetGuid(int ordinal) { return (Guid)ToJet(_inner.GetValue(ordinal), typeof(Guid)); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_inner.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
