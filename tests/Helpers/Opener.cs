using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Records what the program hands to Process.Start to open (a web address). Mono 6.8 first
	/// runs the address itself as a program, searched for on PATH, and never goes on to xdg-open
	/// (its shell-execute gives up once that first try fails); so a recording script is put, under
	/// a folder first on PATH, at the path the expected address names.
	/// </summary>
	public sealed class Opener : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "OnTimeOpen" + Guid.NewGuid().ToString("N"));
		private readonly string path = Environment.GetEnvironmentVariable("PATH");

		public Opener(string address)
		{
			string script = Path.Combine(folder, address);
			Directory.CreateDirectory(Path.GetDirectoryName(script));
			File.WriteAllText(script, "#!/bin/sh\necho \"$0\" > \"" + folder + "/opened\"\n");
			Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
			Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
		}

		/// <summary>The address opened, once the script has run.</summary>
		public string Opened()
		{
			string opened = Path.Combine(folder, "opened");
			for (int i = 0; i < 100 && !(File.Exists(opened) && new FileInfo(opened).Length > 0); i++)
				Thread.Sleep(100);
			return File.ReadAllText(opened).Trim().Substring(folder.Length + 1);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PATH", path);
			Directory.Delete(folder, true);
		}
	}
}
