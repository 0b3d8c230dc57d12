using System;

namespace SysLib.Design
{
	/// <summary>
	/// Marks an abstract class, and its abstract properties, to be implemented at run time by
	/// SysLib.Reflection.ProxyClassFactory.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class AutoImplementAttribute : Attribute
	{
	}
}
