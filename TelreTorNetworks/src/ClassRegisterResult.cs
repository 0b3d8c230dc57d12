/*
 * Carries the outcome of a class registration attempt: a ClassRegisterStatus, which is None until
 * set, and the exception behind a failure, if any.
 */
using System;

namespace TelreTor.Networks
{
	public enum ClassRegisterStatus
	{
		None,
		Success,
		ConnectTimeout,
		AlreadyExist,
		Error,
		InvalidParameter,
		CommunicationError,
		HostNotFound,
	}
	public class ClassRegisterResult
	{
		ClassRegisterStatus _status = ClassRegisterStatus.None;
		Exception _error = null;

		public ClassRegisterResult()
		{
		}

		/// <summary>
		/// Only drops the exception reference.
		/// </summary>
		~ClassRegisterResult()
		{
			_error = null;
		}

		public ClassRegisterStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public Exception Error
		{
			get { return _error; }
			set { _error = value; }
		}
	}
}
