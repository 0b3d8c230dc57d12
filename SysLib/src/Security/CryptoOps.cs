namespace SysLib.Security
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Hash-based helpers for the licence files: serial numbers derived from a key (and a customer
    /// name) and a 64-bit hash code. Both are computed with SHA-256 over UTF-8 text, so the same
    /// input gives the same result on every run and every machine (unlike string.GetHashCode).
    /// </summary>
    public static class CryptoOps
    {
        /// <summary>
        /// Generates the serial number for a key.
        /// </summary>
        /// <param name="key">Text the serial number is derived from.</param>
        /// <returns>Returns the serial number, five groups of five upper-case hex digits joined by '-'.</returns>
        public static string GenerateSerialNumber(string key)
        {
            return GenerateSerialNumber(key, null);
        }

        /// <summary>
        /// Generates the serial number for a key and a name (e.g. the customer name); a different
        /// name gives a different number for the same key.
        /// </summary>
        /// <param name="key">Text the serial number is derived from.</param>
        /// <param name="name">Name mixed into the serial number; null counts as empty.</param>
        /// <returns>Returns the serial number, five groups of five upper-case hex digits joined by '-'.</returns>
        public static string GenerateSerialNumber(string key, string name)
        {
            byte[] hash = ComputeHash((key ?? string.Empty) + "\n" + (name ?? string.Empty));
            StringBuilder hex = new StringBuilder();
            foreach (byte b in hash)
            {
                hex.Append(b.ToString("X2"));
            }
            StringBuilder sn = new StringBuilder();
            for (int i = 0; i < 5; i++)
            {
                if (i > 0)
                {
                    sn.Append('-');
                }
                sn.Append(hex.ToString(i * 5, 5));
            }
            return sn.ToString();
        }

        /// <summary>
        /// Gets a 64-bit hash code of a string that stays the same across runs.
        /// </summary>
        /// <param name="value">Text to hash; null counts as empty.</param>
        /// <returns>Returns the first eight bytes of the SHA-256 hash as a little-endian Int64.</returns>
        public static long GetInt64HashCode(string value)
        {
            byte[] hash = ComputeHash(value ?? string.Empty);
            long ret = 0;
            for (int i = 7; i >= 0; i--)
            {
                ret = (ret << 8) | hash[i];
            }
            return ret;
        }

        private static byte[] ComputeHash(string value)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(value));
            }
        }
    }
}
