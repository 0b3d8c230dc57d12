/*
 * Declares handler signatures for messages, packages and errors from an FTDI port, and a composer
 * that builds an FTDIPackage from a code byte, its data and a BinaryReader.
 */
using System.IO;

namespace SysLib.Hardwares.FTDI
{
    public delegate void FTDIMessageEventHandler(object sender, string message);
    public delegate void FTDIPackageEventHandler(object sender, FTDIPackageEventArgs e);
    public delegate void FTDIErrorEventHandler(object sender, FTDIErrorEventArgs e);

    /// <summary>
    /// Create package by the data of code
    /// </summary>
    public delegate FTDIPackage FTDIPackageComposer(FTDIPort port, byte code, byte[] data, BinaryReader rawReader);
}
