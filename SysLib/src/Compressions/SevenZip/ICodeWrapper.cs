using System;

namespace SysLib.Compressions.SevenZip
{
	internal interface ICodeProgress
	{
		/// <summary>
		/// Both sizes are 64-bit, so progress can be reported past the 32-bit range.
		/// </summary>
		void SetProgress(Int64 inSize, Int64 outSize);
	}

	internal interface ISetCoderProperties
	{
		/// <summary>
		/// Each entry of propIDs is passed together with the value at the same index in properties.
		/// </summary>
		void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
	}

	internal interface ISetDecoderProperties
	{
		/// <summary>
		/// Properties arrive as raw bytes, the form written by WriteCoderProperties.
		/// </summary>
		void SetDecoderProperties(byte[] properties);
	}

	internal interface IWriteCoderProperties
	{
		void WriteCoderProperties(System.IO.Stream outStream);
	}

	// ================================================

	/// <summary>
	/// The type of a switch.
	/// </summary>
	/// <remarks>The choice of type controls how many and what types of arguments are allowed.</remarks>
	internal enum SwitchType
	{
		/// <summary>
		/// Simple switch.
		/// </summary>
		Simple,
		/// <summary>
		/// Post minus character allowed.
		/// </summary>
		PostMinus,
		/// <summary>
		/// Post string argument allowed, limited to <see cref="SwitchForm.Static"/>.
		/// </summary>
		LimitedPostString,
		/// <summary>
		/// Post string argument allowed.
		/// </summary>
		UnLimitedPostString,
		/// <summary>
		/// Post character argument allowed,limited to <see cref="SwitchForm.Static"/>.
		/// </summary>
		PostChar
	}
}
