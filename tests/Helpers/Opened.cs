using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Records what the program hands to the desktop's opener: a recording xdg-open goes first on
	/// PATH while this is alive, and appends each argument it is given as a line of the record.
	/// </summary>
	public sealed class Opened : IDisposable
	{
		private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "opened" + Guid.NewGuid().ToString("N"))).FullName;
		private readonly string path = Environment.GetEnvironmentVariable("PATH");

		private string Record
		{
			get { return Path.Combine(dir, "record"); }
		}

		public Opened()
		{
			string script = Path.Combine(dir, "xdg-open");
			File.WriteAllText(script, "#!/bin/sh\nprintf '%s\\n' \"$@\" >> '" + Record + "'\n");
			Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
		}

		/// <summary>The arguments recorded, once there are count of them (or after 20 s).</summary>
		public string[] Wait(int count)
		{
			for (int i = 0; i < 200 && (!File.Exists(Record) || File.ReadAllLines(Record).Length < count); i++)
				Thread.Sleep(100);
			return File.Exists(Record) ? File.ReadAllLines(Record) : new string[0];
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PATH", path);
			Directory.Delete(dir, true);
		}
	}
}
