using System;
using System.Collections.Generic;
using System.IO;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Splits a script into sections at its terminators and tells the kind of each section.
	/// </summary>
	public class SqlScriptParser
	{
		private List<SqlScriptTerminator> _terminators = new List<SqlScriptTerminator>();

		/// <summary>
		/// Constructor
		/// </summary>
		public SqlScriptParser()
		{
		}

		/// <summary>
		/// Terminators that end a section. A line that holds only a terminator (e.g. "GO" or "/")
		/// ends the section above it; a terminator that is not a word (e.g. ";") also ends a section
		/// when it closes a line.
		/// </summary>
		public List<SqlScriptTerminator> Terminators
		{
			get { return _terminators; }
		}

		/// <summary>
		/// Splits the script. Empty sections between terminators are kept (they run as nothing).
		/// </summary>
		/// <param name="script">The script.</param>
		/// <returns>The sections in script order.</returns>
		public List<SqlScriptSection> Parse(string script)
		{
			List<SqlScriptSection> sections = new List<SqlScriptSection>();
			if (script == null)
			{
				return sections;
			}

			List<string> current = new List<string>();
			using (StringReader reader = new StringReader(script))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string trimmed = line.Trim();
					bool ends = false;
					foreach (SqlScriptTerminator terminator in _terminators)
					{
						string t = terminator.TerminateString.Trim();
						if (string.Compare(trimmed, t, StringComparison.OrdinalIgnoreCase) == 0)
						{
							ends = true;
							line = string.Empty;
							break;
						}
						if (!char.IsLetterOrDigit(t[0]) && trimmed.EndsWith(t, StringComparison.Ordinal))
						{
							ends = true;
							line = line.Substring(0, line.LastIndexOf(t, StringComparison.Ordinal));
							break;
						}
					}
					current.Add(line);
					if (ends)
					{
						sections.Add(CreateSection(current));
						current.Clear();
					}
				}
			}
			if (string.Join(Environment.NewLine, current.ToArray()).Trim() != string.Empty)
			{
				sections.Add(CreateSection(current));
			}
			return sections;
		}

		private static SqlScriptSection CreateSection(List<string> lines)
		{
			SqlScriptSection section = new SqlScriptSection();
			section.Script = string.Join(Environment.NewLine, lines.ToArray()).Trim();
			section.ScriptType = GetScriptType(section.Script);
			return section;
		}

		/// <summary>
		/// The kind of a section, from its first word after any "--" comment lines.
		/// </summary>
		private static SqlScriptType GetScriptType(string script)
		{
			string firstWord = string.Empty;
			using (StringReader reader = new StringReader(script))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line.StartsWith("--"))
					{
						continue;
					}
					int end = 0;
					while (end < line.Length && char.IsLetter(line[end]))
					{
						end++;
					}
					firstWord = line.Substring(0, end).ToUpperInvariant();
					break;
				}
			}

			switch (firstWord)
			{
				case "SELECT":
				case "WITH":
				case "SHOW":
					return SqlScriptType.Query;
				case "CREATE":
				case "ALTER":
				case "DROP":
				case "TRUNCATE":
				case "GRANT":
				case "REVOKE":
				case "RENAME":
					return SqlScriptType.DDL;
				case "EXEC":
				case "EXECUTE":
				case "CALL":
				case "BEGIN":
				case "DECLARE":
					return SqlScriptType.Procedure;
				default:
					return SqlScriptType.DML;
			}
		}
	}
}
