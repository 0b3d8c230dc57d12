using System;
using System.Runtime.Serialization;

using SysLib.Dde.Foundation;

namespace SysLib.Dde {

    /// <summary>
    /// The exception that is thrown when a DdeMl function fails.  
    /// </summary>
    [Serializable]
    public class DdeException : Exception {

        /// <summary>
        /// The wrapped exception is also the InnerException and supplies Code.
        /// </summary>
        private DdemlException _DdemlObject ;


        /// <summary>
        /// Initializes a new instance of the <see cref="DdeException"></see> class.
        /// </summary>
        internal DdeException( string message) : this(new DdemlException(message) ) {		
        }
        
        
        internal DdeException(DdemlException exception) : base(exception.Message, exception ) {
            _DdemlObject = exception;
        }


        protected DdeException(SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            // The key must match the one written in GetObjectData.
            _DdemlObject = (DdemlException) info.GetValue ( "SysLib.Dde.DdeException.DdemlObject", typeof( DdemlException ) );
        }


        /// <summary>
        /// Gets the Error code returned by the <see cref="NetDDEML"></see> class.  Refer to the MSDN documentation for the DdeMl API for more information.
        /// </summary>
        public int Code {
            get { return _DdemlObject.Code; }
        }


        public override void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            // Stores the wrapped exception under the same key the serialization constructor reads.
            info.AddValue ( "SysLib.Dde.DdeException.DdemlObject", _DdemlObject );
            base.GetObjectData (info, context);
        }

    }
}
