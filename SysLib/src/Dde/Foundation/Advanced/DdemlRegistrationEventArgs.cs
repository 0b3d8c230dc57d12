namespace SysLib.Dde.Foundation.Advanced
{
	/// <summary>
	/// A DDE service registered or unregistered: the service name.
	/// </summary>
	internal sealed class DdemlRegistrationEventArgs : DdemlEventArgs
	{
		private string _Service = "";

		public DdemlRegistrationEventArgs(string service) : base()
		{
			_Service = service;
		}

		public string Service
		{
			get { return _Service; }
		}
	}
}
