/*
 * Abstract base that adds nothing but a finalizer, which disconnects and passes the instance to
 * the library's garbage-collector helper.
 */
using SysLib.DataAccess.Common;

namespace SysLib.DataAccess.Common {
	public abstract class ConnectionManagerBase : AbstractDbScriptAccessBase {
		
		/// <summary>
		/// Constructor
		/// </summary>
		public ConnectionManagerBase() {

		}

		/// <summary>
		/// Deconstructor
		/// </summary>
		~ConnectionManagerBase() {
            this.Disconnect();
            SysLib.GarbageCollector.FreeGC(this);
		}
	}

}
