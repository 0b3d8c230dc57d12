/*
 * Library load status numbered 0 to 2: None, Loaded or Failed.
 */
namespace SysLib.Services
{
	public enum LibraryStatus
	{
		None,
		Loaded,
		Failed
	}
}
