namespace SysLib.Configs
{
	/// <summary>
	/// Library Type
	/// </summary>
	public enum LibraryType
	{
		/// <summary>
		/// managed type
		/// </summary>
		Managed,
		/// <summary>
		/// unmanaged type
		/// </summary>
		Win32
	}

	/// <summary>
	/// Library Executing
	/// </summary>
	public enum LibraryMode
	{
		/// <summary>
		/// Share AppDomain Mode
		/// </summary>
		Share,
		/// <summary>
		/// Individial AppDomain Mode
		/// </summary>
		Individual
	}
}
