/*
 * Byte-size multipliers as int constants in powers of 1024, where GB is 2^30.
 */
using System;

namespace SysLib
{
    /// <summary>
    /// IT Unit
    /// </summary>
    public sealed class Units
    {
        public const int Byte = 1;

        public const int KB = Byte * 1024;

        public const int MB = KB * 1024;

        public const int GB = MB * 1024;
    }
}
