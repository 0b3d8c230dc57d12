using System.Threading;

namespace TelreTor.Networks
{
	/// <summary>
	/// Client of the room (class) server: registers, unregisters and queries a class password of a
	/// room. Each call waits for the server's ack.
	/// </summary>
	public class TelreTorClassClient : TelreTorNetworkClientBase
	{
		private ClassProtocolProcesser _classProcesser = new ClassProtocolProcesser();

		public TelreTorClassClient()
			: base()
		{
		}

		/// <summary>
		/// Sends a command and waits for its ack.
		/// </summary>
		/// <returns>The ack, or null on timeout.</returns>
		private ProtocolMessage SendAndWait(string command, params string[] parameters)
		{
			ProtocolMessage message = new ProtocolMessage();
			message.Message = command;
			foreach (string p in parameters)
			{
				// Empty parts would be lost when the server splits the message.
				message.Parameters.Add((p == null || p.Trim() == string.Empty) ? "-" : p);
			}

			string ack = null;
			bool timeout = false;
			using (ManualResetEvent done = new ManualResetEvent(false))
			{
				Send(_classProcesser.BuildSendMessage(message), delegate(string sourceMessage, string ackMessage, bool isfinished, bool isTimeout)
				{
					ack = ackMessage;
					timeout = isTimeout;
					done.Set();
				});
				done.WaitOne();
			}

			if (timeout || ack == null)
				return null;
			return _classProcesser.BuildAckMessage(ack);
		}

		/// <summary>
		/// Registers the class password of a room with the instructor's host name and IP address.
		/// </summary>
		/// <returns>true when the server added it; false when it was already taken or no ack came.</returns>
		public bool Register(string classPwd, string hostName, string ipAddress, string roomNumber)
		{
			ProtocolMessage ack = SendAndWait(ClassService.Protocol.Register.Command, classPwd, hostName, ipAddress, roomNumber);
			if (ack == null || ack.Message != ClassService.Protocol.RegisterAck.Command ||
				ack.Parameters.Count != ClassService.Protocol.RegisterAck.NoOfParameter)
				return false;

			return ack.Parameters[ClassService.Protocol.RegisterAck.STATUS_INDEX] == ClassService.Protocol.RegisterAck.AckStatus.RegisterOK;
		}

		/// <summary>
		/// Removes the class password of a room.
		/// </summary>
		public void Unregister(string classPwd, string roomNumber)
		{
			SendAndWait(ClassService.Protocol.Unregister.Command, classPwd, roomNumber);
		}

		/// <summary>
		/// Asks for the instructor of a room's class password.
		/// </summary>
		/// <returns>The instructor's IP address; string.Empty when the password is not registered;
		/// RoomQueryConsts.RoomServerTimeout when no ack came, RoomQueryConsts.RoomServerError for
		/// an ack that is not a query ack.</returns>
		public string Query(string classPwd, string roomNumber)
		{
			ProtocolMessage ack = SendAndWait(ClassService.Protocol.Query.Command, classPwd, roomNumber);
			if (ack == null)
				return RoomQueryConsts.RoomServerTimeout;

			if (ack.Message != ClassService.Protocol.QueryAck.Command ||
				ack.Parameters.Count != ClassService.Protocol.QueryAck.NoOfParameter)
				return RoomQueryConsts.RoomServerError;

			if (ack.Parameters[ClassService.Protocol.QueryAck.STATUS_INDEX] != ClassService.Protocol.QueryAck.AckStatus.Found)
				return string.Empty;

			return ack.Parameters[ClassService.Protocol.QueryAck.IPADDRESS_INDEX];
		}
	}
}
