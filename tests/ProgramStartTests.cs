using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TalmeTix.Common.Data;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class ProgramStartTests
	{
		/// <summary>
		/// Finds the form's TextBox field of that name through FormDriver.Field and sets its text.
		/// </summary>
		private static void Fill(Form form, string textBox, string text)
		{
			FormDriver.Field<TextBox>(form, textBox).Text = text;
		}

		[Fact]
		public void FreshInstallStartsTrialCreatesDatabaseLogsInAndSavesItsWork()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			string config = Path.Combine(dir, "OnTime.config");
			// Overwriting OnTime.config with the shipped copy (true allows replacing) makes Main
			// see a fresh install.
			File.Copy(Path.Combine(dir, "Shipped", "OnTime.config"), config, true);
			// Takes the part before the first semicolon and drops the "server=" prefix, so
			// "server=db1;uid=sa" gives "db1"; this expects the string to begin with server=.
			string server = TestDatabase.ServerConString.Split(';')[0].Substring("server=".Length);
			// Version 3.5 is offered, and the steps below expect the NewUpdatesForm that results,
			// closing it before the database form.
			using (WebServices web = new WebServices("<versions><product name=\"ontime\" version=\"3.5\"><ProductName>OnTime 3.5</ProductName><ProductDescription>Faster.</ProductDescription></product></versions>"))
			{
				// The user points the update check at the web services through the proxy setting.
				AppSettings settings = AppSettings.Deserialize();
				settings.UseProxyForWebServices = true;
				settings.ProxyServer = web.Address;
				settings.Serialize();

				// Main is static and non-public, hence the binding flags.
				MethodInfo main = typeof(OnTimeApplication).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
				FormDriver driver = new FormDriver()
					.Then(() => FormDriver.Click(FormDriver.Find<RegistrationForm>(), "trialButton"))
					.Then(() => FormDriver.Click(FormDriver.Find<NewUpdatesForm>(), "closeButton"))
					.Then(() =>
					{
						ManageDatabaseForm form = FormDriver.Find<ManageDatabaseForm>();
						Fill(form, "serverTextBox", server);
						Fill(form, "databaseTextBox", "Started");
						Fill(form, "loginTextBox", "sa");
						FormDriver.Click(form, "createButton");
					})
					.Then(() =>
					{
						LoginForm form = FormDriver.Find<LoginForm>();
						Fill(form, "loginTextBox", "admin");
						FormDriver.Click(form, "okButton");
					})
					.Then(() => FormDriver.Field<MenuItem>(FormDriver.Find<MainForm>(), "mainMenuProjectNewMenuItem").PerformClick())
					.Then(() => { AddEditProjectForm f = FormDriver.Find<AddEditProjectForm>(); Fill(f, "nameTextBox", "Launch"); FormDriver.Click(f, "okButton"); })
					.Then(() =>
					{
						TreeView tree = FormDriver.Field<TreeView>(FormDriver.Find<MainForm>(), "projectsTreeView");
						// The first child of the first root node is where the new Launch project
						// is expected, and it must be selected before a defect can be added to it.
						tree.SelectedNode = tree.Nodes[0].Nodes[0];
						FormDriver.Field<MenuItem>(FormDriver.Find<MainForm>(), "mainMenuDefectNewMenuItem").PerformClick();
					})
					.Then(() => { AddEditDefectForm f = FormDriver.Find<AddEditDefectForm>(); Fill(f, "nameTextBox", "Crash on launch"); FormDriver.Click(f, "okButton"); })
					.Then(() => FormDriver.Field<MenuItem>(FormDriver.Find<MainForm>(), "mainMenuFeatureNewMenuItem").PerformClick())
					.Then(() => { AddEditFeatureForm f = FormDriver.Find<AddEditFeatureForm>(); Fill(f, "nameTextBox", "Launch screen"); FormDriver.Click(f, "okButton"); })
					.Then(() => FormDriver.Field<MenuItem>(FormDriver.Find<MainForm>(), "mainMenuProjectExitMenuItem").PerformClick());
				// Run takes a function with a result, so the delegate returns 0 after Main ends.
				driver.Run(delegate { main.Invoke(null, null); return 0; });
				// The mail threads of the additions read the database the program used.
				Thread.Sleep(1000);
			}

			// The settings are read before the file is deleted.
			AppSettings saved = AppSettings.Deserialize();
			File.Delete(config);
			// TestDatabase.Use points the settings back at the shared test database for other
			// tests.
			TestDatabase.Use();
			Assert.Contains("database=Started", saved.ConString);
			Assert.False(saved.FirstTime);
			Assert.False(saved.DemoFirstRun);
			// The trial runs out 30 days after today, counted from the first run.
			Assert.Equal(DateTime.Today.AddDays(30), saved.DemoExpireDate);
			Assert.Equal("Launch", SqlHelper.ExecuteScalar(saved.ConString, System.Data.CommandType.Text, "Select Name From Projects"));
			// The join shows the defect was stored against a project and not left without one.
			Assert.Equal("Crash on launch", SqlHelper.ExecuteScalar(saved.ConString, System.Data.CommandType.Text, "Select d.Name From Defects d Join Projects p On p.ProjectId = d.ProjectId"));
			Assert.Equal("Launch screen", SqlHelper.ExecuteScalar(saved.ConString, System.Data.CommandType.Text, "Select Name From Features"));
		}
	}
}
