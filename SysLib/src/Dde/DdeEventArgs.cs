using System;

namespace SysLib.Dde
{
	/// <summary>
	/// Base of the public DDE event arguments; each wraps the matching Ddeml* arguments.
	/// </summary>
	public abstract class DdeEventArgs : EventArgs
	{
		internal DdeEventArgs()
		{
		}
	}
}
