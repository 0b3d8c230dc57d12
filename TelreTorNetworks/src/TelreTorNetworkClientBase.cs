using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TelreTor.Networks
{
	/// <summary>
	/// A TCP client of a TelreTor network server at HostName:PortNumber. Send writes one text message
	/// (one line) and hands the server's ack to a callback.
	/// </summary>
	public abstract class TelreTorNetworkClientBase : TelreTorNetworkClassBase
	{
		/// <summary>
		/// Milliseconds to wait for the connection.
		/// </summary>
		private const int ConnectTimeout = 3000;

		/// <summary>
		/// Milliseconds to wait for the ack of a sent message.
		/// </summary>
		private const int AckTimeout = 3000;

		private string _hostName = string.Empty;
		private TcpClient _client = null;
		private StreamReader _reader = null;
		private StreamWriter _writer = null;
		private object _sendLock = new object();

		public TelreTorNetworkClientBase()
		{
		}

		~TelreTorNetworkClientBase()
		{
			Disconnect();
		}

		/// <summary>
		/// Name or address of the server.
		/// </summary>
		public string HostName
		{
			get { return _hostName; }
			set { _hostName = value; }
		}

		public bool IsConnected
		{
			get
			{
				TcpClient client = _client;
				return client != null && client.Connected;
			}
		}

		/// <summary>
		/// Connects to HostName:PortNumber.
		/// </summary>
		/// <returns>Success, AlreadyConnected, HostNotFound, ServerNotAvailable (refused), Timeout or Error.</returns>
		public ConnectResult Connect()
		{
			ConnectResult result = new ConnectResult();
			if (IsConnected)
			{
				result.Status = ConnectStatus.AlreadyConnected;
				return result;
			}

			IPAddress address = null;
			try
			{
				foreach (IPAddress addr in Dns.GetHostAddresses(this.HostName))
				{
					if (addr.AddressFamily == AddressFamily.InterNetwork)
					{
						address = addr;
						break;
					}
				}
			}
			catch (Exception e)
			{
				result.Error = e;
			}
			if (address == null)
			{
				result.Status = ConnectStatus.HostNotFound;
				if (result.Error == null)
					result.Error = TelreTorNetworkException.Create("Host not found: " + this.HostName);
				return result;
			}

			TcpClient client = new TcpClient(AddressFamily.InterNetwork);
			try
			{
				IAsyncResult ar = client.BeginConnect(address, this.PortNumber, null, null);
				if (!ar.AsyncWaitHandle.WaitOne(ConnectTimeout))
				{
					client.Close();
					result.Status = ConnectStatus.Timeout;
					result.Error = TelreTorNetworkException.Create("Connection timeout: " + this.HostName);
					return result;
				}
				client.EndConnect(ar);
			}
			catch (SocketException e)
			{
				client.Close();
				result.Status = (e.SocketErrorCode == SocketError.ConnectionRefused) ? ConnectStatus.ServerNotAvailable : ConnectStatus.Error;
				result.Error = e;
				return result;
			}
			catch (Exception e)
			{
				client.Close();
				result.Status = ConnectStatus.Error;
				result.Error = e;
				return result;
			}

			NetworkStream stream = client.GetStream();
			_reader = new StreamReader(stream, MessageEncoding);
			_writer = new StreamWriter(stream, MessageEncoding);
			_writer.AutoFlush = true;
			_client = client;

			result.Status = ConnectStatus.Success;
			return result;
		}

		public void Disconnect()
		{
			TcpClient client = _client;
			_client = null;
			_reader = null;
			_writer = null;
			if (client != null)
			{
				client.Close();
			}
		}

		/// <summary>
		/// Sends a message and waits, on another thread, for its ack. The callback is then called
		/// once: with the ack and isfinished set, or with isTimeout set when no ack came in time or
		/// the connection failed.
		/// </summary>
		public void Send(string message, AckMessageCallback callback)
		{
			Thread t = new Thread(delegate()
			{
				string ack = null;
				lock (_sendLock)
				{
					try
					{
						TcpClient client = _client;
						StreamWriter writer = _writer;
						StreamReader reader = _reader;
						if (client != null && writer != null && reader != null)
						{
							client.ReceiveTimeout = AckTimeout;
							writer.Write(message + MessageTerminator);
							ack = reader.ReadLine();
						}
					}
					catch
					{
						ack = null;
					}
				}

				if (callback != null)
				{
					if (ack != null)
						callback(message, ack.TrimEnd('\r'), true, false);
					else
						callback(message, string.Empty, false, true);
				}
			});
			t.IsBackground = true;
			t.Name = GetType().Name + " send";
			t.Start();
		}
	}
}
