/*
 * Enums that choose file or isolated storage, read or write access, and text or binary streams.
 */
namespace SysLib.IO
{
	public enum StorageType
	{
		File,
		IsolatedStorage
	}

	public enum StorageAccessMode
	{
		Read,
		Write
	}

	public enum StreamAccessMode
	{
		Text,
		Binary
	}
}
