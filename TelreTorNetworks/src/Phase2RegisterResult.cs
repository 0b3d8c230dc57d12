/*
 * Carries a client registration outcome: a status, the assigned address (0 until set) and any
 * exception.
 */
using System;

namespace TelreTor.Networks
{
	public enum Phase2RegisterStatus
	{
		None,
		NotConnected,
		Timeout,
		Success,
		/// <summary>
		/// ClassRegistrationTimout and RegistrationOk alias Timeout and Success, so Error takes the
		/// next value, 4.
		/// </summary>
		ClassRegistrationTimout = Timeout,
		RegistrationOk = Success,
		Error,
	}
	public class Phase2RegisterResult
	{
		Phase2RegisterStatus _status = Phase2RegisterStatus.None;
		int _address = 0;
		Exception _error = null;

		public Phase2RegisterResult()
		{
		}

		~Phase2RegisterResult()
		{
			_error = null;
		}

		public Phase2RegisterStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public int Address
		{
			get { return _address; }
			set { _address = value; }
		}

		public Exception Error
		{
			get { return _error; }
			set { _error = value; }
		}
	}
}
