/*
 * Wraps an internal registration argument object and exposes its Service name to public
 * subscribers, reading through to the wrapped object each time.
 */
using SysLib.Dde.Foundation.Advanced;

namespace SysLib.Dde.Advanced
{
	public sealed class DdeRegistrationEventArgs : DdeEventArgs
	{
		private DdemlRegistrationEventArgs _DdemlObject;

		internal DdeRegistrationEventArgs(DdemlRegistrationEventArgs args) : base()
		{
			_DdemlObject = args;
		}

		#region Properties

		public string Service
		{
			get
			{
				return _DdemlObject.Service;
			}
		}
		#endregion
	}
}
