using System;
using System.Threading;

namespace SysLib.Threads.IOCP
{
    /// <summary>
    /// Runs tasks on the runtime's pool threads: each dispatched task that is still active is
    /// executed, then handed back with Done.
    /// </summary>
    public class IOCPThreadPool
    {
        /// <summary>
        /// Queues the task; it runs on a pool thread.
        /// </summary>
        public void Dispatch(ITask task)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    if (task.Active)
                        task.Execute(this);
                }
                finally
                {
                    task.Done();
                }
            });
        }
    }
}
