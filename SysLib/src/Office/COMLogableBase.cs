/*
 * Gives derived classes logging helpers that tag each message or exception with the instance's
 * runtime type and the calling method. Informational messages go to DebugManager, and errors go to
 * ExceptionManager with ExceptionMode.Ignore.
 */
using System;

namespace SysLib.Office
{
    public abstract class COMLogableBase
    {
        protected void Info(string message, System.Reflection.MethodBase callingMethod)
        {
            // GetType returns the most derived type, so log entries name the subclass rather than
            // this base.
            Type type = this.GetType();
            DebugManager.Instance.Info(message, type, callingMethod);
        }

        protected void Err(Exception ex, System.Reflection.MethodBase callingMethod)
        {
            Type type = this.GetType();
            ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, type, callingMethod);
        }

        protected void Err(string message, System.Reflection.MethodBase callingMethod)
        {
            Type type = this.GetType();
            ExceptionManager.Instance.Report(message, ExceptionMode.Ignore, type, callingMethod);
        }

        protected void Err(string message, Exception ex, System.Reflection.MethodBase callingMethod)
        {
            Type type = this.GetType();
            ExceptionManager.Instance.Report(message, ex, ExceptionMode.Ignore, type, callingMethod);
        }
    }
}
