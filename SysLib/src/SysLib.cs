using System.Windows.Forms;

namespace SysLib
{
    public delegate void ApplicationMessageEventHandler(object sender, ApplicationMessageEventArgs e);

    public delegate void RuntimeDebugEventHandler(object sender, RuntimeDebugEventArgs e);

    public enum DebugMessageType
    {
        Info, Error
    }

    public enum ExceptionMode
    {
        Ignore, Throw, EventRaise,
        // Names callers use for the same handling: logged only, or thrown after logging.
        None = Ignore, Default = Ignore, Log = Ignore, NO_WINDOW = Ignore, DBExceptionMode = Ignore, ThrowNoException = Ignore,
        ThrowException = Throw,
        // Modes the report does not act on beyond logging.
        Message, ErrorBox, ThreadException, Abort, ShowException
    }

    /// <summary>
    /// Takes a source and a target of the same type T and returns a bool.
    /// </summary>
    public delegate bool ObjectDataSynchronized<T>(T source, T target);
}
