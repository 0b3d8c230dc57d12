using System;
using System.Threading;
using System.Windows.Forms;

using SysLib;
using SysLib.Reflection;
using SysLib.Services;

namespace TelreTor.Services
{
	/// <summary>
	/// 내부적으로 별도로 타이머 시스템을 운영함으로써 각각의 호출들은 이벤트로만 처리하도록 함.
	/// 컴포넌트들을 타이머 객체들을 중복으로 가지게 하거나 인스턴스를 갖지 않도록 함으로써 리소스의 낭비를 막으려고 한 것임.
	/// 그리고 인스턴스들은 하나의 스레드에서 처리하므로 순서대로 동작함으로 타이머가 더욱 정확하게 동작함.
	/// </summary>
	public sealed class TimerService : ServiceBase
	{
		#region Constants

		/// <summary>
		/// 150ms 주기로 Tick 이벤트를 발생시킴.
		/// </summary>
		public const int INTERVAL = 150;

		/// <summary>
		/// 100ms 마다 스레드가 깨어나면서 DoEvents()를 한번 호출함.
		/// </summary>
		public const int SLEEP = 100;
		#endregion

		#region Private Methods

		/// <summary>
		/// 타이머 서비스를 위한 스레드 생성함수
		/// </summary>
		private void CreateTimerThread()
		{
			if (_th == null)
			{
				ThreadStart ts = new ThreadStart(Processing);
				_th = new Thread(ts);
				_th.Priority = ThreadPriority.BelowNormal;
				_th.IsBackground = true;
				_th.Name = "TelreTor Timer Service Thread";
				_th.Start();
			}
		}

		private void Processing()
		{
			// The loop ends when _processing is cleared, the main form is gone or the app is
			// exiting; the thread then frees itself.
			while (_processing)
			{
				if (_th == null) break;
				if (ApplicationManager.Instance.MainForm == null) break;
				if (ApplicationManager.Instance.IsExit) break;
				// Ticks are checked only on each 100 ms wake, so with a 150 ms interval they fire
				// about every 200 ms, not every 150.
				if ((DateTime.Now - _dt).TotalMilliseconds >= INTERVAL)
				{
					// 150 ms 마다 tick 이벤트를 생성하도록 함.
					if (Tick != null)
					{
						DelegateInvoker.Invoke(Tick, this, EventArgs.Empty);
					}
					// The time is taken after the handlers run, so slow handlers push the next
					// tick later.
					_dt = DateTime.Now;
				}
				// 스레드가 지속적인 Change notification Event을 발생시키다보니 PPTClient, TelreTorService 등등에서 제대로 동작을 못함.
				// 해당 문제를 해결하기 위해 DoEvent를 추가함.
				ApplicationManager.DoEvents();
				Thread.Sleep(SLEEP);
			}
			FreeTimerThread();
		}

		/// <summary>
		/// 타이머 스레드를 없애는 함수
		/// </summary>
		private void FreeTimerThread()
		{
			// When called from Processing this aborts the calling thread; the catch resets the
			// abort, so the loop has already exited and the method returns.
			if (_th != null)
			{
				Thread th = null;
				lock (this)
				{
					th = _th;
					_th = null;
				}
				try
				{
					th.Abort();
				}
				catch (ThreadAbortException)
				{
					Thread.ResetAbort();
				}
				finally
				{
					th = null;
				}
			}
			_th = null;
		}
		#endregion

		#region ServiceBase Members

		protected override ServiceState GetServiceState()
		{
			if (_processing)
				return ServiceState.Running;
			return ServiceState.Stop;
		}

		protected override void OnStart()
		{
			_processing = true;
			CreateTimerThread();
		}

		protected override void OnShutdown()
		{
			_processing = false;
			FreeTimerThread();
		}
		#endregion

		#region Events

		public event EventHandler Tick;
		#endregion

		#region Fields
		private static TimerService _instance = null;

		private bool _processing = false;
		private DateTime _dt = DateTime.Now;
		private Thread _th = null;
		#endregion

		#region Constructors
		private TimerService()
		{
		}

		/// <summary>
		/// The finalizer calls Shutdown, which clears _processing so a thread still running stops
		/// on its next pass.
		/// </summary>
		~TimerService()
		{
			Shutdown();
		}
		#endregion

		#region Properties
		public static TimerService Instance
		{
			get
			{
				if (null == _instance)
				{
					lock (typeof(TimerService))
					{
						_instance = new TimerService();
					}
				}
				return _instance;
			}
		}
		#endregion
	}
}
