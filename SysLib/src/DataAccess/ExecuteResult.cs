using System;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Database execute result
	/// </summary>
	/// <typeparam name="T">Type of result</typeparam>
	public class ExecuteResult<T>
	{
		/// <summary>
		/// The result and the exception are stored independently, so both may be set at once.
		/// </summary>
		private Exception _ex = null;
		private T _result = default(T);

		/// <summary>
		/// Constructor
		/// </summary>
		public ExecuteResult()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="result">Result value</param>
		public ExecuteResult(T result)
			: this()
		{
			_result = result;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ex">Exception object</param>
		public ExecuteResult(Exception ex)
			: this()
		{
			_ex = ex;
		}


		/// <summary>
		/// Destructor
		/// </summary>
		~ExecuteResult()
		{
			GarbageCollector.FreeGC(this);
		}



		/// <summary>
		/// To set result
		/// </summary>
		/// <param name="result">Result value</param>
		internal void SetResult(T result)
		{
			_result = result;
		}

		/// <summary>
		/// To set exception
		/// </summary>
		/// <param name="ex">Exception object</param>
		internal void SetException(Exception ex)
		{
			_ex = ex;
		}


		/// <summary>
		/// Get result
		/// </summary>
		public T Result
		{
			get { return _result; }
		}

		/// <summary>
		/// Get exception
		/// </summary>
		public Exception Exception
		{
			get { return _ex; }
		}

		/// <summary>
		/// Has exception or not
		/// </summary>
		public bool HasException
		{
			// True whenever an exception is set, even if a result was also stored.
			get { return (_ex == null ? false : true); }
		}



		/// <summary>
		/// Implicit operator T
		/// </summary>
		/// <param name="value">Value of ExecuteResult</param>
		/// <returns>Value of ExecuteResult in result</returns>
		public static implicit operator T(ExecuteResult<T> value)
		{
			// A null wrapper converts to default(T) instead of throwing. Any stored exception is
			// not surfaced by this conversion.
			if (value == null)
			{
				return default(T);
			}

			return value.Result;
		}

	}

}
