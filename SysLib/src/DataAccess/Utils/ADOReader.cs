/*
 * Wraps an IDataReader as a forward-only cursor with an EOF flag. MoveNext must be called before
 * the first row is read, because the reader starts before its first record.
 */
namespace SysLib.DataAccess.Utils
{
	using System.Data;

	public sealed class ADOReader
	{
		public ADOReader(IDataReader reader)
		{
			_reader = reader;
			if (_reader == null)
				this.eof = true;
			else 
				this.eof = false;
		}

		~ADOReader()
		{
			_reader = null;
		}

		private ADOReader(){}
		private bool eof;
		private IDataReader _reader;


		public void MoveNext()
		{
			if (this._reader==null)
				return;
			if (eof)
				return;
			// Once Read returns false, eof stays true and later calls return early, so the reader
			// is never read past its end.
			eof = !_reader.Read();
		}

		public object this[int index] 
		{
			get 
			{
				if (this._reader==null)
					return null;

				if (eof)
					return null;

				return this._reader.GetValue(index);
			}
		}

		public object this[string name] 
		{
			get 
			{
				if (this._reader==null)
					return null;

				if (eof)
					return null;
				return this._reader[name];
			}
		}



		public bool EOF
		{
			get { return this.eof; }
		}

		
	}
}
