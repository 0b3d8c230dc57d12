/*
 * Fixed error strings for room server queries: connection error, timeout and general error.
 */
namespace TelreTor.Networks
{
	public class RoomQueryConsts
	{
		public static string CommunicationError = "ROOM_SERVER_CONNETION_ERROR";
		public static string RoomServerTimeout = "ROOM_SERVER_TIMEOUT";
		public static string RoomServerError = "ROOM_SERVER_ERROR";

		public RoomQueryConsts()
		{
		}
	}
}
