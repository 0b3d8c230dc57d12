/*
 * Exposes the open ended question mode to the service host under the UID "Opened End". Create
 * hands back the OpenedModeQAManager singleton, and the connect, disconnect, init and dispose
 * members do nothing.
 */
using System;
using System.IO;
using TelreTor.Domains;
using TelreTor.Models;
using TelreTor.Controls;
using SysLib.Controls;
using SysLib.Maths;
using SysLib.Services;
using SysLib.Office.PowerPoint;

namespace TelreTor.Services
{
    /// <summary>
    /// The opened mode service factory class.
    /// </summary>
    public class OpenedModeServiceFactory : IQAServiceFactory
    {
        /// <summary>
        /// Returns the QA service manager.
        /// </summary>
        IQAServiceManager IQAServiceFactory.Create()
        {
            // Every call returns the same shared manager instance.
            return OpenedModeQAManager.Instance;
        }

        #region IServiceEntry Members

        string IServiceEntry.UID
        {
            get
            {
                return "Opened End";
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
