using System;
using System.Windows.Forms;

namespace SysLib.Dde.Foundation.Advanced.Monitor
{
	/// <summary>
	/// Kinds of DDE message activity a monitor sees; DdeMessageActivityKind keeps the same values.
	/// </summary>
	internal enum DdemlMessageActivityKind
	{
		Post = 1,
		Send = 2
	}

	/// <summary>
	/// DDE activity seen by a monitor, with the handle of the task it came from.
	/// </summary>
	internal abstract class DdemlActivityEventArgs : DdemlEventArgs
	{
		private IntPtr _TaskHandle;

		protected DdemlActivityEventArgs(IntPtr taskHandle) : base()
		{
			_TaskHandle = taskHandle;
		}

		public IntPtr TaskHandle
		{
			get { return _TaskHandle; }
		}
	}

	/// <summary>
	/// A DDE message posted or sent.
	/// </summary>
	internal sealed class DdemlMessageActivityEventArgs : DdemlActivityEventArgs
	{
		private DdemlMessageActivityKind _Kind;
		private Message _Message;

		public DdemlMessageActivityEventArgs(DdemlMessageActivityKind kind, Message message, IntPtr taskHandle) : base(taskHandle)
		{
			_Kind = kind;
			_Message = message;
		}

		public DdemlMessageActivityKind Kind
		{
			get { return _Kind; }
		}

		public Message Message
		{
			get { return _Message; }
		}
	}

	/// <summary>
	/// A DDEML error, with its error code.
	/// </summary>
	internal sealed class DdemlErrorActivityEventArgs : DdemlActivityEventArgs
	{
		private int _Code;

		public DdemlErrorActivityEventArgs(int code, IntPtr taskHandle) : base(taskHandle)
		{
			_Code = code;
		}

		public int Code
		{
			get { return _Code; }
		}
	}
}
