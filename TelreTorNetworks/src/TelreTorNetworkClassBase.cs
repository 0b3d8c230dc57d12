using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace TelreTor.Networks
{
	/// <summary>
	/// Base of the TelreTor network server and client: the port, the text framing on the TCP stream
	/// (one message per line, UTF-8) and the local address lookup.
	/// </summary>
	public abstract class TelreTorNetworkClassBase
	{
		/// <summary>
		/// Encoding of the text messages (UTF-8, no byte order mark).
		/// </summary>
		protected static readonly Encoding MessageEncoding = new UTF8Encoding(false);

		/// <summary>
		/// Ends each message on the stream.
		/// </summary>
		protected const string MessageTerminator = "\n";

		private int _portNumber = 0;

		public TelreTorNetworkClassBase()
		{
		}

		public int PortNumber
		{
			get { return _portNumber; }
			set { _portNumber = value; }
		}

		/// <summary>
		/// The IPv4 address of this machine: that of the first working network interface other
		/// than loopback, else the first the host name resolves to.
		/// </summary>
		/// <returns>The address, or null when none is found.</returns>
		public static IPAddress GetLocalAddress()
		{
			try
			{
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.OperationalStatus != OperationalStatus.Up ||
						ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						continue;

					foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
					{
						if (ua.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ua.Address))
							return ua.Address;
					}
				}
			}
			catch
			{
			}

			try
			{
				foreach (IPAddress addr in Dns.GetHostAddresses(Dns.GetHostName()))
				{
					if (addr.AddressFamily == AddressFamily.InterNetwork)
						return addr;
				}
			}
			catch
			{
			}
			return null;
		}
	}
}
