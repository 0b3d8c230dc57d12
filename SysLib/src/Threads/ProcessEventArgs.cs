using System;

namespace SysLib.Threads
{
    /// <summary>
    /// How far a long operation has come.
    /// </summary>
    public class ProcessProgressEventArgs : EventArgs
    {
        public ProcessProgressEventArgs(int value, int maximum)
        {
            Value = value;
            Maximum = maximum;
        }

        public int Value { get; private set; }
        public int Maximum { get; private set; }
    }

    /// <summary>
    /// The exception that stopped a long operation.
    /// </summary>
    public class ProcessOperationExceptionEventArgs : EventArgs
    {
        public ProcessOperationExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
