using System;
using System.Collections.Generic;
using System.Reflection;

namespace SysLib
{
    /// <summary>
    /// Process-wide hub of debug messages: Info and Error build a DebugInfo and hand it to every
    /// debugger begun with BeginDebug (the log system begins one and writes what it gets).
    /// </summary>
    public sealed class DebugManager
    {
        private static DebugManager _instance;
        private static readonly object _lock = new object();
        private readonly Dictionary<string, RuntimeDebugger> _debuggers = new Dictionary<string, RuntimeDebugger>();

        private DebugManager()
        {
        }

        public static DebugManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                        _instance = new DebugManager();
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Returns the debugger of that name, creating it on first use.
        /// </summary>
        public RuntimeDebugger BeginDebug(string name)
        {
            lock (_debuggers)
            {
                RuntimeDebugger debugger;
                if (!_debuggers.TryGetValue(name, out debugger))
                {
                    debugger = new RuntimeDebugger(name);
                    _debuggers.Add(name, debugger);
                }
                return debugger;
            }
        }

        /// <summary>
        /// Stops handing entries to the debugger of that name.
        /// </summary>
        public void EndDebug(string name)
        {
            lock (_debuggers)
                _debuggers.Remove(name);
        }

        /// <summary>
        /// Records an information message. The type and method may be a Type and a MethodBase, or their names.
        /// </summary>
        public void Info(string message, object declareType, object callingMethod)
        {
            Write(DebugMessageType.Info, message, declareType, callingMethod);
        }

        /// <summary>
        /// Records an error message.
        /// </summary>
        public void Error(string message, object declareType, object callingMethod)
        {
            Write(DebugMessageType.Error, message, declareType, callingMethod);
        }

        /// <summary>
        /// Records an exception with its inner exceptions.
        /// </summary>
        public void Error(Exception err, object declareType, object callingMethod)
        {
            DebugInfo info = CreateInfo(DebugMessageType.Error, declareType, callingMethod);
            for (Exception e = err; e != null; e = e.InnerException)
                info.Info(e.GetType().Name + ": " + e.Message);
            if (err != null && err.StackTrace != null)
                info.Info(err.StackTrace);
            Dispatch(info);
        }

        private void Write(DebugMessageType type, string message, object declareType, object callingMethod)
        {
            DebugInfo info = CreateInfo(type, declareType, callingMethod);
            info.Info(message);
            Dispatch(info);
        }

        private static DebugInfo CreateInfo(DebugMessageType type, object declareType, object callingMethod)
        {
            DebugInfo info = new DebugInfo();
            info.MessageType = type;
            info.DeclareTypeName = declareType is Type ? ((Type)declareType).Name : Convert.ToString(declareType);
            info.CallingMethodName = callingMethod is MemberInfo ? ((MemberInfo)callingMethod).Name : Convert.ToString(callingMethod);
            return info;
        }

        private void Dispatch(DebugInfo info)
        {
            RuntimeDebugger[] debuggers;
            lock (_debuggers)
            {
                debuggers = new RuntimeDebugger[_debuggers.Count];
                _debuggers.Values.CopyTo(debuggers, 0);
            }
            foreach (RuntimeDebugger debugger in debuggers)
                debugger.Debug(info);
        }
    }
}
