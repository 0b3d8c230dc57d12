/*
 * Exception for a failed memory mapping; its constructors pass any message and inner exception
 * straight to Exception.
 */
using System;

namespace SysLib.IO.Win32
{
    [Serializable()]
    public class MemoryMappingFailedException : Exception
    {
        public MemoryMappingFailedException()
        {
        }

        public MemoryMappingFailedException(string message)
            : base(message)
        {
        }

        public MemoryMappingFailedException(string message, Exception e)
            : base(message, e)
        {
        }
    }
}
