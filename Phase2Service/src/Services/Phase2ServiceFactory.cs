/*
 * Provides a service entry that a service host can connect, which creates a new
 * TelreTorPhase2ServiceManager for each Create call. The aliases give the factory interface the
 * short name Phase2Server and the manager interface the name Phase2Manager. Init and Dispose do
 * nothing.
 */
using SysLib.Services;
using Phase2Server = TelreTor.Networks.IPhase2ServerFactory;
using Phase2Manager = TelreTor.Networks.IPhase2ServerManager;
namespace TelreTor.Services
{
    public class Phase2ServiceFactory :
        Phase2Server,
        IServiceEntry,
        System.IDisposable
    {
        private IServiceHost _serviceHost = null;
        #region =============================== IPhase2Server interface functions ===============================
        /// <summary>
        /// There is no caching, so every call hands the caller a separate manager.
        /// </summary>
        Phase2Manager Phase2Server.Create()
        {
            Phase2Manager returnValue = new TelreTorPhase2ServiceManager();
            return returnValue;
        }
        #endregion //=========================== IPhase2Server interface functions ===============================
        #region =========================== SysLib.Services.IServiceEntry interface functions ==========================
		void IServiceEntry.Init() { }

		string IServiceEntry.UID
        {
            get
            {
                // A fixed identifier, the same for every instance.
                return "Phase2ServiceFactory";
            }
        }
        /// <summary>
        /// The host reference is kept until Disconnect sets it back to null.
        /// </summary>
        void IServiceEntry.Connect(IServiceHost serviceHost)
        {
            _serviceHost = serviceHost;
        }

        void IServiceEntry.Disconnect()
        {
            _serviceHost = null;
        }
        #endregion //======================= SysLib.Services.IServiceEntry interface functions =====================
        #region =========================== System.IDisposable interface functions ==========================
        public void Dispose()
        {
        }
        #endregion //======================= System.IDisposable interface functions =====================
    }
}
