using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Stands in for the program a link or file is handed to. Mono 6.8 never reaches xdg-open (its
	/// shell execute gives up once running the target itself fails), but it runs the target when
	/// that is an executable, looked up on PATH by its whole text. Make puts a script under the
	/// expected name in a folder first on PATH; the script logs the name it was run as.
	/// </summary>
	public static class Opener
	{
		private static readonly string folder = Path.Combine(Path.GetTempPath(), "ontime-opener-" + Guid.NewGuid().ToString("N"));
		private static readonly string log = Path.Combine(folder, "log");

		/// <summary>Makes the recording script; returns its full path.</summary>
		public static string Make(string name)
		{
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
				Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
			}
			string path = Path.Combine(folder, name);
			File.WriteAllText(path, "#!/bin/sh\necho \"$0\" >> '" + log + "'\n");
			Process.Start(new ProcessStartInfo("chmod", "+x \"" + path + "\"") { UseShellExecute = false }).WaitForExit();
			File.Delete(log);
			return path;
		}

		/// <summary>The name the script was run as, once it has run.</summary>
		public static string Opened()
		{
			for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).EndsWith("\n")); i++)
				Thread.Sleep(100);
			return File.ReadAllText(log).TrimEnd('\n');
		}
	}
}
