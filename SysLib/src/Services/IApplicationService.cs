/*
 * A service with start and shutdown calls, a reported state and a WinForms ApplicationContext.
 */
using System.Windows.Forms;

namespace SysLib.Services
{
	public interface IApplicationService
	{
		ApplicationContext Context { get; set; }

		void Start();
		void Shutdown();

		ServiceState State { get; }
	}
}
