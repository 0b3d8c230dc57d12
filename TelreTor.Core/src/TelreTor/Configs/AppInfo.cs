using System;
using System.Globalization;

namespace TelreTor.Configs
{
	/// <summary>
	/// 
	/// </summary>
	public class AppInfo
	{		
		///<summary>
		/// application name
		///</summary>
		public static readonly string ManagerName = "TelreTor Manager";

		///<summary>
		/// application version (major.minor)
		///</summary>
		public static readonly string ManagerVersion = "2.5";

		///<summary>
		/// application minor version
		///</summary>
		public static readonly string ManagerMinorVersion = "7";
	
		///<summary>
		/// application build number
		///</summary>
		public static readonly string ManagerBuild = "2000";

		///<summary>
		/// returns formatted version of application's last update time
		///</summary>
		public static string ManagerLastUpdate {
			get {
				// The timestamp is fixed, so this always returns the same text; the invariant
				// format keeps digits and separators the same under any culture.
				DateTime vLastUpdateTime = new DateTime(2015, 9, 13, 06, 30, 0);
				return vLastUpdateTime.ToString("yyyy-MM-dd HH:mm", DateTimeFormatInfo.InvariantInfo);
			}
		}

		///<summary>
		/// creates a string with full information about application versioning
		///</summary>
		public static string ManagerFullName {
			get {
				// ManagerMinorVersion is not part of this string; only name, major.minor and build
				// appear, e.g. "TelreTor Manager V.2.5 Build 2000".
				return ManagerName + " V." + ManagerVersion + " Build " + ManagerBuild;
			}
		}

	}


}
