using System;

namespace SysLib.Components
{
	/// <summary>
	/// Event data of FinishScanningEventHandler, raised when a scan has finished.
	/// </summary>
	public class FinishScanningEventArgs : EventArgs
	{
		public FinishScanningEventArgs()
		{
		}
	}
}
