using System;
using System.Data;
using System.Data.Common;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Forward-only rows of an open data reader. Next() moves to the next row; the reader is
	/// closed when the rows run out or the recordset is disposed.
	/// </summary>
	public class Recordset : IDisposable
	{
		private DbCommand _command;
		private IDataReader _reader;
		private SingleRow _row;
		private object[] _current;
		private RecordsetReference _reference;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="command">The command that opened the reader.</param>
		/// <param name="reader">The open reader.</param>
		public Recordset(DbCommand command, IDataReader reader)
		{
			_command = command;
			_reader = reader;
			_reference = new RecordsetReference(command, reader);
			_row = new SingleRow();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string name = reader.GetName(i);
				if (_row.Columns.Contains(name))
				{
					name = name + i;
				}
				_row.Columns.Add(name, typeof(object));
			}
		}

		~Recordset()
		{
			Close();
		}

		/// <summary>
		/// Moves to the next row; false when there are no more rows.
		/// </summary>
		public bool Next()
		{
			if (_reader == null || _reader.IsClosed)
			{
				_current = null;
				return false;
			}
			if (!_reader.Read())
			{
				_current = null;
				Close();
				return false;
			}
			_current = new object[_reader.FieldCount];
			_reader.GetValues(_current);
			_row.SetValues(_current);
			return true;
		}

		/// <summary>
		/// Values of the current row, by column position; null before the first and after the last row.
		/// </summary>
		public object[] Current
		{
			get { return _current; }
		}

		/// <summary>
		/// The current row, by column name.
		/// </summary>
		public DataRow CurrentRow
		{
			get { return _current == null ? null : _row.Row; }
		}

		/// <summary>
		/// Whether the reader and its command are still held.
		/// </summary>
		public bool IsAlive
		{
			get { return _reference != null && _reference.IsAlive() && _reader != null && !_reader.IsClosed; }
		}

		/// <summary>
		/// Closes the reader.
		/// </summary>
		public void Close()
		{
			if (_reader != null)
			{
				try
				{
					_reader.Close();
				}
				catch
				{
				}
			}
			_reader = null;
			_command = null;
			if (_reference != null)
			{
				_reference.Free();
			}
			_reference = null;
		}

		public void Dispose()
		{
			Close();
			GC.SuppressFinalize(this);
		}
	}
}
