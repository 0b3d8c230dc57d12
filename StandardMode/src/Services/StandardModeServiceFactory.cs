/*
 * Registers the standard mode as a service entry under a fixed UID and returns the shared
 * StandardModeQAManager instance on Create; the connect, disconnect, init and dispose members do
 * nothing.
 */
using System;

using SysLib.Services;

namespace TelreTor.Services
{
    public class StandardModeServiceFactory : IQAServiceFactory, IServiceEntry, IDisposable
    {
        IQAServiceManager IQAServiceFactory.Create()
        {
            return StandardModeQAManager.Instance;
        }

        #region IServiceEntry Members

        string IServiceEntry.UID
        {
            get
            {
                return "Multple Choices";
            }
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
