/*
 * Carries the outcome of sending an answer: a status, the address involved and any exception.
 * ClassAnswerTimeout and AnswerOk are aliases of Timeout and Success, not distinct values.
 */
using System;

namespace TelreTor.Networks
{
	public enum Phase2AnswerStatus
	{
		None,
		NotConnected,
		Timeout,
		Success,
		ClassAnswerTimeout = Timeout,
		AnswerOk = Success,
	}

	public class Phase2AnswerResult
	{
		Phase2AnswerStatus _status = Phase2AnswerStatus.None;
		int _address = 0;
		Exception _error = null;

		public Phase2AnswerResult()
		{
		}

		~Phase2AnswerResult()
		{
			_error = null;
		}

		public Phase2AnswerStatus Status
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
