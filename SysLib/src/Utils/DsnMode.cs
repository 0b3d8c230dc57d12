/*
 * ODBC data source name scope: a system, user or file DSN.
 */
namespace SysLib.Utils
{
	public enum DsnMode
	{
		System,
		User,
		File,
	}
}
