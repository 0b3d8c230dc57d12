using System;
using System.Net.NetworkInformation;

namespace SysLib.Networks
{
	/// <summary>
	/// One host's answer to a ping: the host name as it was added and the reply, null when the
	/// ping could not be sent (e.g. the name does not resolve).
	/// </summary>
	public class PingResponseEventArgs : EventArgs
	{
		private string _hostName;
		private PingReply _reply;

		public PingResponseEventArgs(string hostName, PingReply reply)
		{
			_hostName = hostName;
			_reply = reply;
		}

		public string HostName
		{
			get { return _hostName; }
		}

		public PingReply Reply
		{
			get { return _reply; }
		}
	}
}
