/*
 * Runs the WiFi data platform as a singleton service: starting it creates a phase 2 server manager
 * from a factory, sets its port, subscribes to the shared phase 2 event service, starts the server
 * and at once raises one group acknowledgement. Register and answer notifications are filtered by
 * license and class password, stamped with the local clock and a fixed serial number, and
 * re-raised as RegisterArrived and AnswerArrived; an item-clear notification re-raises the group
 * acknowledgement. Shutdown unsubscribes, stops and drops the server, and the answering switches
 * and Server property pass through to the manager while it exists.
 */
#define OUTPUT_DEBUG_MESSAGE

// Wifi data platform service
using System;
using System.Reflection;

using System.Net.Sockets;

using SysLib.Services;
using SysLib.Utils;
using SysLib.Networks;
using SysLib.Reflection;


using TelreTor.License;
using TelreTor.Utils;

using TelreTor.Devices;
using TelreTor.Configs;
using TelreTor.Services;

using System.Globalization;

namespace TelreTor.Networks {
    #region For WiFi Data Platform Using Phase 2 Protocol

    public class Phase2DataService : ServiceBase
    {
        /// <summary>
        /// Every event raised by this service carries this serial number as the device serial.
        /// </summary>
        public static string Phase2SerialNumber = "MCP20SVR";  // WiFi 2.0 Serial Number

        DateTime dt = DateTime.Now;

		#region Singleton

        private static Phase2DataService _instance = null;

        /// <summary>
        /// Created lazily on first access; the lock wraps only the construction.
        /// </summary>
        public static Phase2DataService Instance
        {
            get 
            {
                if (_instance == null)
                {
					lock (typeof(Phase2DataService))
					{
						_instance = new Phase2DataService();
					}
                }
                return _instance;
            }
        }

        private Phase2DataService()
            : base()
        {
        }

        ~Phase2DataService()
        {
            this.Shutdown();
        }

		#endregion Singleton

        IPhase2ServerManager phase2Server = null;

        #region Utils

            private void Info(string msg, MethodBase method)
            {
                Type t = GetType();
                SysLib.DebugManager.Instance.Info(msg, t, method);
            }

			private void Err(string msg, Exception err, MethodBase method)
			{
				Type t = GetType();
				SysLib.ExceptionManager.Instance.Report(msg, err, SysLib.ExceptionMode.ErrorBox, t, method);
			}

			/// <summary>
			/// Each Raise helper builds its event args only when at least one handler is
			/// subscribed, so with no listeners the arrival is dropped without effect.
			/// </summary>
			private void RaiseGroupArrivedEvent(string dateTime, string serialNumber, int model, int subModel,
				string group, uint qty)
			{
				if (GroupArrived != null)
				{
					GroupArrivedEventArgs e = new GroupArrivedEventArgs();
                    e.ArrivedDateTime = dateTime;
					e.SerialNumber = serialNumber;
					e.iModel = model;
					e.iSubModel = subModel;
					e.Group = group;
					e.Qty = qty;

					DelegateInvoker.Invoke(GroupArrived, this, e);
				}
			}

			private void RaiseRegisterArrivedEvent(string dateTime, string serialNumber, int model, int subModel,
				string group, string addr, string gender, string id, string name)
			{
				if (RegisterArrived != null)
				{
					RegisterArrivedEventArgs e = new RegisterArrivedEventArgs();

					e.ArrivedDateTime = dateTime;
					e.SerialNumber = serialNumber;
					e.iModel = model;
					e.iSubModel = subModel;
					e.Group = group;
					e.Address = addr;
					e.Gender = gender;
					e.ID = id;
					e.Name = name;

                    DelegateInvoker.Invoke(RegisterArrived, this, e);
				}
			}

			private void RaiseAnswerArrivedEvent(string dateTime, string serialNumber, int model, int subModel,
				string group, string addr, string answer)
			{
				if (AnswerArrived != null)
				{
					AnswerArrivedEventArgs e = new AnswerArrivedEventArgs();

					e.ArrivedDateTime = dateTime;
					e.SerialNumber = serialNumber;
					e.iModel = model;
					e.iSubModel = subModel;
					e.Group = group;
					e.Address = addr;
					e.Answer = answer;

                    DelegateInvoker.Invoke(AnswerArrived, this, e);
				}
			}

		#endregion Utils

        #region Phase2 Server Init/Release

            private void InitPhase2Server()
            {
                MethodBase m = MethodInfo.GetCurrentMethod();

                Info("Init Phase2 Server", m);

                // Initialization happens only while no manager exists, so a second start without a
                // release does not subscribe the handlers twice.
                if (phase2Server == null)
                {
                    // Create Server
                    phase2Server = Phase2ManagerFactory.Instance.Create();

                    // If the factory returns null nothing is hooked or started and phase2Server
                    // stays null, so EnableAnswering and DisableAnswering do nothing and Server
                    // returns null until a later start succeeds.
                    if (phase2Server != null)
                    {
                        Info("Phase2 Server Manager created", m);

                        // Set Server Port Number
                        phase2Server.PortNumber = TelreTorNetworkConsts.Phase2ServerPortNumber;

                        // Hook Phase2DataService
                        TelreTorPhase2EventService.Instance.OnRegister += new TelreTorPhase2ItemChangedEventHander(Instance_OnRegister);
                        TelreTorPhase2EventService.Instance.OnAnswer += new TelreTorPhase2ItemChangedEventHander(Instance_OnAnswer);
                        TelreTorPhase2EventService.Instance.OnItemClear += new EventHandler(Instance_OnItemClear);

                        // Start
                        phase2Server.Start();
                    }
                    else
                    {
                        Info("Phase2 Server Manager cannot created", m);
                    }
                }
            }

            /// <summary>
            /// Handlers are detached and the server stopped only if a manager exists, but the field
            /// is cleared either way, leaving the service ready for a fresh InitPhase2Server.
            /// </summary>
            private void ReleasePhase2Server()
            {
                MethodBase m = MethodInfo.GetCurrentMethod();

                Info("Release Phase2 Server", m);
                if (phase2Server != null)
                {
                    // Unhook Phase2DataService
                    TelreTorPhase2EventService.Instance.OnRegister -= new TelreTorPhase2ItemChangedEventHander(Instance_OnRegister);
                        TelreTorPhase2EventService.Instance.OnAnswer -= new TelreTorPhase2ItemChangedEventHander(Instance_OnAnswer);
                        TelreTorPhase2EventService.Instance.OnItemClear -= new EventHandler(Instance_OnItemClear);

                    phase2Server.Shutdown();
                }

                // Release Object
                phase2Server = null;

            }

            /// <summary>
            /// Raises a synthetic group acknowledgement with fixed values: this service's serial,
            /// model 2, sub-model 0, group "N" and quantity 9999, timestamped now in yyyy/MM/dd
            /// HH:mm:ss.fff form. It runs once at start and again on every item clear.
            /// </summary>
            private void UpdatePhase2GroupAck()
            {
                string dateTime = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

                string serialNumber = Phase2SerialNumber;
                int model = 2;
                int subModel = 0;
                string group = "N";
                uint qty = 9999;

                MethodBase m = MethodInfo.GetCurrentMethod();

                Info("Phase2 Server Manager Raise Group Ack", m);

                RaiseGroupArrivedEvent(dateTime, serialNumber, model, subModel, group, qty);
            }

        #endregion Phase2 Server Init/Release

        #region Event Hook

            /// <summary>
            /// A register notification passes only if the WiFi Service license has not expired and
            /// its class password equals the current shared password; otherwise it is dropped
            /// without any event.
            /// </summary>
            void Instance_OnRegister(object sender, TelreTorPhase2Info value)
            {                
				string svrName = "WiFi Service";

				TelreTorLicenseValidateResult r = new TelreTorLicenseValidateResult();
				LicenseService.Instance.Verify(svrName, r, true);
				if (r.IsExpired) return;

                // prevent server http : dormitory, if BE class not using Pwd94, prevent server and phase 2 both register
                if (value.ClassPassword != TelreTor.Devices.DataShareProvider.Instance.CurrentPwd) return;

				// Because when phase 2, can not get real datetime so using system datetime
				string dateTime = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

				// send to main terminal(ir).
				string serialNumber = Phase2SerialNumber;
				int model = 2;
				int subModel = 0;
				string group = value.Group;
				string addr = value.Address.ToString();
				string gender = value.Gender.ToString();
                string id = value.CardID;
				// Both name parts are trimmed and joined with one space, e.g. " X " and "Y " give
				// "X Y"; an empty last name still leaves a trailing space.
				string name = value.FirstName.Trim() + " " + value.LastName.Trim();

				RaiseRegisterArrivedEvent(dateTime, serialNumber, model, subModel, group, addr, gender, id, name);
			}

            /// <summary>
            /// Applies the same license and password filter as Instance_OnRegister, then forwards
            /// group, address and answer with the fixed serial, model 2 and sub-model 0.
            /// </summary>
            void Instance_OnAnswer(object sender, TelreTorPhase2Info value)
			{
				string svrName = "WiFi Service";

				TelreTorLicenseValidateResult r = new TelreTorLicenseValidateResult();
				LicenseService.Instance.Verify(svrName, r, true);
				if (r.IsExpired) return;

                // prevent server http : dormitory, if BE class not using Pwd94, prevent server and phase 2 both register
                if (value.ClassPassword != TelreTor.Devices.DataShareProvider.Instance.CurrentPwd) return;


				// Because when phase 2, can not get real datetime so using system datetime
				string dateTime = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

				string serialNumber = Phase2SerialNumber;
				const int model = 2;
				const int subModel = 0;
				string group = value.Group;
				string addr = value.Address.ToString();
				string answer = value.Answer;
				
				RaiseAnswerArrivedEvent(dateTime, serialNumber, model, subModel, group, addr, answer);
			}

			void Instance_OnItemClear(object sender, System.EventArgs e)
			{
				UpdatePhase2GroupAck();
			}

        #endregion Event Hook

        /// <summary>
        /// Tracks whether OnStart has run, not whether a server manager was actually created, so
        /// the state reads Started even when the factory returned null.
        /// </summary>
        bool _isStarted = false;

        protected override ServiceState GetServiceState()
        {
            if (_isStarted)
                return ServiceState.Started;
            return ServiceState.Stopped;
        }
        /// <summary>
        /// The group acknowledgement is raised after InitPhase2Server whether or not a manager was
        /// created.
        /// </summary>
        protected override void OnStart()
        {
            _isStarted = true;

            InitPhase2Server();
            // Start...
            UpdatePhase2GroupAck();
        }
        protected override void OnShutdown()
        {
            // The flag is cleared before release, so the state already reports Stopped while the
            // server is being shut down.
            _isStarted = false;
            ReleasePhase2Server();
        }

		#region Extended Methods

        /// <summary>
        /// Both answering switches are ignored while no manager exists.
        /// </summary>
        public void EnableAnswering()
        {
            if (phase2Server != null)
                phase2Server.EnableAnswering();
        }

        public void DisableAnswering()
        {
            if (phase2Server != null)
                phase2Server.DisableAnswering();
        }

        /// <summary>
        /// Returns null before start, after shutdown, or when creation failed.
        /// </summary>
        public IPhase2ServerManager Server
        {
            get
            {
                return this.phase2Server;
            }
        }

		#endregion Extended Methods

        public event GroupArrivedEventHandler GroupArrived;

        public event RegisterArrivedEventHandler RegisterArrived;

        public event AnswerArrivedEventHandler AnswerArrived;

    }
    #endregion For WiFi Data Platform Using Phase 2 Protocol


}
