// Stands in for the Jet SQL dialect of Microsoft Access: turns the few Access forms that SQLite
// does not understand into SQLite forms. Everything else runs as written (SQLite accepts
// [bracketed] names and the Access type names).
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace AccessDb
{
	/// <summary>
	/// Translation of Access SQL to SQLite SQL.
	/// </summary>
	public static class AccessSql
	{
		private static readonly Regex DeleteStar = new Regex(@"^(\s*DELETE)\s+\*\s+(FROM\b)", RegexOptions.IgnoreCase);
		private static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\b", RegexOptions.IgnoreCase);
		private static readonly Regex Counter = new Regex(@"\b(COUNTER|AUTOINCREMENT)\b(\s*\(\s*\d+\s*,\s*\d+\s*\))?(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?", RegexOptions.IgnoreCase);

		/// <summary>
		/// Access SQL in, SQLite SQL out:
		/// "DELETE * FROM t" becomes "DELETE FROM t"; a date literal #05/Mar/2024 14:03:09# becomes
		/// '2024-03-05 14:03:09' (the form SQLite stores dates in); a COUNTER (AutoNumber) column in
		/// CREATE TABLE becomes INTEGER PRIMARY KEY AUTOINCREMENT.
		/// </summary>
		public static string Translate(string sql)
		{
			if (string.IsNullOrEmpty(sql))
			{
				return sql;
			}
			string result = DeleteStar.Replace(ReplaceDateLiterals(sql), "$1 $2");
			if (CreateTable.IsMatch(result))
			{
				result = Counter.Replace(result, "INTEGER PRIMARY KEY AUTOINCREMENT");
			}
			return result;
		}

		/// <summary>
		/// Replaces #...# date literals that stand outside quoted text and bracketed names.
		/// </summary>
		private static string ReplaceDateLiterals(string sql)
		{
			if (sql.IndexOf('#') < 0)
			{
				return sql;
			}
			StringBuilder sb = new StringBuilder(sql.Length);
			int i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				if (c == '\'' || c == '"' || c == '[')
				{
					char close = c == '[' ? ']' : c;
					int end = sql.IndexOf(close, i + 1);
					if (end < 0)
					{
						end = sql.Length - 1;
					}
					sb.Append(sql, i, end - i + 1);
					i = end + 1;
				}
				else if (c == '#')
				{
					int end = sql.IndexOf('#', i + 1);
					DateTime value;
					if (end > i && TryParseDate(sql.Substring(i + 1, end - i - 1), out value))
					{
						sb.Append('\'').Append(value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\'');
						i = end + 1;
					}
					else
					{
						sb.Append(c);
						i++;
					}
				}
				else
				{
					sb.Append(c);
					i++;
				}
			}
			return sb.ToString();
		}

		private static readonly string[] DateFormats = new string[] {
			"dd/MMM/yyyy HH:mm:ss", "dd/MMM/yyyy H:mm:ss", "dd/MMM/yyyy",
			"M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "M/d/yyyy",
			"yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyy/M/d H:mm:ss", "yyyy/M/d"
		};

		/// <summary>
		/// Access reads #a/b/yyyy# as month/day (US order); month names are English.
		/// </summary>
		private static bool TryParseDate(string text, out DateTime value)
		{
			return DateTime.TryParseExact(text.Trim(), DateFormats, CultureInfo.InvariantCulture,
				DateTimeStyles.AllowWhiteSpaces, out value);
		}
	}
}
