using System;
using System.IO;

using SysLib.Services;

namespace TelreTor.Networks
{
    /// <summary>
    /// Loads the Phase-2 server plug-in (Phase2Service.dll) from the program folder through a
    /// ServiceDescriptor, the way QAServiceEntryPoint loads a mode, and creates its managers.
    /// </summary>
    public class Phase2ManagerFactory : IDisposable
    {
        /// <summary>
        /// File name of the Phase-2 server plug-in in the program folder.
        /// </summary>
        public static string Phase2ServiceFileName = "Phase2Service.dll";

        private static Phase2ManagerFactory _instance = null;

        private ServiceDescriptor _descriptor = null;

        public static Phase2ManagerFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(Phase2ManagerFactory))
                    {
                        if (_instance == null)
                        {
                            _instance = new Phase2ManagerFactory();
                        }
                    }
                }
                return _instance;
            }
        }

        private Phase2ManagerFactory()
        {
        }

        ~Phase2ManagerFactory()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            if (_descriptor != null)
            {
                _descriptor.Dispose();
            }
            _descriptor = null;
        }

        /// <summary>
        /// Creates a Phase-2 server manager through the plug-in's IPhase2ServerFactory.
        /// </summary>
        /// <returns>The manager, or null when the plug-in cannot be loaded or is no IPhase2ServerFactory.</returns>
        public IPhase2ServerManager Create()
        {
            // The plug-in is loaded once; later calls reuse its descriptor.
            if (_descriptor == null)
            {
                _descriptor = new ServiceDescriptor();
                _descriptor.RootDirectoryName = SysLib.IO.Paths.Assemblies.ApplicationDirectory;
                _descriptor.ServiceName = Path.GetFileName(Phase2ServiceFileName);
                _descriptor.Library.FileName = Phase2ServiceFileName;
                _descriptor.InitService();
            }

            if (_descriptor.LoadStatus != LibraryStatus.Loaded)
            {
                return null;
            }

            IPhase2ServerFactory factory = _descriptor.GetService() as IPhase2ServerFactory;
            if (factory == null)
            {
                return null;
            }
            return factory.Create();
        }
    }
}
