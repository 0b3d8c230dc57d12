/*
 * Internal callback with no parameters whose bool result says whether to cancel the scan.
 */
namespace SysLib.Office.PowerPoint
{
	internal delegate bool IsCancelPPTScannningHandler();
}
