/*
 * Wraps a StringBuilder holding text that search engines read and edit in place. Text comes from a
 * string, from bytes decoded as ASCII, or through the Create factories; assigning Source replaces
 * the whole builder. Search hands this object to a StringSearchEngine, and Replace lets a searcher
 * swap a substring at a given index.
 */
namespace SysLib.Text
{
	using System.IO;
	using System.Text;
	using System.ComponentModel;
	using System.Windows.Forms.Design;
	using System.Security.Cryptography;

	using SysLib.IO;

	public partial class StringEx
	{
		//--------------------------------------------------------
		// Private Date Area...
		//--------------------------------------------------------
		private StringBuilder _sb;
		
		//--------------------------------------------------------
		// Construction/Destruction
		//--------------------------------------------------------
		
		public StringEx() : this (string.Empty)
		{
		}

		public StringEx(Stream source) : this (source, true)
		{
		}
		
		/// <summary>
		/// A null or empty array gives empty text; ASCII decoding turns each byte above 127 into
		/// '?'.
		/// </summary>
		public StringEx(byte [] source)
		{
			if (source != null && source.Length > 0)
			{
				Init(Encoding.ASCII.GetString(source));
			}
			else
			{
				Init(string.Empty);
			}
		}

		public StringEx(string source)
		{
			Init(source);
		}

		~ StringEx()
		{
			GarbageCollector.FreeGC(_sb);
			_sb = null;
			GarbageCollector.FreeGC(this);
		}

		//--------------------------------------------------------
		// Services
		//--------------------------------------------------------
		private void Init(string value)
		{
			_sb = new StringBuilder(value);
		}

		// for searcher using only...
		internal void Replace(string oldValue, string newValue,
			int startIndex, int subStringLen)
		{
			// Removes oldValue.Length characters at startIndex and then inserts newValue there;
			// for example, "abcdef" at index 2 with "cd" and "X" becomes "abXef". The range must
			// lie within Length, or StringBuilder throws ArgumentOutOfRangeException.
			_sb = _sb.Remove(startIndex, oldValue.Length);
			_sb = _sb.Insert(startIndex, newValue);
			
		}

		// return search MatchExCollection
		public MatchExCollection Search(StringSearchEngine engine)
		{
			return engine.DoSearch(this);
		}

		/// <summary>
		/// Same range rule as Replace; startIndex plus length past Length throws.
		/// </summary>
		public string SubString(int startIndex, int length)
		{
			return _sb.ToString(startIndex, length);
		}
		//--------------------------------------------------------
		// Properties
		//--------------------------------------------------------
		public string Source
		{
			get { return _sb.ToString(); }
			// Assigning null yields an empty builder, because StringBuilder treats a null string
			// as empty.
			set { Init(value); }
		}

		[Browsable(false)]
		public int Length
		{
			get { return _sb.Length ; }
		}
		//--------------------------------------------------------
		// Public  Services
		//--------------------------------------------------------
		public static StringEx Create (string path)
		{
			// Starts from an empty builder and then loads the file through FromFile.
			StringEx Instance = new StringEx();
			Instance.FromFile(path);
			return Instance;
		}

		public static StringEx Create (Stream stream)
		{
			StringEx Instance = new StringEx(stream);
			return Instance;
		}

		public static StringEx Create (byte [] buffers)
		{
			return new StringEx(buffers);
		}
	}
}
