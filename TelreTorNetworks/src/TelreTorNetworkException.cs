using System;

namespace TelreTor.Networks
{
	/// <summary>
	/// An error of the TelreTor network classes.
	/// </summary>
	public class TelreTorNetworkException : Exception
	{
		public TelreTorNetworkException(string message)
			: base(message)
		{
		}

		public static Exception Create(string message)
		{
			return new TelreTorNetworkException(message);
		}
	}
}
