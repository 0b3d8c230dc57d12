/*
 * Unsigned HRESULT codes for COM calls that are busy, rejected or unavailable.
 */
namespace SysLib.Office
{
	public enum COMErrorCode : uint
	{
		RpcBusy					= 0x8001010A,
		RpcUnavaliable			= 0x800706BA,
		RpcCallRejected			= 0x80010001,
		MonikerUnavaliable		= 0x800401E3,
	}
}
