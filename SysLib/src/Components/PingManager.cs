using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Threading;

using SysLib.Networks;
using SysLib.Reflection;

namespace SysLib.Components
{
	/// <summary>
	/// Pings a list of hosts in rounds on a background thread: a round starts at Start and then
	/// every Interval milliseconds until Stop. Each round raises PingProcessStart, OnReply once per
	/// host in list order, then PingProcessFinished. Events reach a control's handlers on the
	/// control's thread (DelegateInvoker).
	/// </summary>
	[ToolboxItem(true)]
	public class PingManager : Component
	{
		/// <summary>
		/// How long one host may take to answer, in milliseconds.
		/// </summary>
		private const int PingTimeout = 1000;

		private readonly List<string> _hosts = new List<string>();
		private int _interval = 30000;
		private Thread _thread;
		private ManualResetEvent _stopEvent;

		public PingManager()
		{
		}

		#region Hosts
		/// <summary>
		/// Adds a host name or address; a blank name or one already listed is ignored.
		/// </summary>
		public void Add(string hostName)
		{
			if (hostName == null || hostName.Trim().Length <= 0)
				return;
			hostName = hostName.Trim();
			lock (_hosts)
			{
				if (_hosts.Contains(hostName))
					return;
				_hosts.Add(hostName);
			}
			RaiseEvent(HostListChanged, this, EventArgs.Empty);
		}

		public void Remove(string hostName)
		{
			bool removed;
			lock (_hosts)
			{
				removed = _hosts.Remove(hostName);
			}
			if (removed)
				RaiseEvent(HostListChanged, this, EventArgs.Empty);
		}

		public void Clear()
		{
			lock (_hosts)
			{
				_hosts.Clear();
			}
			RaiseEvent(HostListChanged, this, EventArgs.Empty);
		}

		/// <summary>
		/// A copy of the host list, in the order the hosts were added.
		/// </summary>
		public string[] GetHosts()
		{
			lock (_hosts)
			{
				return _hosts.ToArray();
			}
		}
		#endregion

		#region Start and Stop
		/// <summary>
		/// Starts the rounds; does nothing while they are already running.
		/// </summary>
		public void Start()
		{
			if (_thread != null)
				return;
			_stopEvent = new ManualResetEvent(false);
			_thread = new Thread(new ParameterizedThreadStart(Run));
			_thread.IsBackground = true;
			_thread.Name = "PingManager";
			_thread.Start(_stopEvent);
		}

		/// <summary>
		/// Stops the rounds; a round under way ends after the host being pinged.
		/// </summary>
		public void Stop()
		{
			if (_thread == null)
				return;
			_stopEvent.Set();
			_thread = null;
		}

		private void Run(object state)
		{
			ManualResetEvent stopEvent = (ManualResetEvent)state;
			do
			{
				PingHosts(stopEvent);
			}
			while (!stopEvent.WaitOne(_interval));
		}

		private void PingHosts(ManualResetEvent stopEvent)
		{
			RaiseEvent(PingProcessStart, this, EventArgs.Empty);
			using (Ping ping = new Ping())
			{
				foreach (string host in GetHosts())
				{
					if (stopEvent.WaitOne(0))
						break;
					PingReply reply = null;
					try
					{
						reply = ping.Send(host, PingTimeout);
					}
					catch (Exception ex)
					{
						ExceptionManager.Instance.Report("Ping " + host + " failed.", ex, ExceptionMode.Ignore, GetType(), System.Reflection.MethodBase.GetCurrentMethod());
					}
					RaiseEvent(OnReply, this, new PingResponseEventArgs(host, reply));
				}
			}
			RaiseEvent(PingProcessFinished, this, EventArgs.Empty);
		}

		private void RaiseEvent(Delegate del, params object[] args)
		{
			if (del == null)
				return;
			DelegateInvoker.Invoke(del, args);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Stop();
			base.Dispose(disposing);
		}
		#endregion

		#region Properties and Events
		/// <summary>
		/// Milliseconds between the start of one round's wait and the next round.
		/// </summary>
		[Category("Ping"), Description("Get/Set milliseconds between ping rounds."), DefaultValue(30000)]
		public int Interval
		{
			get { return _interval; }
			set { _interval = value; }
		}

		[Category("Ping"), Description("Occurs for each host's reply.")]
		public event PingResponseEventHandler OnReply;

		[Category("Ping"), Description("Occurs when a host is added or removed.")]
		public event EventHandler HostListChanged;

		[Category("Ping"), Description("Occurs when a round of pings starts.")]
		public event EventHandler PingProcessStart;

		[Category("Ping"), Description("Occurs when a round of pings has finished.")]
		public event EventHandler PingProcessFinished;
		#endregion
	}
}
