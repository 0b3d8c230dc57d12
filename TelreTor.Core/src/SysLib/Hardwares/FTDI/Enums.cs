/*
 * Enumerations for an FTDI device's role, product family and port access result.
 */
namespace SysLib.Hardwares.FTDI
{
    public enum FTDIDeviceType
    {
        Receiver = 0,
        Controller = 1,
    }
    public enum FTDIProductType
    {
        TelreTor = 0,
        SES = 1,
    }
    public enum PortAccessStatus
    {
        None = 0,
        Error = 1,
        OK = 2,
    }
}
