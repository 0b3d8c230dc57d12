namespace SysLib.Logs
{
    /// <summary>
    /// Base of the log writers; each writer supplies ILogWtiter.WriteLine.
    /// </summary>
    public abstract class LogWriter
    {
        protected LogWriter()
        {
        }
    }
}
