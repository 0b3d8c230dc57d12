using System;

namespace SysLib.Dde.Foundation
{
	/// <summary>
	/// Base of the DDEML-level event arguments that the public Dde* arguments wrap.
	/// </summary>
	internal abstract class DdemlEventArgs : EventArgs
	{
		protected DdemlEventArgs()
		{
		}
	}
}
