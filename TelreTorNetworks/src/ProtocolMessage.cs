using System.Collections.Generic;

namespace TelreTor.Networks
{
	/// <summary>
	/// A protocol message: the command and its parameters, as split from a text message.
	/// </summary>
	public class ProtocolMessage
	{
		private string _message = string.Empty;
		private List<string> _parameters = new List<string>();

		public ProtocolMessage()
		{
		}

		/// <summary>
		/// The command, the first part of the text message.
		/// </summary>
		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		/// <summary>
		/// The parameters that follow the command; never null.
		/// </summary>
		public List<string> Parameters
		{
			get { return _parameters; }
		}
	}
}
