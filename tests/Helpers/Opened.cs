using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.CSharp;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Records what the program hands to Process.Start for another program to open. Mono 6.8 runs
	/// the named file itself and never reaches its xdg-open fallback: a managed .exe through mono,
	/// anything else as a program of that name on PATH. So a recorder goes where the name points:
	/// Name(target) puts a script called target first on PATH, Program() makes a managed .exe (to
	/// be stored as an attachment). Each appends the path it was started as to the record.
	/// </summary>
	public sealed class Opened : IDisposable
	{
		private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "opened" + Guid.NewGuid().ToString("N"))).FullName;
		private readonly string path = Environment.GetEnvironmentVariable("PATH");

		private string Record
		{
			get { return Path.Combine(dir, "record"); }
		}

		/// <summary>Returns the path of the recording script.</summary>
		public string Name(string target)
		{
			string script = Path.Combine(dir, target);
			Directory.CreateDirectory(Path.GetDirectoryName(script));
			File.WriteAllText(script, "#!/bin/sh\necho \"$0\" >> '" + Record + "'\n");
			Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
			return script;
		}

		public string Program()
		{
			string exe = Path.Combine(dir, "viewer.exe");
			CompilerParameters options = new CompilerParameters();
			options.OutputAssembly = exe;
			options.GenerateExecutable = true;
			new CSharpCodeProvider().CompileAssemblyFromSource(options, "class P { static void Main() { System.IO.File.AppendAllText(@\"" + Record
				+ "\", System.Reflection.Assembly.GetEntryAssembly().Location + \"\\n\"); } }");
			return exe;
		}

		/// <summary>The paths recorded, once there are count of them (or after 20 s).</summary>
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
