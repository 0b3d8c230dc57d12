using System;
using System.Runtime.Serialization;

namespace SysLib.Dde.Foundation
{
	/// <summary>
	/// The exception thrown when a DDEML function fails; Code is the DDEML error code (0 when the
	/// failure has none).
	/// </summary>
	[Serializable]
	internal class DdemlException : Exception
	{
		private int _Code;

		public DdemlException(string message) : this(message, 0)
		{
		}

		public DdemlException(string message, int code) : base(message)
		{
			_Code = code;
		}

		protected DdemlException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_Code = info.GetInt32("SysLib.Dde.Foundation.DdemlException.Code");
		}

		public int Code
		{
			get { return _Code; }
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("SysLib.Dde.Foundation.DdemlException.Code", _Code);
			base.GetObjectData(info, context);
		}
	}
}
