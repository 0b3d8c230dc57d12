/*
 * Keeps a process-wide registry of live COMAccess objects keyed by their Guid, along with create
 * and release counters, optional debug tracing and a change event. Instances add themselves
 * through Register when they are constructed and remove themselves through Unregister when they
 * are disposed. Both methods update the dictionary and counters under a lock on the COMAccess
 * type, and when monitoring is on they raise MonitorCollectionChanged after that lock is released.
 * Reclaim walks a snapshot of the registry, disposes objects whose last operation ended longer ago
 * than a timeout, then forces a garbage collection.
 */
using System;
using System.ComponentModel;
using SysLib.Reflection;

namespace SysLib.Office
{
    /// <summary>
    /// Class: COMAccess
    /// 
    /// Description: COM object access utilities.
    /// 
    /// </summary>
    public partial class COMAccess : COMDisposableBase
    {
        #region Debugging.

        private const string           DEBUGGER_NAME   = "COMAccess";

        private static UInt64          _objCounter     = 0;
        private static RuntimeDebugger _debugger       = null;

        /// <summary>
        /// Messages are dropped until InitDebugger has created the debugger, and again after
        /// ReleaseDebugger clears it.
        /// </summary>
        private static void Info(string message)
        {
            if(_debugger != null)
            {
                DebugInfo info = new DebugInfo();
                info.Info(message);       // 訊息

                _debugger.Debug(info);    // 偵錯記錄輸出
            }
        }

        public static RuntimeDebugger Debugger
        {
            get
            {
                return _debugger;
            }
        }

        /// <summary>
        /// Replaces any existing debugger with a new one named by DEBUGGER_NAME; the lock is taken
        /// on the COMInstance type object, not on COMAccess.
        /// </summary>
        public static void InitDebugger()
        {
            lock(typeof(COMInstance))
            {
                _debugger = new RuntimeDebugger(DEBUGGER_NAME);
            }
        }

        public static void ReleaseDebugger()
        {
            lock(typeof(COMInstance))
            {
                _debugger = null;
            }
        }

        #endregion
        #region Definition.


        #region Event.

        /// <summary>
        /// Event: MonitorCollectionChanged
        /// 
        /// Description:
        /// 
        /// </summary>
        public static event EventHandler MonitorCollectionChanged;


        #endregion
        #region Variant.

        /// <summary>
        /// Every instance gets a sequence number from GetNextCounter and a fresh Guid when it is
        /// constructed. The Guid, not the number, is the registry key, so a wrapped sequence number
        /// cannot collide in _objects.
        /// </summary>
        private                 UInt64 _objectId    =     GetNextCounter();
        private              System.Guid _objectGuid   =     System.Guid.NewGuid();

        /// <summary>
        /// Both times start at construction. Begin resets them and End moves _endOpTime, which
        /// Reclaim compares against its timeout.
        /// </summary>
        private System.DateTime _beginOpTime        = DateTime.Now;
        private System.DateTime _endOpTime          = DateTime.Now;

        #endregion
        #region Monitor.

        /// <summary>
        /// _monitor only gates the MonitorCollectionChanged event; registration and counting happen
        /// whether it is on or off.
        /// </summary>
        private static bool                                 _monitor         = false;
        private static System.Collections.Generic.Dictionary<System.Guid, COMAccess> _objects  = new System.Collections.Generic.Dictionary<System.Guid, COMAccess>();
        private static UInt64                               _createCount     = 0x00;
        private static UInt64                               _freeCount       = 0x00;

        public static void EnableMonitor()
        {
            _monitor = true;
        }

        public static void DisableMonitor()
        {
            _monitor = false;
        }

        /// <summary>
        /// A null instance or a Guid already in the dictionary is ignored, so neither is counted
        /// twice. The counter wraps instead of overflowing: at MaxValue - 1 the test sees MaxValue,
        /// resets to 0, and the increment gives 1.
        /// </summary>
        private static void Register(COMAccess instance)
        {
            if(_objects == null) return;

            bool added = false;

            lock(typeof(COMAccess))
            {
                if(instance != null && !_objects.ContainsKey(instance.ObjectGuid))
                {
                    if(_createCount + 0x01 >= UInt64.MaxValue) _createCount = 0x00;

                    _createCount ++;

                    _objects.Add(instance.ObjectGuid, instance);

                    added = true;
                }
            }

            // The event is raised after the lock is released, so its handlers do not run while the
            // lock on the COMAccess type is held.
            if(added && _monitor && MonitorCollectionChanged != null) DelegateInvoker.Invoke(MonitorCollectionChanged, null, EventArgs.Empty);
        }

        private static void Unregister(COMAccess instance)
        {
            bool removed = false;

            lock(typeof(COMAccess))
            {
                // Returning inside the lock releases it, so unregistering from an empty registry
                // is a no-op. An instance that is not present is skipped, so disposing twice adds
                // to _freeCount only once.
                if(_objects != null && _objects.Count <= 0) return;

                if(instance != null && _objects.ContainsKey(instance.ObjectGuid))
                {
                    if(_freeCount + 0x01 >= UInt64.MaxValue) _freeCount = 0x00;

                    _freeCount ++;

                    _objects.Remove(instance.ObjectGuid);

                    removed = true;
                }
            }

            if(removed && _monitor && MonitorCollectionChanged != null) DelegateInvoker.Invoke(MonitorCollectionChanged, null, EventArgs.Empty);
        }

        #endregion
        #region Reclaim.

        /// <summary>
        /// Set for the duration of a Reclaim so that a second call made while one is in progress,
        /// for example from an event handler fired by a disposal, returns at once.
        /// </summary>
        private static bool _onReclaim = false;

        public static void Reclaim(int timeout)
        {
            if(_onReclaim) return;

            if(_objects == null || _objects.Count <= 0) return;

            _onReclaim = true; // Begin reclaim operation.

            try
            {
                COMAccess[] objects = null;

                // The values are copied under the lock because Dispose calls Unregister, which
                // removes entries from _objects; enumerating the dictionary directly while that
                // happens would throw.
                lock(typeof(COMAccess))
                {
                    objects = new COMAccess[_objects.Count];

                    _objects.Values.CopyTo(objects, 0x00);
                }

                if(objects != null)
                {
                    foreach(COMAccess instance in objects)
                    {
                        // timeout is in milliseconds, measured from _endOpTime. With timeout
                        // 60000, an object whose _endOpTime is 90 seconds old gives 90000 > 60000
                        // and is disposed, while one ended 30 seconds ago is kept. An object
                        // between Begin and End is judged by its Begin time.
                        TimeSpan diff = (DateTime.Now - instance._endOpTime);

                        if(diff.TotalMilliseconds > timeout) instance.Dispose();
                    }
                }
            }
            finally
            {
                _onReclaim = false; // End reclaim operation.
            }

            // The forced collection runs only when the loop finishes without an exception; the
            // early returns skip it.
            System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Optimized);
        }

        #endregion
        #region Properties.

        /// <summary>
        /// Property: ObjectCount
        /// 
        /// Description: Get total instance count.
        /// 
        /// Return:
        ///     Total instance count.
        /// 
        /// </summary>
        public static int ObjectCount
        {
            get
            {
                if(_objects == null) return 0;

                return _objects.Count;
            }
        }

        /// <summary>
        /// Property: CreateCounter
        /// 
        /// Description: Get total object create count.
        /// 
        /// Return:
        ///     Total create count.
        /// 
        /// </summary>
        public static UInt64 CreateCounter
        {
            get
            {
                return _createCount;
            }
        }

        /// <summary>
        /// Property: ReleaseCounter
        /// 
        /// Description: Get total object release count.
        /// 
        /// Return:
        ///     Total release count.
        /// 
        /// </summary>
        public static UInt64 ReleaseCounter
        {
            get
            {
                return _freeCount;
            }
        }

        #endregion
        #endregion
    }
}
