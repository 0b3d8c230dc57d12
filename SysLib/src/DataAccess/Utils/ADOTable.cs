/*
 * Walks a DataTable through an integer row cursor and returns column values by name, either raw or
 * converted to a type. The cursor starts at 0, or at -1 for a null table. The Move methods do no
 * bounds checks, so callers test EOF and BOF. Each accessor reports a failure to ExceptionManager,
 * then raises the Exception event or rethrows, and on the event path returns a fallback value.
 */
using System;

namespace SysLib.DataAccess.Utils
{
	using System.ComponentModel;
	using System.Data;
	using System.Globalization;

	/// <summary>
	/// Summary description for ADOTable.
	/// </summary>
	public sealed class ADOTable
	{
		public ADOTable(DataTable table)
		{
			_table = table;
			if (_table == null)
				this.i = -1;
			else 
				this.i = 0;
		}

		~ADOTable()
		{
			_table = null;
		}

		private ADOTable(){}
		private int i;
		private DataTable _table;

		//Exception aware

		private	ExceptionMode _exceptionMode = ExceptionMode.EventRaise;

		/// <summary>
		/// In EventRaise mode with no subscriber the error is dropped silently; any other mode
		/// rethrows it.
		/// </summary>
		private void ThrowException(Exception ex)
		{
			if (_exceptionMode==ExceptionMode.EventRaise)
			{
				if (fh != null) fh(this, new ExecuteExceptionEventArgs(ex));
			}
			else
				throw ex;
		}

		public void MoveFirst()
		{
			this.i = 0;
		}
		public void MovePrevious()
		{
			this.i--;
		}
		public void MoveNext()
		{
			this.i++;
		}

		public void MoveLast()
		{
			if (this._table==null)
				i = -1;
			else
				i = _table.Rows.Count - 1;
		}


		[Browsable(false)]
		public object this[string columnName] 
		{
			get 
			{
				try
				{
					return _table.Rows[i][columnName];
				}
				catch(Exception er)
				{
					ExceptionManager.Instance.Report(er, ExceptionMode.Ignore,this.GetType(),System.Reflection.MethodInfo.GetCurrentMethod());
					ThrowException(er);
					return null;
				}
			}
		}

		public int ToInt(string columnName) 
		{
			try
			{
				// The value goes through ToString and int.Parse, so DBNull or a cursor out of
				// range fails here. Unless rethrown, that ends in int.MinValue.
				return int.Parse(_table.Rows[i][columnName].ToString());
			}
			catch(Exception er)
			{
				ExceptionManager.Instance.Report(er, ExceptionMode.Ignore,this.GetType(),System.Reflection.MethodInfo.GetCurrentMethod());
				ThrowException(er);
				return int.MinValue;
			}
		}

		public decimal ToDecimal(string columnName)
		{
			try
			{
				return decimal.Parse(_table.Rows[i][columnName].ToString());
			}
			catch(Exception er)
			{
				ExceptionManager.Instance.Report(er, ExceptionMode.Ignore,this.GetType(),System.Reflection.MethodInfo.GetCurrentMethod());
				ThrowException(er);
				return -1;
			}
		}

		public DateTime ToDate(string columnName)
		{
			try
			{
				// This is a direct cast, so only values stored as DateTime succeed.
				return (DateTime)_table.Rows[i][columnName];
			}
			catch(Exception er)
			{
				ExceptionManager.Instance.Report(er, ExceptionMode.Ignore,this.GetType(),System.Reflection.MethodInfo.GetCurrentMethod());
				ThrowException(er);
				return DateTime.MinValue;
			}
		}

		public string ToDate(string columnName, string format)
		{
			DateTime d;
			try
			{
				// ToDate handles its own errors, so in event mode a failure there still returns
				// DateTime.MinValue formatted here rather than the empty string.
				d = ToDate(columnName);
				return d.ToString(format, DateTimeFormatInfo.InvariantInfo);
			}
			catch(Exception er)
			{
				ExceptionManager.Instance.Report(er, ExceptionMode.Ignore,this.GetType(),System.Reflection.MethodInfo.GetCurrentMethod());
				ThrowException(er);
				return string.Empty;
			}
		}


		[Browsable(false)]
		public int Count
		{
			get
			{
				if (this._table==null)
					return 0;
				else
					return this._table.Rows.Count;
			}
		}

		[Category("ADODB")]
		public bool EOF
		{
			get
			{
				if (this._table==null)
					return true;
				else
					if (i>= this._table.Rows.Count)
					return true;
				else
					return false;
			}
		}

		[Category("ADODB")]
		public bool BOF
		{
			get
			{
				if (this._table==null)
					return true;
				else
					if (i<0 || this._table.Rows.Count==0)
					return true;
				else
					return false;
			}
		}

		//EXCEPTION AWARE
		[Category("ADODB")]
		[Description("On Exception Event Handler")]
		public event ExecuteExceptionEventHandler Exception
		{
			add { fh += value; }
			remove { fh -= value; }
		}
		private ExecuteExceptionEventHandler fh;
	}
}
