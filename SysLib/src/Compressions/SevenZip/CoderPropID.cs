namespace SysLib.Compressions.SevenZip
{
	/// <summary>
	/// Coder property identifiers of the 7-Zip (LZMA) coders.
	/// </summary>
	internal enum CoderPropID
	{
		DefaultProp = 0,
		DictionarySize,
		UsedMemorySize,
		Order,
		BlockSize,
		PosStateBits,
		LitContextBits,
		LitPosBits,
		NumFastBytes,
		MatchFinder,
		MatchFinderCycles,
		NumPasses,
		Algorithm,
		NumThreads,
		EndMarker
	}
}
