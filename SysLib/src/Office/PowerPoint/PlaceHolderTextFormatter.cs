namespace SysLib.Office.PowerPoint
{
	/// <summary>
	/// Turns the text of one paragraph line, as the automation TextRange returns it, into the text
	/// shown for the line. PPTFormatter picks one subclass by the PowerPoint version.
	/// </summary>
	public abstract class PlaceHolderTextFormatter
	{
		/// <summary>
		/// The paragraph mark and line feeds that end the line are dropped, a vertical tab (a line
		/// break inside the paragraph) shows as a space, and the result is trimmed.
		/// </summary>
		public virtual string FormatDisplayText(PPTPlaceholderType placeHolderType, string text)
		{
			if (text == null)
				return string.Empty;

			string res = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
			res = res.Replace("\u000B", " ");
			return res.Trim();
		}
	}

	/// <summary>
	/// PowerPoint 2000 (9.x) and anything not recognised; the common rule.
	/// </summary>
	public class Common2000TextFormatter : PlaceHolderTextFormatter
	{
		public Common2000TextFormatter()
		{
		}
	}

	/// <summary>
	/// PowerPoint 2002 (10.x); the common rule.
	/// </summary>
	public class Common2002TextFormatter : PlaceHolderTextFormatter
	{
		public Common2002TextFormatter()
		{
		}
	}

	/// <summary>
	/// PowerPoint 2003 (11.x); the common rule.
	/// </summary>
	public class Common2003TextFormatter : PlaceHolderTextFormatter
	{
		public Common2003TextFormatter()
		{
		}
	}

	/// <summary>
	/// PowerPoint 2007 (12.x) and later; the common rule.
	/// </summary>
	public class Common2007TextFormatter : PlaceHolderTextFormatter
	{
		public Common2007TextFormatter()
		{
		}
	}
}
