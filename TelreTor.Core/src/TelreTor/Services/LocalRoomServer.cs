/*
 * Controls an optional local room server as a singleton service: starting it hooks a shared timer,
 * then creates and starts a TelreTorClassServer on the room server port only when the network
 * configuration enables it. While hooked, the timer keeps the Start and Stop entries of the system
 * menu in step with whether the server is running, no more than about once a second. Shutdown
 * stops and drops the server and unhooks the timer, while IsUsedLocalRoomServer and SaveConfig
 * read and persist the enabling flag.
 */
using System;
using System.Timers;

using System.Net;


using SysLib.Services;
using TelreTor.Configs;
using TelreTor.Networks;

namespace TelreTor.Services
{
    public class LocalRoomServer : ServiceBase
    {
        private static LocalRoomServer _instance;

        TelreTorClassServer server;

        public static LocalRoomServer Instance
        {
            get
            {
                if (_instance == null)
                    lock (typeof(LocalRoomServer))
                    {
                        _instance = new LocalRoomServer();
                    }

                return _instance;
            }
        }

        DateTime _lastChecked = DateTime.Now;
        string _localIP = string.Empty;

        private LocalRoomServer()
        {
        }

        ~LocalRoomServer()
        {
            Shutdown();
        }

        /// <summary>
        /// Guards CheckStatus against re-entry while it is updating the menu.
        /// </summary>
        private bool _onChecking = false;

        /// <summary>
        /// Exactly one of the two menu entries is enabled: Stop while the server is running, Start
        /// otherwise, including when no server object exists.
        /// </summary>
        private void CheckStatus()
        {
            if (_onChecking) return;

            _onChecking = true;
            if ((server != null) && server.IsRunning)
            {
                SystemMenuService.Instance.SetEnable(WindowType.StartLocalRoomServer, false);
                SystemMenuService.Instance.SetEnable(WindowType.StopLocalRoomServer, true);
            }
            else
            {
                SystemMenuService.Instance.SetEnable(WindowType.StartLocalRoomServer, true);
                SystemMenuService.Instance.SetEnable(WindowType.StopLocalRoomServer, false);
            }
            _onChecking = false;
        }

        private bool _timerHook = false;

        /// <summary>
        /// Ticks closer than one second apart are ignored; e.g. if the last check was at 10.0 s, a
        /// tick at 10.6 s does nothing and one at 11.2 s updates the menu and resets the mark.
        /// </summary>
        private void Instance_Tick(object sender, EventArgs e)
        {
            if ((DateTime.Now - _lastChecked).TotalSeconds > 1)
            {
                CheckStatus();
                _lastChecked = DateTime.Now;
            }
        }

        public void SaveConfig(bool usedLocalRoomServer)
        {
            TelreTorConfigManager config = TelreTorConfigManager.Instance;

            // Network
            config.Default.Network.UsedLocalRoomServer = usedLocalRoomServer;

            // Network
            config.SaveNetworkConfig(config.Default.Network);
        }

		protected override ServiceState GetServiceState()
		{
			if (Started)
				return ServiceState.Started;
			return ServiceState.Stopped;
		}

        protected override void OnStart()
        {
            // The flag keeps repeated starts from adding the tick handler more than once.
            if (!_timerHook)
            {
                TimerService.Instance.Tick +=new EventHandler(Instance_Tick);
                _timerHook = true;
            }

            // Create Local Server Object
            if (!IsUsedLocalRoomServer)
            {
                // With the configuration disabled no server is created: a running one is shut down
                // and the method returns before CheckStatus.
                if ((server != null) && (server.IsRunning))
                {
                    Shutdown();
                }
                return;
            }

            if (server == null)
            {
                server = new TelreTorClassServer();
            }

            // Try Start
            if ((server != null) && (!server.IsRunning))
            {
                // The port is set before every start, so a stopped server restarts on the
                // configured room port.
                server.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber;
                server.Start();
            }

            CheckStatus();
        }

        protected override void OnShutdown()
        {
            // Release Server Objects
            if (server != null)
            {
                server.Shutdown();
            }
            server = null;

            if (_timerHook)
            {
                TimerService.Instance.Tick -= new EventHandler(Instance_Tick);
                _timerHook = false;
            }

            CheckStatus();
        }

        public bool Started
        {
            get
            {
                return (server != null) && (server.IsRunning);
            }
        }

        /// <summary>
        /// The first non-null local address is cached as text; while the lookup returns null the
        /// name stays empty and is retried on the next read.
        /// </summary>
        public string LocalServerName
        {
            get
            {
                if (string.Empty == _localIP)
                {
                    IPAddress addr = TelreTor.Networks.TelreTorNetworkClassBase.GetLocalAddress();
                    if (addr != null) _localIP = addr.ToString();
                }
                return _localIP;
            }
        }


        /// <summary>
        /// Using Local Class Server
        /// </summary>
        public bool IsUsedLocalRoomServer
        {
            // Settings are loaded if the network section is missing; if it is still null the
            // getter reports false and the setter saves nothing.
            get
            {
                TelreTorConfigManager config = TelreTorConfigManager.Instance;

                if (config.Default.Network == null)
                {
                    TelreTorConfigManager.Instance.LoadSettings();
                }

                // Network
                return (config.Default.Network != null) &&
                       (config.Default.Network.UsedLocalRoomServer);
            }
            set
            {
                TelreTorConfigManager config = TelreTorConfigManager.Instance;

                if (config.Default.Network == null)
                {
                    TelreTorConfigManager.Instance.LoadSettings();
                }

                // Network
                if (config.Default.Network != null)
                {
                    config.Default.Network.UsedLocalRoomServer = value;

                    // Network
                    config.SaveNetworkConfig(config.Default.Network);
                }
            }
        }
    }
}
