using System;
using System.Text;

namespace SysLib.Compressions
{
	/// <summary>
	/// Thrown by the string compressor when compressed data is not recognized
	/// </summary>
	public class StringCompressionException : ApplicationException
	{
		public StringCompressionException() : this("Unrecognized compressed data") {}
		public StringCompressionException(string text) : this(text, ReasonCode.BadSource) {}

		ReasonCode _reason = ReasonCode.BadSource;
		public StringCompressionException(string text, ReasonCode reason) : base(text)
		{
			// store reason
			_reason = reason;
		}

		public ReasonCode  Reason
		{
			get
			{
				return _reason;
			}
		}
	}

	/// <summary>
	/// Summary description for StringCompressor.
	/// This will compress duplicate characters within a string
	/// The string is split into an array of tokens where each token
	/// starts with an opcode followed by zero or more characters.
	/// An opcode may have additional length bytes encoded following the
	/// opcode.  Extended length can be up to 1 additional byte.
	/// Extended length will only be used on extremely long strings.
	/// </summary>
	public class StringCompressor
	{
		// current 1 byte version identifier for the compression algorithm
		public const char Version = (char)0;

		#region Constructors
		public StringCompressor() : this("")
		{
			//
			// We just use the empty string constructor
			//
		}

		/// <summary>
		/// Compresses at construction and remembers the source length so the Decompressed getter
		/// can presize its buffer.
		/// </summary>
		public StringCompressor (string strUncompressed)
		{
			m_compressed = Compress (strUncompressed);
			m_uncompressed_length = strUncompressed.Length;
		}
		#endregion

		#region Serialization support
		/// <summary>
		/// Store an operator in the compressed string
		/// </summary>
		/// <param name="strCompressed">StringBuilder to append to</param>
		/// <param name="cOpCode">Opcode</param>
		/// <param name="len">Length to encode with the opcode</param>
		protected static void StoreOperator (System.Text.StringBuilder strCompressed, char cOpCode, int len)
		{
			char d;
			// Lengths are stored minus one, so a token covers 1 to 4096 characters. For example, a
			// length of 20 is stored as 19 (0x13): the low nibble 3 goes into the opcode and 0x01
			// goes into the extra byte.
			int actual_len = len - 1;
			d = cOpCode;
			// The low four bits of the stored length sit in bits 4 to 7 of the opcode character.
			// Bits 0 to 2 hold the opcode and bit 3 is the extended-length flag.
			d |= OpCode.SetData ( (char)(actual_len & 0x000F) );
			// A stored length above 15 cannot fit in the nibble, so bit 3 is set and the next
			// eight bits follow as a separate character. 4095 (0xFFF) is the largest value this
			// can carry.
			if ( (actual_len & 0x0FF0) != 0)
			{
				// Need to encode a length, encode extra byte of length
				d |= (char)8;
				strCompressed.Append (d);
				// The extra character holds bits 4 to 11 of the stored length. GetOperator shifts
				// it back left by 4.
				strCompressed.Append ( (char)((actual_len & 0x0FF0) >> 4 & 0x00FF));
			}
			else
			{
				// no length needed, only store a single byte
				strCompressed.Append (d);
			}
		}
		
		#endregion

		#region String compression
		/// <summary>
		/// Compress a string
		/// </summary>
		/// <param name="strUncompressed">source string</param>
		/// <returns>compressed string</returns>
		public static string Compress (string strUncompressed)
		{
			char CurChar;
			char CurOp;
			bool DuplicateStringMode = false;
			int ndx,first;
			int l, l1, l2;
			double dbl;

			// Output always starts with a prolog character that carries the version. Decompress
			// rejects anything else.
			System.Text.StringBuilder strCompressed = new StringBuilder("",strUncompressed.Length);
			strCompressed.Append ( 
				(char)( OpCode.Prolog | OpCode.SetData(Version) ));
			CurChar = (char)0;
			// A leading NUL starts in run mode, because the run test below compares against the
			// previous character and index 0 has none. CurChar is already NUL for this case.
			if ( (strUncompressed.Length > 0) && (strUncompressed[0] == (char)0) )
			{
				// string begins with duplicate (null)
				DuplicateStringMode = true;
			}
			first = 0;
			// The loop runs one past the last index so that the ndx == Length pass flushes
			// whatever run or literal block is still open.
			for (ndx = 1; ndx <= strUncompressed.Length; ndx ++)
			{
				if (DuplicateStringMode)
				{
					// A run ends at the end of the input or at the first character that differs
					// from CurChar.
					if ( (ndx == strUncompressed.Length) || (strUncompressed[ndx] != CurChar) )
					{
						// I'm ending the Duplicate case, either end of string
						// or character not current character
						switch (CurChar)
						{
							// Runs of NUL, '0' and space get their own opcodes with no payload
							// character. Any other character costs one extra character after the
							// opcode.
							case '\0':
								CurOp = OpCode.Nulls ;
								break;
							case '0':
								CurOp = OpCode.Zeroes ;
								break;
							case ' ':
								CurOp = OpCode.Spaces ;
								break;
							default:
								CurOp = OpCode.Duplicate ;
								break;
						}
						// Operator begins
						// 1/2 (0x1), Op (0x2), *(3), length
						// String Begins
						// 1/2 (0x1), Op (0x2), *(2), L1(1), L2(1), strings.(n)
						l = ndx - first;
						l2 = l;
						while ( l2 > 0)
						{
							// Runs longer than 4096 are split, because one token cannot encode
							// more. For example, 5000 spaces become a Spaces token of 4096 and one
							// of 904.
							l1 = Math.Min (l2, 4096);
							StoreOperator ( strCompressed, CurOp, l1 );
							if (CurOp == OpCode.Duplicate)
							{
								// Store duplicate character
								strCompressed.Append (CurChar);
							}
							l2 -= l1;
						}
						first = ndx;
						// After a run, a NUL at the break point reopens run mode at once.
						// Otherwise literal scanning resumes from ndx.
						if ( (ndx < strUncompressed.Length) && (strUncompressed[ndx] == (char)0) )
						{
							// string begins with duplicate (null)
							DuplicateStringMode = true;
							CurChar = (char)0;
						}
						else
						{
							DuplicateStringMode = false;
						}
					}
				}
				else
				{
					// In literal mode, a character equal to its predecessor marks the start of a
					// run. Everything before that pair is flushed as Copy tokens.
					if ( (ndx == strUncompressed.Length) || (strUncompressed[ndx] == strUncompressed[ndx-1]) )
					{
						// I'm ending the same character case, no match to preceeding character
						l = ndx - first;
						// Away from the end, the predecessor belongs to the new run, so it is left
						// out of the literal block. For example, "abccc" at ndx 3 gives l = 3 - 1
						// = 2, which copies "ab".
						if ( ndx < strUncompressed.Length)
						{
							//adjust for last character sequence start
							l -= 1;
						}
						while (l > 0)
						{
							// length of copy stream
							dbl = l;
							// Copy blocks are capped at 4096 characters per token for the same
							// reason as runs.
							l1 = (int)Math.Min (dbl, (double)4096);
							l -= l1;
							StoreOperator ( strCompressed, OpCode.Copy, l1 );
							while (l1 > 0)
							{
								strCompressed.Append (strUncompressed[first++]);
								l1 --;
							}
						}
						if ( ndx < strUncompressed.Length)
						{
							DuplicateStringMode = true;
							CurChar = strUncompressed[ndx];
							// The run starts at the repeated predecessor, so its length counts
							// both characters of the matching pair. In "abccc" the run of 'c' has
							// length 5 - 2 = 3.
							first = ndx-1;
						}
					}
				}
			}
			// Store the end of the string operator
			strCompressed.Append (OpCode.End);
			return strCompressed.ToString();
		}
		/// <summary>
		/// Decompress compressed data
		/// </summary>
		/// <param name="strCompressed">compressed data</param>
		/// <returns>uncompressed data</returns>
		public static string Decompress (string strCompressed)
		{
			return Decompress (strCompressed, -1);
		}
		/// <summary>
		/// Decompress compressed data when we know that the resulting data has an expected length
		/// </summary>
		/// <param name="strCompressed">compressed data</param>
		/// <param name="uncompressed_length">pre computed length of source string</param>
		/// <returns>uncompressed data</returns>
		public static string Decompress (string strCompressed, int uncompressed_length)
		{
			int ndx;
			char d;
			int len=0;
			StringBuilder strUncompressed;

			// A non-positive length means the length is unknown and only skips presizing the
			// buffer. The output is never checked against it.
			if (uncompressed_length > 0)
			{
				strUncompressed = new StringBuilder ("",uncompressed_length);
			}
			else
			{
				strUncompressed = new StringBuilder ("");
			}
			// verify prolog
			if (strCompressed[0] == (OpCode.Prolog | OpCode.SetData(Version)) )
			{
				for (ndx = 1; ndx < strCompressed.Length; ndx ++)
				{
					char CurOp;
					// GetOperator moves ndx past any extended-length character. Payload reads
					// below advance ndx further with a pre-increment, leaving it on the token's
					// last character before the loop's ndx++.
					CurOp = GetOperator (strCompressed, ref ndx, ref len);
					switch (CurOp)
					{
						case OpCode.Duplicate:
							d = strCompressed [++ndx];
							while (len -- > 0)
							{
								strUncompressed.Append ( d );
							}
							break;
						case OpCode.Spaces:
							strUncompressed.Append ( new String(' ',len) );
							break;
						case OpCode.Zeroes:
							strUncompressed.Append ( new String('0',len) );
							break;
						case OpCode.Nulls:
							strUncompressed.Append ( new String((char)0,len) );
							break;
						case OpCode.Copy:
							while (len -- > 0)
							{
								strUncompressed.Append ( strCompressed [++ndx] );
							}
							break;
						case OpCode.End:
							return strUncompressed.ToString();
						default:
							// Prolog, or any opcode value not handled here, in token position is
							// treated as corrupt data.
							throw new StringCompressionException();
					}
				}
				// no end operator found
				throw new StringCompressionException();
			}
			else
			{
				throw new StringCompressionException();
			}
		}
		/// <summary>
		/// Read an operator from the compressed string
		/// </summary>
		/// <param name="strCompressed">compressed string to read from</param>
		/// <param name="ndx">*ndx will be updated to new postion </param>
		/// <param name="dlen">*dlen will be updated to new length</param>
		/// <returns>char opcode</returns>
		protected static char GetOperator (string strCompressed, ref int ndx, ref int dlen)
		{
			char op_code;

			// Only the low three bits form the opcode. The length nibble and the extended flag are
			// masked off.
			op_code = (char)(strCompressed[ndx] & OpCode.OpCodeMask);
				
			dlen = OpCode.GetData (strCompressed[ndx]);
			if (( strCompressed[ndx] & OpCode.ExtendedLength) != 0)
			{
				// Extra byte of length
				dlen |= ( strCompressed[++ndx] & 0xFF) << 4 & 0xFFF0;
			}
			// Undoes the minus-one applied in StoreOperator, so a decoded length is always at
			// least 1.
			dlen += 1;
			return op_code;
		}
		
		#endregion

		#region Opcode definitions
		protected class OpCode
		{
			// compressed string begins with a constant to signify compressed data
			// follwed by constants to tell use about the compressed data
			public const char Prolog		= (char)0x0001;	
			// denote duplicate sequence and it's length (number of actual characters)
			public const char Duplicate		= (char)0x0002;	
			// denote directly characters and it's length 
			public const char Spaces		= (char)0x0003;	
			public const char Zeroes		= (char)0x0004;	
			public const char Nulls			= (char)0x0005;	
			public const char Copy			= (char)0x0006;	
			// denote EOF
			public const char End			= (char)0x0007;	// end

			/// <summary>
			/// Covers values 0 to 7, which include every opcode. Bit 3 is kept free for
			/// ExtendedLength.
			/// </summary>
			public const char OpCodeMask	= (char)0x0007;	
			// in low 4 bits, lengths up to 16 might take two opcodes, this 
			// bit flags the extra byte of length.
			public const char ExtendedLength	= (char)8;	

			// Encode length bits 0xF0 of 1 byte
			public static char SetData ( char data )
			{
				// Values above 15 are truncated to their low nibble. Callers pass any higher bits
				// separately.
				return (char)( ((data & 0x000F) << 4) & 0x00F0);
			}

			// Extract data from first operator
			public static char GetData ( char opcode)
			{
				return (char)( ((opcode & 0x00F0) >> 4) & 0x000F);
			}
		}
		#endregion

		#region Properties
		protected string m_compressed;
		protected int m_uncompressed_length;

		/// <summary>
		/// Allow granular access to m_compressed
		/// </summary>
		public string Compressed
		{
			get
			{
				return this.m_compressed;
			}
			set
			{
				this.m_compressed = value;
			}
		}

		/// <summary>
		/// Allow granular access to m_uncompressed focus on the uncompressed property
		/// </summary>
		public string Decompressed
		{
			get
			{
				return Decompress ( this.m_compressed, this.m_uncompressed_length);
			}
			set
			{
				// Recompresses on every set and records the new length, so Compressed and the
				// length stay in step. Setting Compressed directly leaves the old length in place.
				this.m_compressed = Compress ( value );
				this.m_uncompressed_length = value.Length;
			}
		}
		#endregion

		#region ToString() override
		public override string ToString ()
		{
			return this.Decompressed;
		}
		#endregion

	}
}
