using System;
using System.IO;
using System.Windows.Forms;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class StartupTests
	{
		private static AppSettings ReadSettings()
		{
			AppSettings settings = AppSettings.Deserialize();
			AppDomain.CurrentDomain.SetData("AppSettings", settings);
			return settings;
		}

		// As OnTimeApplication.GetProductExpiration (which compiles once MainForm does).
		private static DateTime ProductExpiration(AppSettings s)
		{
			if (KeyValidator.IsProductRegistered(s.RegistrationInfo.ProductKey, s.RegistrationInfo.CompanyName, ValidProducts.WinWebPro, OnTimeConstants.CurrentWinKeyVersion))
				return KeyValidator.GetKeyExpiration(s.RegistrationInfo.ProductKey);
			if (s.DemoFirstRun)
			{
				s.DemoFirstRun = false;
				s.DemoExpireDate = DateTime.Today.AddDays(30);
				s.Serialize();
			}
			return s.DemoExpireDate;
		}

		[Fact]
		public void J01FreshInstallStartsTrialAndUserGoesOn()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			File.Copy(Path.Combine(dir, "Shipped", "OnTime.config"), Path.Combine(dir, "OnTime.config"), true);
			AppSettings settings = ReadSettings();
			Assert.Equal("", settings.ConString);
			DateTime expiry = ProductExpiration(settings);
			Assert.Equal(DateTime.Today.AddDays(30), expiry);

			FormDriver driver = new FormDriver().Then(delegate
			{
				RegistrationForm form = FormDriver.Find<RegistrationForm>();
				Assert.Contains("30 days left", FormDriver.Field<Label>(form, "trialLabel").Text);
				FormDriver.Click(form, "trialButton");
			});
			Assert.Equal(DialogResult.OK, driver.Run(new RegistrationForm()));
			// The next start keeps the trial's end.
			Assert.Equal(expiry, ProductExpiration(ReadSettings()));
		}

		[Fact]
		public void ExpiredTrialEndsStartupAndKeysAreRefused()
		{
			AppSettings settings = new AppSettings();
			settings.DemoKey = "N";
			settings.DemoExpireDate = DateTime.Today;
			settings.Serialize();
			Assert.Equal(DateTime.Today, ProductExpiration(ReadSettings()));

			FormDriver driver = new FormDriver().Then(delegate
			{
				RegistrationForm form = FormDriver.Find<RegistrationForm>();
				Assert.Contains("expired", FormDriver.Field<Label>(form, "trialLabel").Text);
				FormDriver.Click(form, "trialButton");
				FormDriver.Field<TextBox>(form, "companyTextBox").Text = "Acme";
				FormDriver.Field<TextBox>(form, "keyTextBox").Text = "12345";
				FormDriver.Field<TextBox>(form, "emailTextBox").Text = "it@acme.test";
				FormDriver.Click(form, "activateButton");
			}).Then(delegate
			{
				FormDriver.Click(FormDriver.Find<RegistrationForm>(), "cancelButton");
			});
			Assert.Equal(DialogResult.Cancel, driver.Run(new RegistrationForm()));
			Assert.Equal(new[] { "Activation Failed: The product key is not valid for this company name." }, driver.MessageBoxes);
			RegistrationInfo saved = AppSettings.Deserialize().RegistrationInfo;
			Assert.Equal("12345", saved.ProductKey);
			Assert.Equal("it@acme.test", saved.ContactEmail);
		}

		[Fact]
		public void ManageDatabaseRefusesMissingNamesAndUnreachableServer()
		{
			AppSettings settings = new AppSettings();
			settings.ConString = "server=127.0.0.1,1;database=Old;uid=sa;pwd=";
			AppDomain.CurrentDomain.SetData("AppSettings", settings);

			FormDriver driver = new FormDriver().Then(delegate
			{
				ManageDatabaseForm form = FormDriver.Find<ManageDatabaseForm>();
				TextBox database = FormDriver.Field<TextBox>(form, "databaseTextBox");
				Assert.Equal("Old", database.Text);
				database.Text = "";
				FormDriver.Click(form, "createButton");
				database.Text = "New";
				FormDriver.Field<TextBox>(form, "serverTextBox").Text = " ";
				FormDriver.Click(form, "openButton");
				FormDriver.Field<TextBox>(form, "serverTextBox").Text = "127.0.0.1,1";
				// Mono's SqlClient gives up on a closed port after its 15 second timeout.
				FormDriver.Click(form, "openButton");
				FormDriver.Click(form, "cancelButton");
			});
			Assert.Equal(DialogResult.Cancel, driver.Run(new ManageDatabaseForm()));
			Assert.Equal(3, driver.MessageBoxes.Count);
			Assert.Contains("Enter the server and the database name", driver.MessageBoxes[1]);
			Assert.Contains("could not be opened", driver.MessageBoxes[2]);
			Assert.Equal("server=127.0.0.1,1;database=Old;uid=sa;pwd=", settings.ConString);
		}
	}
}
