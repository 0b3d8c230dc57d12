namespace SysLib.Text
{
	using System.IO;

	public partial class StringEx
	{
		/// <summary>
		/// Reads the whole stream as text; closes it afterwards when closeStream is true.
		/// </summary>
		public StringEx(Stream source, bool closeStream)
		{
			Init(string.Empty);
			if (source == null)
				return;
			StreamReader reader = new StreamReader(source);
			Init(reader.ReadToEnd());
			if (closeStream)
				reader.Close();
		}

		/// <summary>
		/// Replaces the text with the contents of the file.
		/// </summary>
		public void FromFile(string path)
		{
			Init(File.ReadAllText(path));
		}
	}
}
