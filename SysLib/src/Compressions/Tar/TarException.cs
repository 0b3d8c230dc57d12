using System;
using System.Runtime.Serialization;
using SysLib.Compressions.Common;

namespace SysLib.Compressions.Tar
{
	/// <summary>
	/// TarException for Tar specific exceptions.
	/// </summary>
	[Serializable]
	public class TarException : CompressionBaseException
	{
		#region Object Constructors

        /// <summary>
        /// TarException Serialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TarException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

		/// <summary>
		/// Initialises a new instance of the <see cref="TarException"/> class.
		/// </summary>
		public TarException()
		{
		}

		/// <summary>
		/// Initialises a new instance of the <see cref="TarException"/> class.
		/// </summary>
		/// <param name="message"></param>
		public TarException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initialise a new instance of <see cref="TarException"/> class.
		/// </summary>
		/// <param name="message">A message describing the exception.</param>
		/// <param name="exception">The exception that is the cause of the current exception.</param>
		public TarException(string message, Exception exception) : base(message, exception)
		{
		}
		#endregion
	}

	/// <summary>
	/// Exception for invalid Tar headers.
	/// </summary>
	[Serializable]
	public class InvalidTarHeaderException : TarException
	{
		#region Object Constructors

		/// <summary>
		/// InvalidTarHeaderException Serialization constructor
		/// </summary>
		/// <param name="information"></param>
		/// <param name="context"></param>
		protected InvalidTarHeaderException(SerializationInfo information, StreamingContext context) : base(information, context)
		{
		}

		/// <summary>
		/// Initialises a new instance of the <see cref="InvalidTarHeaderException"/> class.
		/// </summary>
		public InvalidTarHeaderException()
		{
		}

		/// <summary>
		/// Initialises a new instance of the <see cref="InvalidTarHeaderException"/> class.
		/// </summary>
		/// <param name="message"></param>
		public InvalidTarHeaderException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initialises a new instance of the <see cref="InvalidTarHeaderException"/> class.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="exception"></param>
		public InvalidTarHeaderException(string message, Exception exception) : base(message, exception)
		{
		}
		#endregion
	}
}
