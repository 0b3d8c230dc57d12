using System;

namespace TelreTor.Networks
{
	/// <summary>
	/// Delegate to recevie reponse message from server
	/// </summary>
	/// <param name="sourceMessage">Request message , a command(message) sent by client to server</param>
	/// <param name="ackMessage">Response message , Message replied from client when command get reception to client</param>
	/// <param name="isfinished">this flag is used to represent that have enough client ack, flag is true set</param>
	/// <param name="isTimeout">this flag is used to represent that waiting reply from client is timeout</param>
	public delegate void AckMessageCallback(string sourceMessage, string ackMessage, bool isfinished, bool isTimeout);

}
