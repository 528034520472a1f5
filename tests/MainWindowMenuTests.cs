/*
 * Drives MainWindow's menus: the layout that Exit saves and the next window restores, the Tools
 * dialogs and how the window takes up their changes, and the Help items. Tests that change user
 * 1's row or the OnTime.config settings file run inside Restoring, which snapshots both first,
 * restores them in a finally block and then points the data layer back at the test database.
 * Dialogs are answered by FormDriver steps that run while Drive performs the menu click, and Opens
 * wraps the common find, check and close pattern.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Has no Dispose; restoring is done per test, through Restoring.
	/// </summary>
	public class MainWindowMenuTests
	{
		public MainWindowMenuTests()
		{
			TestDatabase.Use();
		}

		/// <summary>Runs a test that changes the signed-in user's row or the settings file, then puts both back.</summary>
		private static void Restoring(Action test)
		{
			// BaseDirectory ends with a directory separator, so plain concatenation gives the
			// file's path.
			string file = AppDomain.CurrentDomain.BaseDirectory + "OnTime.config";
			// Null records that no file existed, so the finally block deletes any file the test
			// created instead of writing one back.
			byte[] config = File.Exists(file) ? File.ReadAllBytes(file) : null;
			User admin = new Users().GetByUserId(1);
			try
			{
				test();
			}
			finally
			{
				new Users().UpdateUser(admin);
				if (config == null)
					File.Delete(file);
				else
					File.WriteAllBytes(file, config);
				// A test may have switched to another database ("Layout" or "Switch"), so the test
				// database is selected again.
				TestDatabase.Use();
			}
		}

		/// <summary>Clicks a menu item, checks the dialog it opens, then closes that.</summary>
		private static void Opens<T>(MainWindow window, string menuItem, Action<T> check) where T : Form
		{
			// The step finds the open dialog, runs the check on it and closes it.
			window.Drive(new FormDriver().Then(delegate { T form = FormDriver.Find<T>(); check(form); form.Close(); }), () => window.Menu(menuItem));
		}

		[Fact]
		public void ExitSavesTheLayoutAndTheNextWindowRestoresIt()
		{
			Restoring(delegate
			{
				// A user's first start: nothing saved, no tree state (S7). A database of its own keeps the
				// tree short (Mono re-expands a long tree's root after it is shown).
				new OnTimeDatabase(TestDatabase.ServerConString).CreateNewDatabase("Layout");
				TestDatabase.Use("Layout");
				DataLayerTests.AddProject("Layout");
				MainWindow window = new MainWindow("Layout");
				ColumnOrderListView defects = window.Field<ColumnOrderListView>("defectsListView");
				// Moves column 2 to display position 0, so the saved order array has 0 at index 2.
				defects.Columns[2].DisplayIndex = 0;
				defects.Columns[3].Width = 123;
				window.Field<TabControl>("mainTabControl").SelectedIndex = 1;
				window.Field<TabControl>("defectsTabControl").SelectedIndex = 2;
				window.Menu("mainMenuDefectToggleFilterMenuItem");
				// A header click on column 2 sorts by it, which is saved as "[Name]".
				typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(defects, new object[] { new ColumnClickEventArgs(2) });
				window.SelectProject(0);
				// The collapsed root is what the saved tree state and the reopened tree's
				// IsExpanded both reflect.
				window.Field<TreeView>("projectsTreeView").Nodes[0].Collapse();

				// J08, J63: Exit writes the layout into the user's row.
				window.Menu("mainMenuProjectExitMenuItem");
				// Read back from the database, not from the window, to show that Exit persisted
				// the layout.
				MainWindowSettings saved = new Users().GetByUserId(1).Settings.WindowSettings.MainWindow;
				Assert.Equal(0, saved.DefectsListViewColumnSettings.ColumnOrderArray[2]);
				Assert.Equal(123, saved.DefectsListViewColumnSettings.ColumnWidthArray[3]);
				Assert.Equal(new[] { 1, 2 }, new[] { saved.MainTabSelectedIndex, saved.DefectsTabSelectedIndex });
				Assert.True(saved.DefectsFilterToggle);
				Assert.Equal("[Name]", saved.DefectsSortString);
				Assert.Equal("0;0-False;", saved.ProjectTreeViewState);

				// A second window on the same database must come up with every saved setting.
				using (MainWindow reopened = new MainWindow("Layout"))
				{
					defects = reopened.Field<ColumnOrderListView>("defectsListView");
					Assert.Equal(saved.DefectsListViewColumnSettings.ColumnOrderArray, defects.GetColumnOrders());
					Assert.Equal(saved.DefectsListViewColumnSettings.ColumnWidthArray, defects.GetColumnWidths());
					Assert.Equal(new[] { 1, 2 }, new[] { reopened.Field<TabControl>("mainTabControl").SelectedIndex, reopened.Field<TabControl>("defectsTabControl").SelectedIndex });
					Assert.True(reopened.Field<ToolBarButton>("defectFilterToggleToolBarButton").Pushed);
					Assert.Equal("[Name]", reopened.Field<string>("defectsSortString"));
					Assert.False(reopened.Field<TreeView>("projectsTreeView").Nodes[0].IsExpanded);
				}
			});
		}

		[Fact]
		public void ToolsMenusOpenTheirDialogsAndTheWindowTakesUpTheChanges()
		{
			Projects projects = new Projects();
			// An inactive project is created before the options step, so the tree can be shown to
			// drop it once inactive projects are hidden.
			Project inactive = projects.GetByProjectId(DataLayerTests.AddProject("Menu inactive"));
			inactive.IsActive = false;
			projects.UpdateProject(inactive);
			Restoring(delegate
			{
				using (MainWindow window = new MainWindow())
				{
					// J56: the defect tab is shown; a filter saved there is in the filter menu afterwards.
					Opens<ManageFiltersForm>(window, "mainMenuDefectEditFiltersMenuItem", f =>
					{
						Assert.Equal(0, FormDriver.Field<TabControl>(f, "mainTabControl").SelectedIndex);
						// A filter added while the dialog is open has to appear in the menu after
						// it closes, so the window reloads its filter menu at that point.
						new Filters().AddFilter(new Filter { Name = "Menu filter", UserId = 1, FilterType = FilterTypes.DefectFilter });
					});
					Assert.Contains("Menu filter", window.Field<ContextMenu>("defectFiltersContextMenu").MenuItems.Cast<MenuItem>().Select(i => i.Text));

					// J57, J59, J60
					Opens<NotificationServicesForm>(window, "emailNotificationsMenuItem", f =>
						Assert.Equal(new NotificationSettingsHandler().GetNotificationSettings().SmtpServer, FormDriver.Field<TextBox>(f, "smtpServerTextBox").Text));
					Opens<SecuritySettingsForm>(window, "manageSecurityRolesMenuItem", f => { });
					Opens<ManageListTypesForm>(window, "manageListTypesMenuItem", f => { });

					// J58: the window takes the signed-in user the dialog leaves behind.
					User replaced = new Users().GetByUserId(1);
					// The step stores a different User instance in the "CurrentUser" slot;
					// Assert.Same then proves the window took that instance, not an equal copy.
					Opens<ManageUsersForm>(window, "manageUsersMenuItem", f => AppDomain.CurrentDomain.SetData("CurrentUser", replaced));
					Assert.Same(replaced, window.Field<User>("currentUser"));

					// J61: the database in use is shown; Cancel changes nothing and opens nothing more (S5).
					AppSettings settings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
					string conString = settings.ConString;
					window.Drive(new FormDriver().Then(delegate
					{
						ManageDatabaseForm f = FormDriver.Find<ManageDatabaseForm>();
						Assert.Equal(TestDatabase.Name, FormDriver.Field<TextBox>(f, "databaseTextBox").Text);
						FormDriver.Click(f, "cancelButton");
					}), () => window.Menu("manageDatabaseMenuItem"));
					Assert.Equal(conString, settings.ConString);

					// J61: a database whose login is cancelled reopens the dialog; Cancel there goes back to the
					// database in use. Were the dialog to come back again, the last step signs in to end the loop.
					new OnTimeDatabase(TestDatabase.ServerConString).CreateNewDatabase("Switch");
					// The steps run in order: Open on "Switch", Cancel on its login, Cancel on the
					// reopened database dialog, and a final admin login if the dialog comes back
					// again.
					window.Drive(new FormDriver().Then(delegate
					{
						ManageDatabaseForm f = FormDriver.Find<ManageDatabaseForm>();
						FormDriver.Field<TextBox>(f, "databaseTextBox").Text = "Switch";
						FormDriver.Click(f, "openButton");
					}).Then(() => FormDriver.Click(FormDriver.Find<LoginForm>(), "cancelButton"))
					.Then(() => FormDriver.Click(FormDriver.Find<ManageDatabaseForm>(), "cancelButton"))
					.Then(delegate
					{
						LoginForm f = FormDriver.Find<LoginForm>();
						FormDriver.Field<TextBox>(f, "loginTextBox").Text = "admin";
						FormDriver.Click(f, "okButton");
					}), () => window.Menu("manageDatabaseMenuItem"));
					Assert.Equal(conString, settings.ConString);
					// Deserialize reads the settings file, proving that nothing was persisted
					// either.
					Assert.Equal(conString, AppSettings.Deserialize().ConString);

					// J62: OK applies the fonts and hides inactive projects.
					TreeView tree = window.Field<TreeView>("projectsTreeView");
					Assert.NotNull(MainWindow.FindNode(tree.Nodes, inactive.ProjectId));
					// The labels are set directly to this font string, and OK applies whatever
					// they hold.
					string font = Utils.FontToString(new Font(FontFamily.GenericSansSerif, 12F));
					window.Drive(new FormDriver().Then(delegate
					{
						UserOptionsForm f = FormDriver.Find<UserOptionsForm>();
						foreach (string label in new[] { "projectTreeFontLabel", "defectListFontLabel", "featureListFontLabel" })
							FormDriver.Field<Label>(f, label).Text = font;
						FormDriver.Field<CheckBox>(f, "showInactiveProjectsCheckBox").Checked = false;
						FormDriver.Click(f, "okButton");
					}), () => window.Menu("userOptionsMenuItem"));
					// Each of the three controls must now use the 12-point font.
					Assert.Equal(new[] { 12F, 12F, 12F }, new[] { "projectsTreeView", "defectsListView", "featuresListView" }.Select(c => window.Field<Control>(c).Font.Size));
					Assert.Null(MainWindow.FindNode(tree.Nodes, inactive.ProjectId));
				}
			});
		}

		[Fact]
		public void HelpMenusOpenTheForumsRegistrationUpdatesFeedbackAndAbout()
		{
			Restoring(delegate
			{
				using (MainWindow window = new MainWindow())
				{
					// J64
					string forums = "http://www.vendor-support.example/SupportForums";
					using (Opened opened = new Opened())
					{
						window.Menu("mainMenuSupportForumsMenuItem");
						Assert.Equal(forums, opened.Wait(1).Single());
					}

					// J65: a key is refused.
					FormDriver driver = new FormDriver().Then(delegate
					{
						RegistrationForm f = FormDriver.Find<RegistrationForm>();
						FormDriver.Field<TextBox>(f, "companyTextBox").Text = "Acme";
						FormDriver.Field<TextBox>(f, "keyTextBox").Text = "12345";
						FormDriver.Click(f, "activateButton");
					}).Then(() => FormDriver.Click(FormDriver.Find<RegistrationForm>(), "cancelButton"));
					window.Drive(driver, () => window.Menu("mainMenuActivateMenuItem"));
					Assert.Equal(new[] { "Activation Failed: The product key is not valid for this company name." }, driver.MessageBoxes);

					// J66: a newer version is offered, the current one said so, no network told.
					using (WebServices web = new WebServices("<versions><product name='ontime' version='3.1'><ProductName>3.1</ProductName></product></versions>"))
					{
						AppSettings settings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
						// The window's web calls go through the proxy setting, which is pointed
						// here at the local service.
						settings.UseProxyForWebServices = true;
						settings.ProxyServer = web.Address;
						// OK answers the first message box, and the second step closes the offered
						// update.
						driver = new FormDriver().Answer(DialogResult.OK).Then(() => FormDriver.Click(FormDriver.Find<NewUpdatesForm>(), "closeButton"));
						window.Drive(driver, () => window.Menu("mainMenuCheckForUpdatesMenuItem"));
						// With an empty version list there is nothing newer, so the current
						// version is reported.
						File.WriteAllText(Path.Combine(web.DataFolder, "versions.xml"), "<versions/>");
						driver = new FormDriver().Answer(DialogResult.OK);
						window.Drive(driver, () => window.Menu("mainMenuCheckForUpdatesMenuItem"));
						// Index 1 is the second message box of the check.
						Assert.Equal("Current: You are running the most recent version of OnTime.", driver.MessageBoxes[1]);
					}
					// The service is disposed, but the proxy still points at its address, so the
					// check fails with a network error.
					driver = new FormDriver().Answer(DialogResult.OK);
					window.Drive(driver, () => window.Menu("mainMenuCheckForUpdatesMenuItem"));
					Assert.StartsWith("Network Error: There is a network problem", driver.MessageBoxes[1]);

					// J67: each item opens the form for its feedback type (the FeedbackType values 0..2).
					string[] items = { "mainMenuSendCommentMenuItem", "mainMenuReportDefectMenuItem", "mainMenuSuggestFeatureMenuItem" };
					for (int type = 0; type < items.Length; type++)
						Opens<FeedbackForm>(window, items[type], f => Assert.Equal(type, FormDriver.Field<int>(f, "feedbackType")));

					// J68
					Opens<About>(window, "mainMenuAboutMenuItem", f => Assert.Contains(OnTimeConstants.CurrentWinProductVersion, FormDriver.Field<Label>(f, "versionLabel").Text));
				}
			});
		}
	}
}
