/*
 * Callback that receives a zip test status and a message.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace SysLib.Compressions.Zip
{
	internal delegate void ZipTestResultHandler(TestStatus status, string message);
}
