using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TelreTor.Networks
{
	/// <summary>
	/// A TCP server on PortNumber. Each text message a client sends (one per line) is run through
	/// the Processer, and the reply it builds is sent back; a message with no result gets no reply.
	/// </summary>
	public abstract class TelreTorNetworkServerBase : TelreTorNetworkClassBase
	{
		private ProtocolProcesser _processer = null;
		private TcpListener _listener = null;
		private Thread _acceptThread = null;
		private List<TcpClient> _clients = new List<TcpClient>();
		private volatile bool _running = false;

		public TelreTorNetworkServerBase()
		{
		}

		/// <summary>
		/// Handles the messages; messages are handled one at a time.
		/// </summary>
		public ProtocolProcesser Processer
		{
			get { return _processer; }
			set { _processer = value; }
		}

		public bool IsRunning
		{
			get { return _running; }
		}

		/// <summary>
		/// Starts listening on PortNumber. When the port cannot be opened the server stays stopped
		/// (IsRunning is false).
		/// </summary>
		public void Start()
		{
			lock (this)
			{
				if (_running)
					return;

				TcpListener listener = new TcpListener(IPAddress.Any, this.PortNumber);
				try
				{
					listener.Start();
				}
				catch (SocketException e)
				{
					System.Diagnostics.Trace.WriteLine(string.Format("{0}: cannot listen on port {1}: {2}", GetType().Name, this.PortNumber, e.Message));
					return;
				}

				_listener = listener;
				_running = true;

				_acceptThread = new Thread(new ParameterizedThreadStart(AcceptClients));
				_acceptThread.IsBackground = true;
				_acceptThread.Name = GetType().Name;
				_acceptThread.Start(listener);
			}
		}

		/// <summary>
		/// Calls OnShutdown, then stops listening and closes the client connections.
		/// </summary>
		public void Shutdown()
		{
			lock (this)
			{
				if (!_running)
					return;

				_running = false;

				OnShutdown();

				if (_listener != null)
				{
					_listener.Stop();
				}
				_listener = null;
				_acceptThread = null;

				lock (_clients)
				{
					foreach (TcpClient client in _clients)
					{
						client.Close();
					}
					_clients.Clear();
				}
			}
		}

		/// <summary>
		/// Called when the server shuts down, before the connections are closed.
		/// </summary>
		protected virtual void OnShutdown()
		{
		}

		private void AcceptClients(object value)
		{
			TcpListener listener = (TcpListener)value;
			while (_running)
			{
				TcpClient client = null;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch
				{
					// The listener was stopped.
					break;
				}

				lock (_clients)
				{
					if (!_running)
					{
						client.Close();
						break;
					}
					_clients.Add(client);
				}

				Thread t = new Thread(new ParameterizedThreadStart(ServeClient));
				t.IsBackground = true;
				t.Name = GetType().Name + " client";
				t.Start(client);
			}
		}

		private void ServeClient(object value)
		{
			TcpClient client = (TcpClient)value;
			try
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, MessageEncoding);
				StreamWriter writer = new StreamWriter(stream, MessageEncoding);
				writer.AutoFlush = true;

				string line;
				while (_running && (line = reader.ReadLine()) != null)
				{
					line = line.TrimEnd('\r');
					if (line.Length == 0)
						continue;

					string reply = null;
					ProtocolProcesser processer = _processer;
					if (processer != null)
					{
						try
						{
							lock (processer)
							{
								reply = processer.Process(line);
							}
						}
						catch (Exception e)
						{
							// A message that cannot be handled gets no reply.
							System.Diagnostics.Trace.WriteLine(string.Format("{0}: message \"{1}\" failed: {2}", GetType().Name, line, e.Message));
							reply = null;
						}
					}

					if (reply != null)
					{
						writer.Write(reply + MessageTerminator);
					}
				}
			}
			catch
			{
				// The connection was closed or broken.
			}
			finally
			{
				lock (_clients)
				{
					_clients.Remove(client);
				}
				client.Close();
			}
		}
	}
}
