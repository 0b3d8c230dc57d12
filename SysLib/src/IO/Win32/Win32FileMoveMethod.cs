/*
 * The point a file pointer move counts from: the start, the current position or the end.
 */
namespace SysLib.IO.Win32
{
	public enum Win32FileMoveMethod : uint
	{
		FILE_BEGIN			= 0,
		FILE_CURRENT		= 1,
		FILE_END			= 2
	}
}
