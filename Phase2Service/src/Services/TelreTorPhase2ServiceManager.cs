using TelreTor.Networks;

namespace TelreTor.Services
{
    /// <summary>
    /// The Phase-2 server manager the plug-in hands to the host: a TelreTorPhase2Server behind
    /// IPhase2ServerManager.
    /// </summary>
    public class TelreTorPhase2ServiceManager : IPhase2ServerManager
    {
        private TelreTorPhase2Server _server = new TelreTorPhase2Server();

        public TelreTorPhase2ServiceManager()
        {
        }

        public int PortNumber
        {
            get { return _server.PortNumber; }
            set { _server.PortNumber = value; }
        }

        public void Start()
        {
            _server.Start();
        }

        public void Shutdown()
        {
            _server.Shutdown();
        }

        public void EnableAnswering()
        {
            _server.EnableAnswering();
        }

        public void DisableAnswering()
        {
            _server.DisableAnswering();
        }

        public void SetPassword(string pwd)
        {
            _server.SetPassword(pwd);
        }

        public bool IsEnable
        {
            get { return _server.IsEnable; }
        }

        /// <summary>
        /// Registers the class password with the room server.
        /// </summary>
        /// <returns>Added; HasBeenTaken is not told apart (the room server only answers OK or FL),
        /// so a refused register comes back as ConnectionError, like a failed connection.</returns>
        public ServerRegisterStatus RegisterPwd(string roomServerHostName, string room, string pwd)
        {
            ClassRegisterResult result = _server.RegisterPwd(roomServerHostName, room, pwd);
            if (result == null)
                return ServerRegisterStatus.Error;

            switch (result.Status)
            {
                case ClassRegisterStatus.Success:
                    return ServerRegisterStatus.Added;
                case ClassRegisterStatus.AlreadyExist:
                    return ServerRegisterStatus.HasBeenTaken;
                case ClassRegisterStatus.ConnectTimeout:
                    return ServerRegisterStatus.TimedOut;
                case ClassRegisterStatus.InvalidParameter:
                    return ServerRegisterStatus.InvalidArgument;
                case ClassRegisterStatus.CommunicationError:
                case ClassRegisterStatus.HostNotFound:
                    return ServerRegisterStatus.ConnectionError;
                default:
                    return ServerRegisterStatus.Error;
            }
        }

        public void UnregisterPwd(string roomServerHostName, string room, string pwd)
        {
            _server.UnregisterPwd(roomServerHostName, room, pwd);
        }

        public string Query(string roomServerHostName, string room, string pwd)
        {
            return _server.Query(roomServerHostName, room, pwd);
        }
    }
}
