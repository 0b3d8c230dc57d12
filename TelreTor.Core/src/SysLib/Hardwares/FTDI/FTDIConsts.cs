/*
 * Holds one shared integer constant, UNLIMIT, set to 9999.
 */
namespace SysLib.Hardwares.FTDI
{
    public class FTDIConsts
    {
        public const int UNLIMIT = 9999;
    }
}
