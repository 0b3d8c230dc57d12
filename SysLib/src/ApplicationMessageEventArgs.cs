/*
 * Carries a message string and an optional tag object for ApplicationManager's OnBoardcastMessage
 * event, and both can be changed after construction; the parameterless constructor chains down to
 * an empty message and a null tag.
 */
namespace SysLib
{
    public class ApplicationMessageEventArgs
    {
        private string _message = string.Empty;
        private object _tag;
        public ApplicationMessageEventArgs()
            : this(string.Empty)
        {
        }
        public ApplicationMessageEventArgs(string message)
            : this(message, null)
        {
        }
        public ApplicationMessageEventArgs(string message, object tag)
        {
            // A null message is stored as given and replaces the empty-string default.
            _message = message;
            _tag = tag;
        }
        ~ApplicationMessageEventArgs()
        {
            _tag = null;
        }
        /// <summary>
        /// Get or Set message
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary>
        /// Get or set object data
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}
