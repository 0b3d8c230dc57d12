using ICSharpCode.SharpZipLib.Core;

namespace SysLib.Compressions.Common
{
	/// <summary>
	/// 
	/// </summary>
	public delegate void CompletedFileHandler(object sender, ScanEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	public delegate void ProcessFileHandler(object sender, ScanEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);

	/// <summary>
	/// 
	/// </summary>
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
