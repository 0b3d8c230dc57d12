using System;

namespace SysLib
{
    /// <summary>
    /// Asks the runtime to collect garbage, and tells listeners when memory runs out.
    /// </summary>
    public static class GarbageCollector
    {
        /// <summary>
        /// Raised when a collection is asked for after memory ran out.
        /// </summary>
        public static event EventHandler OnOutOfMemory;

        /// <summary>
        /// Collects all generations. It does not wait for pending finalizers: finalizers of the
        /// library call it too, and the finalizer thread cannot wait for itself.
        /// </summary>
        public static void FreeGC()
        {
            try
            {
                GC.Collect();
            }
            catch (OutOfMemoryException)
            {
                EventHandler handler = OnOutOfMemory;
                if (handler != null)
                    handler(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Collects the generation the object lives in; the caller has already released it.
        /// </summary>
        public static void FreeGC(object obj)
        {
            if (obj == null)
            {
                FreeGC();
                return;
            }
            int generation = GC.GetGeneration(obj);
            obj = null;
            GC.Collect(generation);
        }
    }
}
