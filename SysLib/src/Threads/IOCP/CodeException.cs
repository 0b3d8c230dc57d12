/*
 * Exception type for the IOCP threading code whose constructors pass message and inner exception
 * unchanged to Exception.
 */
using System;

namespace SysLib.Threads.IOCP
{
	/************************************************************************/
	[Serializable]
	public class CodeException : Exception
	{
		public CodeException() : base() {}
		public CodeException(string message) : base(message) {}
		public CodeException(string message, Exception innerException) : base(message, innerException) {}
	}
}
