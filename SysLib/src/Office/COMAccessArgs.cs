/*
 * Carries a COMInstance from a caller's COMAccess to a handler. The handler can open a nested
 * COMAccess over the caller's model and the same instance with Begin, then close it with EndSub to
 * get the caller back. Unless the handler sets Handled, the finalizer disposes the instance when
 * this object is collected.
 */
namespace SysLib.Office
{
	public class COMAccessArgs
	{
		private COMAccess _callerAccesser = null;
		private COMAccess _accesser = null;
		private COMInstance _instance = null;
		private bool _handled = false;

		//---------------------------------------------------
		// Construction / Destruction...
		//---------------------------------------------------
		private COMAccessArgs()
		{
		}
		public COMAccessArgs(COMAccess callerAccesser, COMInstance instance) : this()
		{
			_callerAccesser = callerAccesser;
			_instance = instance;
		}

		/// <summary>
		/// Runs only at garbage collection; an instance still unhandled and not yet disposed is
		/// disposed here, so a handler that keeps using it must set Handled to true.
		/// </summary>
		~COMAccessArgs()
		{
			if (_instance != null)
			{
				if (_handled == false)
				{
					if (_instance != null && !_instance.IsDisposed)
					{
						_instance.Dispose();
					}
				}
			}

			_instance = null;
			_callerAccesser = null;
		}

		//---------------------------------------------------
		// public services...
		//---------------------------------------------------
		public COMAccess Begin()
		{
			// The nested accesser is built once and reused until EndSub; this returns null when
			// the caller or the instance is null.
			if (_accesser == null)
			{
				if (_callerAccesser != null)
				{
					if (_instance != null)
					{
						_accesser = new COMAccess(_callerAccesser.Model);
						_accesser.Begin(_instance);
					}
				}
			}
			return _accesser;
		}

		/// <summary>
		/// Ends and disposes the nested accesser and clears it so the next Begin builds a fresh
		/// one.
		/// </summary>
		public COMAccess EndSub()
		{
			if (_accesser != null)
			{
				_accesser.End();
				_accesser.Dispose();			
			}
			_accesser = null;

			return _callerAccesser;
		}

		public COMInstance Instance
		{
			get
			{
				return _instance;
			}
		}

		protected internal COMAccess Accesser
		{
			get
			{
				return _accesser;
			}
		}

		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				if (value != _handled)
				{
					_handled = value;
				}
			}
		}
		//---------------------------------------------------
		// Members...
		//---------------------------------------------------
		public static COMAccessArgs Create(COMAccess callerAccesser, COMInstance instance)
		{
			return new COMAccessArgs(callerAccesser, instance);
		}

	}
}
