namespace TelreTor.Networks
{
	/// <summary>
	/// Turns the text messages of a protocol into replies (server side) and builds the messages a
	/// client sends and reads the acks it gets back.
	/// </summary>
	public abstract class ProtocolProcesser
	{
		public ProtocolProcesser()
		{
		}

		protected abstract ProtocolMessage ExtractMessage(string message);

		protected abstract ProtocolExecuteResult Execute(ProtocolMessage message);

		protected abstract string BuildMessage(ProtocolExecuteResult result);

		public abstract string BuildSendMessage(ProtocolMessage message);

		public abstract ProtocolMessage BuildAckMessage(string message);

		/// <summary>
		/// Runs one received message through Extract, Execute and BuildMessage.
		/// </summary>
		/// <returns>The reply, or null when the message yields no result and gets no reply.</returns>
		internal string Process(string message)
		{
			ProtocolMessage pm = ExtractMessage(message);
			if (pm == null)
				return null;

			ProtocolExecuteResult result = Execute(pm);
			if (result == null)
				return null;

			return BuildMessage(result);
		}
	}
}
