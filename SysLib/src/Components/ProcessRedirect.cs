/*
 * Runs an external executable hidden, with its standard input, output and error redirected, and
 * exchanges text lines with it. Start blocks the caller in a polling loop until the run ends. Each
 * pass writes any command queued by Send, pumps Windows messages with Application.DoEvents, then
 * sleeps. Output lines arrive on the asynchronous read callback and are passed to OnReceived
 * subscribers. A run ends when an OnVerify handler marks a sent command as exit, when Shutdown is
 * called, when the child exits by itself, or on an exception; CleanUp then raises OnStopping,
 * kills and disposes the process, clears it, and raises OnStopped.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using SysLib.Reflection;

namespace SysLib.Components
{
	public class ProcessRedirect : Component
	{
		/// <summary>
		/// Set by CleanUp and Shutdown so the polling loop in StartProcess stops on its next check.
		/// </summary>
		private bool _exit;
		/// <summary>
		/// Non-null only while a run is active; Start, the property setters and IsRunning all test
		/// it.
		/// </summary>
		private Process p;
		/// <summary>
		/// A single pending-command slot: Send overwrites it, the loop empties it, and an empty
		/// string means nothing to send.
		/// </summary>
		private string _currCommand = string.Empty;
		/// <summary>
		/// True only while OnReceived handlers run; the loop then sleeps 10 ms instead of 50 ms.
		/// </summary>
		private bool _updating;

		private string _executableName = string.Empty;
		private string _args = string.Empty;

		#region Constructor and Destructor
		public ProcessRedirect()
		{
		}
		~ProcessRedirect()
		{
		}
		#endregion

		#region Process main logic
		private void StartProcess()
		{
			StartProcess("");
		}
		private void StartProcess( string initialInputCommand )
		{
			if ( p != null )
			{
				return;
			}

			// OnStart is raised before the Process object exists, so IsRunning is still false
			// inside its handlers.
			DoStartProcess();
			// Reset because the previous run's CleanUp left it true, which would end the new loop
			// at once.
			_exit = false;

			string str = string.Format( "Starting process : {0} {1}", _executableName, _args );
			DebugManager.Instance.Info( str, GetType(), System.Reflection.MethodBase.GetCurrentMethod() );
			p = new Process();

			ProcessStartInfo info = new ProcessStartInfo( _executableName );
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			info.CreateNoWindow = true;
			info.WindowStyle = ProcessWindowStyle.Hidden;

			if ( _args != string.Empty )
			{
				info.Arguments = _args;
			}

			p.StartInfo = info;
			p.OutputDataReceived += new DataReceivedEventHandler( p_OutputDataReceived );
			p.Start();

			// Output lines now arrive asynchronously through p_OutputDataReceived, separate from
			// the loop below. The error stream is read too, and dropped, so a child that writes
			// much to it does not block on a full pipe.
			p.BeginOutputReadLine();
			p.BeginErrorReadLine();

			string initInputCommand = initialInputCommand;
			while ( ( p != null ) && !p.HasExited && !_exit )
			{
				try
				{
					// A command queued by Send before Start goes first; the initial command then
					// fills the slot on a later pass.
					if ( _currCommand == string.Empty && initInputCommand != string.Empty )
					{
						_currCommand = initInputCommand;
						initInputCommand = string.Empty;
					}

					if ( _currCommand != string.Empty )
					{
						string cmd = _currCommand;
						_currCommand = string.Empty;
						// WriteLine adds its own terminator, so the child receives the command
						// followed by one empty line.
						p.StandardInput.WriteLine(cmd + Environment.NewLine );

						// The exit command is written first, and then CleanUp kills the child if
						// it has not yet exited.
						if ( IsExitCommand( cmd ) )
						{
							CleanUp();
						}
					}

					// Keeps a calling UI thread responsive so its handlers can call Send or
					// Shutdown while Start is still blocked here.
					Application.DoEvents();
					if ( _updating == false )
					{
						Thread.Sleep( 50 );
					}
					else
					{
						Thread.Sleep( 10 );
					}
				}
				catch (Exception ex)
				{
					// The exception is only reported; after cleanup, Start returns normally to its
					// caller.
					ExceptionManager.Instance.Report( "Start detected exception.", ex, ExceptionMode.Ignore, GetType(), System.Reflection.MethodBase.GetCurrentMethod() );
					CleanUp();
					break;
				}
			}

			// A process that ended by itself is released as the exit command releases it, once
			// its last output lines have been passed on.
			if ( p != null && p.HasExited )
			{
				p.WaitForExit();
				CleanUp();
			}
		}
		/// <summary>
		/// OnStopping runs while the process is still set. The finally block clears it and raises
		/// OnStopped even if Kill or Dispose throws.
		/// </summary>
		private void CleanUp()
		{
			try
			{
				DoCleanupProcess();

				_exit = true;
				if ( !p.HasExited ) p.Kill();
				p.Dispose();
			}
			catch (Exception ex)
			{
				ExceptionManager.Instance.Report("CleanUp detected exception.", ex, ExceptionMode.Ignore, GetType(), System.Reflection.MethodBase.GetCurrentMethod() );
			}
			finally
			{
				p = null;
				DoProcessStopped();
			}
		}
		/// <summary>
		/// Runs on a thread other than the one in the loop; at the end of the stream the data is
		/// null and no event is raised.
		/// </summary>
		private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			StringBuilder builder = new StringBuilder();
			if ( !string.IsNullOrEmpty( e.Data ) )
			{
				try
				{
					builder.Append( e.Data );
					DoReceivedText( e.Data );
				}
				catch (Exception ex)
				{
					ExceptionManager.Instance.Report("Output Data Received detected exception.", ex, ExceptionMode.Ignore, GetType(), System.Reflection.MethodBase.GetCurrentMethod() );
				}
			}

			Application.DoEvents();
		}
		/// <summary>
		/// Does nothing when there are no subscribers; otherwise passes the delegate and arguments
		/// to DelegateInvoker.
		/// </summary>
		private void RaiseEvent( Delegate del, params object[] args )
		{
			if ( del == null )
			{
				return;
			}
			SysLib.Reflection.DelegateInvoker.Invoke(del, args);
		}

		/// <summary>
		/// Returns false when nothing subscribes to OnVerify. A handler that sets IsExit for, say,
		/// "exit" ends the run after that line is sent.
		/// </summary>
		private bool IsExitCommand( string input )
		{
			bool bRetVal = false;

			if ( OnVerify != null )
			{
				ProcessVerifyEventArgs args = new ProcessVerifyEventArgs( input );
				RaiseEvent( OnVerify, this, args );
				if ( args != null )
				{
					bRetVal = args.IsExit;
				}
			}

			return bRetVal;
		}
		private void DoStartProcess()
		{
			if ( OnStart != null )
			{
				RaiseEvent(OnStart, this, EventArgs.Empty );
			}
		}
		private void DoCleanupProcess()
		{
			if ( OnStopping != null )
			{
				RaiseEvent(OnStopping, this, EventArgs.Empty );
			}
		}
		private void DoProcessStopped()
		{
			if ( OnStopped != null )
			{
				RaiseEvent(OnStopped, this, EventArgs.Empty );
			}
		}
		private void DoReceivedText( string text )
		{
			if ( text == string.Empty )
			{
				return;
			}

			_updating = true;
			if ( this.OnReceived != null)
			{
				ProcessReceivedEventArgs args = new ProcessReceivedEventArgs( text );
				RaiseEvent( OnReceived, this, args );
			}
			_updating = false;
		}
		#endregion

		#region public
		/// <summary>
		/// Start redirect process.
		/// </summary>
		public void Start()
		{
			// Does nothing if a run is active or if the executable name is blank after trimming.
			if ( p != null )
			{
				return;
			}

			if ( _executableName.Trim() == string.Empty)
			{
				return;
			}

			StartProcess();
		}
		/// <summary>
		/// Start redirect process. input initial command after process background begin running.
		/// </summary>
		/// <param name="initCommand">initial input command.</param>
		public void Start( string initCommand )
		{
			if ( p != null )
			{
				return;
			}

			if ( _executableName.Trim() == string.Empty)
			{
				return;
			}

			StartProcess( initCommand );
		}
		/// <summary>
		/// Shutdown process.
		/// </summary>
		public void Shutdown()
		{
			// Stops a run from outside the loop; the loop sees p as null or _exit as true on its
			// next check.
			CleanUp();
			_exit = true;
		}
		/// <summary>
		/// Picked up within about one loop pass; a second Send before that replaces the first
		/// command.
		/// </summary>
		public void Send( string command )
		{
			_currCommand = command;
		}
		#endregion

		[Browsable( false )]
		public bool IsRunning
		{
			get { return p != null; }
		}

		#region Process Command property. Component's property ( design time and runtime )
		[Category( "Process" )]
		[Description( "Get/Set Executable File's Name or Command like cmd, ping, etc." )]
		public string ExecutableName
		{
			get{ return _executableName; }
			set
			{
				// Ignored while a run is active, so a change applies only from the next Start.
				if ( p != null )
				{
					return;
				}
				if ( _executableName != value )
				{
					_executableName = value;
				}
			}
		}
		[Category( "Process" )]
		[Description( "Get/Set Command line argument." )]
		public string Arguments
		{
			get{ return _args; }
			set
			{
				// Ignored while running, like ExecutableName; an empty value starts the executable
				// without arguments.
				if ( p != null )
				{
					return;
				}
				if ( _args != value )
				{
					_args = value;
				}
			}
		}

		#endregion

		#region Process Redirect Events
		[Category( "Process" )]
		[Description( "OnReceived event. occur when process is redirect it's output stream." )]
		public event ProcessReceivedEventHandler OnReceived;

		[Category( "Process" )]
		[Description( "OnStart event. occur when process is about to start." )]
		public event EventHandler OnStart;

		[Category( "Process" )]
		[Description( "OnStopping event. occur when process is about to stop." )]
		public event EventHandler OnStopping;

		[Category( "Process" )]
		[Description( "OnStopped event. occur when process is stoped." )]
		public event EventHandler OnStopped;

		[Category( "Process" )]
		[Description( "OnVerify event. occur when process request to verify input command." )]
		public event ProcessVerifyEventHandler OnVerify;
		#endregion
	}
}
