
/*
 * Enumerations for package kinds, automatic enabling choices and gender, with Unknown or None as
 * zero.
 */
namespace SysLib.Hardwares.FTDI
{    
    public enum Packages
    {
        Unknown = 0,
        GroupAck = 1,
        RegisterAck = 2,
        AnswerAck = 3,
        ButtonAck = 4,
    }

    public enum Auto
    {        
        None = 0,
        EnableAll = 1,
        EnableRegisterOnly = 2,
    }

    /// <summary>
    /// The byte base keeps each gender value in a single byte.
    /// </summary>
    public enum Gender : byte
    {
        None = 0,        
        Male = 1,        
        Mrs = 2,
        Female = 3,
    }
}
