/*
 * Routes error reports, given as plain messages, exceptions or both, to the debug log through
 * DebugManager, then reacts according to an ExceptionMode: nothing for Ignore, rethrowing the
 * exception for Throw, or invoking a callback for EventRaise. One shared instance is reached
 * through Instance. The many Report overloads funnel down a chain: those taking Type and
 * MethodBase reduce them to name strings, those without a mode default to Ignore with no callback,
 * and combined overloads report the message before the exception. Only the last two overloads,
 * which take name strings, do the logging and the mode dispatch.
 */
#region Using Directives
using System;
using System.Threading;

using SysLib.Reflection;
#endregion

namespace SysLib
{
	#region Exception Manager
	public sealed class ExceptionManager
	{
		#region Variables
		/// <summary>
		/// Shared instance, created on the first read of Instance and returned on every later read.
		/// </summary>
		private static ExceptionManager _instance;
		#endregion

		#region Properties
		public static ExceptionManager Instance
		{
			get
			{
				// Creation happens inside a lock on the ExceptionManager type object.
				if (ExceptionManager._instance == null)
				{
					Type type = typeof(ExceptionManager);

					Monitor.Enter(type);
					try
					{
						ExceptionManager._instance = new ExceptionManager();
					}
					finally
					{
						// Exit sits in finally so the lock is released even if construction
						// throws.
						Monitor.Exit(type);
					}
				}
				return ExceptionManager._instance;
			}
		}
		#endregion

		#region Constructor / Destructor
		static ExceptionManager()
		{

		}
		/// <summary>
		/// Private, so code outside the class can reach the manager only through Instance.
		/// </summary>
		private ExceptionManager()
		{

		}
		~ExceptionManager()
		{

		}
		#endregion

		#region Methods - Private
		private void WriteDebugInfo(string errorMsg, string declareTypeName, string callingMethodName)
		{
			DebugManager.Instance.Error(errorMsg, declareTypeName, callingMethodName);
		}
		private void WriteDebugInfo(Exception err, string declareTypeName, string callingMethodName)
		{
			DebugManager.Instance.Error(err, declareTypeName, callingMethodName);
		}
		#endregion

		#region Methods - Public

		public void Report(ErrorInfo errInfo)
		{
			// A null ErrorInfo is dropped without logging anything.
			if (errInfo == null)
			{
				return;
			}

			// A null Message differs from String.Empty, so it is still reported. When both a
			// message and an exception are set, the result is two log entries and, under
			// EventRaise, two callback invocations.
			if (String.Empty != errInfo.Message)
			{
				this.Report(errInfo.Message, errInfo.Mode, errInfo.CallbackOption, errInfo.TypeName, errInfo.MethodName);
			}
			if (errInfo.Exception != null)
			{
				this.Report(errInfo.Exception, errInfo.Mode, errInfo.CallbackOption, errInfo.TypeName, errInfo.MethodName);
			}
		}

		/// <summary>
		/// Overloads without a mode use Ignore and no callback options, so they only write to the
		/// log.
		/// </summary>
		public void Report(string errorMsg, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			this.Report(errorMsg, ExceptionMode.Ignore, null, declareType, methodInfo);
		}
		public void Report(string errorMsg, string declareTypeName, string callingMethodName)
		{
			this.Report(errorMsg, ExceptionMode.Ignore, null, declareTypeName, callingMethodName);
		}
		public void Report(Exception err, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			this.Report(err, ExceptionMode.Ignore, null, declareType, methodInfo);
		}
		public void Report(Exception err, string declareTypeName, string callingMethodName)
		{
			this.Report(err, ExceptionMode.Ignore, null, declareTypeName, callingMethodName);
		}
		/// <summary>
		/// The message is logged before the exception, so the log shows them in that order.
		/// </summary>
		public void Report(string errorMsg, Exception err, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			this.Report(errorMsg, ExceptionMode.Ignore, null, declareType, methodInfo);
			this.Report(err, ExceptionMode.Ignore, null, declareType, methodInfo);
		}
		public void Report(string errorMsg, Exception err, string declareTypeName, string callingMethodName)
		{
			this.Report(errorMsg, ExceptionMode.Ignore, null, declareTypeName, callingMethodName);
			this.Report(err, ExceptionMode.Ignore, null, declareTypeName, callingMethodName);
		}

		public void Report(string errorMsg, ExceptionMode mode, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			this.Report(errorMsg, mode, null, declareType, methodInfo);
		}
		public void Report(Exception err, ExceptionMode mode, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			this.Report(err, mode, null, declareType, methodInfo);
		}
		public void Report(string errorMsg, ExceptionMode mode, string declareTypeName, string callingMethodName)
		{
			this.Report(errorMsg, mode, null, declareTypeName, callingMethodName);
		}
		public void Report(Exception err, ExceptionMode mode, string declareTypeName, string callingMethodName)
		{
			this.Report(err, mode, null, declareTypeName, callingMethodName);
		}
		/// <summary>
		/// Null type or method becomes an empty name. For typeof(Foo) and a method Bar the names
		/// are "Foo" and "Bar"; Type.Name carries no namespace.
		/// </summary>
		public void Report(string errorMsg, ExceptionMode mode, ExceptionCallbackOptions option, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			string declareTypeName = String.Empty;
			string callingMethodName = String.Empty;

			if (declareType != null)
			{
				declareTypeName = declareType.Name;
			}
			if (methodInfo != null)
			{
				callingMethodName = methodInfo.Name;
			}

			this.Report(errorMsg, mode, option, declareTypeName, callingMethodName);
		}
		public void Report(Exception err, ExceptionMode mode, ExceptionCallbackOptions option, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			string declareTypeName = String.Empty;
			string callingMethodName = String.Empty;

			if (declareType != null)
			{
				declareTypeName = declareType.Name;
			}
			if (methodInfo != null)
			{
				callingMethodName = methodInfo.Name;
			}

			this.Report(err, mode, option, declareTypeName, callingMethodName);
		}

		public void Report(string errorMsg, Exception err, ExceptionMode mode, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			this.Report(errorMsg, err, mode, null, declareType, methodInfo);
		}
		public void Report(string errorMsg, Exception err, ExceptionMode mode, ExceptionCallbackOptions option, Type declareType, System.Reflection.MethodBase methodInfo)
		{
			// Under Throw the exception report leaves this method by throwing, but the message has
			// already been logged by then.
			this.Report(errorMsg, mode, option, declareType, methodInfo);
			this.Report(err, mode, option, declareType, methodInfo);
		}

		public void Report(string errorMsg, Exception err, ExceptionMode mode, string declareTypeName, string callingMethodName)
		{
			this.Report(errorMsg, mode, null, declareTypeName, callingMethodName);
			this.Report(err, mode, null, declareTypeName, callingMethodName);
		}
		public void Report(string errorMsg, ExceptionMode mode, ExceptionCallbackOptions option, string declareTypeName, string callingMethodName)
		{
			// Logging comes before the switch, so every mode records the message before any
			// further action.
			this.WriteDebugInfo(errorMsg, declareTypeName, callingMethodName);

			switch (mode)
			{
				case ExceptionMode.Ignore:
					break;
				case ExceptionMode.Throw:
					{
					}
					break;
				case ExceptionMode.EventRaise:
					{
						// The callback runs only when both option and its CallbackMethod are
						// non-null; CallbackParams is handed to DelegateInvoker as given.
						if (option != null)
						{
							if (option.CallbackMethod != null)
							{
								DelegateInvoker.Invoke(option.CallbackMethod, option.CallbackParams);
							}
						}
					}
					break;
				default:
					break;
			}
		}
		public void Report(Exception err, ExceptionMode mode, ExceptionCallbackOptions option, string declareTypeName, string callingMethodName)
		{
			// Logging comes before the switch, so the exception is recorded even when Throw passes
			// it on to the caller.
			this.WriteDebugInfo(err, declareTypeName, callingMethodName);

			switch (mode)
			{
				case ExceptionMode.Ignore:
					break;
				case ExceptionMode.Throw:
					{
						// The throw ends Report at once, so callers choosing Throw must catch the
						// exception themselves; no callback runs in this mode.
						throw err;
					}
				case ExceptionMode.EventRaise:
					{
						if (option != null)
						{
							if (option.CallbackMethod != null)
							{
								DelegateInvoker.Invoke(option.CallbackMethod, option.CallbackParams);
							}
						}
					}
					break;
				default:
					break;
			}
		}
		#endregion
	} 
	#endregion
}
