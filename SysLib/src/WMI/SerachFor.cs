/*
 * Lists Win32_Share entries over a WMI connection. The local query reuses the remote query with
 * one shared static connection. Any failure is reported through ExceptionManager with
 * ExceptionMode.Ignore and returns null.
 */
using System;
using System.Reflection;

namespace SysLib.WMI {
    /// <summary>
    /// Remote device queries
    /// </summary>
    public class SerachFor {
        /// <summary>
        /// Created once, when the type loads, and shared by every LocalShareDevices call.
        /// </summary>
        private static WMIConnection _localConnection = new WMIConnection();

        ~SerachFor() {
            //
            // Remove object reference from memory
            // Free memory (Garbage Collector)
            //
            _localConnection = null;
            GarbageCollector.FreeGC(this);
        }

        private SerachFor() { }

        public static Win32_Share[] RemoteShareDevices(WMIConnection remoteConnection) {
            try {
                Win32_Share[] collection = (Win32_Share[])WMIWin32.Query(remoteConnection, typeof(Win32_Share));
                return collection;
            } catch (Exception ex) {
                string methodName = "RemoteShareDevices detected exception";
                ExceptionManager.Instance.Report(methodName, ex, ExceptionMode.Ignore, typeof(SerachFor), MethodBase.GetCurrentMethod());
                // Callers must check for null, which marks a failed query rather than an empty
                // result.
                return null;
            }
        }

        public static Win32_Share[] LocalShareDevices() {
            return RemoteShareDevices(_localConnection);
        }
    }
}
