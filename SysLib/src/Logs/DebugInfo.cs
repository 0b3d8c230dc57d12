using System;
using System.Collections.Generic;
using System.Threading;

namespace SysLib
{
    /// <summary>
    /// One debug entry: where it came from, when, on which thread, its message lines and the
    /// variables recorded with it.
    /// </summary>
    public class DebugInfo
    {
        private readonly List<string> _messages = new List<string>();
        private readonly List<VariableInfo> _variables = new List<VariableInfo>();

        public DebugInfo()
        {
            DebugDateTime = DateTime.Now;
            ThreadId = Thread.CurrentThread.ManagedThreadId;
            MessageType = DebugMessageType.Info;
            DeclareTypeName = string.Empty;
            CallingMethodName = string.Empty;
        }

        public string DeclareTypeName { get; set; }
        public string CallingMethodName { get; set; }
        public DateTime DebugDateTime { get; set; }
        public int ThreadId { get; set; }
        public DebugMessageType MessageType { get; set; }
        public List<string> Messages { get { return _messages; } }
        public List<VariableInfo> Variables { get { return _variables; } }

        /// <summary>
        /// Adds a message line.
        /// </summary>
        public void Info(string message)
        {
            _messages.Add(message);
        }
    }

    /// <summary>
    /// A variable's name and value as recorded in a debug entry.
    /// </summary>
    public class VariableInfo
    {
        public VariableInfo()
        {
        }

        public VariableInfo(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Carries a debug entry to the listeners of a RuntimeDebugger.
    /// </summary>
    public class RuntimeDebugEventArgs : EventArgs
    {
        public RuntimeDebugEventArgs(DebugInfo info)
        {
            Info = info;
        }

        public DebugInfo Info { get; private set; }
    }

    /// <summary>
    /// A named channel of debug entries; whoever listens to OnDebug writes them somewhere.
    /// </summary>
    public class RuntimeDebugger
    {
        public RuntimeDebugger(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public event RuntimeDebugEventHandler OnDebug;

        /// <summary>
        /// Hands the entry to the listeners.
        /// </summary>
        public void Debug(DebugInfo info)
        {
            RuntimeDebugEventHandler handler = OnDebug;
            if (handler != null)
                handler(this, new RuntimeDebugEventArgs(info));
        }
    }
}
