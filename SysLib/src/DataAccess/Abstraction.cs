namespace SysLib.DataAccess
{
	/// <summary>
	/// ODBC access db type - Access
	/// </summary>
	public enum AccessVersion
	{
		/// <summary>
		/// Access95
		/// </summary>
		Access95,
		/// <summary>
		/// Access97
		/// </summary>
		Access97,
		/// <summary>
		/// Access2000
		/// </summary>
		Access2K,
		/// <summary>
		/// AccessXP
		/// </summary>
		AccessXP
	}

	/// <summary>
	/// DSN Type
	/// </summary>
	public enum DSNType
	{
		/// <summary>
		/// System DSN Type
		/// </summary>
		SystemDSN,
		/// <summary>
		/// User DSN Type
		/// </summary>
		UserDSN,
		/// <summary>
		/// File DSN Type
		/// </summary>
		FileDSN
	}

	/// <summary>
	/// ODBC access db type - Excel
	/// </summary>
	public enum ExcelVersion
	{
		/// <summary>
		/// Excel95
		/// </summary>
		Excel95,
		/// <summary>
		/// Excel97
		/// </summary>
		Excel97,
		/// <summary>
		/// Excel2000
		/// </summary>
		Excel2K,
		/// <summary>
		/// ExcelXP
		/// </summary>
		ExcelXP
	}

	/// <summary>
	/// 
	/// </summary>
	public enum IMex
	{
		/// <summary>
		/// 
		/// </summary>
		Default = -1,
		/// <summary>
		/// 
		/// </summary>
		ExportMode,
		/// <summary>
		/// 
		/// </summary>
		ImportMode,
		/// <summary>
		/// 
		/// </summary>
		LinkedMode
	}

	/// <summary>
	/// 
	/// </summary>
	public enum InformixProtocol
	{
		/// <summary>
		/// 
		/// </summary>
		olsoctcp
	}
}
