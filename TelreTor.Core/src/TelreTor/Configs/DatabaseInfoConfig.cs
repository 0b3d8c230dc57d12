/*
 * Carries version, build and last-update texts, listed under the Information category, that are
 * set only through the constructor or Assign, since the properties have no setters.
 */
using System;
using System.ComponentModel;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	public class DatabaseInfoConfig
	{
		#region Members
		/// <summary>
		/// The fields start as empty strings, so a parameterless instance reports empty texts
		/// rather than null.
		/// </summary>
		private string _version = string.Empty;
		private string _build = string.Empty;
		private string _lastUpdate = string.Empty;
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// 
		/// </summary>
		public DatabaseInfoConfig() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="version"></param>
		/// <param name="build"></param>
		/// <param name="lastUpdate"></param>
		public DatabaseInfoConfig( string version, string build, string lastUpdate )
			: this() {
			Assign( version, build, lastUpdate );
		}
		#endregion

		#region Public Method
		/// <summary>
		/// 
		/// </summary>
		/// <param name="version"></param>
		/// <param name="build"></param>
		/// <param name="lastUpdate"></param>
		public void Assign( string version, string build, string lastUpdate ) {
			// Values are stored as given, so a null argument replaces the empty-string default and
			// the matching property then returns null.
			_version = version;
			_build = build;
			_lastUpdate = lastUpdate;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets database version." )]
		public string Version {
			get {
				return _version;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets Build number." )]
		public string Build {
			get {
				return _build;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[Category( "Information" )]
		[Description( "Gets last update date." )]
		public string LastUpdated {
			get {
				return _lastUpdate;
			}
		}
		#endregion
	}
}
