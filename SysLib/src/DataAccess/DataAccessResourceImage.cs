/*
 * Loads embedded images from the assembly that holds this class, by manifest resource name,
 * through ResourceUtils.GetImage; the constants are names to pass in.
 */
using System;
using System.Drawing;
using System.Reflection;

namespace SysLib.DataAccess {
	class DataAccessResourceImage {
		//------------------------------------------
		public const string Oracle = "SysLib.Resource.DataAccess.Images.oracle.jpg";
		public const string MSAccess = "SysLib.Resource.DataAccess.Images.msaccesss.jpg";
		public const string SQLServer = "SysLib.Resource.DataAccess.Images.sqlserver.jpg";
		//------------------------------------------
		public static Image GetImage(string resourceName) {
			try {
				Assembly assem = Assembly.GetAssembly(typeof(DataAccessResourceImage));
				return SysLib.Utils.ResourceUtils.GetImage(assem, resourceName);
			}
			catch (Exception) {
				// Any failure becomes null here, including the rethrow ResourceUtils makes when
				// ShowException is set.
				return null;
			}
        }
    }
}
