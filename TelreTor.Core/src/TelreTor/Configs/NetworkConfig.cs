/*
 * Holds the room server host name and a flag for whether a local room server is used, both
 * editable under the Information category.
 */
using System.ComponentModel;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	public class NetworkConfig
	{
		#region Members
		private bool _usedLocalRoomServer;
		/// <summary>
		/// Starts as an empty string; Assign and the setter store whatever they are given,
		/// including null.
		/// </summary>
		private string _roomServerHostName = string.Empty;

		/// <summary>
		/// 
		/// </summary>
		public static readonly NetworkConfig Default = new NetworkConfig( ConfigConsts.DEFAULT_ROOMSERVER, false );
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public NetworkConfig() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="roomServerHostName"></param>
		/// <param name="usedLocalRoomServer"></param>
		public NetworkConfig( string roomServerHostName, bool usedLocalRoomServer )
			: this() {
			// The host name comes first and the flag second, matching Default, which uses
			// ConfigConsts.DEFAULT_ROOMSERVER with the flag off.
			Assign( roomServerHostName, usedLocalRoomServer );
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="roomServerHostName"></param>
		/// <param name="usedLocalRoomServer"></param>
		public void Assign( string roomServerHostName, bool usedLocalRoomServer ) {
			// Both values are replaced together, and the host name is stored without any check on
			// its form.
			_roomServerHostName = roomServerHostName;
			_usedLocalRoomServer = usedLocalRoomServer;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets/sets room server host name." )]
		public string RoomServerHostName {
			get {
				return _roomServerHostName;
			}
			set {
				_roomServerHostName = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets/sets used local room server." )]
		public bool UsedLocalRoomServer {
			// False in a parameterless instance, the same as in Default.
			get {
				return _usedLocalRoomServer;
			}
			set {
				_usedLocalRoomServer = value;
			}
		}
		#endregion
	}
}
