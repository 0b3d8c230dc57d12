/*
 * Contract for a server with a port, start and shutdown, an answering switch, a password, and
 * calls that register, unregister and query a room and password at a named host.
 */
namespace TelreTor.Networks
{
	public enum ServerRegisterStatus
	{
		None,
		Success,
		ConnectTimeout,
		AlreadyExist,
		Error,
		InvalidParameter,
		/// <summary>
		/// The aliases share values, so ConnectionError follows as 6 and Check is 7.
		/// </summary>
		Added = Success,
		HasBeenTaken = AlreadyExist,
		TimedOut = ConnectTimeout,
		InvalidArgument = InvalidParameter,
		ConnectionError,
		Check,
	}


	public interface IPhase2ServerManager
	{
		int PortNumber { get; set; }
		void Start();
		void Shutdown();
		void EnableAnswering();
		void DisableAnswering();
		void SetPassword(string pwd);
		bool IsEnable { get; }

		ServerRegisterStatus RegisterPwd(string roomServerHostName, string room, string pwd);
		void UnregisterPwd(string roomServerHostName, string room, string pwd);
		string Query(string roomServerHostName, string room, string pwd);
	}
}
