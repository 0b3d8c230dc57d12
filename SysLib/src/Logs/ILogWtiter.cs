/*
 * Log sink contract: each call hands the implementer one whole message line.
 */
namespace SysLib.Logs
{
	public interface ILogWtiter
	{
		void WriteLine( string message );
	}
}
