namespace TelreTor.Devices
{
    /// <summary>
    /// Two plain data carriers describe a notification, one about a numbered USB device and one
    /// about a network server. Each reports a status text and whether the operation failed. Neither
    /// derives from EventArgs. Their strings start empty rather than null, and IsFailed starts
    /// false until it is set.
    /// </summary>
    public class USBNotifyEventArgs
    {
        private int _deviceNumber;
        private string _serialNumber = string.Empty;
        private string _status = string.Empty;
        /// <summary>
        /// Defaults to false, so a notice reads as successful unless a sender sets it.
        /// </summary>
        private bool _isFailed;

        public USBNotifyEventArgs()
            : base()
	    {}

        ~USBNotifyEventArgs()
        {

        }

        public int DeviceNumber
        {
            get { return _deviceNumber; }
            set { _deviceNumber = value; }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public bool IsFailed
        {
            get { return _isFailed; }
            set { _isFailed = value; }
        }
    }

    public class NetworkNotifyEventArgs
    {
        private string _serverName = string.Empty;
        private string _status = string.Empty;
        private bool _isFailed;

        public NetworkNotifyEventArgs()
            : base()
	    {}

        ~NetworkNotifyEventArgs()
        {

        }

        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }
        
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public bool IsFailed
        {
            get { return _isFailed; }
            set { _isFailed = value; }
        }
    }
}
