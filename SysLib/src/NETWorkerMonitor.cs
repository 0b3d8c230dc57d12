using System;

namespace SysLib
{
    /// <summary>
    /// Process-wide owner of the background workers of the application; disposed when the
    /// application shuts down, after which a new instance is created on demand.
    /// </summary>
    public sealed class NETWorkerMonitor : IDisposable
    {
        private static NETWorkerMonitor _instance;
        private static readonly object _lock = new object();

        private NETWorkerMonitor()
        {
        }

        public static NETWorkerMonitor Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                        _instance = new NETWorkerMonitor();
                    return _instance;
                }
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_instance == this)
                    _instance = null;
            }
        }
    }
}
