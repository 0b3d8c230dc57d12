using System;

namespace SysLib.Collections
{
	/// <summary>
	/// Object Property Deal Mode.
	/// </summary>
	public enum ObjectPropertyMode
	{
		/// <summary>
		/// Get or Set Property Via Dynamic(Reflection) 
		/// </summary>
		Dynamic,
		/// <summary>
		/// Get or Set Property Via Static .NET Code.
		/// </summary>
		Default,
		/// <summary>
		/// Mixed Mode
		/// </summary>
		Mixed
	}
}
