using System.Collections.Generic;

namespace TelreTor.Networks
{
	/// <summary>
	/// The parts of the reply to one executed protocol message, the ack command first.
	/// </summary>
	public class ProtocolExecuteResult
	{
		private List<string> _results = new List<string>();

		public ProtocolExecuteResult()
		{
		}

		public List<string> Results
		{
			get { return _results; }
		}
	}
}
