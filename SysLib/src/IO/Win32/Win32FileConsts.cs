/*
 * Sentinel handle and file-pointer values for comparing against Win32 file API results.
 */
namespace SysLib.IO.Win32
{
    using System;

    public sealed class Win32FileConsts
    {
        public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);
        public static readonly IntPtr NULL_HANDLE = IntPtr.Zero;
        public static uint INVALID_SET_FILE_POINTER = 0xFFFFFFFF;
    }
}
