using System.IO;

namespace SysLib.IO.Binary
{
    /// <summary>
    /// StreamAccess over a growable memory buffer.
    /// </summary>
    public class BinaryBufferAccess : StreamAccess
    {
        /// <summary>
        /// Initializes a new instance of the BinaryBufferAccess class; Open creates an empty buffer.
        /// </summary>
        public BinaryBufferAccess()
        {
        }

        /// <summary>
        /// Returns a new, empty memory stream.
        /// </summary>
        protected override Stream CreateStream()
        {
            return new MemoryStream();
        }
    }
}
