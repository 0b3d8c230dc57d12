using System;

namespace SysLib.Components
{
	/// <summary>
	/// 
	/// </summary>
	public enum KickDrawerPin
	{
		/// <summary>
		/// 
		/// </summary>
		Pin2,
		/// <summary>
		/// 
		/// </summary>
		Pin5
	}

	/// <summary>
	/// Target Assembly Type
	/// </summary>
	public enum TargetAssemblyType
	{
		/// <summary>
		/// Executable File
		/// </summary>
		EXE,
		/// <summary>
		/// DynamicLib File
		/// </summary>
		DLL
	}
}
