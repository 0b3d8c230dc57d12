namespace SysLib.Security
{
    /// <summary>
    /// Byte-array helpers used to pad and mask the binary licence files.
    /// </summary>
    public static class BitwiseOps
    {
        /// <summary>
        /// Sets every element of the array to the given value. A null array is left alone.
        /// </summary>
        /// <param name="values">Array to fill.</param>
        /// <param name="value">Byte written to every element.</param>
        public static void FillByteArray(byte[] values, byte value)
        {
            if (values == null)
            {
                return;
            }
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = value;
            }
        }

        /// <summary>
        /// Returns a new array where each byte is XOR-ed with the mask byte at the same position,
        /// the mask repeating as often as needed. Applying the same mask twice gives the original
        /// bytes back. A null or empty mask gives an unchanged copy; null values give null.
        /// </summary>
        /// <param name="values">Bytes to mask.</param>
        /// <param name="masks">Mask bytes, repeated over the values.</param>
        /// <returns>Returns the masked bytes.</returns>
        public static byte[] Xor(byte[] values, byte[] masks)
        {
            if (values == null)
            {
                return null;
            }
            byte[] ret = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                ret[i] = (masks == null || masks.Length == 0)
                    ? values[i]
                    : (byte)(values[i] ^ masks[i % masks.Length]);
            }
            return ret;
        }
    }
}
