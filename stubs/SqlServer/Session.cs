// Stand-in for SQL Server, written for this project: one client session over SQLite (one file
// per database), running T-SQL statements and the stored procedures kept in each database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	/// <summary>
	/// What one statement answers: a result set (Names, Types, Rows), a row count (-1: none) and
	/// the TDS current-command code, or a change of database.
	/// </summary>
	class Outcome
	{
		public string[] Names;
		public SqlType[] Types;
		public List<object[]> Rows;
		public long Count = -1;
		public ushort Command;
		public string NewDb, OldDb;
	}

	/// <summary>
	/// A parameter of an RPC call (name with '@', the type the client sent, the value, OUTPUT).
	/// </summary>
	class Param
	{
		public string Name;
		public SqlType Type;
		public object Value;
		public bool Output;
	}

	class Session
	{
		public static string DataDir;
		public string Db, LoginDb;
		public bool InTran;
		bool noCount;
		SqliteConnection con;

		public static string FindDb(string name)
		{
			foreach (string f in Directory.GetFiles(DataDir, "*.sqlite"))
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
					return Path.GetFileNameWithoutExtension(f);
			}
			return null;
		}

		/// <summary>
		/// Makes a database file holding the procedure store.
		/// </summary>
		public static void CreateDb(string name)
		{
			if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				throw new SqlError(1038, "An object or column name is missing or empty, or is not a valid file name.");
			using (SqliteConnection c = Connect(name))
				Exec(c, "CREATE TABLE IF NOT EXISTS __procs (name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT NOT NULL)");
		}

		static SqliteConnection Connect(string name)
		{
			var c = new SqliteConnection("Data Source=" + Path.Combine(DataDir, name + ".sqlite") + ";Journal Mode=Wal");
			c.Open();
			// SQLite waits at most 10 seconds for a lock held elsewhere, and Guard then reports
			// error 1222. SQL Server's default lock timeout is -1, so it waits without limit.
			Exec(c, "PRAGMA busy_timeout=10000");
			Exec(c, "PRAGMA foreign_keys=ON");
			return c;
		}

		static int Exec(SqliteConnection c, string sql)
		{
			using (SqliteCommand cmd = c.CreateCommand())
			{
				cmd.CommandText = sql;
				return cmd.ExecuteNonQuery();
			}
		}

		public void Open(string name)
		{
			Close();
			con = Connect(name);
			Db = name;
		}

		public void Close()
		{
			if (con != null)
				con.Dispose();
			con = null;
			InTran = false;
		}

		public void Begin()
		{
			// BEGIN IMMEDIATE takes the write lock on the whole database file at the start.
			// Transactions that write therefore run one after another per database, while SQL
			// Server locks only the rows and pages it touches.
			Guard(() => Exec(con, "BEGIN IMMEDIATE"));
			InTran = true;
		}

		public void End(bool commit)
		{
			InTran = false;
			try
			{
				Guard(() => Exec(con, commit ? "COMMIT" : "ROLLBACK"));
			}
			catch (SqlError) when (!commit)
			{
				// SQLite may already have rolled the transaction back after a failure.
			}
		}

		/// <summary>
		/// The reset-connection request of a pooled connection: back to the login's database,
		/// an open transaction rolled back unless the client keeps it.
		/// </summary>
		public void Reset(bool keepTran)
		{
			if (InTran && !keepTran)
				End(false);
			noCount = false;
			if (!string.Equals(Db, LoginDb, StringComparison.OrdinalIgnoreCase) && !InTran)
				Open(LoginDb);
		}

		/// <summary>
		/// Runs a SQL batch: one statement, a CREATE PROCEDURE, or nothing but comments.
		/// </summary>
		public void RunBatch(string text, List<Outcome> outs)
		{
			Guard(() => Statement(text, new Dictionary<string, object>(), null, outs));
		}

		/// <summary>
		/// Runs an RPC: sp_executesql or a stored procedure; the OUTPUT parameters get their values.
		/// </summary>
		public void RunProc(string name, List<Param> ps, List<Outcome> outs)
		{
			var vars = new Dictionary<string, object>();
			var types = new Dictionary<string, SqlType>();
			string proc = name.Split('.').Last().Trim('[', ']');
			bool wasNoCount = noCount;
			try
			{
				if (proc.ToLowerInvariant() == "sp_executesql")
				{
					// The first two RPC parameters are the statement and its declaration list, and
					// the list is never read. Each variable keeps the value and type the client
					// sent, whereas SQL Server converts the values to the types that the
					// declaration list names.
					foreach (Param p in ps.Skip(2).Where(p => p.Name.Length > 0))
					{
						vars[p.Name.ToLowerInvariant()] = p.Value;
						types[p.Name.ToLowerInvariant()] = p.Type;
					}
					// The whole text passed to sp_executesql goes to Statement as one statement.
					// SQL Server runs every statement in such a batch.
					Guard(() => Statement(ps.Count > 0 ? (string)ps[0].Value ?? "" : "", vars, types, outs));
				}
				else
				{
					string text = Guard(() => Scalar("SELECT body FROM __procs WHERE name = @n", new Dictionary<string, object> { { "@n", proc } })) as string;
					if (text == null)
						throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
					List<Tok> t = TSql.Tokenize(text);
					int @as;
					List<Param> decls = Declarations(t, t.Count > 4 && t[3].Text == "." ? 5 : 3, out @as);
					for (int k = 0; k < ps.Count; k++)
					{
						string key = ps[k].Name.Length > 0 ? ps[k].Name.ToLowerInvariant() : k < decls.Count ? decls[k].Name : "";
						if (!decls.Any(d => d.Name == key))
							throw new SqlError(8145, ps[k].Name + " is not a parameter for procedure " + proc + ".");
						vars[key] = ps[k].Value;
					}
					foreach (Param d in decls)
					{
						types[d.Name] = d.Type;
						if (!vars.ContainsKey(d.Name) && d.Output)
							throw new SqlError(201, "Procedure or function '" + proc + "' expects parameter '" + d.Name + "', which was not supplied.");
						object v = vars.ContainsKey(d.Name) ? vars[d.Name] : d.Value;
						vars[d.Name] = d.Type == null ? v : d.Type.Coerce(v);
						if (d.Type != null && d.Type.Tds == 0xE7 && vars[d.Name] != null && ((string)vars[d.Name]).Length > d.Type.Len / 2)
							vars[d.Name] = ((string)vars[d.Name]).Substring(0, d.Type.Len / 2);
					}
					foreach (string statement in Statements(text.Substring(t[@as].End)))
						Guard(() => Statement(statement, vars, types, outs));
				}
			}
			finally
			{
				noCount = wasNoCount;
			}
			foreach (Param p in ps.Where(p => p.Output && p.Name.Length > 0))
				p.Value = vars[p.Name.ToLowerInvariant()];
		}

		/// <summary>
		/// The parameters a procedure header declares from token i on: name, type, default
		/// (Output here marks one without a default); @as is the index of the AS before the body.
		/// </summary>
		static List<Param> Declarations(List<Tok> t, int i, out int @as)
		{
			var list = new List<Param>();
			int depth = 0;
			for (@as = i; @as < t.Count && !(depth == 0 && t[@as].Is("AS") && t[@as - 1].Kind != TokKind.Var); @as++)
			{
				depth += t[@as].Text == "(" ? 1 : t[@as].Text == ")" ? -1 : 0;
				if (t[@as].Kind != TokKind.Var)
					continue;
				int k = @as + (t[@as + 1].Is("AS") ? 2 : 1), end = t[k + 1].Text == "(" ? TSql.Match(t, k + 1) + 1 : k + 1;
				var d = new Param { Name = t[@as].Text.ToLowerInvariant(), Type = SqlType.FromName(t[k].Name + TSql.Join(t, k + 1, end)), Output = t[end].Text != "=" };
				Tok v = d.Output ? null : t[end + 1].Text == "-" ? new Tok(TokKind.Number, "-" + t[end + 2].Text) : t[end + 1];
				d.Value = v == null || v.Is("NULL") ? null : v.Kind == TokKind.String ? v.Name : (object)double.Parse(v.Text, System.Globalization.CultureInfo.InvariantCulture);
				list.Add(d);
			}
			if (@as == t.Count)
				throw new SqlError(156, "Incorrect syntax: CREATE PROCEDURE without AS.");
			return list;
		}

		/// <summary>
		/// Splits a procedure body: a statement starts at a line that begins (column 0) with
		/// SELECT, INSERT, UPDATE, DELETE or SET.
		/// </summary>
		static List<string> Statements(string body)
		{
			var list = new List<string> { "" };
			foreach (string line in body.Split('\n'))
			{
				// The body is cut only where a line starts with one of these five words. A
				// subquery or a UNION member written at the start of a line therefore begins a new
				// piece, and IF, WHILE, DECLARE or BEGIN…END are not treated as statements, unlike
				// SQL Server, which parses the body by its grammar.
				if (Regex.IsMatch(line, @"^(SELECT|INSERT|UPDATE|DELETE|SET)\b", RegexOptions.IgnoreCase))
					list.Add("");
				// Text before the first such line stays in the leading piece. When that piece
				// holds only comments or whitespace, Statement finds no tokens and returns.
				list[list.Count - 1] += line + "\n";
			}
			return list;
		}

		void Statement(string sql, Dictionary<string, object> vars, Dictionary<string, SqlType> types, List<Outcome> outs)
		{
			List<Tok> raw = TSql.Tokenize(sql);
			if (raw.Count == 0)
				return;
			List<Tok> t = TSql.Rewrite(raw);
			string k0 = TSql.Up(t, 0), k1 = TSql.Up(t, 1);
			if (k0 == "CREATE" && k1 == "DATABASE")
			{
				if (FindDb(t[2].Name) != null)
					throw new SqlError(1801, "Database '" + t[2].Name + "' already exists. Choose a different database name.");
				CreateDb(t[2].Name);
			}
			else if (k0 == "USE")
			{
				string db = FindDb(t[1].Name);
				if (db == null)
					throw new SqlError(911, "Database '" + t[1].Name + "' does not exist. Make sure that the name is entered correctly.");
				outs.Add(new Outcome { NewDb = db, OldDb = Db });
				Open(db);
			}
			else if ((k0 == "CREATE" || k0 == "DROP") && (k1 == "PROC" || k1 == "PROCEDURE"))
			{
				string name = t[2].Name;
				if (k0 == "DROP" && Run("DELETE FROM __procs WHERE name = @n", new Dictionary<string, object> { { "@n", name } }) == 0)
					throw new SqlError(3701, "Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
				if (k0 == "CREATE" && Scalar("SELECT count(*) FROM __procs WHERE name = @n", new Dictionary<string, object> { { "@n", name } }).Equals(1L))
					throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
				if (k0 == "CREATE")
					Run("INSERT INTO __procs (name, body) VALUES (@n, @b)", new Dictionary<string, object> { { "@n", name }, { "@b", sql } });
			}
			else if (k0 == "CREATE" && k1 == "TABLE")
				CreateTable(t);
			else if (k0 == "ALTER" && k1 == "TABLE")
				AlterTable(t);
			else if (k0 == "SET" && t.Count > 2 && t[1].Kind == TokKind.Var && t[2].Text == "=")
			{
				if (!vars.ContainsKey(t[1].Text))
					throw new SqlError(137, "Must declare the scalar variable \"" + t[1].Text + "\".");
				object v = Scalar("SELECT " + TSql.Join(t, 3), vars);
				vars[t[1].Text] = types[t[1].Text] == null ? v : types[t[1].Text].Coerce(v);
			}
			else if (k0 == "SET")
			{
				// SET options other than NOCOUNT are accepted and ignored here, while SQL Server
				// applies them to the session.
				if (k1 == "NOCOUNT")
					noCount = TSql.Up(t, 2) == "ON";
			}
			else if (k0 == "SELECT")
				outs.Add(Query(t, vars));
			else if (k0 == "CREATE" && t.Any(x => x.Is("INDEX")))
			{
				int on = t.FindIndex(x => x.Is("ON"));
				int open = t.FindIndex(on, x => x.Text == "(");
				Run(TSql.Join(t, 0, TSql.Match(t, open) + 1), vars);
			}
			else
			{
				if (k0 == "INSERT")
					Dates(t);
				int n = Run(TSql.Join(t), vars);
				// Only INSERT, DELETE and UPDATE report a row count. Any other statement that
				// reaches this branch adds no outcome.
				ushort cmd = (ushort)(k0 == "INSERT" ? 0xC3 : k0 == "DELETE" ? 0xC4 : k0 == "UPDATE" ? 0xC5 : 0);
				if (cmd != 0)
					outs.Add(new Outcome { Command = cmd, Count = noCount ? -1 : n });
			}
		}

		SqliteCommand Command(string sql, Dictionary<string, object> vars)
		{
			SqliteCommand cmd = con.CreateCommand();
			cmd.CommandText = sql;
			foreach (Tok v in TSql.Tokenize(sql).Where(x => x.Kind == TokKind.Var))
			{
				if (!vars.ContainsKey(v.Text))
					throw new SqlError(137, "Must declare the scalar variable \"" + v.Text + "\".");
				if (!cmd.Parameters.Contains(v.Text))
					cmd.Parameters.Add(new SqliteParameter(v.Text, SqlType.ToSqlite(vars[v.Text])));
			}
			return cmd;
		}

		int Run(string sql, Dictionary<string, object> vars = null)
		{
			using (SqliteCommand cmd = Command(sql, vars ?? new Dictionary<string, object>()))
				return cmd.ExecuteNonQuery();
		}

		object Scalar(string sql, Dictionary<string, object> vars)
		{
			using (SqliteCommand cmd = Command(sql, vars))
			{
				object v = cmd.ExecuteScalar();
				return v is DBNull ? null : v;
			}
		}

		/// <summary>
		/// Runs a SELECT; the column types come from a top-level CAST, the declared column type,
		/// or else the values.
		/// </summary>
		Outcome Query(List<Tok> t, Dictionary<string, object> vars)
		{
			List<SqlType> casts = TSql.SelectCasts(t);
			var o = new Outcome { Rows = new List<object[]>(), Command = 0xC1 };
			string[] decl;
			using (SqliteCommand cmd = Command(TSql.Join(t), vars))
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				o.Names = new string[r.FieldCount];
				decl = new string[r.FieldCount];
				for (int i = 0; i < r.FieldCount; i++)
				{
					o.Names[i] = r.GetName(i);
					decl[i] = r.GetDataTypeName(i);
				}
				while (r.Read())
				{
					var row = new object[r.FieldCount];
					for (int i = 0; i < row.Length; i++)
					{
						try
						{
							row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
						}
						catch (FormatException)
						{
							row[i] = r.GetString(i);
						}
					}
					o.Rows.Add(row);
				}
			}
			o.Count = o.Rows.Count;
			o.Types = new SqlType[o.Names.Length];
			for (int i = 0; i < o.Types.Length; i++)
			{
				SqlType type = (i < casts.Count ? casts[i] : null) ?? SqlType.FromName(decl[i]) ?? Infer(o.Rows.Select(row => row[i]).Where(v => v != null).ToList());
				foreach (object[] row in o.Rows)
					row[i] = type.Coerce(row[i]);
				if (type.Tds == 0xE7)
				{
					int longest = o.Rows.Select(row => row[i] == null ? 0 : ((string)row[i]).Length).DefaultIfEmpty(0).Max();
					type = longest > 4000 ? SqlType.NText : longest > type.Len / 2 ? SqlType.NVarChar(longest) : type;
				}
				o.Types[i] = type;
			}
			return o;
		}

		static SqlType Infer(List<object> values)
		{
			if (values.Any(v => v is byte[]))
				return SqlType.Image;
			if (values.Count == 0 || values.Any(v => v is string))
				return SqlType.NVarChar(4000);
			if (values.Any(v => v is DateTime))
				return SqlType.Date;
			if (values.Any(v => v is double || v is float))
				return SqlType.Float;
			return values.All(v => Convert.ToInt64(v) >= int.MinValue && Convert.ToInt64(v) <= int.MaxValue) ? SqlType.Int : new SqlType(0x26, 8);
		}

		/// <summary>
		/// CREATE TABLE: IDENTITY becomes INTEGER PRIMARY KEY AUTOINCREMENT, text columns
		/// COLLATE NOCASE, timestamp a rowversion column that triggers renew.
		/// </summary>
		void CreateTable(List<Tok> t)
		{
			int open = t.FindIndex(x => x.Text == "(");
			List<List<Tok>> items = TSql.Split(t, open + 1, TSql.Match(t, open));
			List<Tok> identity = items.FirstOrDefault(c => c.Any(x => x.Is("IDENTITY")));
			var defs = new List<string>();
			foreach (List<Tok> item in items)
			{
				int k = item[0].Is("CONSTRAINT") ? 2 : 0;
				if (item[k].Is("PRIMARY") && identity != null)
				{
					List<List<Tok>> keys = TSql.Split(item, k + 3, TSql.Match(item, k + 2));
					if (keys.Count == 1 && keys[0][0].Name.Equals(identity[0].Name, StringComparison.OrdinalIgnoreCase))
						continue;
					defs.Add("UNIQUE " + TSql.Join(item, k + 2, TSql.Match(item, k + 2) + 1));
				}
				else if (item[k].Is("PRIMARY") || item[k].Is("UNIQUE"))
					defs.Add(TSql.Join(item, 0, TSql.Match(item, item.FindIndex(x => x.Text == "(")) + 1));
				else if (k > 0 || item[0].Is("FOREIGN") || item[0].Is("CHECK"))
					defs.Add(TSql.Join(item));
				else
					defs.Add(ColumnDef(item, item == identity));
			}
			Run("CREATE TABLE " + TSql.Join(t, 2, open) + " (" + string.Join(", ", defs) + ")");
			Triggers(t[2].Text);
		}

		string ColumnDef(List<Tok> c, bool identity)
		{
			int i = c.Count > 2 && c[2].Text == "(" ? TSql.Match(c, 2) + 1 : 2;
			string type = c[1].Name + TSql.Join(c, 2, i), low = type.ToLowerInvariant();
			bool notNull = false, pk = false;
			string def = null;
			var rest = new List<Tok>();
			while (i < c.Count)
			{
				if (c[i].Is("IDENTITY"))
					i += i + 1 < c.Count && c[i + 1].Text == "(" ? TSql.Match(c, i + 1) - i + 1 : 1;
				else if (c[i].Is("NOT") && c[i + 1].Is("NULL"))
				{
					notNull = true;
					i += 2;
				}
				else if (c[i].Is("NULL"))
					i++;
				else if (c[i].Is("CONSTRAINT") || c[i].Is("COLLATE"))
					i += 2;
				else if (c[i].Is("PRIMARY"))
				{
					pk = true;
					i += 2;
				}
				else if (c[i].Is("DEFAULT"))
				{
					int j = ++i;
					j = c[j].Text == "(" ? TSql.Match(c, j) : c[j].Text == "-" ? j + 1 : j + 1 < c.Count && c[j + 1].Text == "(" ? TSql.Match(c, j + 1) : j;
					List<Tok> e = c.GetRange(i, j - i + 1);
					while (e.Count > 2 && e[0].Text == "(" && TSql.Match(e, 0) == e.Count - 1)
						e = e.GetRange(1, e.Count - 2);
					if (e.Count == 1 && e[0].Kind == TokKind.String && low.Contains("date"))
						def = "'" + SqlType.FormatDate(SqlType.ParseDate(e[0].Name)) + "'";
					else if ((e.Count == 1 && (e[0].Kind == TokKind.String || e[0].Kind == TokKind.Number || e[0].Is("NULL"))) || (e.Count == 2 && e[0].Text == "-"))
						def = TSql.Join(e);
					else
						def = "(" + TSql.Join(e) + ")";
					i = j + 1;
				}
				else
					rest.Add(c[i++]);
			}
			var sb = new StringBuilder(c[0].Text + " ");
			if (identity)
				sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
			else if (low == "timestamp" || low == "rowversion")
				return sb.Append("rowversion").ToString();
			else
				sb.Append(type);
			if (notNull)
				sb.Append(" NOT NULL");
			if (def != null)
				sb.Append(" DEFAULT " + def);
			if (SqlType.FromName(type) != null && SqlType.FromName(type).IsText)
				sb.Append(" COLLATE NOCASE");
			if (pk && !identity)
				sb.Append(" PRIMARY KEY");
			if (rest.Count > 0)
				sb.Append(" " + TSql.Join(rest));
			return sb.ToString();
		}

		/// <summary>
		/// ALTER TABLE t ADD col ..., DROP COLUMN col; ALTER COLUMN is a no-op (SQLite types are dynamic).
		/// </summary>
		void AlterTable(List<Tok> t)
		{
			string table = t[2].Text;
			if (TSql.Up(t, 3) == "ALTER" && TSql.Up(t, 4) == "COLUMN")
				return;
			bool add = TSql.Up(t, 3) == "ADD" && !new[] { "CONSTRAINT", "PRIMARY", "FOREIGN", "UNIQUE", "CHECK" }.Contains(TSql.Up(t, 4));
			if (!add && !(TSql.Up(t, 3) == "DROP" && TSql.Up(t, 4) == "COLUMN"))
				throw new SqlError(102, "Incorrect syntax: the stand-in supports ALTER TABLE ADD <column>, DROP COLUMN and ALTER COLUMN only.");
			Run("DROP TRIGGER IF EXISTS [" + Bare(table) + "__rv_i]");
			Run("DROP TRIGGER IF EXISTS [" + Bare(table) + "__rv_u]");
			List<Tok> col = t.GetRange(TSql.Up(t, 4) == "COLUMN" ? 5 : 4, t.Count - (TSql.Up(t, 4) == "COLUMN" ? 5 : 4));
			Run("ALTER TABLE " + table + (add ? " ADD COLUMN " + ColumnDef(col, false) : " DROP COLUMN " + TSql.Join(col)));
			// An added rowversion column is filled with random 8-byte values. SQL Server gives
			// each row a value from a database-wide counter that only grows, so here the values
			// have no order.
			if (add && new[] { "timestamp", "rowversion" }.Contains(col[1].Name.ToLowerInvariant()))
				Run("UPDATE " + table + " SET " + col[0].Text + " = randomblob(8)");
			Triggers(table);
		}

		static string Bare(string name)
		{
			return name.Trim('[', ']', '"');
		}

		/// <summary>
		/// A table's rowversion column gets a new 8-byte value after every INSERT and UPDATE.
		/// </summary>
		void Triggers(string table)
		{
			using (SqliteCommand cmd = Command("PRAGMA table_info(" + table + ")", new Dictionary<string, object>()))
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				var cols = new List<string>();
				while (r.Read())
				{
					if (r.GetString(2).ToLowerInvariant() == "rowversion")
						cols.Add(r.GetString(1));
				}
				r.Close();
				foreach (string col in cols)
				{
					// The triggers write random bytes on every insert and update. Comparing two
					// rowversions therefore says whether a row changed, but not which change came
					// later, as it would in SQL Server.
					foreach (string when in new[] { "INSERT", "UPDATE" })
						Run("CREATE TRIGGER [" + Bare(table) + "__rv_" + when.Substring(0, 1).ToLowerInvariant() + "] AFTER " + when + " ON " + table
							+ " BEGIN UPDATE " + table + " SET [" + col + "] = randomblob(8) WHERE rowid = NEW.rowid; END");
				}
			}
		}

		/// <summary>
		/// INSERT ... (cols) VALUES (...): a string literal for a datetime column is stored as yyyy-MM-dd HH:mm:ss.fff.
		/// </summary>
		void Dates(List<Tok> t)
		{
			int open = t.FindIndex(x => x.Text == "(");
			if (open < 0 || open + 1 >= t.Count || TSql.Up(t, TSql.Match(t, open) + 1) != "VALUES")
				return;
			int close = TSql.Match(t, open), vopen = close + 2;
			if (vopen >= t.Count || t[vopen].Text != "(")
				return;
			var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			using (SqliteCommand cmd = Command("PRAGMA table_info(" + t[open - 1].Text + ")", new Dictionary<string, object>()))
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				while (r.Read())
					types[r.GetString(1)] = r.GetString(2);
			}
			List<List<Tok>> cols = TSql.Split(t, open + 1, close), vals = TSql.Split(t, vopen + 1, TSql.Match(t, vopen));
			for (int i = 0; i < Math.Min(cols.Count, vals.Count); i++)
			{
				string type;
				DateTime d;
				if (vals[i].Count == 1 && vals[i][0].Kind == TokKind.String && types.TryGetValue(cols[i][0].Name, out type)
					&& type.ToLowerInvariant().Contains("date") && DateTime.TryParse(vals[i][0].Name.Length == 8 ? vals[i][0].Name.Insert(6, "-").Insert(4, "-") : vals[i][0].Name, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d))
					vals[i][0].Text = "'" + SqlType.FormatDate(d) + "'";
			}
		}

		/// <summary>
		/// Runs f, turning SQLite's errors into SQL Server's numbers and messages.
		/// </summary>
		static T Guard<T>(Func<T> f)
		{
			try
			{
				return f();
			}
			catch (SqliteException e)
			{
				string m = e.Message.Split('\n').Last().Trim();
				var map = new[]
				{
					new { Re = @"no such table: (.*)", N = 208, M = "Invalid object name '$1'." },
					new { Re = @"no such column: (.*)", N = 207, M = "Invalid column name '$1'." },
					new { Re = @"(?:UNIQUE|PRIMARY KEY) constraint failed: (.*)", N = 2627, M = "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ($1)." },
					new { Re = @"NOT NULL constraint failed: (\w+)\.(.*)", N = 515, M = "Cannot insert the value NULL into column '$2', table '$1'; column does not allow nulls." },
					new { Re = @"FOREIGN KEY constraint failed", N = 547, M = "The statement conflicted with a FOREIGN KEY constraint." },
					new { Re = @"(?:table|index|trigger) (.*) already exists", N = 2714, M = "There is already an object named '$1' in the database." },
					new { Re = @"near (.*): syntax error", N = 102, M = "Incorrect syntax near $1." },
					new { Re = @"database is locked", N = 1222, M = "Lock request time out period exceeded." },
				};
				foreach (var x in map)
				{
					Match match = Regex.Match(m, x.Re);
					if (match.Success)
						throw new SqlError(x.N, match.Result(x.M));
				}
				// SQLite messages that match none of the patterns above become error 50000 with
				// SQLite's own text. SQL Server would raise its specific error number.
				throw new SqlError(50000, m);
			}
		}

		static void Guard(Action f)
		{
			Guard(() =>
			{
				f();
				return 0;
			});
		}
	}
}
