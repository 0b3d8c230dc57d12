using System.IO.Compression;

namespace SysLib.Compressions.Zip
{
	/// <summary>
	/// An enum that selects the version of the zip format to use.  If unsure, use
	/// <c>UseZip64.Dynamic</c>.
	/// </summary>
	internal enum UseZip64
	{
		/// <summary>
		/// Do not use.
		/// </summary>
		Off,

		/// <summary>
		/// Always use.
		/// </summary>
		On,

		/// <summary>
		/// Decide automatically.
		/// </summary>
		Dynamic
	}

	/// <summary>
	/// Compression method of a zip entry.
	/// </summary>
	internal enum CompressionMethod
	{
		/// <summary>
		/// Stored without compression
		/// </summary>
		Stored = 0,

		/// <summary>
		/// Deflate
		/// </summary>
		Deflated = 8,

		/// <summary>
		/// Deflate64
		/// </summary>
		Deflate64 = 9,

		/// <summary>
		/// BZip2
		/// </summary>
		BZip2 = 11,

		/// <summary>
		/// WinZip AES
		/// </summary>
		WinZipAES = 99
	}

	/// <summary>
	/// Archive update mode.
	/// </summary>
	internal enum FileUpdateMode
	{
		/// <summary>
		/// Update via a temporary copy
		/// </summary>
		Safe,

		/// <summary>
		/// Update the archive directly
		/// </summary>
		Direct
	}

	/// <summary>
	/// 
	/// </summary>
	internal enum TestOperation
	{
		/// <summary>
		/// 
		/// </summary>
		Initialising,

		/// <summary>
		/// 
		/// </summary>
		EntryHeader,

		/// <summary>
		/// 
		/// </summary>
		EntryData,

		/// <summary>
		/// 
		/// </summary>
		EntryComplete,

		/// <summary>
		/// 
		/// </summary>
		MiscellaneousTests,

		/// <summary>
		/// 
		/// </summary>
		Complete
	}

	/// <summary>
	/// 
	/// </summary>
	internal enum TestStrategy
	{
		/// <summary>
		/// Find first error
		/// </summary>
		FindFirstError,

		/// <summary>
		/// Find all error
		/// </summary>
		FindAllErrors
	}
}
