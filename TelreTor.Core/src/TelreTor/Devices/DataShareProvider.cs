/*
 * Holds the building, floor, room, password and room-server host name for the application in one
 * shared instance, so other code reads and writes the same values. LoadPwdConfig copies the stored
 * password configuration into these fields, and SavePwdConfig writes them back through the config
 * manager. Setting the properties changes only memory until SavePwdConfig is called.
 */
using TelreTor.Configs;
using System.Xml.Serialization;

namespace TelreTor.Devices
{
    public class DataShareProvider
    {
        private string _currentBuilding = "";
        private string _currentFloor = "";
        private string _currentRoom = "";
        /// <summary>
        /// Starts with a non-empty value rather than "" and keeps it until LoadPwdConfig finds a
        /// configuration to replace it.
        /// </summary>
        private string _currentPwd = "001";

        private string _roomServerHostName = "";

        public DataShareProvider()
            : base()
        {
        }

        ~DataShareProvider()
        {

        }

        private static DataShareProvider _instance = null;
        /// <summary>
        /// Creates the shared instance on first access and returns that same object on every later
        /// call.
        /// </summary>
        public static DataShareProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(DataShareProvider))
                    {
                        _instance = new DataShareProvider();
                    }
                }
                return DataShareProvider._instance;
            }
        }
        public void LoadPwdConfig()
        {
            PasswordConfig config = TelreTorConfigManager.Instance.Default.Password;
            // A missing Password section triggers a full reload of the settings, and the lookup
            // runs once more.
            if(config == null)
            {
                TelreTorConfigManager.Instance.LoadSettings();
                config = TelreTorConfigManager.Instance.Default.Password;
            }
            // If the section is still missing after the reload, all four fields keep their current
            // values.
            if (config != null)
            {
                this._currentBuilding = config.Building;
                this._currentFloor = config.Floor;
                this._currentRoom = config.Room;
                this._currentPwd = config.Password;
            }
        }

        public void SavePwdConfig()
        {
            PasswordConfig config = TelreTorConfigManager.Instance.Default.Password;
            if (config == null)
            {
                TelreTorConfigManager.Instance.LoadSettings();
                config = TelreTorConfigManager.Instance.Default.Password;
            }
            // When no configuration can be found even after reloading, nothing is saved.
            if (config != null)
            {
                config.Building = CurrentBuilding;
                config.Floor = CurrentFloor;
                config.Room = CurrentRoom;
                config.Password = CurrentPwd;

                // The edited config object is the one the manager returned, so its copy changes
                // before it is passed back for saving.
                TelreTorConfigManager.Instance.SavePasswordConfig(config);
            }
        }

        public string CurrentBuilding
        {
            get { return _currentBuilding; }
            set { _currentBuilding = value; }
        }

        public string CurrentFloor
        {
            get { return _currentFloor; }
            set { _currentFloor = value; }
        }

        public string CurrentRoom
        {
            get { return _currentRoom; }
            set { _currentRoom = value; }
        }

        public string CurrentPwd
        {
            get { return _currentPwd; }
            set { _currentPwd = value; }
        }

        public string RoomServerHostName
        {
            get { return _roomServerHostName; }
            set { _roomServerHostName = value; }
        }
    }
}
