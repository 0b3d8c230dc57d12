namespace TelreTor.Networks
{
	/// <summary>
	/// Fixed TCP port numbers of the room (class) server and the Phase-2 server.
	/// </summary>
	public class TelreTorNetworkConsts
	{
		public const int RoomServerPortNumber = 18520;
		public const int Phase2ServerPortNumber = 18521;

		public TelreTorNetworkConsts()
		{
		}
	}
}
