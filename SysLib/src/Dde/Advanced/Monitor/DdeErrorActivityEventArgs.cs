/*
 * Wraps the DDEML-level error activity arguments for the ErrorActivity event, passing the same
 * object to the base class and exposing its error Code.
 */
using SysLib.Dde.Foundation.Advanced.Monitor;

namespace SysLib.Dde.Advanced.Monitor
{
    /// <summary>
    /// Provides data for the <see cref="DdeMonitor.ErrorActivity"/> event.
    /// </summary>
    public sealed class DdeErrorActivityEventArgs : DdeActivityEventArgs
    {
        private DdemlErrorActivityEventArgs _DdemlObject;
        internal DdeErrorActivityEventArgs(DdemlErrorActivityEventArgs args)
            : base(args)
        {
            _DdemlObject = args;
        }

        public int Code
        {
            get { return _DdemlObject.Code; }
        }
    }
}
