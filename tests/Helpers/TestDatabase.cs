using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Starts the SQL Server stand-in once per test run, on a free loopback port with a fresh data
	/// folder, and makes the database "OnTime" through OnTimeDatabase. Use() points the program's
	/// settings at it and signs in as the built-in administrator (user 1), as OnTimeApplication
	/// does. The database stays the same for the whole run, so that the mail threads the data
	/// layer starts always find it.
	/// </summary>
	public static class TestDatabase
	{
		public const string Name = "OnTime";
		private static int port;
		private static readonly object gate = new object();

		public static string ServerConString
		{
			get { Start(); return "server=127.0.0.1," + port + ";uid=sa;pwd="; }
		}

		public static string ConString(string database)
		{
			return ServerConString + ";database=" + database;
		}

		/// <summary>Settings and principal for the main database (or another); returns the settings.</summary>
		public static AppSettings Use(string database = Name)
		{
			Start();
			AppSettings settings = new AppSettings();
			settings.ConString = ConString(database);
			AppDomain.CurrentDomain.SetData("AppSettings", settings);
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("1"), null);
			AppDomain.CurrentDomain.SetData("CurrentUser", new Users().GetByUserId(1));
			return settings;
		}

		private static void Start()
		{
			lock (gate)
			{
				if (port != 0)
					return;
				string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
				string data = Path.Combine(Path.GetTempPath(), "ontime-db-" + Guid.NewGuid().ToString("N"));
				int free = FreePort();
				Launch("mono", "\"" + Path.Combine(root, "stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe") + "\" --port " + free + " --data \"" + data + "\"", "listening");
				port = free;
				new OnTimeDatabase(ServerConString).CreateNewDatabase(Name);
			}
		}

		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int free = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return free;
		}

		/// <summary>
		/// Starts a helper program and waits for a line of its output containing readyText, or,
		/// when that is null, for it to accept connections on port. A shell stops it once this
		/// test process is gone (the test host is ended without running exit handlers).
		/// </summary>
		public static Process Launch(string file, string arguments, string readyText, int port = 0)
		{
			ProcessStartInfo info = new ProcessStartInfo("bash", "-c \"eval \\\"exec $ONTIME_COMMAND\\\" & while kill -0 $ONTIME_TESTS 2>/dev/null; do sleep 1; done; kill $!\"");
			info.EnvironmentVariables["ONTIME_COMMAND"] = file + " " + arguments;
			info.EnvironmentVariables["ONTIME_TESTS"] = Process.GetCurrentProcess().Id.ToString();
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process process = Process.Start(info);
			if (readyText == null)
			{
				for (int i = 0; i < 100; i++, Thread.Sleep(100))
				{
					try
					{
						new TcpClient("127.0.0.1", port).Close();
						return process;
					}
					catch (SocketException)
					{
					}
				}
				throw new InvalidOperationException(file + " " + arguments + " did not start");
			}
			string line;
			while ((line = process.StandardOutput.ReadLine()) != null && line.IndexOf(readyText) < 0)
			{
			}
			if (line == null)
				throw new InvalidOperationException(file + " " + arguments + " did not start");
			process.StandardOutput.ReadToEndAsync();
			return process;
		}
	}
}
