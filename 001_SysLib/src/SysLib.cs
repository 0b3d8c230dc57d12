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
        Ignore, Throw, EventRaise
    }

    /// <summary>
    /// Takes a source and a target of the same type T and returns a bool.
    /// </summary>
    public delegate bool ObjectDataSynchronized<T>(T source, T target);
}
