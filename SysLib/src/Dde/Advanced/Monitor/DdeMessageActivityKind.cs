namespace SysLib.Dde.Advanced.Monitor
{
	/// <summary>
	/// Whether a DDE message was posted or sent. The values match DdemlMessageActivityKind.
	/// </summary>
	public enum DdeMessageActivityKind
	{
		/// <summary>
		/// The message was posted.
		/// </summary>
		Post = 1,
		/// <summary>
		/// The message was sent.
		/// </summary>
		Send = 2
	}
}
