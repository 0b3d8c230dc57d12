using System;
using System.Runtime.Serialization;

namespace SysLib.Compressions.Common
{
	/// <summary>
	/// Base Class for compression specific exceptions.
	/// </summary>
	[Serializable]
	public class CompressionBaseException : ApplicationException
	{
		#region Object Constructors

		/// <summary>
		/// Serialisation constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected CompressionBaseException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}		

		/// <summary>
		/// Initialises a new instance of the <see cref="CompressionBaseException"/> class.
		/// </summary>
		public CompressionBaseException()
		{
		}

		/// <summary>
		/// Initialises a new instance of the <see cref="CompressionBaseException"/> class.
		/// </summary>
		/// <param name="message">A message describing the exception.</param>
		public CompressionBaseException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initialise a new instance of <see cref="CompressionBaseException"/> class.
		/// </summary>
		/// <param name="message">A message describing the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public CompressionBaseException(string message, Exception innerException) : base(message, innerException)
		{
		}
		#endregion
	}
}
