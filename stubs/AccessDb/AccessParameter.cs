// Stands in for the OLE DB parameter and parameter collection used with a Microsoft Access
// database. Values are handed to SQLite by name when the command runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace AccessDb
{
	/// <summary>
	/// A named command parameter ("@Name").
	/// </summary>
	public class AccessParameter : DbParameter
	{
		private DbType _dbType = DbType.Object;
		private bool _dbTypeSet = false;

		public AccessParameter()
		{
			ParameterName = string.Empty;
			SourceColumn = string.Empty;
			Direction = ParameterDirection.Input;
		}

		public AccessParameter(string parameterName, object value)
			: this()
		{
			ParameterName = parameterName;
			Value = value;
		}

		/// <summary>
		/// True once DbType has been set; otherwise SQLite takes the type from the value.
		/// </summary>
		internal bool IsDbTypeSet
		{
			get { return _dbTypeSet; }
		}

		public override DbType DbType
		{
			get { return _dbType; }
			set { _dbType = value; _dbTypeSet = true; }
		}

		public override void ResetDbType()
		{
			_dbType = DbType.Object;
			_dbTypeSet = false;
		}

		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override string SourceColumn { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override object Value { get; set; }
		public override int Size { get; set; }
		public override byte Precision { get; set; }
		public override byte Scale { get; set; }
	}

	/// <summary>
	/// The parameters of an <see cref="AccessCommand"/>.
	/// </summary>
	public class AccessParameterCollection : DbParameterCollection
	{
		private readonly List<AccessParameter> _items = new List<AccessParameter>();
		private readonly object _syncRoot = new object();

		internal List<AccessParameter> Items
		{
			get { return _items; }
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		public override object SyncRoot
		{
			get { return _syncRoot; }
		}

		public override int Add(object value)
		{
			_items.Add((AccessParameter)value);
			return _items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
			{
				Add(value);
			}
		}

		public override void Clear()
		{
			_items.Clear();
		}

		public override bool Contains(object value)
		{
			return _items.Contains(value as AccessParameter);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)_items).CopyTo(array, index);
		}

		public override IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		public override int IndexOf(object value)
		{
			return _items.IndexOf(value as AccessParameter);
		}

		public override int IndexOf(string parameterName)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				if (string.Equals(_items[i].ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}

		public override void Insert(int index, object value)
		{
			_items.Insert(index, (AccessParameter)value);
		}

		public override void Remove(object value)
		{
			_items.Remove(value as AccessParameter);
		}

		public override void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			int index = IndexOf(parameterName);
			if (index >= 0)
			{
				_items.RemoveAt(index);
			}
		}

		protected override DbParameter GetParameter(int index)
		{
			return _items[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			int index = IndexOf(parameterName);
			return index < 0 ? null : _items[index];
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			_items[index] = (AccessParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			int index = IndexOf(parameterName);
			if (index < 0)
			{
				Add(value);
			}
			else
			{
				_items[index] = (AccessParameter)value;
			}
		}
	}
}
