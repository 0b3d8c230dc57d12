/*
 * Outcome of a connection attempt: a status and an optional exception. Connected and
 * HostFoundAndAlreadyConnected alias Success and AlreadyConnected.
 */
using System;

namespace TelreTor.Networks
{
	public enum ConnectStatus
	{
		None = 0,
		Success,
		Timeout,
		Error,
		AlreadyConnected,
		Connected = Success,
		HostFoundAndAlreadyConnected = AlreadyConnected,
		ServerNotAvailable,
		HostNotFound,
	}

	public class ConnectResult
	{
		public ConnectStatus Status = ConnectStatus.None;
		public Exception Error = null;

		public ConnectResult()
		{
		}
	}
}
