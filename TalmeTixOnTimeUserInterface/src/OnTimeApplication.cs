namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Threading;
	using System.Text;
	using System.Reflection;
	using System.Data;
	using System.Security.Principal;
	using System.Windows.Forms;
	using TalmeTix.Common.Data;
	using TalmeTix.Common.Utilities;
	using TalmeTix.OnTime.DataLayer;
	using TalmeTix.OnTime.Settings;
	using TalmeTix.OnTime.UserInterface.AppUpdaterService;

	/// <summary>
	/// The OnTimeApplication class contains the main entry point for the OnTime application.
	/// </summary>
	public class OnTimeApplication
	{
		/// <summary>
		/// OnTimeApplication default constructor.
		/// </summary>
		public OnTimeApplication() {}

		/// <summary>
		/// The main entry point for the OnTime application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			SplashScreenForm splashScreen = new SplashScreenForm();
			splashScreen.Show();
			splashScreen.Refresh();
			bool splashScreenClosed = false;

			splashScreen.CurrentMessage = "Reading Configuration file...";
			splashScreen.Refresh();
			AppSettings appSettings = AppSettings.Deserialize();

			// add to the app domain
			AppDomain.CurrentDomain.SetData("AppSettings", appSettings);


			//
			// See if we need to activate the application
			//
			splashScreen.CurrentMessage = "Checking Activation Key...";
			splashScreen.Refresh();

			// The registration dialog appears whenever the expiry falls within a year from now, so
			// a key or trial expiring in 30 days prompts, while one expiring two years out does
			// not. Cancelling ends startup before any database work.
			if (GetProductExpiration() < DateTime.Now.AddYears(1))
			{
				RegistrationForm regForm = new RegistrationForm();
				if (regForm.ShowDialog() == DialogResult.Cancel)
					return;
			}


			if (appSettings.CheckForNewVersion)
			{
				//
				// Check for updates
				//
				splashScreen.CurrentMessage = "Checking For Newer Version...";
				splashScreen.Refresh();
				try
				{
					CheckForUpdates();
				}
				catch { }
			}


			//
			// Open connection and check version
			//
			splashScreen.CurrentMessage = "Attempting to Open Database...";
			splashScreen.Refresh();
			OnTimeDatabase onTimeDb = new OnTimeDatabase(appSettings.ConString);
			if (!onTimeDb.CanConnect())
			{
				// Error - must create database
				ManageDatabaseForm databaseForm = new ManageDatabaseForm();
				if (databaseForm.ShowDialog() == DialogResult.Cancel)
					return;

				onTimeDb.ConnectionString = appSettings.ConString;
			}


			//
			// Login and validate
			//
			splashScreen.CurrentMessage = "Verifying Database and Logging in...";
			splashScreen.Refresh();
			// The check repeats until the version is acceptable and a user has signed in. Each
			// failure reopens the database dialog and rereads ConString, which that dialog is
			// expected to update. Only Cancel exits.
			while (!VerifyDatabaseAndUser(onTimeDb))
			{
				ManageDatabaseForm databaseForm = new ManageDatabaseForm();
				if (databaseForm.ShowDialog() == DialogResult.Cancel)
					return;

				onTimeDb.ConnectionString = appSettings.ConString;
			}


			//
			// Verify number of users (for limited version)
			//
			while (MaxUsersExceeded())
			{
				splashScreen.CurrentMessage = "Verifying Maximum Users...";
				splashScreen.Refresh();
				if (MessageBox.Show("Maximum number of users exceeded.  You must either contact TalmeTix.com to purchase the appropriate product license, or remove some users from the database in order to continue.  Would you like to manage users now?", "Maximum Users Exceeded", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					ManageUsersForm manageUsers = new ManageUsersForm();
					manageUsers.ShowDialog();
				}
				else
				{
					return;
				}
			}

			// Closing the splash screen
			if (!splashScreenClosed)
			{
				splashScreenClosed = true;
				splashScreen.Close();
			}

			MainForm mainForm = new MainForm();
			try
			{
				// everything checks out so let's show the main form.
				Application.Run(mainForm);
			}
			catch (Exception uex)
			{
				// Only exceptions that escape Application.Run reach here, and the report is
				// offered only for registered keys.
				if (KeyValidator.IsProductRegistered(appSettings.RegistrationInfo.ProductKey, appSettings.RegistrationInfo.CompanyName,
					ValidProducts.WinWebPro, OnTimeConstants.CurrentWinKeyVersion))
				{
					// only send feedback if the user is legit
					if (MessageBox.Show("An unexpected error has occured.  Would you like to report this error to TalmeTix.com?", "Unexpected Error", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						StringBuilder sb = new StringBuilder();
						FeedbackForm ff = new FeedbackForm();
						ff.FeedbackType = FeedbackType.DefectReport;
						sb.Append("[PLEASE DESCRIBE WHAT YOU DID TO GET THIS ERROR]\r\n\r\n");
						// grab the current assembly version
                        System.Reflection.Assembly exeAssembly = System.Reflection.Assembly.GetExecutingAssembly();
						string [] vers = exeAssembly.FullName.Split(',');
						string appVersion = vers[1].Substring(vers[1].IndexOf('=')+1);
						sb.Append("Product Version: "); sb.Append(appVersion); sb.Append("\r\n\r\n");
						sb.Append("Error Message:\r\n"); sb.Append(uex.Message);
						sb.Append("\r\n\r\nStack Trace:\r\n"); sb.Append(uex.StackTrace);
						ff.DefaultComments = sb.ToString();
						ff.ShowDialog();
					}
				}
			}

			// before closing let's get and save the presentation info.
			appSettings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			appSettings.FirstTime = false;
			appSettings.Serialize();
		}


		public static bool VerifyDatabaseVersion(OnTimeDatabase onTimeDb)
		{
			UpgradeDbWizard upgradeDbForm = new UpgradeDbWizard();
			upgradeDbForm.DatabaseName = onTimeDb.GetDatabaseName();
			int appDBVersion;
			try
			{
				appDBVersion = onTimeDb.GetDatabaseVersion();
			}
			catch (UnknownDBVersionException)
			{
				// NOTE: database versions prior to v2.0 didn't have the DatabaseProperties table
				// so we need to upgrade it
				appDBVersion = 1000;
			}

			if (appDBVersion < OnTimeConstants.CurrentWinDBVersion)
			{
				// upgrade!
				if (upgradeDbForm.ShowDialog() == DialogResult.Yes)
				{
					if (!onTimeDb.UpgradeDatabase(appDBVersion))
						return false;

					// Upgrading from a db prior to v2.0, we need to ask the user
					// to specify another Admin Security Role for non-admin users
					if (appDBVersion < 2000)
					{
						UpgradeInfoForm upgradeInfoForm = new UpgradeInfoForm();
						upgradeInfoForm.ShowDialog();
						// The id picked in the dialog is joined straight into the SQL text as an
						// int.
						int defaultAdminSRID = upgradeInfoForm.SelectedSecurityRoleId;
						string updateSQL = "Update Users Set SecurityRoleId = " + defaultAdminSRID + " Where BuiltInAccount = 0";
						string updateBuiltInSeSQL = "Update Users Set SecurityRoleId = (Select Top 1 SecurityRoleId From SecurityRoles Where IsAdmin = 1) Where BuiltInAccount = 1";
						SqlHelper.ExecuteNonQuery(onTimeDb.ConnectionString, CommandType.Text, updateSQL);
						SqlHelper.ExecuteNonQuery(onTimeDb.ConnectionString, CommandType.Text, updateBuiltInSeSQL);
					}
				}
				else
				{
					return false;
				}
			}
			else if (appDBVersion > OnTimeConstants.CurrentWinDBVersion)
			{
				// user is trying to open a newer database with an older version of the app, so error out
				MessageBox.Show("The database you are trying to open is newer than the version of this software.  Please upgrade OnTime before trying to open this database.", "Upgrade OnTime");
				return false;
			}

			return true;
		}


		public static bool VerifyDatabaseAndUser(OnTimeDatabase onTimeDb)
		{
			return VerifyDatabaseVersion(onTimeDb) && LoginUser();
		}


		public static bool LoginUser()
		{
			try
			{
				Users users = new Users();

				// Check if user can default login using Windows Authentication
				WindowsIdentity osWinId = WindowsIdentity.GetCurrent();
				// Windows account names are lower-cased before lookup, so stored WindowsId values
				// are matched in lower case.
				User windowsUser = users.GetByWindowsId(osWinId.Name.ToLower());

				// A Windows-auth match signs in silently only when the user is both flagged for
				// Windows auth and active. Any other case falls back to the login dialog.
				if (windowsUser != null && windowsUser.UseWindowsAuth && windowsUser.IsActive)
				{
					AppDomain.CurrentDomain.SetData("CurrentUser", windowsUser);
					Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(windowsUser.UserId.ToString()), null);
					return true;
				}
				else
				{
					LoginForm loginForm = new LoginForm();
					if (loginForm.ShowDialog() == DialogResult.OK)
					{
						// This relies on LoginForm having stored "CurrentUser" in the AppDomain
						// before returning OK.
						User currentUser = (User)AppDomain.CurrentDomain.GetData("CurrentUser");
						//initiate new identity with the current user id
						Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(currentUser.UserId.ToString()), null);

						return true;
					}
					else
					{
						return false;
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Login Failed");
				return false;
			}
		}


		public static bool MaxUsersExceeded()
		{
			Users users = new Users();
			// if there are too many active users, then return true
			if (users.GetActiveUserCount() > GetMaxUsers())
				return true;
			else
				return false;
		}


		public static int GetMaxUsers()
		{
			AppSettings appSettings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			bool isRegistered = KeyValidator.IsProductRegistered(appSettings.RegistrationInfo.ProductKey,
				appSettings.RegistrationInfo.CompanyName, ValidProducts.WinWebPro, OnTimeConstants.CurrentWinKeyVersion);
			int maxUsers = (isRegistered) ? KeyValidator.GetMaxUsers(appSettings.RegistrationInfo.ProductKey) :
				OnTimeConstants.MaxUsersForUnregisteredVersion;
			// A key value of -1 marks unlimited users, but this path returns the unregistered
			// limit for it rather than a larger number.
			if (maxUsers == -1)		// if set to unlimited users
				return OnTimeConstants.MaxUsersForUnregisteredVersion;
			else
				return maxUsers;
		}


		public static bool CheckForUpdates()
		{
			AppSettings appSettings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			AppUpdater appUpdater = new AppUpdater();
			if (appSettings.UseProxyForWebServices)
			{
				appUpdater.Proxy = new System.Net.WebProxy(appSettings.ProxyServer);
			}

			ProductInfo[] prodInfoArray = null;
			// A null result means no update is offered, and the dialog is skipped.
			prodInfoArray = appUpdater.GetNewVersionInfo("ontime", OnTimeConstants.CurrentWinProductVersion, "", "us-eg");

			if (prodInfoArray != null)
			{
				NewUpdatesForm verForm = new NewUpdatesForm();
				verForm.ProductInfoArray = prodInfoArray;
				verForm.ShowDialog();
				return true;
			}
			return false;
		}

		public static DateTime GetProductExpiration()
		{
			AppSettings appSettings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			DateTime expirationDate;

			// see if the product is registered
			bool isRegistered = KeyValidator.IsProductRegistered(appSettings.RegistrationInfo.ProductKey,
				appSettings.RegistrationInfo.CompanyName, ValidProducts.WinWebPro, OnTimeConstants.CurrentWinKeyVersion);

			if (isRegistered)
			{
				expirationDate = KeyValidator.GetKeyExpiration(appSettings.RegistrationInfo.ProductKey);
			}
			else
			{
				// demo the product
				if (appSettings.DemoFirstRun)
				{
					// set the expiration date to the first run date + 30 days, then save,
					// so that only this code gets this date.
					appSettings.DemoFirstRun = false;
					// The trial window is fixed on the first unregistered run and saved at once,
					// so later runs read the stored date instead of restarting the 30 days.
					appSettings.DemoExpireDate = DateTime.Today.AddDays(30);
					appSettings.Serialize();
				}

				// expiration date is the first run + 30 days
				expirationDate = appSettings.DemoExpireDate;
			}
			return expirationDate;
		}
	}
}
