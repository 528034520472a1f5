using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class AdminFormsTests
	{
		[Fact]
		public void AboutBoxShowsTheVersionAndClosesWithOk()
		{
			string version = null;
			FormDriver driver = new FormDriver().Then(delegate
			{
				About about = FormDriver.Find<About>();
				version = FormDriver.Field<Label>(about, "versionLabel").Text;
				FormDriver.Click(about, "okButton");
			});

			Assert.Equal(DialogResult.OK, driver.Run(new About()));
			Assert.Contains(OnTimeConstants.CurrentWinProductVersion, version);
		}

		/// <summary>Raises a control's protected event method, as a user's action does.</summary>
		private static void Raise(object control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		/// <summary>
		/// Makes the step be tried again until ready: a step may run before the dialog closed by
		/// the one before has returned to its caller.
		/// </summary>
		private static void Until(bool ready)
		{
			if (!ready)
				throw new FormDriver.FormNotOpenException();
		}

		/// <summary>Selects a list's item, once the list shows it.</summary>
		private static void SelectItem(ListView list, Func<ListViewItem, bool> which)
		{
			Until(list.Items.Cast<ListViewItem>().Any(which));
			foreach (ListViewItem item in list.Items)
				item.Selected = which(item);
		}

		private static void SelectRow(ListBox list, string column, object value)
		{
			int index = list.Items.Cast<DataRowView>().ToList().FindIndex(r => r[column].Equals(value));
			Until(index >= 0);
			list.SelectedIndex = index;
		}

		private static int AddUser(string login, int roleId)
		{
			User user = new User();
			user.FirstName = user.LastName = user.Email = user.WindowsId = "";
			user.LoginId = login;
			user.Password = Security.ComputeHash("");
			user.SecurityRoleId = roleId;
			return new Users().AddUser(user);
		}

		[Fact]
		public void J56FilterWithTwoConditionsIsSavedEditedAndDeleted()
		{
			TestDatabase.Use();
			int projectId = DataLayerTests.AddProject("J56");
			Defects defects = new Defects();
			int wanted = defects.AddDefect(DataLayerTests.NewDefect(projectId, "J56 printer offline"));
			Defect closed = DataLayerTests.NewDefect(projectId, "J56 printer jams");
			closed.StatusTypeId = 5;
			defects.AddDefect(closed);
			defects.AddDefect(DataLayerTests.NewDefect(projectId, "Screen flickers"));
			Filter filter = null;

			FormDriver driver = new FormDriver().Then(delegate
			{
				FormDriver.Click(FormDriver.Find<ManageFiltersForm>(), "defectAddFilterButton");
			}).Then(delegate
			{
				AddEditFilterForm form = FormDriver.Find<AddEditFilterForm>();
				FormDriver.Field<TextBox>(form, "nameTextBox").Text = "J56 open printers";
				FormDriver.Field<CheckBox>(form, "privateCheckBox").Checked = false;
				FormDriver.Click(form, "addConditionButton");
			}).Then(delegate
			{
				AddEditConditionForm form = FormDriver.Find<AddEditConditionForm>();
				FormDriver.Field<ComboBox>(form, "columnNameComboBox").SelectedValue = 4;
				FormDriver.Field<ComboBox>(form, "listOperatorsComboBox").SelectedValue = 20;
				SelectRow(FormDriver.Field<ListBox>(form, "listAvailableItemsListBox"), "StatusTypeId", 1);
				FormDriver.Click(form, "listSelectOneButton");
				FormDriver.Click(form, "saveButton");
			}).Then(delegate
			{
				AddEditFilterForm form = FormDriver.Find<AddEditFilterForm>();
				Until(FormDriver.Field<ListBox>(form, "conditionsListBox").Items.Count == 1);
				FormDriver.Click(form, "addConditionButton");
			}).Then(delegate
			{
				AddEditConditionForm form = FormDriver.Find<AddEditConditionForm>();
				FormDriver.Field<ComboBox>(form, "columnNameComboBox").SelectedValue = 2;
				FormDriver.Field<ComboBox>(form, "textOperatorsComboBox").SelectedValue = 10;
				FormDriver.Field<TextBox>(form, "textValueTextBox").Text = "%J56 printer%";
				FormDriver.Click(form, "saveButton");
			}).Then(delegate
			{
				FormDriver.Click(FormDriver.Find<AddEditFilterForm>(), "okButton");
			}).Then(delegate
			{
				DataRow row = new Filters().GetAllDataSet().Tables[0].Select("Name = 'J56 open printers'").Single();
				filter = new Filters().GetByFilterId((int)row["FilterId"]);
				Assert.False(filter.Private);
				Assert.Equal(1, filter.UserId);
				Assert.Equal(FilterTypes.DefectFilter, filter.FilterType);
				Assert.Equal(new[] { 1, 2 }, new FilterConditions().GetCollectionByFilterId(filter.FilterId).Cast<FilterCondition>().Select(c => c.ConditionOrder));
				Assert.True(filter.IsFilterValid());
				Assert.Equal(new[] { wanted }, defects.GetAllDefectsWithNames().Tables[0].Select(filter.GetSqlFilterString()).Select(r => (int)r["DefectId"]));
				ManageFiltersForm form = FormDriver.Find<ManageFiltersForm>();
				SelectItem(FormDriver.Field<ListView>(form, "defectFiltersListView"), i => i.Text == filter.Name);
				Assert.Equal(filter.GetDisplayString(), FormDriver.Field<TextBox>(form, "defectFilterDetailsTextBox").Text);
				FormDriver.Click(form, "defectEditFilterButton");
			}).Then(delegate
			{
				AddEditFilterForm form = FormDriver.Find<AddEditFilterForm>();
				Assert.Equal("J56 open printers", FormDriver.Field<TextBox>(form, "nameTextBox").Text);
				FormDriver.Field<ListBox>(form, "conditionsListBox").SelectedIndex = 1;
				FormDriver.Click(form, "upButton");
				Assert.Equal(new[] { 2, 4 }, new FilterConditions().GetCollectionByFilterId(filter.FilterId).Cast<FilterCondition>().Select(c => c.FilterableColumnId));
				FormDriver.Click(form, "deleteConditionButton");
				Assert.Equal(new[] { 4 }, new FilterConditions().GetCollectionByFilterId(filter.FilterId).Cast<FilterCondition>().Select(c => c.FilterableColumnId));
				FormDriver.Click(form, "okButton");
			}).Then(delegate
			{
				ManageFiltersForm form = FormDriver.Find<ManageFiltersForm>();
				SelectItem(FormDriver.Field<ListView>(form, "defectFiltersListView"), i => i.Text == filter.Name);
				FormDriver.Click(form, "defectDeleteFilterButton");
				FormDriver.Click(form, "closeButton");
			}).Answer(DialogResult.Yes);

			driver.Run(new ManageFiltersForm());
			Assert.Null(new Filters().GetByFilterId(filter.FilterId));
			Assert.Empty(new FilterConditions().GetCollectionByFilterId(filter.FilterId));
			Assert.Equal(new[] { "Confirm Delete: Are you sure you want to delete the selected filter?" }, driver.MessageBoxes);
		}

		[Fact]
		public void J57NotificationSettingsAreSavedAndShownAgain()
		{
			TestDatabase.Use();
			NotificationSettingsHandler handler = new NotificationSettingsHandler();
			NotificationSettings original = handler.GetNotificationSettings();
			FormDriver driver = new FormDriver().Then(delegate
			{
				NotificationServicesForm form = FormDriver.Find<NotificationServicesForm>();
				Assert.Equal(original.SmtpServer, FormDriver.Field<TextBox>(form, "smtpServerTextBox").Text);
				FormDriver.Field<TextBox>(form, "smtpServerTextBox").Text = "localhost";
				FormDriver.Field<CheckBox>(form, "smtpRequiresAuthCheckBox").Checked = true;
				FormDriver.Field<TextBox>(form, "smtpUserIdTextBox").Text = "mailer";
				FormDriver.Field<TextBox>(form, "smtpPasswordTextBox").Text = "J57 secret";
				FormDriver.Field<ComboBox>(form, "mailFormatComboBox").SelectedIndex = 1;
				FormDriver.Field<CheckBox>(form, "featureDeletedNotifyAssigneeCheckBox").Checked = false;
				FormDriver.Click(form, "okButton");
			});
			Assert.Equal(DialogResult.OK, driver.Run(new NotificationServicesForm()));

			NotificationSettings read = handler.GetNotificationSettings();
			Assert.Equal("localhost", read.SmtpServer);
			Assert.True(read.SmtpRequiresAuth);
			Assert.Equal("mailer", read.SmtpUserId);
			Assert.Equal("J57 secret", read.SmtpPassword);
			Assert.Equal(MessageType.Html, read.mailFormat);
			Assert.False(read.FeatureDeletedNotifyAssignee);
			Assert.True(read.FeatureDeletedNotifyRequestedBy);
			Assert.Equal(Security.EncryptString("J57 secret"), SqlHelper.ExecuteScalar(DataTools.GetConnectionString(), CommandType.Text, "Select SmtpPassword From NotificationSettings"));

			driver = new FormDriver().Then(delegate
			{
				NotificationServicesForm form = FormDriver.Find<NotificationServicesForm>();
				Assert.Equal("J57 secret", FormDriver.Field<TextBox>(form, "smtpPasswordTextBox").Text);
				Assert.Equal("Html", FormDriver.Field<ComboBox>(form, "mailFormatComboBox").Text);
				Assert.False(FormDriver.Field<CheckBox>(form, "featureDeletedNotifyAssigneeCheckBox").Checked);
				Assert.True(FormDriver.Field<CheckBox>(form, "smtpRequiresAuthCheckBox").Checked);
				FormDriver.Click(form, "cancelButton");
			});
			Assert.Equal(DialogResult.Cancel, driver.Run(new NotificationServicesForm()));
			handler.UpdateNotificationSettings(original);
		}

		private static void UserToolBar(ManageUsersForm form, string tag, int selectedUserId)
		{
			if (selectedUserId != 0)
				SelectItem(FormDriver.Field<ListView>(form, "usersListView"), i => (int)i.Tag == selectedUserId);
			ToolBar bar = FormDriver.Field<ToolBar>(form, "mainToolBar");
			Raise(bar, "OnButtonClick", new ToolBarButtonClickEventArgs(bar.Buttons.Cast<ToolBarButton>().Single(b => tag.Equals(b.Tag))));
		}

		[Fact]
		public void J58UsersAreAddedEditedAndDeleted()
		{
			TestDatabase.Use();
			Users users = new Users();
			User admin = users.GetByUserId(1);
			int userId = 0;
			FormDriver driver = new FormDriver().Then(delegate
			{
				UserToolBar(FormDriver.Find<ManageUsersForm>(), "Add", 0);
			}).Then(delegate
			{
				AddEditUserForm form = FormDriver.Find<AddEditUserForm>();
				FormDriver.Field<TextBox>(form, "firstNameTextBox").Text = "Jo";
				FormDriver.Field<TextBox>(form, "lastNameTextBox").Text = "J58";
				FormDriver.Field<TextBox>(form, "loginIdTextBox").Text = "j58";
				FormDriver.Field<TextBox>(form, "passwordTextBox").Text = "pw";
				FormDriver.Field<TextBox>(form, "confirmPasswordTextBox").Text = "pW";
				FormDriver.Click(form, "okButton");
				Assert.Null(users.GetByLoginId("j58"));
				FormDriver.Field<TextBox>(form, "confirmPasswordTextBox").Text = "pw";
				FormDriver.Click(form, "okButton");
			}).Then(delegate
			{
				User added = users.GetByLoginId("j58");
				userId = added.UserId;
				Assert.Equal(Security.ComputeHash("pw"), added.Password);
				Assert.True(added.IsActive);
				Assert.False(new SecurityRoles().GetBySecurityRoleId(added.SecurityRoleId).IsAdmin);
				UserToolBar(FormDriver.Find<ManageUsersForm>(), "Edit", userId);
			}).Then(delegate
			{
				AddEditUserForm form = FormDriver.Find<AddEditUserForm>();
				Assert.Equal("j58", FormDriver.Field<TextBox>(form, "loginIdTextBox").Text);
				FormDriver.Field<TextBox>(form, "lastNameTextBox").Text = "Changed";
				FormDriver.Field<CheckBox>(form, "isActiveCheckBox").Checked = false;
				FormDriver.Click(form, "okButton");
			}).Then(delegate
			{
				User edited = users.GetByUserId(userId);
				Assert.Equal("Changed", edited.LastName);
				Assert.False(edited.IsActive);
				Assert.Equal(Security.ComputeHash("pw"), edited.Password);
				UserToolBar(FormDriver.Find<ManageUsersForm>(), "Edit", 1);
			}).Then(delegate
			{
				AddEditUserForm form = FormDriver.Find<AddEditUserForm>();
				FormDriver.Field<TextBox>(form, "emailTextBox").Text = "root@j58.test";
				FormDriver.Click(form, "okButton");
			}).Then(delegate
			{
				Assert.Equal("root@j58.test", ((User)AppDomain.CurrentDomain.GetData("CurrentUser")).Email);
				Assert.Equal(admin.Password, users.GetByUserId(1).Password);
				UserToolBar(FormDriver.Find<ManageUsersForm>(), "Delete", userId);
				Assert.Null(users.GetByUserId(userId));
				UserToolBar(FormDriver.Find<ManageUsersForm>(), "Delete", 1);
				FormDriver.Find<ManageUsersForm>().Close();
			}).Answer(DialogResult.Yes);
			driver.Run(new ManageUsersForm());
			users.UpdateUser(admin);
			TestDatabase.Use();

			Assert.Equal(new[] { "Passwords Differ: The password and its confirmation differ.", "Confirm Delete: Are you sure you want to delete 'Jo Changed'?", ": Cannot delete built-in accounts!" }, driver.MessageBoxes);
			Assert.NotNull(users.GetByUserId(1));
		}

		[Fact]
		public void J59RoleGrantsDecidePermissionsAndUsedRolesStay()
		{
			TestDatabase.Use();
			SecurityRoles roles = new SecurityRoles();
			int roleId = 0;
			int userId = 0;
			FormDriver driver = new FormDriver().Then(delegate
			{
				FormDriver.Click(FormDriver.Find<SecuritySettingsForm>(), "addRoleButton");
			}).Then(delegate
			{
				SingleInputForm input = FormDriver.Find<SingleInputForm>();
				FormDriver.Field<TextBox>(input, "inputTextBox").Text = "J59 Testers";
				FormDriver.Click(input, "okButton");
			}).Then(delegate
			{
				SecuritySettingsForm form = FormDriver.Find<SecuritySettingsForm>();
				ListBox rolesList = FormDriver.Field<ListBox>(form, "rolesListBox");
				SelectRow(rolesList, "RoleName", "J59 Testers");
				roleId = (int)rolesList.SelectedValue;
				CheckedListBox features = FormDriver.Field<CheckedListBox>(form, "featuresCheckedListBox");
				SelectRow(features, "SecurityFeatureId", (int)SecuredFeatureIds.DefectAdd);
				features.SetItemChecked(features.SelectedIndex, true);
				Assert.True(new SecurityPermissions(roleId).HasPermission(SecuredFeatureIds.DefectAdd));
				Assert.False(new SecurityPermissions(roleId).HasPermission(SecuredFeatureIds.DefectDelete));
				features.SetItemChecked(features.SelectedIndex, false);
				Assert.False(new SecurityPermissions(roleId).HasPermission(SecuredFeatureIds.DefectAdd));
				features.SetItemChecked(features.SelectedIndex, true);
				FormDriver.Click(form, "renameRoleButton");
			}).Then(delegate
			{
				SingleInputForm input = FormDriver.Find<SingleInputForm>();
				Assert.Equal("J59 Testers", FormDriver.Field<TextBox>(input, "inputTextBox").Text);
				FormDriver.Field<TextBox>(input, "inputTextBox").Text = "J59 Renamed";
				FormDriver.Click(input, "okButton");
			}).Then(delegate
			{
				SecuritySettingsForm form = FormDriver.Find<SecuritySettingsForm>();
				SelectRow(FormDriver.Field<ListBox>(form, "rolesListBox"), "RoleName", "J59 Renamed");
				Assert.Equal("J59 Renamed", roles.GetBySecurityRoleId(roleId).RoleName);
				userId = AddUser("j59", roleId);
				FormDriver.Click(form, "deleteRoleButton");
				Assert.NotNull(roles.GetBySecurityRoleId(roleId));
				new Users().Delete(userId);
				FormDriver.Click(form, "deleteRoleButton");
				FormDriver.Click(form, "closeButton");
			}).Answer(DialogResult.Yes);
			driver.Run(new SecuritySettingsForm());

			Assert.Equal(new[] { "Role In Use: This role is given to one or more users and cannot be deleted.", "Confirm Delete: Are you sure you want to delete the role 'J59 Renamed'?" }, driver.MessageBoxes);
			Assert.Null(roles.GetBySecurityRoleId(roleId));
			Assert.Empty(new SecurityRoleFeatures().GetById(roleId).Tables[0].Rows);
		}

		[Fact]
		public void J60ListTypesAreAddedRenamedMovedAndDeleted()
		{
			TestDatabase.Use();
			StatusTypes statuses = new StatusTypes();
			int statusId = 0;
			int order = 0;
			FormDriver driver = new FormDriver().Then(delegate
			{
				ManageListTypesForm form = FormDriver.Find<ManageListTypesForm>();
				ListBox list = FormDriver.Field<ListBox>(form, "typesListBox");
				FormDriver.Field<TextBox>(form, "nameTextBox").Text = "J60 Verified";
				FormDriver.Click(form, "addButton");
				statusId = (int)statuses.GetAllDataSet().Tables[0].Select("Name = 'J60 Verified'").Single()["StatusTypeId"];
				order = statuses.GetByStatusTypeId(statusId).DisplayOrder;
				SelectRow(list, "StatusTypeId", statusId);
				FormDriver.Field<TextBox>(form, "nameTextBox").Text = "J60 Checked";
				FormDriver.Click(form, "saveButton");
				Assert.Equal("J60 Checked", statuses.GetByStatusTypeId(statusId).Name);

				SelectRow(list, "StatusTypeId", statusId);
				int above = (int)((DataRowView)list.Items[list.SelectedIndex - 1])["StatusTypeId"];
				FormDriver.Click(form, "upButton");
				Assert.Equal(order, statuses.GetByStatusTypeId(above).DisplayOrder);
				Assert.True(statuses.GetByStatusTypeId(statusId).DisplayOrder < order);
				FormDriver.Click(form, "downButton");
				Assert.Equal(order, statuses.GetByStatusTypeId(statusId).DisplayOrder);

				foreach (string box in new[] { "defectCheckOffComboBox", "featureCheckOffComboBox" })
				{
					ComboBox checkOff = FormDriver.Field<ComboBox>(form, box);
					checkOff.SelectedValue = statusId;
					Raise(checkOff, "OnSelectionChangeCommitted", EventArgs.Empty);
				}
				Assert.Equal(statusId, statuses.GetDefectCheckOffStatusId());
				Assert.Equal(statusId, statuses.GetFeatureCheckOffStatusId());
				statuses.SetDefectCheckOffStatusId(5);
				statuses.SetFeatureCheckOffStatusId(6);
				SelectRow(list, "StatusTypeId", statusId);
				FormDriver.Click(form, "deleteButton");
				Assert.Null(statuses.GetByStatusTypeId(statusId));

				FormDriver.Field<TabControl>(form, "typesTabControl").SelectedIndex = 3;
				FormDriver.Field<TextBox>(form, "nameTextBox").Text = "J60 Sprints";
				FormDriver.Field<TextBox>(form, "abbreviationTextBox").Text = "spr";
				FormDriver.Field<NumericUpDown>(form, "conversionNumericUpDown").Value = 4800;
				FormDriver.Click(form, "addButton");
				DataRow unit = new TimeUnitTypes().GetAllDataSet().Tables[0].Select("Name = 'J60 Sprints'").Single();
				Assert.Equal("spr", unit["Abbreviation"]);
				Assert.Equal(4800, unit["ConversionFactor"]);
				SelectRow(list, "TimeUnitTypeId", unit["TimeUnitTypeId"]);
				FormDriver.Click(form, "deleteButton");
				Assert.Empty(new TimeUnitTypes().GetAllDataSet().Tables[0].Select("Name = 'J60 Sprints'"));
				FormDriver.Click(form, "closeButton");
			}).Answer(DialogResult.Yes).Answer(DialogResult.Yes);
			driver.Run(new ManageListTypesForm());
			Assert.Equal(2, driver.MessageBoxes.Count);
		}

		[Fact]
		public void J62UserOptionsAreSavedToTheUserAndTheSettingsFile()
		{
			TestDatabase.Use();
			string file = AppDomain.CurrentDomain.BaseDirectory + "OnTime.config";
			string saved = File.Exists(file) ? File.ReadAllText(file) : null;
			Users users = new Users();
			int userId = AddUser("j62", 2);
			AppDomain.CurrentDomain.SetData("CurrentUser", users.GetByUserId(userId));
			FormDriver driver = new FormDriver().Then(delegate
			{
				UserOptionsForm form = FormDriver.Find<UserOptionsForm>();
				FormDriver.Field<CheckBox>(form, "showInactiveProjectsCheckBox").Checked = false;
				FormDriver.Field<ComboBox>(form, "statusComboBox").SelectedValue = 2;
				FormDriver.Field<ComboBox>(form, "severityComboBox").SelectedValue = 4;
				FormDriver.Field<TextBox>(form, "buildNumberTextBox").Text = "6.2";
				FormDriver.Field<ComboBox>(form, "defectContactComboBox").SelectedIndex = 1;
				FormDriver.Field<CheckBox>(form, "checkForNewVersionCheckBox").Checked = false;
				FormDriver.Field<CheckBox>(form, "useProxyCheckBox").Checked = true;
				FormDriver.Field<TextBox>(form, "proxyServerTextBox").Text = "http://127.0.0.1:3128";
				FormDriver.Click(form, "okButton");
			});
			Assert.Equal(DialogResult.OK, driver.Run(new UserOptionsForm()));

			UserSettings settings = users.GetByUserId(userId).Settings;
			Assert.False(settings.ShowInactiveProjects);
			Assert.Equal(2, settings.DefaultSettings.StatusTypeId);
			Assert.Equal(4, settings.DefaultSettings.SeverityTypeId);
			Assert.Equal("6.2", settings.DefaultSettings.BuildNumber);
			Assert.Equal(DefectContacts.ReportedBy, settings.DefaultSettings.DefaultDefectEmailContact);
			AppSettings appSettings = AppSettings.Deserialize();
			Assert.False(appSettings.CheckForNewVersion);
			Assert.True(appSettings.UseProxyForWebServices);
			Assert.Equal("http://127.0.0.1:3128", appSettings.ProxyServer);

			users.Delete(userId);
			if (saved == null)
				File.Delete(file);
			else
				File.WriteAllText(file, saved);
			TestDatabase.Use();
		}
	}
}
