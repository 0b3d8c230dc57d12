namespace SysLib.Compressions.Common
{
	/// <summary>
	/// Deflate strategies.
	/// </summary>
	internal enum DeflateStrategy
	{
		/// <summary>
		/// The default strategy.
		/// </summary>
		Default  = 0,
		
		/// <summary>
		/// This strategy will only allow longer string repetitions.  It is useful for random data with a small character set.
		/// </summary>
		Filtered = 1,
		
		/// <summary>
		///   This strategy will not look for string repetitions at all. It only encodes with Huffman.
		/// </summary>
		HuffmanOnly = 2
	}
}
