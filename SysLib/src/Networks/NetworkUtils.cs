using System;
using System.Collections.Generic;
using System.Net;

namespace SysLib.Networks
{
    /// <summary>
    /// Names of this machine and of the machines around it.
    /// </summary>
    public static class NetworkUtils
    {
        /// <summary>
        /// The host name of this machine.
        /// </summary>
        public static string GetLocalHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Names of the computers this machine can see on its network. Without a browse service
        /// only this machine itself is known.
        /// </summary>
        public static List<string> FindNetworkComputers()
        {
            List<string> names = new List<string>();
            names.Add(GetLocalHostName());
            return names;
        }
    }
}
