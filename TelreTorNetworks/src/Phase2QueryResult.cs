/*
 * Carries the outcome of a class query: a status, any exception, and the instructor address, room
 * and password found, each empty until set.
 */
using System;

namespace TelreTor.Networks
{
	public enum Phase2QueryStatus
	{
		None,
		InvalidParameter,
		ConnectionTimeout,
		MessageTimeout,
		InternalCommError,
		Success,
		/// <summary>
		/// The aliases share values: RoomServerTimeout equals MessageTimeout (3) and QueryOk equals
		/// Success (5). The next member, RoomServerNotAvailable, is therefore 6, and Error is 7.
		/// </summary>
		RoomServerTimeout = MessageTimeout,
		QueryOk = Success,
		RoomServerNotAvailable,
		Error,
	}

	public class Phase2QueryResult
	{
		Phase2QueryStatus _status = Phase2QueryStatus.None;
		Exception _error = null;
		string _instructorAddr = string.Empty;
		string _roomNumber = string.Empty;
		string _classPwd = string.Empty;

		public Phase2QueryResult()
		{
		}

		~Phase2QueryResult()
		{
			_error = null;
		}

		public Phase2QueryStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public string InstructorIP
		{
			get { return _instructorAddr; }
			set { _instructorAddr = value; }
		}

		/// <summary>
		/// 教室名稱
		/// </summary>
		public string RoomNumber
		{
			get { return _roomNumber; }
			set { _roomNumber = value; }
		}

		public string ClassPassword
		{
			get { return _classPwd; }
			set { _classPwd = value; }
		}

		public Exception Error
		{
			get { return _error; }
			set { _error = value; }
		}
	}
}
