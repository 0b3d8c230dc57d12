/*
 * Service entry that creates an IPhase2ServerManager and can be disposed.
 */
using System;


namespace TelreTor.Networks
{
	public interface IPhase2ServerFactory:SysLib.Services.IServiceEntry, IDisposable
	{
		IPhase2ServerManager Create();
	}
}
