using System;
using System.Text;
using SysLib.Compressions;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// L2: strings through StringCompressor. SysLib writes no zip or tar archives itself (its Zip and
    /// Tar folders hold only delegates and interfaces over SharpZipLib's types); .7z decoding is in
    /// DataAccessTests.
    /// </summary>
    public class SysLibCompressionTests
    {
        [Fact]
        public void String_CompressesAndDecompressesThroughEachMethod()
        {
            // Runs of NULs (also leading), spaces, zeroes and another character, a run longer than
            // one token holds (4096) and a literal stretch longer than one token.
            StringBuilder literal = new StringBuilder();
            for (int i = 0; i < 5000; i++)
                literal.Append((char)('a' + i % 26));
            string text = "\0\0TelreTor" + new string(' ', 5000) + "000" + "\0" + new string('x', 20) + literal + "!";

            string packed = StringCompressor.Compress(text);
            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, StringCompressor.Decompress(packed));
            Assert.Equal(text, StringCompressor.Decompress(packed, text.Length));
            Assert.Equal("", StringCompressor.Decompress(StringCompressor.Compress("")));

            StringCompressor compressor = new StringCompressor(text);
            Assert.Equal(packed, compressor.Compressed);
            Assert.Equal(text, compressor.Decompressed);
            compressor.Decompressed = "aab";
            Assert.Equal("aab", compressor.ToString());
        }

        [Fact]
        public void CorruptString_RaisesStringCompressionException()
        {
            string packed = StringCompressor.Compress("TelreTor");

            StringCompressionException badProlog = Assert.Throws<StringCompressionException>(() => StringCompressor.Decompress("T" + packed.Substring(1)));
            Assert.Equal(ReasonCode.BadSource, badProlog.Reason);
            Assert.Throws<StringCompressionException>(() => StringCompressor.Decompress(packed.Substring(0, packed.Length - 1)));
            Assert.Throws<StringCompressionException>(() => StringCompressor.Decompress(packed.Substring(0, 1) + "\u0001"));
        }
    }
}
