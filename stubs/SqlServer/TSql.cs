// Stand-in for SQL Server, written for this project: the T-SQL tokenizer, the rewriting of
// T-SQL into SQLite's dialect, and SQL Server's column types and value conversions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
	enum TokKind { Word, Quoted, String, Number, Var, Sym }

	class Tok
	{
		public TokKind Kind;
		public string Text;
		public bool Space;
		public int End;

		public Tok(TokKind kind, string text, bool space = true, int end = 0)
		{
			Kind = kind;
			Text = text;
			Space = space;
			End = end;
		}

		public bool Is(string word)
		{
			return Kind == TokKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The identifier without brackets or quotes, or a string literal's value.
		/// </summary>
		public string Name
		{
			get
			{
				if (Kind == TokKind.Quoted)
					return Text.Substring(1, Text.Length - 2).Replace(Text[0] == '[' ? "]]" : "\"\"", Text[0] == '[' ? "]" : "\"");
				if (Kind == TokKind.String)
					return Text.Substring(1, Text.Length - 2).Replace("''", "'");
				return Text;
			}
		}
	}

	/// <summary>
	/// An error reported to the client as SQL Server would (ERROR token, class 16 unless told).
	/// </summary>
	class SqlError : Exception
	{
		public int Number;
		public byte Class;

		public SqlError(int number, string message, byte cls = 16) : base(message)
		{
			Number = number;
			Class = cls;
		}
	}

	/// <summary>
	/// A SQL Server column or parameter type as TDS sends it: type byte, length, user type.
	/// </summary>
	class SqlType
	{
		public byte Tds;
		public int Len;
		public int UserType;

		public SqlType(byte tds, int len, int userType = 0)
		{
			Tds = tds;
			Len = len;
			UserType = userType;
		}

		public static readonly SqlType Int = new SqlType(0x26, 4), TinyInt = new SqlType(0x26, 1), Bit = new SqlType(0x68, 1),
			Real = new SqlType(0x6D, 4), Float = new SqlType(0x6D, 8), Date = new SqlType(0x6F, 8),
			NText = new SqlType(0x63, 0x7FFFFFFF), Image = new SqlType(0x22, 0x7FFFFFFF), Timestamp = new SqlType(0xAD, 8, 80);

		public bool IsText { get { return Tds == 0xE7 || Tds == 0x63; } }

		public static SqlType NVarChar(int chars)
		{
			return new SqlType(0xE7, Math.Max(chars, 1) * 2);
		}

		/// <summary>
		/// The type a T-SQL or SQLite type name stands for; null when it names none.
		/// </summary>
		public static SqlType FromName(string name)
		{
			string n = (name ?? "").Replace("[", "").Replace("]", "").Trim().ToLowerInvariant();
			int paren = n.IndexOf('('), size = 0;
			if (n.EndsWith("(max)"))
				return n.Contains("binary") ? Image : NText;
			if (paren >= 0)
			{
				int.TryParse(n.Substring(paren + 1).TrimEnd(')', ' ').Split(',')[0], out size);
				n = n.Substring(0, paren).Trim();
			}
			switch (n)
			{
				// bigint and smallint both come back as a 4-byte int here, unlike SQL Server,
				// which sends them as 8-byte and 2-byte integers.
				case "int": case "integer": case "bigint": case "smallint": return Int;
				case "tinyint": return TinyInt;
				case "bit": return Bit;
				case "real": return Real;
				// decimal, numeric and money all become an 8-byte float here, so they lose the
				// exact precision and scale that SQL Server keeps for these types.
				case "float": case "double": case "decimal": case "numeric": case "money": return Float;
				// date, smalldatetime and datetime2 are all sent as datetime here, unlike SQL
				// Server, where each has its own wire type, range and precision.
				case "datetime": case "date": case "smalldatetime": case "datetime2": return Date;
				// varchar and char are sent as nvarchar here, so the client gets Unicode and
				// variable length. SQL Server sends them as single-byte collated data, and it pads
				// char and nchar to their fixed length.
				case "nvarchar": case "varchar": case "nchar": case "char": return NVarChar(size > 0 ? size : 4000);
				case "ntext": case "text": return NText;
				case "image": case "varbinary": case "binary": return Image;
				case "timestamp": case "rowversion": return Timestamp;
			}
			return null;
		}

		/// <summary>
		/// Converts a value to this type's CLR form (long, bool, double, DateTime, string, byte[]); null for NULL.
		/// </summary>
		public object Coerce(object v)
		{
			if (v == null || v is DBNull)
				return null;
			switch (Tds)
			{
				case 0x26:
					return v is string ? long.Parse((string)v, CultureInfo.InvariantCulture) : Convert.ToInt64(v, CultureInfo.InvariantCulture);
				case 0x68:
					return v is string ? ((string)v == "1" || ((string)v).ToLowerInvariant() == "true") : Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0;
				case 0x6D:
					return Convert.ToDouble(v, CultureInfo.InvariantCulture);
				case 0x6F:
					return v is DateTime ? v : ParseDate(v.ToString());
				case 0xE7:
				case 0x63:
					if (v is DateTime)
						return FormatDate((DateTime)v);
					if (v is bool)
						return (bool)v ? "1" : "0";
					return v is byte[] ? Encoding.Unicode.GetString((byte[])v) : Convert.ToString(v, CultureInfo.InvariantCulture);
				default:
					return v is byte[] ? v : Encoding.Unicode.GetBytes(v.ToString());
			}
		}

		public static string FormatDate(DateTime d)
		{
			return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		}

		public static DateTime ParseDate(string s)
		{
			DateTime d;
			string[] formats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF" };
			if (DateTime.TryParseExact(s.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				return d;
			return DateTime.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A value as SQLite stores it: integer, real, text (dates as yyyy-MM-dd HH:mm:ss.fff) or blob.
		/// </summary>
		public static object ToSqlite(object v)
		{
			if (v == null)
				return DBNull.Value;
			if (v is bool)
				return (bool)v ? 1L : 0L;
			if (v is DateTime)
				return FormatDate((DateTime)v);
			if (v is float)
				return (double)(float)v;
			return v;
		}
	}

	static class TSql
	{
		public static List<Tok> Tokenize(string s)
		{
			var list = new List<Tok>();
			int i = 0, n = s.Length;
			bool space = false;
			while (i < n)
			{
				char c = s[i], d = i + 1 < n ? s[i + 1] : '\0';
				if (char.IsWhiteSpace(c))
				{
					space = true;
					i++;
					continue;
				}
				if (c == '-' && d == '-')
				{
					while (i < n && s[i] != '\n')
						i++;
					space = true;
					continue;
				}
				if (c == '/' && d == '*')
				{
					int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
					i = e < 0 ? n : e + 2;
					space = true;
					continue;
				}
				int start = i;
				TokKind kind;
				if (c == '\'' || ((c == 'N' || c == 'n') && d == '\''))
				{
					kind = TokKind.String;
					if (c != '\'')
						start = ++i;
					i++;
					while (i < n && (s[i] != '\'' || (i + 1 < n && s[i + 1] == '\'' && i++ >= 0)))
						i++;
					i++;
				}
				else if (c == '[' || c == '"')
				{
					kind = TokKind.Quoted;
					char close = c == '[' ? ']' : '"';
					i++;
					while (i < n && (s[i] != close || (i + 1 < n && s[i + 1] == close && i++ >= 0)))
						i++;
					i++;
				}
				else if (c == '@')
				{
					kind = TokKind.Var;
					i++;
					while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$'))
						i++;
				}
				else if (char.IsDigit(c) || (c == '.' && char.IsDigit(d)))
				{
					kind = TokKind.Number;
					while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.'))
						i++;
				}
				else if (char.IsLetter(c) || c == '_' || c == '#')
				{
					kind = TokKind.Word;
					while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$'))
						i++;
				}
				else
				{
					kind = TokKind.Sym;
					i += Array.IndexOf(new[] { "<>", "<=", ">=", "!=", "||", "!<", "!>" }, c.ToString() + d) >= 0 ? 2 : 1;
				}
				i = Math.Min(i, n);
				list.Add(new Tok(kind, s.Substring(start, i - start), space, i));
				space = false;
			}
			return list;
		}

		public static string Join(List<Tok> t, int from = 0, int to = -1)
		{
			var sb = new StringBuilder();
			for (int i = from; i < (to < 0 ? t.Count : to); i++)
			{
				if (sb.Length > 0 && (t[i].Space || (IsIdent(sb[sb.Length - 1]) && IsIdent(t[i].Text[0]))))
					sb.Append(' ');
				sb.Append(t[i].Text);
			}
			return sb.ToString();
		}

		static bool IsIdent(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '\'' || c == ']' || c == '[';
		}

		public static string Up(List<Tok> t, int i)
		{
			return i < t.Count && t[i].Kind == TokKind.Word ? t[i].Text.ToUpperInvariant() : "";
		}

		/// <summary>
		/// The index of the parenthesis that closes the one at i.
		/// </summary>
		public static int Match(List<Tok> t, int i)
		{
			for (int depth = 0; i < t.Count; i++)
			{
				if (t[i].Text == "(")
					depth++;
				else if (t[i].Text == ")" && --depth == 0)
					return i;
			}
			throw new SqlError(102, "Incorrect syntax: a parenthesis is not closed.");
		}

		/// <summary>
		/// Splits t[from..to) on the commas outside parentheses.
		/// </summary>
		public static List<List<Tok>> Split(List<Tok> t, int from, int to)
		{
			var parts = new List<List<Tok>> { new List<Tok>() };
			for (int i = from, depth = 0; i < to; i++)
			{
				if (t[i].Text == "(")
					depth++;
				else if (t[i].Text == ")")
					depth--;
				if (depth == 0 && t[i].Text == ",")
					parts.Add(new List<Tok>());
				else
					parts[parts.Count - 1].Add(t[i]);
			}
			return parts;
		}

		/// <summary>
		/// Rewrites the T-SQL forms SQLite spells differently: schema prefixes, N'', ISNULL,
		/// GETDATE(), SCOPE_IDENTITY()/@@IDENTITY, + beside a string literal, (max) types,
		/// [NON]CLUSTERED, TOP n; variable names become lower case.
		/// </summary>
		public static List<Tok> Rewrite(List<Tok> t)
		{
			var r = new List<Tok>();
			for (int i = 0; i < t.Count; i++)
			{
				Tok x = t[i], next = i + 1 < t.Count ? t[i + 1] : null;
				bool call = next != null && next.Text == "(" && i + 2 < t.Count && t[i + 2].Text == ")";
				if ((x.Is("dbo") || (x.Kind == TokKind.Quoted && x.Name.ToLowerInvariant() == "dbo")) && next != null && next.Text == ".")
					i++;
				else if (x.Is("CLUSTERED") || x.Is("NONCLUSTERED"))
					continue;
				else if (x.Is("ISNULL"))
					r.Add(new Tok(TokKind.Word, "IFNULL", x.Space));
				else if (x.Is("GETDATE") && call)
				{
					r.Add(new Tok(TokKind.Word, "strftime('%Y-%m-%d %H:%M:%f','now','localtime')", x.Space));
					i += 2;
				}
				else if ((x.Is("SCOPE_IDENTITY") && call) || (x.Kind == TokKind.Var && x.Text.ToUpperInvariant() == "@@IDENTITY"))
				{
					r.Add(new Tok(TokKind.Word, "last_insert_rowid()", x.Space));
					i += x.Kind == TokKind.Var ? 0 : 2;
				}
				else if (x.Kind == TokKind.Var)
					r.Add(new Tok(TokKind.Var, x.Text.ToLowerInvariant(), x.Space));
				else if (x.Text == "+" && (next != null && next.Kind == TokKind.String || r.Count > 0 && r[r.Count - 1].Kind == TokKind.String))
					r.Add(new Tok(TokKind.Sym, "||", x.Space));
				else if (Array.IndexOf(new[] { "nvarchar", "varchar", "varbinary" }, x.Name.ToLowerInvariant()) >= 0 && i + 3 < t.Count && next.Text == "(" && t[i + 2].Is("max") && t[i + 3].Text == ")")
				{
					r.Add(new Tok(TokKind.Word, new[] { "ntext", "text", "image" }[Array.IndexOf(new[] { "nvarchar", "varchar", "varbinary" }, x.Name.ToLowerInvariant())], x.Space));
					i += 3;
				}
				else
					r.Add(x);
			}
			// SELECT [DISTINCT] TOP n / TOP (n) ... → SELECT ... LIMIT n, at the end of that SELECT's parentheses.
			for (int i = 0; i < r.Count; i++)
			{
				int j = i + (i + 1 < r.Count && r[i + 1].Is("DISTINCT") ? 2 : 1);
				if (!r[i].Is("SELECT") || j + 1 >= r.Count || !r[j].Is("TOP"))
					continue;
				int width = r[j + 1].Text == "(" ? 4 : 2;
				Tok count = r[j + (width == 4 ? 2 : 1)];
				r.RemoveRange(j, width);
				int k = j, depth = 0;
				for (; k < r.Count; k++)
				{
					if (r[k].Text == "(")
						depth++;
					else if (r[k].Text == ")" && depth-- == 0)
						break;
				}
				r.Insert(k, new Tok(TokKind.Word, "LIMIT"));
				r.Insert(k + 1, new Tok(TokKind.Number, count.Text));
			}
			return r;
		}

		/// <summary>
		/// The types that a top-level CAST(x AS type) gives the select-list items of a SELECT,
		/// by position, up to the first * item.
		/// </summary>
		public static List<SqlType> SelectCasts(List<Tok> t)
		{
			var types = new List<SqlType>();
			int i = 1, end = i, depth = 0;
			if (Up(t, i) == "DISTINCT" || Up(t, i) == "ALL")
				i++;
			for (end = i; end < t.Count; end++)
			{
				depth += t[end].Text == "(" ? 1 : t[end].Text == ")" ? -1 : 0;
				if (depth == 0 && (t[end].Is("FROM") || t[end].Is("WHERE") || t[end].Is("ORDER") || t[end].Is("LIMIT") || t[end].Is("UNION")))
					break;
			}
			foreach (List<Tok> item in Split(t, i, end))
			{
				if (item.Count == 0 || item[item.Count - 1].Text == "*")
					break;
				SqlType type = null;
				if (item[0].Is("CAST") && item.Count > 1 && item[1].Text == "(")
				{
					int close = Match(item, 1);
					if (close >= item.Count - 3 && (close == item.Count - 1 || item[close + 1].Is("AS") || close == item.Count - 2))
					{
						int @as = close;
						while (@as > 1 && !item[@as].Is("AS"))
							@as--;
						type = SqlType.FromName(Join(item, @as + 1, close));
					}
				}
				types.Add(type);
			}
			return types;
		}
	}
}
