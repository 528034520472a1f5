using System;
using System.Diagnostics;
using System.IO;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Runs the web-services stand-in on a free loopback port with a fresh data folder holding
	/// the given versions.xml.
	/// </summary>
	public sealed class WebServices : IDisposable
	{
		private readonly Process process;
		public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "OnTimeWeb" + Guid.NewGuid().ToString("N"));
		/// <summary>host:port, as a user enters the proxy server.</summary>
		public readonly string Address;

		public WebServices(string versions)
		{
			Directory.CreateDirectory(DataFolder);
			File.WriteAllText(Path.Combine(DataFolder, "versions.xml"), versions);
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
				"WebServicesStandIn.exe") + "\" --port 0 --data \"" + DataFolder + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			process = Process.Start(info);
			Address = process.StandardOutput.ReadLine().Replace("listening on ", "");
		}

		public void Dispose()
		{
			process.Kill();
			process.WaitForExit();
		}
	}
}
