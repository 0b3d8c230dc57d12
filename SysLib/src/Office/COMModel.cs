/*
 * Collects COMInstance results for one calling type and method. Each appended instance is written
 * to the error log with that context, and the model counts how many carry errors. GetResults
 * returns a snapshot array taken under a lock on the model. Disposing the model clears the list,
 * resets the error count and disposes every collected instance; the finalizer runs Dispose and
 * then drops its references.
 */
namespace SysLib.Office
{	
	using System;
	using System.Reflection;
	using System.Collections.Generic;
	using System.ComponentModel;

	public class COMModel :
		COMDisposableBase
	{
		//----------------------------------------
		// Private Fields
		//----------------------------------------
		private System.Type _callerType;
		private System.Reflection.MethodBase _callingMethod;

		private List<COMInstance> _results = new List<COMInstance>();
		private int _errCnt = 0;

		//----------------------------------------
		// Constructions / Destructions
		//----------------------------------------
		private COMModel()
		{
		}

		public COMModel(object caller, MethodBase callingMethod) : this()
		{
			// A null caller leaves CallerType null instead of throwing.
			_callerType = caller == null ? null : caller.GetType();
			_callingMethod = callingMethod;
		}

		public COMModel(Type callerType, MethodBase callingMethod) : this()
		{
			_callerType = callerType;
			_callingMethod = callingMethod;
		}

		~COMModel()
		{
			Dispose();
			_results = null;
			_callerType = null;
			_callingMethod = null;

			GarbageCollector.FreeGC(this);
		}

		/// <summary>
		/// The snapshot is taken before the list is cleared, so the instances can still be disposed
		/// once it is empty; disposal runs outside the lock.
		/// </summary>
		private void ClearResults()
		{
			COMInstance [] arrays = GetResults();

			if (_results != null)
			{
				lock (this)
				{
					_results.Clear();
				}
			}
			_errCnt = 0;

			if (arrays != null)
			{
				foreach(COMInstance comInstance in arrays)
				{
					comInstance.Dispose();			
				}
			}
		}
		//----------------------------------------
		// Properties
		//----------------------------------------
		[Browsable(false)]
		internal List<COMInstance> Results
		{
			get
			{
				return _results;
			}
		}

		//----------------------------------------
		// Operations...
		//----------------------------------------
		protected override void Dispose(bool disposing)
		{
			ClearResults();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns null only when the list reference is null; otherwise it returns a copy, so
		/// callers can iterate while others Append.
		/// </summary>
		public COMInstance [] GetResults()
		{
			COMInstance [] arrays = null;

			if (_results != null)
			{
				lock(this)
				{
					arrays = _results.ToArray();
				}
			}
			return arrays;
		}

		/// <summary>
		/// Null values are ignored, and each non-null value is logged first; for example, appending
		/// three instances where one has HasError set gives ErrorCount 1 and HasErrors true.
		/// </summary>
		public void Append(COMInstance value)
		{
			if (value != null)
			{
				// As ERROR LOG...
				COMInstance.WriteErrorLog(_callerType, _callingMethod, value);
				if (_results != null)
				{
					lock(this)
					{
						_results.Add(value);
					}

					if (value.HasError)
					{
						_errCnt++;
					}
				}
			}
		}
		//----------------------------------------
		// Fields...
		//----------------------------------------
		[Browsable(false)]
		public System.Type CallerType
		{
			get
			{
				return _callerType;
			}
		}

		[Browsable(false)]
		public System.Reflection.MethodBase CallingMethod
		{
			get
			{
				return _callingMethod;
			}
		}

		[Browsable(false)]
		public bool HasErrors
		{
			get
			{
				return _errCnt > 0;
			}
		}

		public int ErrorCount
		{
			get
			{
				return _errCnt;
			}
		}

	}
}
