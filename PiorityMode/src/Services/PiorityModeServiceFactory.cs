/*
 * Connects this mode to the host. Create returns the PiorityModeQAManager singleton, UID gives the
 * fixed entry ID, and Connect, Disconnect, Init and Dispose do nothing.
 */
using System;
using System.IO;
using System.Windows.Forms;

using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Services;
using SysLib.IO;
using SysLib.Office.PowerPoint;
using SysLib.Services;

namespace TelreTor.Services
{
	public class PiorityModeServiceFactory : IQAServiceFactory, IServiceEntry, IDisposable
	{
		#region IQAServiceFactory Members

		IQAServiceManager IQAServiceFactory.Create()
		{
			return PiorityModeQAManager.Instance;
		}

		#endregion
		#region IServiceEntry Members

		string IServiceEntry.UID
		{
			// A constant ID, so every instance registers under the same name.
			get { return "2D Questions"; }
		}

		void IServiceEntry.Connect(IServiceHost serviceHost)
		{
		}

		void IServiceEntry.Disconnect()
		{
		}

		void IServiceEntry.Init()
		{
		}

		#endregion
		#region IDisposable Members

		void IDisposable.Dispose()
		{
		}

		#endregion
	}
}
