// Stand-in for SQL Server, written for this project: a TDS 7.4 server on 127.0.0.1 that Mono's
// System.Data.SqlClient talks to unchanged (no encryption), one thread per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
	static class Program
	{
		static void Main(string[] args)
		{
			int port = 1433;
			string data = "./data";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port")
					port = int.Parse(args[i + 1]);
				else if (args[i] == "--data")
					data = args[i + 1];
			}
			Session.DataDir = Path.GetFullPath(data);
			Directory.CreateDirectory(Session.DataDir);
			if (Session.FindDb("master") == null)
				Session.CreateDb("master");
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			Console.Out.Flush();
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => new Tds(client).Run()) { IsBackground = true }.Start();
			}
		}
	}

	class Tds
	{
		static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		readonly TcpClient client;
		readonly NetworkStream net;
		readonly Session session = new Session();
		readonly MemoryStream buf = new MemoryStream();
		readonly BinaryWriter w;
		int packetSize = 4096;
		byte packetId;
		long tranId;

		public Tds(TcpClient client)
		{
			this.client = client;
			net = client.GetStream();
			w = new BinaryWriter(buf);
		}

		public void Run()
		{
			try
			{
				byte type, status;
				byte[] m;
				while ((m = Read(out type, out status)) != null)
				{
					// The client's PRELOGIN options are never read, and the same reply goes back
					// each time, where SQL Server answers what the client asked for.
					if (type == 0x12)
						w.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2, 0, 0 });
					else if (type == 0x10 && !Login(m))
						break;
					else if (type == 0x06)
						Done(0xFD, 0x20, 0, 0);
					else if (type != 0x10)
					{
						if ((status & 0x18) != 0)
							session.Reset((status & 0x10) != 0);
						if (type == 0x01)
							Batch(m);
						else if (type == 0x03)
							Rpc(m);
						else if (type == 0x0E)
							Transaction(m);
					}
					Send();
				}
			}
			catch (Exception e) when (!(e is IOException))
			{
				Console.Error.WriteLine(e);
			}
			catch (IOException)
			{
			}
			finally
			{
				session.Close();
				client.Close();
			}
		}

		byte[] Read(out byte type, out byte status)
		{
			var message = new MemoryStream();
			var h = new byte[8];
			type = status = 0;
			for (bool first = true; ; first = false)
			{
				if (!Fill(h))
					return null;
				if (first)
				{
					type = h[0];
					status = h[1];
				}
				var body = new byte[((h[2] << 8) | h[3]) - 8];
				if (!Fill(body))
					return null;
				message.Write(body, 0, body.Length);
				if ((h[1] & 1) != 0)
					return message.ToArray();
			}
		}

		bool Fill(byte[] b)
		{
			for (int n = 0, r; n < b.Length; n += r)
			{
				if ((r = net.Read(b, n, b.Length - n)) <= 0)
					return false;
			}
			return true;
		}

		void Send()
		{
			byte[] data = buf.ToArray();
			buf.SetLength(0);
			for (int off = 0, n; off < data.Length; off += n)
			{
				n = Math.Min(packetSize - 8, data.Length - off);
				net.Write(new byte[] { 4, (byte)(off + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x33, packetId++, 0 }, 0, 8);
				net.Write(data, off, n);
			}
		}

		static string Str(byte[] m, int at)
		{
			return Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
		}

		/// <summary>
		/// No user name or password is checked: any login that names an existing database succeeds,
		/// unlike SQL Server, which authenticates every login.
		/// </summary>
		bool Login(byte[] m)
		{
			packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(m, 8)));
			string db = Str(m, 68);
			string found = Session.FindDb(db.Length == 0 ? "master" : db);
			if (found == null)
			{
				Error(new SqlError(4060, "Cannot open database \"" + db + "\" requested by the login. The login failed.", 11));
				Error(new SqlError(18456, "Login failed for user '" + Str(m, 40) + "'.", 14));
				Done(0xFD, 2, 0, 0);
				Send();
				return false;
			}
			session.Open(found);
			session.LoginDb = found;
			EnvChange(1, found, "master");
			EnvChange(7, Collation, new byte[0]);
			string name = "Microsoft SQL Server";
			w.Write((byte)0xAD);
			w.Write((ushort)(10 + name.Length * 2));
			w.Write(new byte[] { 1, 0x74, 0, 0, 4 });
			BVarChar(name);
			w.Write(new byte[] { 15, 0, 7, 0xD0 });
			EnvChange(4, packetSize.ToString(), "4096");
			Done(0xFD, 0, 0, 0);
			return true;
		}

		void Batch(byte[] m)
		{
			int h = BitConverter.ToInt32(m, 0);
			string text = Encoding.Unicode.GetString(m, h, m.Length - h);
			var outs = new List<Outcome>();
			SqlError err = Catch(() => session.RunBatch(text, outs));
			Outcomes(outs, 0xFD, err == null);
			if (err != null)
			{
				Error(err);
				Done(0xFD, 2, 0, 0);
			}
		}

		void Rpc(byte[] m)
		{
			int p = BitConverter.ToInt32(m, 0), len = BitConverter.ToUInt16(m, p);
			p += 2;
			// Only procedure id 10 gets a name. Any other id becomes "#" plus the number, whereas
			// SQL Server runs its other numbered system procedures, such as sp_prepare and
			// sp_execute.
			string name = len == 0xFFFF ? (BitConverter.ToUInt16(m, p) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(m, p)) : Encoding.Unicode.GetString(m, p, len * 2);
			p += (len == 0xFFFF ? 2 : len * 2) + 2;
			var ps = new List<Param>();
			var outs = new List<Outcome>();
			SqlError err = Catch(() =>
			{
				while (p < m.Length && m[p] != 0x80 && m[p] != 0xFF)
				{
					var prm = new Param { Name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2) };
					p += 1 + m[p] * 2;
					byte status = m[p++];
					prm.Output = (status & 1) != 0;
					prm.Value = Value(m, ref p, out prm.Type);
					// Status 2: the client sent no value (a null Value), so the default applies.
					if ((status & 2) == 0)
						ps.Add(prm);
				}
				session.RunProc(name, ps, outs);
			});
			Outcomes(outs, 0xFF, false);
			if (err != null)
			{
				Error(err);
				Done(0xFE, 2, 0, 0);
				return;
			}
			w.Write((byte)0x79);
			w.Write(0);
			for (int i = 0; i < ps.Count; i++)
			{
				if (!ps[i].Output)
					continue;
				w.Write((byte)0xAC);
				w.Write((ushort)i);
				BVarChar(ps[i].Name);
				w.Write((byte)1);
				w.Write(0);
				w.Write((ushort)0);
				TypeInfo(ps[i].Type, false);
				Value(ps[i].Type, ps[i].Value);
			}
			Done(0xFE, 0, 0, 0);
		}

		/// <summary>
		/// Transaction manager requests: 5 begin, 7 commit, 8 rollback (with the descriptor ENVCHANGEs).
		/// </summary>
		void Transaction(byte[] m)
		{
			int request = BitConverter.ToUInt16(m, BitConverter.ToInt32(m, 0));
			SqlError err = null;
			// The isolation level and transaction name in the request are ignored, and the
			// descriptor is just a per-connection counter, unlike SQL Server, which applies the
			// requested isolation level.
			if (request == 5 && (err = Catch(session.Begin)) == null)
				EnvChange(8, BitConverter.GetBytes(++tranId), new byte[0]);
			else if ((request == 7 || request == 8) && (err = Catch(() => session.End(request == 7))) == null)
				EnvChange((byte)(request == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(tranId));
			if (err != null)
				Error(err);
			Done(0xFD, err != null ? 2 : 0, 0, 0);
		}

		static SqlError Catch(Action a)
		{
			try
			{
				a();
				return null;
			}
			catch (SqlError e)
			{
				return e;
			}
			catch (Exception e)
			{
				return new SqlError(50000, e.Message);
			}
		}

		/// <summary>
		/// Writes each statement's answer: ENVCHANGE or COLMETADATA and ROWs, then DONE/DONEINPROC
		/// (with the row count unless there is none).
		/// </summary>
		void Outcomes(List<Outcome> outs, byte done, bool final)
		{
			for (int i = 0; i < outs.Count; i++)
			{
				Outcome o = outs[i];
				if (o.NewDb != null)
					EnvChange(1, o.NewDb, o.OldDb);
				if (o.Names != null)
				{
					w.Write((byte)0x81);
					w.Write((ushort)o.Names.Length);
					for (int c = 0; c < o.Names.Length; c++)
					{
						w.Write(o.Types[c].UserType);
						w.Write((ushort)1);
						TypeInfo(o.Types[c], true);
						BVarChar(o.Names[c].Length > 128 ? o.Names[c].Substring(0, 128) : o.Names[c]);
					}
					foreach (object[] row in o.Rows)
					{
						w.Write((byte)0xD1);
						for (int c = 0; c < row.Length; c++)
							Value(o.Types[c], row[c]);
					}
				}
				Done(done, (o.Count >= 0 ? 0x10 : 0) | (final && i == outs.Count - 1 ? 0 : 1), o.Command, Math.Max(o.Count, 0));
			}
			if (outs.Count == 0 && final)
				Done(done, 0, 0, 0);
		}

		void TypeInfo(SqlType t, bool metadata)
		{
			w.Write(t.Tds);
			if (t.Tds == 0x63 || t.Tds == 0x22)
				w.Write(t.Len);
			else if (t.Tds == 0xE7 || t.Tds == 0xA5 || t.Tds == 0xAD)
				w.Write((ushort)t.Len);
			else
				w.Write((byte)t.Len);
			if (t.IsText)
				w.Write(Collation);
			if (metadata && (t.Tds == 0x63 || t.Tds == 0x22))
				w.Write((byte)0);
		}

		void Value(SqlType t, object v)
		{
			v = t.Coerce(v);
			byte[] data = v is string ? Encoding.Unicode.GetBytes((string)v) : v as byte[];
			if (t.Tds == 0x63 || t.Tds == 0x22)
			{
				w.Write((byte)(v == null ? 0 : 16));
				if (v != null)
				{
					w.Write(new byte[24]);
					w.Write(data.Length);
					w.Write(data);
				}
			}
			else if (t.Tds == 0xE7 || t.Tds == 0xA5 || t.Tds == 0xAD)
			{
				w.Write((ushort)(v == null ? 0xFFFF : data.Length));
				if (v != null)
					w.Write(data);
			}
			else if (v == null)
				w.Write((byte)0);
			else
			{
				w.Write((byte)t.Len);
				if (t.Tds == 0x26)
				{
					long x = (long)v;
					w.Write(BitConverter.GetBytes(x), 0, t.Len);
				}
				else if (t.Tds == 0x68)
					w.Write((byte)((bool)v ? 1 : 0));
				else if (t.Tds == 0x6D && t.Len == 4)
					w.Write((float)(double)v);
				else if (t.Tds == 0x6D)
					w.Write((double)v);
				else
				{
					var d = (DateTime)v;
					w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
					w.Write((uint)Math.Min(Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond), 300 * 86400 - 1));
				}
			}
		}

		/// <summary>
		/// Reads an RPC parameter's TYPE_INFO and value (the types SqlClient sends here).
		/// </summary>
		static object Value(byte[] m, ref int p, out SqlType type)
		{
			byte t = m[p++];
			int len;
			byte[] data;
			if (t == 0x26 || t == 0x68 || t == 0x6D || t == 0x6F)
			{
				type = new SqlType(t, m[p++]);
				len = m[p++];
				p += len;
				if (len == 0)
					return null;
				int at = p - len;
				if (t == 0x26)
					return len == 1 ? m[at] : len == 2 ? BitConverter.ToInt16(m, at) : len == 4 ? BitConverter.ToInt32(m, at) : BitConverter.ToInt64(m, at);
				if (t == 0x68)
					return m[at] != 0;
				if (t == 0x6D)
					return len == 4 ? BitConverter.ToSingle(m, at) : BitConverter.ToDouble(m, at);
				return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, at + 4) * 10 / 3.0));
			}
			if (t == 0x63 || t == 0x22)
			{
				type = t == 0x63 ? SqlType.NText : SqlType.Image;
				p += t == 0x63 ? 9 : 4;
				len = BitConverter.ToInt32(m, p);
				p += 4;
				if (len < 0)
					return null;
				data = new byte[len];
			}
			else if (t == 0xE7 || t == 0xA5 || t == 0xAD)
			{
				int max = BitConverter.ToUInt16(m, p);
				p += t == 0xE7 ? 7 : 2;
				type = max == 0xFFFF ? (t == 0xE7 ? SqlType.NText : SqlType.Image) : new SqlType(t, max);
				if (max == 0xFFFF)
				{
					bool isNull = BitConverter.ToUInt64(m, p) == ulong.MaxValue;
					p += 8;
					if (isNull)
						return null;
					var plp = new MemoryStream();
					for (int chunk; (chunk = BitConverter.ToInt32(m, p)) != 0; p += chunk)
					{
						p += 4;
						plp.Write(m, p, chunk);
					}
					p += 4;
					data = plp.ToArray();
					return t == 0xE7 ? Encoding.Unicode.GetString(data) : (object)data;
				}
				len = BitConverter.ToUInt16(m, p);
				p += 2;
				if (len == 0xFFFF)
					return null;
				data = new byte[len];
			}
			else
				throw new SqlError(8016, "The stand-in does not take parameters of TDS type 0x" + t.ToString("X2") + ".");
			Array.Copy(m, p, data, 0, data.Length);
			p += data.Length;
			return t == 0xE7 || t == 0x63 ? Encoding.Unicode.GetString(data) : (object)data;
		}

		void Error(SqlError e)
		{
			w.Write((byte)0xAA);
			w.Write((ushort)(4 + 1 + 1 + 2 + e.Message.Length * 2 + 1 + 18 + 1 + 4));
			w.Write(e.Number);
			w.Write((byte)1);
			w.Write(e.Class);
			w.Write((ushort)e.Message.Length);
			w.Write(Encoding.Unicode.GetBytes(e.Message));
			// The server name is always localhost, the procedure name empty and the line number 1,
			// where SQL Server reports the real server, procedure and line.
			BVarChar("localhost");
			BVarChar("");
			w.Write(1);
		}

		void Done(byte token, int status, int command, long count)
		{
			w.Write(token);
			w.Write((ushort)status);
			w.Write((ushort)command);
			w.Write(count);
		}

		void EnvChange(byte type, string now, string old)
		{
			w.Write((byte)0xE3);
			w.Write((ushort)(3 + (now.Length + old.Length) * 2));
			w.Write(type);
			BVarChar(now);
			BVarChar(old);
		}

		void EnvChange(byte type, byte[] now, byte[] old)
		{
			w.Write((byte)0xE3);
			w.Write((ushort)(3 + now.Length + old.Length));
			w.Write(type);
			w.Write((byte)now.Length);
			w.Write(now);
			w.Write((byte)old.Length);
			w.Write(old);
		}

		void BVarChar(string s)
		{
			w.Write((byte)s.Length);
			w.Write(Encoding.Unicode.GetBytes(s));
		}
	}
}
