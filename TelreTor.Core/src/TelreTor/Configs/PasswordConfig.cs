/*
 * Groups a building, floor, room and password as four independent strings, each editable under the
 * Information category.
 */
using System.ComponentModel;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	public class PasswordConfig
	{
		#region Members
		/// <summary>
		/// All four fields start empty, so a parameterless instance has the same values as Default
		/// without sharing its object.
		/// </summary>
		private string _building = string.Empty;
		private string _floor = string.Empty;
		private string _room = string.Empty;
		private string _pwd = string.Empty;

		/// <summary>
		/// 
		/// </summary>
		public static readonly PasswordConfig Default = new PasswordConfig( string.Empty, string.Empty, string.Empty, string.Empty );
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public PasswordConfig() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="building"></param>
		/// <param name="floor"></param>
		/// <param name="room"></param>
		/// <param name="password"></param>
		public PasswordConfig( string building, string floor, string room, string password )
			: this() {
			// Arguments are taken in building, floor, room, password order; swapping two still
			// compiles because all four are strings.
			Assign( building, floor, room, password );
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="building"></param>
		/// <param name="floor"></param>
		/// <param name="room"></param>
		/// <param name="password"></param>
		public void Assign( string building, string floor, string room, string password ) {
			// Assign overwrites all four at once and stores each value as given, nulls included,
			// so a property can return null afterwards.
			_building = building;
			_floor = floor;
			_room = room;
			_pwd = password;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets/sets Building." )]
		public string Building {
			// The properties read and write the fields directly, with no trimming or validation.
			get {
				return _building;
			}
			set {
				_building = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets/sets Floor." )]
		public string Floor {
			get {
				return _floor;
			}
			set {
				_floor = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets/sets Room." )]
		public string Room {
			get {
				return _room;
			}
			set {
				_room = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets/sets Password." )]
		public string Password {
			get {
				return _pwd;
			}
			set {
				_pwd = value;
			}
		}
		#endregion
	}
}
