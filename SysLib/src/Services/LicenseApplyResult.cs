/*
 * Byte result codes from applying a licence: 0 means success, and 1 to 6 each name a failure.
 */
namespace SysLib.Services
{
	public enum LicenseApplyResult : byte
	{
		Success = 0x00,
		DefinitionIsOutDate = 0x01,
		InvalidDataFileFormat = 0x02,
		InvalidDefinitionFileFormat = 0x03,
		ParameterIsNull = 0x04,
		SerialNumberMisMatch = 0x05,
		DataFileSaveFailed = 0x06,
	}
}
