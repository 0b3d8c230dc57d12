using ICSharpCode.SharpZipLib.Tar;

namespace SysLib.Compressions.Tar
{
	/// <summary>
	/// 
	/// </summary>
	internal delegate void ProgressMessageHandler(TarArchive archive, TarEntry entry, string message);
}
