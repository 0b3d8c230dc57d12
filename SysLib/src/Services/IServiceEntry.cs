/*
 * Disposable entries, each with a UID, connect to and disconnect from a disposable host that
 * registers them.
 */
using System;

namespace SysLib.Services
{
	public interface IServiceEntry : IDisposable
	{
		string UID { get; }
		void Connect( IServiceHost serviceHost );
		void Disconnect();

		void Init();
	}

	public interface IServiceHost : IDisposable
	{
		void Register( IServiceEntry entry );
	}
}
