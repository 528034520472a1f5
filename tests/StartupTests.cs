/*
 * Runs the startup steps of OnTimeApplication one at a time, each in its own test: the trial and
 * registration dialog, choosing or creating a database, checking and upgrading the database
 * version, logging in, and the unregistered user limit. The code under test reads its settings and
 * the current user from AppDomain slots, which the tests fill in themselves. FormDriver.Run drives
 * the dialogs each step opens and records message box texts. xUnit creates the class for each test
 * and calls Dispose afterwards, which deletes the settings file and points the settings back at
 * the test database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Security.Principal;
using System.Windows.Forms;
using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class StartupTests : IDisposable
	{
		/// <summary>
		/// This is the file that Serialize and Deserialize use when given no path.
		/// </summary>
		private static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OnTime.config");

		// Each test may write the settings file or repoint the settings; both are put back.
		public void Dispose()
		{
			File.Delete(SettingsFile);
			TestDatabase.Use();
		}

		private static AppSettings ReadSettings()
		{
			AppSettings settings = AppSettings.Deserialize();
			// OnTimeApplication and the forms read the settings from this slot, so it is set as
			// well as returned.
			AppDomain.CurrentDomain.SetData("AppSettings", settings);
			return settings;
		}

		private static int AddUser(string loginId, bool active)
		{
			User user = new User();
			// The chained assignment gives all four fields the same empty string.
			user.FirstName = user.LastName = user.Email = user.WindowsId = "";
			user.LoginId = loginId;
			// The password is stored as the hash of "pw", as for the other users the tests log in
			// with.
			user.Password = Security.ComputeHash("pw");
			user.IsActive = active;
			user.SecurityRoleId = 2;
			return new Users().AddUser(user);
		}

		[Fact]
		public void J01FreshInstallStartsTrialAndUserGoesOn()
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shipped", "OnTime.config"), SettingsFile, true);
			Assert.Equal("", ReadSettings().ConString);
			// As Main: an expiry within a year opens the registration dialog.
			Assert.True(OnTimeApplication.GetProductExpiration() < DateTime.Now.AddYears(1));

			FormDriver driver = new FormDriver().Then(delegate
			{
				RegistrationForm form = FormDriver.Find<RegistrationForm>();
				// A fresh trial shows the full 30 days.
				Assert.Contains("30 days left", FormDriver.Field<Label>(form, "trialLabel").Text);
				FormDriver.Click(form, "trialButton");
			});
			Assert.Equal(DialogResult.OK, driver.Run(new RegistrationForm()));
		}

		[Fact]
		public void ExpiredTrialEndsStartupAndKeysAreRefused()
		{
			AppSettings settings = new AppSettings();
			settings.DemoKey = "N";
			// DemoKey "N" with an expiry of today counts as expired, which the next assertion
			// confirms.
			settings.DemoExpireDate = DateTime.Today;
			settings.Serialize();
			ReadSettings();
			Assert.Equal(DateTime.Today, OnTimeApplication.GetProductExpiration());

			FormDriver driver = new FormDriver().Then(delegate
			{
				RegistrationForm form = FormDriver.Find<RegistrationForm>();
				Assert.Contains("expired", FormDriver.Field<Label>(form, "trialLabel").Text);
				FormDriver.Click(form, "trialButton");
				FormDriver.Field<TextBox>(form, "companyTextBox").Text = "Acme";
				FormDriver.Field<TextBox>(form, "keyTextBox").Text = "12345";
				FormDriver.Field<TextBox>(form, "emailTextBox").Text = "it@acme.test";
				// A made-up key fails for this company, so the dialog stays open and a second step
				// cancels it.
				FormDriver.Click(form, "activateButton");
			}).Then(delegate
			{
				FormDriver.Click(FormDriver.Find<RegistrationForm>(), "cancelButton");
			});
			Assert.Equal(DialogResult.Cancel, driver.Run(new RegistrationForm()));
			Assert.Equal(new[] { "Activation Failed: The product key is not valid for this company name." }, driver.MessageBoxes);
			// The key and contact email are saved even though activation failed.
			RegistrationInfo saved = AppSettings.Deserialize().RegistrationInfo;
			Assert.Equal("12345", saved.ProductKey);
			Assert.Equal("it@acme.test", saved.ContactEmail);
		}

		[Fact]
		public void J03NoDatabaseReachableCreatesAndOpensOne()
		{
			AppSettings settings = new AppSettings();
			// Port 1 on the local host refuses connections, so Open fails with the first message.
			settings.ConString = "server=127.0.0.1,1;database=Old;uid=sa;pwd=";
			AppDomain.CurrentDomain.SetData("AppSettings", settings);

			FormDriver driver = new FormDriver().Then(delegate
			{
				ManageDatabaseForm form = FormDriver.Find<ManageDatabaseForm>();
				TextBox database = FormDriver.Field<TextBox>(form, "databaseTextBox");
				Assert.Equal("Old", database.Text);
				// Mono's SqlClient gives up on a closed port after its 15 second timeout.
				FormDriver.Click(form, "openButton");
				// With an empty database name, Create gives the second message and the dialog
				// stays open.
				database.Text = "";
				FormDriver.Click(form, "createButton");
				FormDriver.Field<TextBox>(form, "serverTextBox").Text = new SqlConnectionStringBuilder(TestDatabase.ServerConString).DataSource;
				database.Text = "J03";
				// With the test server and a new name, Create builds the database, stores its
				// connection string and closes with OK.
				FormDriver.Click(form, "createButton");
			});
			Assert.Equal(DialogResult.OK, driver.Run(new ManageDatabaseForm()));
			Assert.Contains("could not be opened", driver.MessageBoxes[0]);
			Assert.Contains("Enter the server and the database name", driver.MessageBoxes[1]);
			Assert.Equal(2, driver.MessageBoxes.Count);
			Assert.Contains("database=J03", settings.ConString);
			// A new database starts at version 3000 and has a built-in admin.
			Assert.Equal(3000, new OnTimeDatabase(settings.ConString).GetDatabaseVersion());
			Assert.True(new Users().GetByLoginId("admin").BuiltInAccount);
			Assert.Equal(settings.ConString, AppSettings.Deserialize().ConString);

			// The next time the same name is refused for a new database and opens as an existing one.
			driver = new FormDriver().Then(delegate
			{
				ManageDatabaseForm form = FormDriver.Find<ManageDatabaseForm>();
				// J03 now exists, so Create is refused and leaves DialogResult at None; Open then
				// accepts it.
				FormDriver.Click(form, "createButton");
				Assert.Equal(DialogResult.None, form.DialogResult);
				FormDriver.Click(form, "openButton");
			});
			Assert.Equal(DialogResult.OK, driver.Run(new ManageDatabaseForm()));
			Assert.Contains("could not be created", Assert.Single(driver.MessageBoxes));
		}

		[Fact]
		public void J04OlderDatabaseIsUpgradedAndNewerRefused()
		{
			// OldDatabase builds a database at version 1100, which needs the upgrade wizard.
			string cs = DataLayerTests.OldDatabase("J04", 1100);
			// ManageDatabaseForm has pointed the settings at it; UpgradeInfoForm reads the roles there.
			TestDatabase.Use().ConString = cs;
			FormDriver driver = new FormDriver().Then(delegate
			{
				UpgradeDbWizard wizard = FormDriver.Find<UpgradeDbWizard>();
				Assert.Contains("J04", FormDriver.Field<Label>(wizard, "infoLabel").Text);
				FormDriver.Click(wizard, "cancelButton");
			});
			// Cancelling the wizard makes VerifyDatabaseVersion return false.
			Assert.False(driver.Run(() => OnTimeApplication.VerifyDatabaseVersion(new OnTimeDatabase(cs))));

			int picked = 0;
			driver = new FormDriver().Then(delegate
			{
				FormDriver.Click(FormDriver.Find<UpgradeDbWizard>(), "upgradeButton");
			}).Then(delegate
			{
				UpgradeInfoForm form = FormDriver.Find<UpgradeInfoForm>();
				ComboBox roles = FormDriver.Field<ComboBox>(form, "rolesComboBox");
				// Two roles are offered, and the id of the chosen one is read from the form before
				// OK.
				Assert.Equal(2, roles.Items.Count);
				roles.SelectedIndex = roles.FindStringExact("Read Only");
				picked = form.SelectedSecurityRoleId;
				FormDriver.Click(form, "okButton");
			});
			Assert.True(driver.Run(() => OnTimeApplication.VerifyDatabaseVersion(new OnTimeDatabase(cs))));
			Assert.Equal(3000, new OnTimeDatabase(cs).GetDatabaseVersion());
			Assert.Equal("Read Only", new SecurityRoles().GetBySecurityRoleId(picked).RoleName);
			Users users = new Users();
			// The existing user pat gets the chosen role, and admin stays in role 1.
			Assert.Equal(picked, users.GetByLoginId("pat").SecurityRoleId);
			Assert.Equal(1, users.GetByLoginId("admin").SecurityRoleId);

			// Version 3001 is above 3000, so this software refuses the database with a single
			// message.
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "Update ApplicationInfo Set DatabaseVersion = 3001");
			driver = new FormDriver();
			Assert.False(driver.Run(() => OnTimeApplication.VerifyDatabaseVersion(new OnTimeDatabase(cs))));
			Assert.Contains("newer than the version of this software", Assert.Single(driver.MessageBoxes));
		}

		[Fact]
		public void J05LogInRefusesWrongPasswordAndInactiveUser()
		{
			AppSettings settings = TestDatabase.Use();
			int inactiveId = AddUser("J05inactive", false);
			// LoginUser must set both, so start from another user.
			AppDomain.CurrentDomain.SetData("CurrentUser", null);
			// Starting as the inactive user, with no current user, shows that LoginUser replaced
			// both.
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(inactiveId.ToString()), null);

			FormDriver driver = new FormDriver().Then(delegate
			{
				LoginForm form = FormDriver.Find<LoginForm>();
				TextBox login = FormDriver.Field<TextBox>(form, "loginTextBox");
				TextBox password = FormDriver.Field<TextBox>(form, "passwordTextBox");
				login.Text = "admin";
				password.Text = "pw";
				// admin with "pw" is refused for a wrong password; the final login with an empty
				// password succeeds.
				FormDriver.Click(form, "okButton");
				login.Text = "J05inactive";
				// J05inactive has the right password but is inactive, and the dialog stays open.
				FormDriver.Click(form, "okButton");
				Assert.Equal(DialogResult.None, form.DialogResult);
				login.Text = "admin";
				password.Text = "";
				FormDriver.Click(form, "okButton");
			});
			Assert.True(driver.Run(() => OnTimeApplication.LoginUser()));
			Assert.Equal(new[] { "Login Failed: The login id or password is not correct.", "Login Failed: This user is inactive." }, driver.MessageBoxes);
			Assert.Equal(1, ((User)AppDomain.CurrentDomain.GetData("CurrentUser")).UserId);
			Assert.Equal("1", Thread.CurrentPrincipal.Identity.Name);
			// The last login id is set in memory and saved to the file.
			Assert.Equal("admin", settings.LastLogginId);
			Assert.Equal("admin", AppSettings.Deserialize().LastLogginId);
		}

		[Fact]
		public void J06MoreActiveUsersThanUnregisteredLimitAreRefused()
		{
			new OnTimeDatabase(TestDatabase.ServerConString).CreateNewDatabase("J06");
			TestDatabase.Use().ConString = TestDatabase.ConString("J06");
			// The built-in administrator and inactive users do not count.
			AddUser("J06inactive", false);
			// The inactive user and the built-in admin are not counted, so exactly the limit of
			// active users is still allowed and one more exceeds it.
			for (int i = 0; i < OnTimeConstants.MaxUsersForUnregisteredVersion; i++)
				AddUser("J06user" + i, true);
			Assert.False(OnTimeApplication.MaxUsersExceeded());
			AddUser("J06extra", true);
			Assert.True(OnTimeApplication.MaxUsersExceeded());
		}
	}
}
