using System;
using System.Threading;

namespace SysLib.Threads.IOCP
{
    /// <summary>
    /// Runs a block of code on a pool thread.
    /// </summary>
    public class @async
    {
        private readonly ManualResetEvent _finished = new ManualResetEvent(false);

        public @async(AsyncDelegate codeBlock)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    codeBlock();
                }
                finally
                {
                    _finished.Set();
                }
            });
        }

        /// <summary>
        /// Set once the block has run, whether or not it threw.
        /// </summary>
        protected WaitHandle Finished
        {
            get { return _finished; }
        }
    }

    /// <summary>
    /// An async block the caller can wait for.
    /// </summary>
    public class waitableasync : @async
    {
        public waitableasync(AsyncDelegate codeBlock)
            : base(codeBlock)
        {
        }

        /// <summary>
        /// Waits at most the given milliseconds for the block; true when it has finished.
        /// </summary>
        public bool Wait(int milliseconds)
        {
            return Finished.WaitOne(milliseconds);
        }
    }
}
