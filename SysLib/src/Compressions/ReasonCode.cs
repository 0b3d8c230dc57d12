namespace SysLib.Compressions
{
	/// <summary>
	/// Reason for GZip Code
	/// </summary>
	public enum ReasonCode {
		/// <summary>
		/// 无法检查GZip码,因数据流损坏
		/// </summary>
		BadSource = -1, 
	} // reason codes
}
