/*
 * Connects device, database and runtime events to the shared QAModel and to the UI, as a lazily
 * created single instance. OnStart subscribes to the database, timer, device manager and
 * QAService, and OnShutdown removes those handlers in reverse order. Group, register and answer
 * acknowledgements update QAModel.Instance registers and write them to the database. Each change
 * then raises a broker event at once, or in Queue cache mode adds to a counter that the timer tick
 * flushes at most every 500 ms. Play and pause record the playing slide and its start time, and
 * answers count only while that slide is the model's last played one. Public maintenance calls
 * edit registers and teams, then end with RefreshModel, which raises the full event set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using SysLib;
using SysLib.Networks;
using SysLib.Services;
using SysLib.Security;
using TelreTor.Devices;
using TelreTor.Models;
using TelreTor.Domains;
using TelreTor.Networks;
using TelreTor.Forms;
	
namespace TelreTor.Services
{
    /// <summary>
    /// Data broker service.
    /// </summary>
    public class DataBroker : ServiceBase
    {
		#region Field Members
		
		/// <summary>
		/// Created on the first read of Instance; every later read returns this same object.
		/// </summary>
		private static DataBroker _instance = null;
		/// <summary>
		/// Counts registers added or updated by acks since the last finished device scan;
		/// Instance_FinishedScanning resets it and raises RegisterFlushing once if it was above
		/// zero.
		/// </summary>
		private int _registerInQueue = 0;
		/// <summary>
		/// Holds a clone of the slide taken at play and is cleared at pause; while it is null or
		/// differs from QAModel's last played slide, answer acks are ignored.
		/// </summary>
		private QuestionSlide _currentPlaySlide = null;
		/// <summary>
		/// Time of day when play began; InternalPause subtracts it and Instance_OnAnswerAck passes
		/// it to Registers.Update along with each answer.
		/// </summary>
		private TimeSpan start;
		/// <summary>
		/// Holds an elapsed duration, not a time of day: play at 10:00:05.0 and pause at 10:00:17.5
		/// leave 12.5 seconds here.
		/// </summary>
		private TimeSpan stop;
		
		#endregion
		
		#region Singleton Access
		
		/// <summary>
		/// Gets the instance of data broker.
		/// </summary>
		public static DataBroker Instance
		{
			get
			{
				// The first read creates the broker; any read after that skips creation and
				// returns the stored instance.
				if (_instance == null)
				{
					lock (typeof(DataBroker))
					{
						_instance = new DataBroker();
					}
				}
				return _instance;
			}
		}
		
		#endregion
		
		#region Constructor Members
		
		/// <summary>
		/// DataBroker constructor.
		/// </summary>
		private DataBroker()
		{
		}
		
		/// <summary>
		/// DataBroker destructor.
		/// </summary>
		~DataBroker()
		{
			// The finalizer routes through the base Shutdown, which in this class leads to
			// OnShutdown and the removal of handlers.
			this.Shutdown();
		}
		
		#endregion
		
		#region Init/Release Event Members

		/// <summary>
		/// Init TelreTorDatabase events.
		/// </summary>
		private void InitDatabaseEvents()
		{
            // A connect reloads registers, question and answers and refreshes the model; the
            // disconnect handler does nothing.
            TelreTorDatabase.Instance.OnConnected += Instance_OnConnected;
            TelreTorDatabase.Instance.OnDisconnected += Instance_OnDisconnected;
		}
		
		/// <summary>
		/// Release TelreTorDatabase events.
		/// </summary>
		private void ReleaseDatabaseEvents()
		{
            TelreTorDatabase.Instance.OnDisconnected -= Instance_OnDisconnected;
            TelreTorDatabase.Instance.OnConnected -= Instance_OnConnected;
		}
		
		/// <summary>
		/// Init DeviceManager events.
		/// </summary>
		private void InitDevieManagerEvents()
		{
			// The timer tick only flushes Queue-mode counters; the device events bring group,
			// register and answer data.
			TimerService.Instance.Tick += Instance_Tick;
            DeviceManager.Instance.FinishedScanning += Instance_FinishedScanning;
            DeviceManager.Instance.OnGroupAck += Instance_OnGroupAck;
            DeviceManager.Instance.OnRegisterAck += Instance_OnRegisterAck;
            DeviceManager.Instance.OnAnswerAck += Instance_OnAnswerAck;
            DeviceManager.Instance.PasswordChanged += Instance_PasswordChanged;
		}
		
		/// <summary>
		/// Release DeviceManager events.
		/// </summary>
		private void ReleaseDevieManagerEvents()
		{
            DeviceManager.Instance.PasswordChanged -= Instance_PasswordChanged;
            DeviceManager.Instance.FinishedScanning -= Instance_FinishedScanning;
            DeviceManager.Instance.OnGroupAck -= Instance_OnGroupAck;
            DeviceManager.Instance.OnRegisterAck -= Instance_OnRegisterAck;
            DeviceManager.Instance.OnAnswerAck -= Instance_OnAnswerAck;
			TimerService.Instance.Tick -= Instance_Tick;
		}
		
		/// <summary>
		/// Init QAService events.
		/// </summary>
		private void InitQAServiceEvents()
		{
			// Runtime status drives device play and pause, and a model change starts a full
			// re-sync into the answer monitor windows.
			QAService.Instance.RuntimeStatusChanged += Instance_RuntimeStatusChanged;
			QAService.Instance.ModelChanged += Instance_ModelChanged;
		}
		
		/// <summary>
		/// Release QAService events.
		/// </summary>
		private void ReleaseQAServiceEvents()
		{
			QAService.Instance.ModelChanged -= Instance_ModelChanged;
			QAService.Instance.RuntimeStatusChanged -= Instance_RuntimeStatusChanged;
		}		

		#endregion
		
		#region ServiceBase implements
		
		/// <summary>
		/// Log for service information.
		/// </summary>
		private void Info(string message, MethodBase callingMethod)
		{
			// Passes the runtime type so that log entries are filed under the broker's class.
			Type type = this.GetType();
			DebugManager.Instance.Info(message, type, callingMethod);
		}
		
		/// <summary>
		/// Log for service error.
		/// </summary>
		private void Err(string message, MethodBase callingMethod)
		{
			Type type = this.GetType();
			ExceptionManager.Instance.Report(message, type, callingMethod);
		}
		
		/// <summary>
		/// Log for service error.
		/// </summary>
		private void Err(Exception ex, MethodBase callingMethod)
		{
			Type type = this.GetType();
			ExceptionManager.Instance.Report(ex, type, callingMethod);
		}
		
		/// <summary>
		/// Log for service error.
		/// </summary>
		private void Err(string message, Exception ex, MethodBase callingMethod)
		{
			Type type = this.GetType();
			ExceptionManager.Instance.Report(message, ex, type, callingMethod);
		}		
		
		/// <summary>
		/// Returns the state of service.
		/// </summary>
		/// <returns></returns>
		protected override ServiceState GetServiceState()
		{
			// The broker's state is the FTDI device service's state, so it reports Started
			// whenever that service does.
			return FTDIDeviceService.Instance.State;
		}
		
		/// <summary>
		/// Service need write start() here.
		/// </summary>
		protected override void OnStart()
		{
			// Nothing is handled until this runs, because all subscriptions are made here and not
			// in the constructor.
			InitDatabaseEvents();
			InitDevieManagerEvents();
			InitQAServiceEvents();
		}
		
		/// <summary>
		/// Service need write shutdown() here.
		/// </summary>
		protected override void OnShutdown()
		{
			// Handlers are detached in the reverse order of OnStart, with QAService first and the
			// database last.
			ReleaseQAServiceEvents();
			ReleaseDevieManagerEvents();
			ReleaseDatabaseEvents();
		}
		#endregion
		
		#region Property Members
		
		/// <summary>
		/// Nesting counter: each LockEvents needs a matching UnlockEvents. While it is above zero,
		/// every Raise helper except RaisePasswordChanged returns without raising.
		/// </summary>
		private int _lockEvents = 0;
		/// <summary>
		/// Gets the event of data broker is lock or not.
		/// </summary>
		public bool IsEventsLock
		{
			get
			{
				return (_lockEvents > 0);
			}
		}
		
		/// <summary>
		/// Locks the events of data broker.
		/// </summary>
		public void LockEvents()
		{
			lock (this)
			{
				_lockEvents++;
			}
		}
		
		/// <summary>
		/// Unlocks the events of data broker.
		/// </summary> 
		public void UnlockEvents()
		{
			// Unlocking an already unlocked broker changes nothing, so an extra UnlockEvents
			// cannot make the count negative.
			if (_lockEvents == 0)
				return;

			lock (this)
			{
				_lockEvents--;
			}
			
			// Holds the floor at zero if the count was changed between the check above and the
			// decrement.
			if (_lockEvents < 0)
				_lockEvents = 0;
		}
		
		/// <summary>
		/// Gets the started status for the service.
		/// </summary>
		public bool IsStarted
		{
			// Uses the same source as GetServiceState, so this is true exactly when the device
			// service is Started.
			get { return (FTDIDeviceService.Instance.State == SysLib.Services.ServiceState.Started);}
		}
		
		#region TestingMode member
		
		/// <summary>
		/// When true, SyncQuestion, SyncRegisters and SyncAnswers load nothing, so the model keeps
		/// whatever it holds already.
		/// </summary>
		private bool _TestingMode = false;
		/// <summary>
		/// Gets/sets the testing mode for broker.
		/// </summary>
		public bool TestingMode
		{
			get
			{
				return _TestingMode;
			}
			set
			{
				if (_TestingMode != value)
				{
					_TestingMode = value;
				}
			}
		}
		#endregion
		
		#endregion
		
		#region Event Members
		
		private void Instance_RuntimeStatusChanged(object sender, EventArgs e)
		{
			// Only Play and Pause act; any other runtime status is ignored.
			if (QAService.Instance.RuntimeStatus == RuntimeStatus.Play)
			{
				this.InternalPlay();
			}
			else if (QAService.Instance.RuntimeStatus == RuntimeStatus.Pause)
			{
				this.InternalPause();
			}
		}
		
		private void Instance_ModelChanged(object sender, EventArgs e)
		{
			OnModelChanged();
		}
		
		/// <summary>
		/// Raises BeginSyncModel, reloads question and answers, and gives the broker and runtime
		/// manager to each of the three monitor windows that implement IBrokerForm. It then
		/// refreshes the model and raises FinishedSyncModel.
		/// </summary>
		private void OnModelChanged()
		{
			RaiseBeginSyncModel();

			// The runtime manager is read before SyncModel runs, and that same object is passed to
			// every window's Setup.
			IQAServiceManager manager = QAModel.Instance.RuntimeManager;

			SyncModel();
			
			bool hasModel = true;
			ITelreTorWindow win1 = (WindowService.Instance[WindowType.AnswerMonitor]);
			if (win1 != null && win1 is IBrokerForm)
			{
				IBrokerForm form = win1 as IBrokerForm;
				if (form != null)
				{
					// An exception from one window's Setup is swallowed, so the other windows and
					// the final refresh still run.
					try
					{
						form.Broker = this;
						form.Setup(manager, hasModel);
					}
					catch
					{
					}
				}
			}
			
			ITelreTorWindow win2 = (WindowService.Instance[WindowType.AnswerMonitor2]);
			if (win2 != null && win2 is IBrokerForm)
			{
				IBrokerForm form = win2 as IBrokerForm;
				if (form != null)
				{
					try
					{
						form.Broker = this;
						form.Setup(manager, hasModel);
					}
					catch
					{
					}
				}
			}

			ITelreTorWindow win6 = (WindowService.Instance[WindowType.AMOnly]);
			if (win6 != null && win6 is IBrokerForm)
			{
				IBrokerForm form = win6 as IBrokerForm;
				if (form != null)
				{
					try
					{
						form.Broker = this;
						form.Setup(manager, hasModel);
					}
					catch
					{
					}
				}
			}
			
			// RefreshModel raises the full set of model, group, register and statistic events
			// between the Begin and Finished events.
			RefreshModel();
			
			RaiseFinishedSyncModel();
		}
		
		private void SyncModel()
		{
			SyncQuestion();
			SyncAnswers();
		}
		
		/// <summary>
		/// Writes only when the register is flagged as needing a save and the database is
		/// connected. A RegisterID of 0 means the row is not stored yet, so it is inserted;
		/// otherwise it is updated.
		/// </summary>
		private void SaveRegister(QARegister reg)
		{
			if (reg == null)
				return;
			if (reg.NeedToSaveRegister && TelreTorDatabase.Instance.IsConnected)
			{
				if (reg.DbRegister.RegisterID == 0)
				{
					TelreTorDatabase.Instance.DbManager.Insert<TelreTor.Domains.Register>(reg.DbRegister);
				}
				else
				{
					TelreTorDatabase.Instance.DbManager.Update<TelreTor.Domains.Register>(reg.DbRegister);
				}
			}
		}
		
		private void SaveAnswer(QARegister reg)
		{
			if (reg == null)
				return;
			// The register row is inserted first if it is missing, even when no answer is saved,
			// so the answer row has a stored register.
			if (reg.DbRegister.RegisterID == 0 && TelreTorDatabase.Instance.IsConnected)
			{
				TelreTorDatabase.Instance.DbManager.Insert<TelreTor.Domains.Register>(reg.DbRegister);
			}
			if (reg.NeedToSaveAnswer && TelreTorDatabase.Instance.IsConnected)
			{
				// The current slide's answer count goes into the answer row to show which round of
				// the question it belongs to.
				int answerNo = QAModel.Instance.CurrentSlide.CurrentAnswerTimes;
				
				if (answerNo <= 0)
				{
					System.Console.WriteLine("Not allow.");
				}
				
				// An AnswerID of 0 marks a new answer row to insert; any other value updates the
				// existing row.
				if (reg.DbAnswer.AnswerID == 0)
				{
					reg.DbAnswer.AnswerNo = answerNo;
					// A register that holds a different question row is first updated from the
					// current slide, and its QuestionRowID is then copied into the answer row, so
					// the saved answer refers to the current question.
					if (QAModel.Instance.CurrentSlide.QuestionRowID != reg.QuestionRowID)
					{
						reg.Update(QAModel.Instance.CurrentSlide);
					}
					if (reg.DbAnswer.QuestionRowID != reg.QuestionRowID)
					{
						reg.DbAnswer.QuestionRowID = reg.QuestionRowID;
					}
					TelreTorDatabase.Instance.DbManager.Insert<TelreTor.Domains.Answer>(reg.DbAnswer);
				}
				else
				{
					if (reg.DbAnswer.AnswerNo != answerNo)
					{
						reg.DbAnswer.AnswerNo = answerNo;
					}
					if (QAModel.Instance.CurrentSlide.QuestionRowID != reg.QuestionRowID)
					{
						reg.Update(QAModel.Instance.CurrentSlide);
					}
					if (reg.DbAnswer.QuestionRowID != reg.QuestionRowID)
					{
						reg.DbAnswer.QuestionRowID = reg.QuestionRowID;
					}
					TelreTorDatabase.Instance.DbManager.Update<TelreTor.Domains.Answer>(reg.DbAnswer);
				}
			}
			
			// The answer is checked against the model whether or not anything was saved, including
			// while the database is disconnected.
			QAModel.Instance.CheckAnswer(reg);
		}

		/// <summary>
		/// Time of the last flush of queued events; Instance_Tick compares against it.
		/// </summary>
		DateTime _lastRegisterEventRaised = DateTime.Now;
        void Instance_Tick(object sender, EventArgs e)
        {
        	// Flushes only when more than 500 ms have passed; with a 100 ms tick, for example,
        	// that is about every sixth tick.
        	if ((DateTime.Now - _lastRegisterEventRaised).TotalMilliseconds > 500)
        	{
        		// Read before the Raise calls below, because they reset both counters to zero.
        		bool needToUpdateStatistic = (_registerCollectionChangeCnt > 0) || (_registerPropertyChangeCnt != 0);
        		// Non-forced calls raise only if changes are pending, and the counters grow only
        		// in Queue mode, so in Immediate mode this usually raises nothing.
        		RaiseRegisterCollectionChangedEvent(false);
        		RaiseRegisterPropertyChangedEvent(false);
        		if (needToUpdateStatistic)
        		{
        			QAModel.Instance.RebuildStatisticModel();
        			RaiseStatisticModelChanged();
        		}
        		_lastRegisterEventRaised = DateTime.Now;
        	}
        }
		
		/// <summary>
		/// Pending register-collection changes in Queue mode: a group ack adds its Qty, and each
		/// added register or answer adds 1.
		/// </summary>
		private uint _registerCollectionChangeCnt = 0;
		/// <summary>
		/// A group change always forces a register collection event as well, since new groups come
		/// with their own registers.
		/// </summary>
		private void RaiseGroupCollectionChanged()
        {
			if (this.IsEventsLock == true)
				return;
			
			if (this.GroupCollectionChanged != null)
			{
				SysLib.Reflection.DelegateInvoker.Invoke(this.GroupCollectionChanged, this, EventArgs.Empty);
			}
			RaiseRegisterCollectionChangedEvent(true);
        }
        private void RaiseRegisterCollectionChangedEvent(bool force)
        {
        	if (this.IsEventsLock == true)
				return;
        	
			// With force set, the event is raised even when nothing is pending; either way the
			// counter is reset before listeners run.
			if ((_registerCollectionChangeCnt != 0) || force)
			{
				lock(this)
				{
					_registerCollectionChangeCnt = 0;
				}
				if (this.RegisterCollectionChanged != null)
					SysLib.Reflection.DelegateInvoker.Invoke(this.RegisterCollectionChanged, this, EventArgs.Empty);
				// Pumps messages after raising so that windows can repaint before the next device
				// event is handled.
				PumpMessage();
			}
        }
        
        /// <summary>
        /// Pending changes to existing registers in Queue mode; each Updated register or answer ack
        /// adds 1.
        /// </summary>
        private uint _registerPropertyChangeCnt = 0;
        private void RaiseRegisterPropertyChangedEvent(bool force)
        {
        	if (this.IsEventsLock == true)
				return;

			if ((_registerPropertyChangeCnt != 0) || force)
			{
				lock (this)
				{
					_registerPropertyChangeCnt = 0;
				}
				if (this.RegisterPropertyChanged != null)
					SysLib.Reflection.DelegateInvoker.Invoke(RegisterPropertyChanged, this, EventArgs.Empty);
				PumpMessage();
			}
        }
        
        private void RaisePasswordChanged()
        {
        	if (this.PasswordChanged != null)
				SysLib.Reflection.DelegateInvoker.Invoke(PasswordChanged, this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Immediate raises collection or property events per ack; Queue only counts them and
        /// leaves raising to Instance_Tick.
        /// </summary>
        private DataCacheMode _cacheMode = DataCacheMode.Immediate;
        /// <summary>
        /// Gets/sets the register caching mode.
        /// </summary>
        public DataCacheMode CacheMode
        {
        	get
        	{
        		return _cacheMode;
        	}
        	set
        	{
        		_cacheMode = value;
        	}
        }

        /// <summary>
        /// StatisticChanged follows QAModel.UpdateStatistic, while StatisticModelChanged follows
        /// RebuildStatisticModel; the two are raised separately.
        /// </summary>
        private void RaiseStatisticChanged()
        {
        	if (this.IsEventsLock == true)
				return;

			if (this.StatisticChanged != null)
			{
				SysLib.Reflection.DelegateInvoker.Invoke(StatisticChanged, this, EventArgs.Empty);
			}
        }
        
        /// <summary>
        /// Raised by the tick flush, by answer acks outside Queue mode, and at the end of
        /// RefreshModel.
        /// </summary>
        private void RaiseStatisticModelChanged()
        {
        	if (this.IsEventsLock == true)
				return;
        	
        	if (this.StatisticModelChanged != null)
			{
				SysLib.Reflection.DelegateInvoker.Invoke(StatisticModelChanged, this, EventArgs.Empty);
			}
        }
        
        private void RaiseRegisterFlushing()
        {
        	if (this.IsEventsLock == true)
				return;

			if (this.RegisterFlushing != null)
			{
				SysLib.Reflection.DelegateInvoker.Invoke(RegisterFlushing, this, EventArgs.Empty);
			}
        }
        
        private void RaiseModelChanged()
        {
        	if (this.IsEventsLock == true)
				return;

			if (this.ModelChanged != null)
			{
				SysLib.Reflection.DelegateInvoker.Invoke(ModelChanged, this, EventArgs.Empty);
			}
        }
        
        private void RaiseBeginSyncModel()
        {
        	if (this.IsEventsLock == true)
				return;

			if (this.BeginSyncModel != null)
			{
				SysLib.Reflection.DelegateInvoker.Invoke(BeginSyncModel, this, EventArgs.Empty);
			}
        }
        
        private void RaiseFinishedSyncModel()
        {
        	if (this.IsEventsLock == true)
				return;

			if (this.FinishedSyncModel != null)
			{
				SysLib.Reflection.DelegateInvoker.Invoke(FinishedSyncModel, this, EventArgs.Empty);
			}
        }
        
        /// <summary>
        /// Recalculates only when the model flags its statistics as stale, passing false, whereas
        /// the public UpdateStatistic passes true.
        /// </summary>
        private void CheckForUpdateStatistic()
        {
        	if (QAModel.Instance.Statistics.NeedToRecalculate)
        	{
        		QAModel.Instance.UpdateStatistic(false);
        		RaiseStatisticChanged();
        		PumpMessage();
        	}
        }
        
        /// <summary>
        /// Gets the slide that is playing because of data broker generate events!
        /// </summary>
        private QuestionSlide Current
		{
			get
			{
				return _currentPlaySlide;
			}
		}
        
        /// <summary>
        /// A null slide clears the record. A different slide is cloned so that later edits to the
        /// model's slide do not change it, and the same slide is left as is. Play of slide A stores
        /// a clone of A, and a second play of A keeps that clone.
        /// </summary>
        private void ChangeCurrentPlaySlide(QuestionSlide slide)
        {
        	if (_currentPlaySlide == null || !_currentPlaySlide.IsSameSlide(slide))
			{
        		if (slide == null)
        		{
        			_currentPlaySlide = null;
        			return;
        		}
        		_currentPlaySlide = slide.Clone(true);
			}
        }
        
        /// <summary>
        /// On the thread of the message loop this processes pending Windows messages, so UI and device
        /// events can re-enter the broker in the middle of a handler; on a device thread it does nothing.
        /// </summary>
        void PumpMessage()
        {
        	ApplicationManager.DoEvents();
        }
        
        void InternalPlay()
        {
        	// Play acts only when the device mode is not All, and pause only when it is not
        	// Register.
        	if (DeviceManager.Instance.Mode != EnableMode.All)
			{
				ChangeCurrentPlaySlide(QAModel.Instance.CurrentSlide);
				DeviceManager.Instance.Play();

				// Recorded after the devices start playing; answer acks and InternalPause both use
				// it.
				start = DateTime.Now.TimeOfDay;
			}
        }
        
        void InternalPause()
        {
        	if (DeviceManager.Instance.Mode != EnableMode.Register)
			{
				ChangeCurrentPlaySlide(null);
				DeviceManager.Instance.Pause();

				// Clearing the current slide first means answer acks that arrive after the pause
				// are dropped.
				stop = DateTime.Now.TimeOfDay - start;
				
				// Three integer digits and three decimals: 12.5 seconds gives "012.500" and 125.25
				// gives "125.250".
				string elapsedSeconds = stop.TotalSeconds.ToString("000.000");
				// The time is stored only when both CheckVersions and GetQuestion return an object
				// for the current question row.
				if(TelreTorDatabase.Instance.CheckVersions(QAModel.Instance.CurrentSlide.QuestionRowID) != null) {
					if (TelreTorDatabase.Instance.GetQuestion(QAModel.Instance.CurrentSlide.QuestionRowID) != null) {
						// TimerType 0 stores the measured play time; any other type stores the
						// slide's configured TimeInSecond.
						if (QAModel.Instance.CurrentSlide.TimerType == 0) {
							TelreTorDatabase.Instance.UpdateQt(elapsedSeconds, QAModel.Instance.CurrentSlide.QuestionRowID);
						} else {
							TelreTorDatabase.Instance.UpdateQt( QAModel.Instance.CurrentSlide.TimeInSecond.ToString(), QAModel.Instance.CurrentSlide.QuestionRowID);
						}
					}
				}
			}
        }
        
        /// <summary>
        /// Rebuilds groups from the current devices, raises group events if a new group appeared,
        /// rechecks statistics and, if registers changed since the last scan, raises
        /// RegisterFlushing.
        /// </summary>
        void Instance_FinishedScanning(object sender, EventArgs e)
        {
			bool hasNewGroup = false;
        	
			if (DeviceManager.Instance.Devices != null)
			{
                TelreTorDevice[] rcvs = null; 
                
                // The loop runs over an array taken once instead of the live device collection.
                rcvs = DeviceManager.Instance.Devices.ToArray();
                
				QAModel.Instance.Groups.BeginInitDevices();
				ItemUpdateMode mode = ItemUpdateMode.None;
				foreach (TelreTorDevice rcv in rcvs)
				{
					QAModel.Instance.Groups.Update(rcv.Group, rcv.DeviceSerialNumber, rcv.HasErrors, out mode);
				}
				// EndInitDevices reports whether the updates above created a group that did not
				// exist before.
				hasNewGroup = QAModel.Instance.Groups.EndInitDevices();
			}
			
			if (hasNewGroup)
			{
				RaiseGroupCollectionChanged();
				PumpMessage();
			}
			
			CheckForUpdateStatistic();
			
			// The counter is cleared before RegisterFlushing is raised, so registers that arrive
			// during the event count toward the next scan.
			if (_registerInQueue > 0)
			{
				lock (this)
				{
					_registerInQueue = 0;
				}
				RaiseRegisterFlushing();
			}
        }
        
        void Instance_OnGroupAck(object sender, GroupAckEventArgs e)
        {
        	MethodBase mth = MethodBase.GetCurrentMethod();
			this.Info("Data Broker Received Group Ack", mth);
			
        	// Acks that are null or for group "#" are ignored; a Qty of 9999 or more is also
        	// ignored after logging.
        	if (e == null)
        		return;
        	if (e.Group == "#")
        		return;
        	
        	if (e.Qty < 9999)
        	{
	        	PumpMessage();
	        	bool regUpdated = false;
	        	ItemUpdateMode mode = ItemUpdateMode.None;
	        	// Addresses run from 1 to Qty as two-digit text: 1 becomes "01" and 12 stays "12".
	        	// Only addresses missing from the model are created.
	        	for (int idx = 1; idx <= e.Qty; idx++)
				{
					QARegister reg = QAModel.Instance.Registers.Find(e.Group, idx.ToString("D2"));
	        		if (reg == null)
	        		{
	        			QAModel.Instance.Registers.Update(e.Group, idx.ToString("D2"), out mode);
	        			if (regUpdated == false)
	        				regUpdated = true;
	        			lock (this)
						{
							_registerInQueue++;
						}
	        		}
				}
				if (regUpdated == true)
				{
		        	RaiseRegisterCollectionChangedEvent(true);
		        	PumpMessage();
				}
				else
				{
					// When no register was new, Queue mode adds the whole Qty as pending (Qty 30
					// adds 30); Immediate mode raises the collection event at once.
					if (_cacheMode == DataCacheMode.Queue)
					{
						lock (this)
						{
							_registerCollectionChangeCnt = _registerCollectionChangeCnt + e.Qty;
						}
					}
					else
					{
						RaiseRegisterCollectionChangedEvent(true);
		        		PumpMessage();
					}
				}
				// Statistics are rechecked even when no register was created.
				CheckForUpdateStatistic();
        	}
        }

        /// <summary>
        /// Registers.Update reports Added, Updated or None; None saves nothing and raises nothing,
        /// and only the statistics check follows.
        /// </summary>
        void Instance_OnRegisterAck(object sender, RegisterAckEventArgs e)
        {
        	MethodBase mth = MethodBase.GetCurrentMethod();
			this.Info("Data Broker Received Register Ack", mth);
			
        	if (e == null)
        		return;
        	PumpMessage();
        	
        	ItemUpdateMode mode = ItemUpdateMode.None;
        	QARegister reg = QAModel.Instance.Registers.Update(e.Group, e.Address, e.IDCard, e.Gender, e.Name, e.ArrivedDateTime, out mode);
        	// A new register is saved and counted as a collection change, while an existing one
        	// that changed counts as a property change.
        	if (mode == ItemUpdateMode.Added)
        	{
				lock (this)
				{
					_registerInQueue++;
				}
				
				SaveRegister(reg);
				
        		if (_cacheMode == DataCacheMode.Queue)
				{
					lock (this)
					{
						_registerCollectionChangeCnt = _registerCollectionChangeCnt + 1;
					}
				}
				else
				{
					RaiseRegisterCollectionChangedEvent(true);
	        		PumpMessage();
				}
        	}
        	else if (mode == ItemUpdateMode.Updated)
        	{
				lock (this)
				{
					_registerInQueue++;
				}
        		
				SaveRegister(reg);
				
        		if (_cacheMode == DataCacheMode.Queue)
				{
					lock (this)
					{
						_registerPropertyChangeCnt = _registerPropertyChangeCnt + 1;
					}
				}
				else
				{
					RaiseRegisterPropertyChangedEvent(true);
	        		PumpMessage();
				}
        	}
			// Runs for every register ack, whatever the update mode was.
			CheckForUpdateStatistic();
        }
        
        void Instance_OnAnswerAck(object sender, AnswerAckEventArgs e)
        {
        	MethodBase mth = MethodBase.GetCurrentMethod();
			this.Info("Data Broker Received Answer Ack", mth);
			
			// Answers count only between play and pause, and only when the slide recorded at play
			// is QAModel's last played slide.
			if (this.Current == null || !this.Current.IsSameSlide(QAModel.Instance.LastPlaySlide))
				return;
			
        	PumpMessage();
        	ItemUpdateMode mode = ItemUpdateMode.None;
        	// The play start time goes into the register update together with the answer and its
        	// arrival time.
        	QARegister reg = QAModel.Instance.Registers.Update(e.Group, e.Address, e.Answer, e.ArrivedDateTime, start, out mode);
        	if (mode == ItemUpdateMode.Added)
        	{
				lock (this)
				{
					_registerInQueue++;
				}
				
				SaveAnswer(reg);
				
        		if (_cacheMode == DataCacheMode.Queue)
				{
					lock (this)
					{
						_registerCollectionChangeCnt = _registerCollectionChangeCnt + 1;
					}
				}
				else
				{
					RaiseRegisterCollectionChangedEvent(true);
	        		PumpMessage();
				}
        	}
        	else if (mode == ItemUpdateMode.Updated)
        	{
				lock (this)
				{
					_registerInQueue++;
				}
				
				SaveAnswer(reg);
				
        		if (_cacheMode == DataCacheMode.Queue)
				{
					lock (this)
					{
						_registerPropertyChangeCnt = _registerPropertyChangeCnt + 1;
					}
				}
				else
				{
					RaiseRegisterPropertyChangedEvent(true);
	        		PumpMessage();
				}
        	}
        	// Queue mode leaves the statistic model to the tick's flush; otherwise each answer
        	// rebuilds it at once.
        	if (_cacheMode != DataCacheMode.Queue && mode != ItemUpdateMode.None)
        	{
        		QAModel.Instance.RebuildStatisticModel();
        		RaiseStatisticModelChanged();
        	}
        	
			// Runs even when no register changed, so a pending recalculation still happens.
			CheckForUpdateStatistic();
        }
        
        void Instance_PasswordChanged(object sender, EventArgs e)
        {
        	RaisePasswordChanged();
        }
        
        /// <summary>
        /// Refreshes questions, groups, registers and answers.
        /// </summary>
        public void RefreshModel()
        {
        	// Reloads the model and updates and rebuilds the statistics before raising any event,
        	// so listeners see final data. All these raises are skipped while events are locked.
        	QAModel.Instance.Refresh();
        	UpdateStatistic();
    		QAModel.Instance.RebuildStatisticModel();
        	RaiseGroupCollectionChanged();
        	RaiseRegisterCollectionChangedEvent(true);
        	RaiseStatisticChanged();
        	RaiseModelChanged();
        	RaiseStatisticModelChanged();
        }
        
        /// <summary>
        /// Updates statistic model.
        /// </summary>
        public void UpdateStatistic()
        {
        	// Passes true, unlike the flag-gated recheck in CheckForUpdateStatistic, which passes
        	// false.
        	QAModel.Instance.UpdateStatistic(true);
        }
        
        /// <summary>
        /// Updates groups.
        /// </summary>
        /// <param name="raiseEvent"></param>
        public void UpdateGroups(bool raiseEvent)
        {
        	// Updates statistics only; the group event is raised just when the caller asks for it.
        	UpdateStatistic();
        	if (raiseEvent)
        	{
        		RaiseGroupCollectionChanged();
        	}
        }
        
		#region Event
		
		/// <summary>
		/// Raised through DelegateInvoker by the private Raise helpers; each one except
		/// PasswordChanged is held back while events are locked.
		/// </summary>
		public event EventHandler GroupCollectionChanged;
		
		public event EventHandler RegisterCollectionChanged;

		public event EventHandler RegisterPropertyChanged;

		public event EventHandler StatisticChanged;

		public event EventHandler StatisticModelChanged;

		public event EventHandler PasswordChanged;
		
		public event EventHandler RegisterFlushing;
		
		public event EventHandler BeginSyncModel;
		
		public event EventHandler FinishedSyncModel;
		
		public event EventHandler ModelChanged;
		
		#endregion
		
        
		#region Event Handle
		
		/// <summary>
		/// Registers are loaded before the question and answers, so loaded answers can attach to
		/// existing registers; RefreshModel then tells the UI.
		/// </summary>
		void Instance_OnConnected(object sender, EventArgs e)
        {
        	SyncRegisters();
        	SyncModel();
        	RefreshModel();
        }
		
        /// <summary>
        /// Nothing resets on disconnect; the save paths simply skip writing while IsConnected is
        /// false.
        /// </summary>
        void Instance_OnDisconnected(object sender, EventArgs e)
        {
        }
		
		/// <summary>
		/// Outside testing mode the model reloads its question data.
		/// </summary>
		private void SyncQuestion()
		{
			if (this.TestingMode == false)
            {
                QAModel.Instance.UpdateQuestion();
			}
		}

		/// <summary>
		/// Replaces the model's registers with the database list; in testing mode the in-memory
		/// registers are kept.
		/// </summary>
		private void SyncRegisters()
		{
			if (this.TestingMode == false)
            {
                List<TelreTor.Domains.Register> lst;
                lst = TelreTorDatabase.Instance.GetRegisters();
                QAModel.Instance.LoadRegisters(lst);
			}
		}

		private void SyncAnswers()
		{
			if (this.TestingMode == false)
            {
				// Events are locked while answers reload so that per-item changes raise nothing.
				// RefreshModel raises the full set afterwards. Events are unlocked even if
				// loading throws.
				LockEvents();
				try
				{
				// Answers load for the current question row and round only; with no question
				// slide, the model's answers are cleared.
				if (QAModel.Instance.CurrentSlide != null && QAModel.Instance.CurrentSlide.IsQuestionSlide)
				{
					string questionId = QAModel.Instance.CurrentSlide.QuestionRowID;
					int answerNo = QAModel.Instance.CurrentSlide.CurrentAnswerTimes;
					List<TelreTor.Domains.Answer> lst;
					lst = TelreTorDatabase.Instance.GetAnswers(questionId, answerNo);
					QAModel.Instance.LoadAnswers(lst);
				}
				else
				{
					QAModel.Instance.ClearAnswers();
				}
				}
				finally
				{
					UnlockEvents();
				}
			}
		}
		
		/// <summary>
		/// Takes a snapshot of every register under the broker lock and clears all of them.
		/// </summary>
		public void ClearAnswers()
        {            
            QARegister[] regs = null;
            lock(this)
            {
            	regs = QAModel.Instance.Registers.ToArray();
            }
            
            // -1 selects the branch that deletes all answers instead of resetting one round.
            ClearAnswers(regs, -1);
        }
		
		public void ClearAnswers(QARegister[] items, int answerNo)
        {
            if (items == null || items.Length == 0)
                return;

            foreach (QARegister item in items)
            {
                // With -1, DeleteAnswers is called with no register arguments; any other number
                // resets only this register's answer for that round.
                if(answerNo == -1){
                    TelreTorDatabase.Instance.DeleteAnswers();
                }
                else {
                    TelreTorDatabase.Instance.ResetAnswer(item.Group, item.Address, answerNo);
                }

                item.ClearAnswer();
                // Each register is cleared and rechecked in memory, and the model is refreshed
                // once after the loop.
                QAModel.Instance.CheckAnswer(item);
            }
			RefreshModel();
        }
		
		/// <summary>
		/// Sets each register's team in memory and writes it to the database by Address alone.
		/// </summary>
		public void AddtoTeams(QARegister[] items, string index)
		{
            if (items == null || items.Length == 0)
                return;

            foreach (QARegister item in items)
            {
                item.Teams = index;
                TelreTorDatabase.Instance.AddtoTeams(item.Address, index);
            }
		}
		
		/// <summary>
		/// Clears the team to an empty string and removes the database entry by both Group and
		/// Address.
		/// </summary>
		public void DeletefromTeams(QARegister[] items)
        {
            if (items == null || items.Length == 0)
                return;

            foreach (QARegister item in items)
            {
                item.Teams = string.Empty;
                TelreTorDatabase.Instance.DeletefromTeams(item.Group, item.Address);
            }
        }
		
		/// <summary>
		/// Passes the bonus first and the team second to UpdateBonus, the reverse of this method's
		/// parameter order.
		/// </summary>
		public void AddtoBonus(string teams, string Bonus)
		{
			TelreTorDatabase.Instance.UpdateBonus(Bonus, teams);
		}
		
		/// <summary>
		/// Every register whose Teams exactly equals Oldteam gets Newteam, in the database by
		/// Address and then in memory.
		/// </summary>
		public void UpdateTeam(string Oldteam, string Newteam)
		{
            QARegister[] regs = null;
            lock(this)
            {
            	regs = QAModel.Instance.Registers.ToArray();
            }
			
            foreach (QARegister item in regs)
            {
            	if(Oldteam == item.Teams)
            	{
            		TelreTorDatabase.Instance.AddtoTeams(item.Address, Newteam);
            		item.Teams = Newteam;
            	}
            }
		}
		
		/// <summary>
		/// Only runs a full RefreshModel.
		/// </summary>
		public void refcombo()
		{
			RefreshModel();
		}
        
        public void DeleteSenders()
        {
            QARegister[] regs = null;
            lock(this)
            {
            	regs = QAModel.Instance.Registers.ToArray();
            }
            
            DeleteSenders(regs);
        }
		public void DeleteSenders(QARegister[] items)
        {
            if (items == null || items.Length == 0)
                return;

            foreach (QARegister item in items)
            {
                // Registers outside groups "N" and "X" stay in the model with blanked details and
                // a reset id; those in "N" or "X" are removed from it. Both kinds are deleted from
                // the database.
                if (item.Group != "N" && item.Group != "X")
                {
                    TelreTorDatabase.Instance.DeleteSender(item.Group, item.Address);

                    item.IDCard = string.Empty;
                    item.Name = string.Empty;
                    item.Gender = "0";
                    item.AnswerText = String.Empty;
                    item.RegisterDateTime = string.Empty;
                    item.ResetId();
                    QAModel.Instance.CheckAnswer(item);
                }
                else
                {
                    TelreTorDatabase.Instance.DeleteSender(item.Group, item.Address);
                    QAModel.Instance.Registers.Remove(item.Group, item.Address);
                }
            }
			RefreshModel();
        }
        
        /// <summary>
        /// Blanks the same fields as DeleteSenders but keeps the id and never removes registers;
        /// the database reset gets the answer number.
        /// </summary>
        public void Unregisters(QARegister[] items, int answerNo)
        {
            if (items == null || items.Length == 0)
                return;

            foreach (QARegister item in items)
            {
                TelreTorDatabase.Instance.ResetSender(item.Group, item.Address, answerNo);
                item.IDCard = string.Empty;
                item.Name = string.Empty;
                item.Gender = "0";
                item.AnswerText = String.Empty;
                item.RegisterDateTime = string.Empty;
                QAModel.Instance.CheckAnswer(item);
            }
            RefreshModel();
        }
        #endregion
        #endregion
    }
}
