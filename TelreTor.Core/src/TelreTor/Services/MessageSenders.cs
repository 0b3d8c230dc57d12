using System;
using SysLib.Reflection;

namespace TelreTor.Services
{
    /// <summary>
    /// Result of one loading step: the module it belongs to and whether it went wrong.
    /// </summary>
    public class LoadState
    {
        private ModuleType _module = ModuleType.None;
        private bool _isError = false;

        private LoadState(ModuleType module, bool isError)
        {
            _module = module;
            _isError = isError;
        }

        /// <summary>
        /// A step of the module that went well.
        /// </summary>
        public static LoadState Success(ModuleType module)
        {
            return new LoadState(module, false);
        }

        /// <summary>
        /// A step of the module that failed.
        /// </summary>
        public static LoadState Error(ModuleType module)
        {
            return new LoadState(module, true);
        }

        public ModuleType Module
        {
            get { return _module; }
        }

        public bool IsError
        {
            get { return _isError; }
        }
    }

    /// <summary>
    /// Arguments of MessageSenders.MessageUpdated.
    /// </summary>
    public class MessageSenderEventArgs : EventArgs
    {
        private string _message = string.Empty;
        private LoadState _state = null;

        public MessageSenderEventArgs(string message, LoadState state)
        {
            _message = message;
            _state = state;
        }

        public string Message
        {
            get { return _message; }
        }

        public LoadState State
        {
            get { return _state; }
        }
    }

    public delegate void MessageSenderEventHandler(object sender, MessageSenderEventArgs e);

    /// <summary>
    /// Hands the loading progress messages of the services (by module) to whoever shows them,
    /// e.g. the loading window at start.
    /// </summary>
    public class MessageSenders
    {
        private static MessageSenders _instance;
        private string _message = string.Empty;
        private LoadState _state = null;

        /// <summary>
        /// Raised for every message, on the thread of the window that subscribed.
        /// </summary>
        public event MessageSenderEventHandler MessageUpdated;

        private MessageSenders()
        {
        }

        public static MessageSenders Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (typeof(MessageSenders))
                    {
                        if (_instance == null)
                            _instance = new MessageSenders();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Keeps the message as the latest one and passes it on.
        /// </summary>
        public void UpdateMessage(string message, LoadState state)
        {
            lock (this)
            {
                _message = message;
                _state = state;
            }
            if (MessageUpdated != null)
                DelegateInvoker.Invoke(MessageUpdated, this, new MessageSenderEventArgs(message, state));
        }

        /// <summary>
        /// The latest message.
        /// </summary>
        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// The state of the latest message; null before the first one.
        /// </summary>
        public LoadState State
        {
            get { return _state; }
        }
    }
}
