using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.DataLayer;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class DataLayerTests
	{
		/// <summary>
		/// 1753-01-01 is the earliest value SQL Server's datetime type holds. The tests use it for
		/// an unset date, and it round-trips unchanged.
		/// </summary>
		private static readonly DateTime NoDate = new DateTime(1753, 1, 1);

		/// <summary>
		/// xUnit makes a new instance for every test, so this runs before each one.
		/// </summary>
		public DataLayerTests()
		{
			TestDatabase.Use();
		}

		/// <summary>
		/// A parentId of 0 makes a top-level project. Returns the new project's id.
		/// </summary>
		public static int AddProject(string name, int parentId = 0)
		{
			Project project = new Project();
			project.Name = name;
			project.ParentId = parentId;
			project.Description = "";
			project.StartDate = new DateTime(2026, 1, 5);
			project.DueDate = NoDate;
			project.IsActive = true;
			return new Projects().AddProject(project);
		}

		/// <summary>
		/// Builds an unsaved defect; callers set AssignedToId and other optional fields before
		/// adding it. Type ids 1, 2 and 3 are listed as Open, Medium and Minor in the asserts
		/// below.
		/// </summary>
		public static Defect NewDefect(int projectId, string name)
		{
			Defect defect = new Defect();
			defect.ProjectId = projectId;
			defect.Name = name;
			defect.CreatorId = 1;
			defect.ReportedById = 1;
			defect.DateFound = new DateTime(2026, 3, 2);
			defect.DateFixed = NoDate;
			defect.StatusTypeId = 1;
			defect.PriorityTypeId = 2;
			defect.SeverityTypeId = 3;
			// 1.5 in unit 2 is listed as 90 DurationMinutes, so unit 2 counts 60 minutes.
			defect.EstimatedDuration = 1.5F;
			defect.DurationUnitTypeId = 2;
			defect.ActualUnitTypeId = 1;
			return defect;
		}

		public static Feature NewFeature(int projectId, string name)
		{
			Feature feature = new Feature();
			feature.ProjectId = projectId;
			feature.Name = name;
			feature.CreatorId = 1;
			feature.StatusTypeId = 1;
			feature.PriorityTypeId = 1;
			// 2 in unit 3 is listed as 960 DurationMinutes, so unit 3 counts 480 minutes.
			feature.EstimatedDuration = 2F;
			feature.DurationUnitTypeId = 3;
			feature.ActualUnitTypeId = 1;
			feature.PercentComplete = 25;
			feature.StartDate = new DateTime(2026, 2, 1);
			feature.DueDate = new DateTime(2026, 4, 1);
			feature.CompletionDate = NoDate;
			return feature;
		}

		/// <summary>
		/// Non-null data is stored in the database with an empty FullPath. Null data makes a
		/// path-only attachment with StoreInDB false.
		/// </summary>
		private static Attachment NewAttachment(string name, byte[] data)
		{
			Attachment attachment = new Attachment();
			attachment.FileName = name;
			attachment.FullPath = data == null ? "/srv/files/" + name : "";
			attachment.Description = "about " + name;
			attachment.AttachDate = DateTime.Now;
			attachment.StoreInDB = data != null;
			attachment.FileData = data;
			attachment.CreatedById = 1;
			return attachment;
		}

		/// <summary>
		/// Runs raw SQL text, for checks no stored procedure covers.
		/// </summary>
		private static object Scalar(string connectionString, string sql)
		{
			return SqlHelper.ExecuteScalar(connectionString, CommandType.Text, sql);
		}

		[Fact]
		public void CreateDatabaseMakesSchemaSeedAndAdminOnlyOnce()
		{
			string cs = TestDatabase.ConString("Created");
			OnTimeDatabase db = new OnTimeDatabase(cs);
			// The database must not exist yet, or the creation below would throw.
			Assert.False(db.CanConnect());

			// Uses the server connection, because the target database does not exist yet.
			new OnTimeDatabase(TestDatabase.ServerConString).CreateNewDatabase("Created");

			Assert.True(db.CanConnect());
			Assert.Equal(3000, db.GetDatabaseVersion());
			DataRow admin = SqlHelper.ExecuteDataset(cs, "spS_Users").Tables[0].Rows.Cast<DataRow>().Single();
			Assert.Equal("admin", admin["LoginId"]);
			// The built-in admin starts with the hash of an empty password.
			Assert.Equal(Security.ComputeHash(""), admin["Password"]);
			Assert.True((bool)admin["IsActive"]);
			Assert.True((bool)admin["BuiltInAccount"]);
			Assert.Equal("Administrator", admin["RoleName"]);
			Assert.Equal(5, (int)SqlHelper.ExecuteScalar(cs, CommandType.StoredProcedure, "spS_ApplicationInfo_GetDefectCheckOffStatusId"));
			Assert.Equal(21, (int)Scalar(cs, "Select count(*) From SecurityFeatures"));
			Assert.Equal(1, (int)Scalar(cs, "Select count(*) From NotificationSettings"));

			// A second creation under the same name must throw and must leave the version and the
			// single user untouched.
			Assert.ThrowsAny<Exception>(() => new OnTimeDatabase(TestDatabase.ServerConString).CreateNewDatabase("Created"));
			Assert.Equal(3000, db.GetDatabaseVersion());
			Assert.Equal(1, (int)Scalar(cs, "Select count(*) From Users"));
		}

		/// <summary>Makes a database of version 3000 look like one of version 1.1 or 1.0.</summary>
		internal static string OldDatabase(string name, int version, bool keepRoleFeatures = false)
		{
			new OnTimeDatabase(TestDatabase.ServerConString).CreateNewDatabase(name);
			string cs = TestDatabase.ConString(name);
			// Security procedures are dropped before the tables they use.
			string[] security = { "spS_SecurityRoles", "spI_SecurityRoles", "spU_SecurityRoles", "spD_SecurityRoles", "spS_SecurityRole_IsUsed",
				"spS_SecurityFeatures", "spS_SecurityFeatures_WithRoleAccessInfo", "spS_SecurityRoleFeatures", "spI_SecurityRoleFeatures", "spD_SecurityRoleFeatures" };
			foreach (string proc in security)
				SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "DROP PROCEDURE [dbo].[" + proc + "]");
			// Keeping SecurityRoleFeatures makes the later upgrade step that creates it fail. The
			// 1.1 case below relies on this.
			if (!keepRoleFeatures)
				SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "DROP TABLE [dbo].[SecurityRoleFeatures]");
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "DROP TABLE [dbo].[SecurityFeatures]");
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "DROP TABLE [dbo].[SecurityRoles]");
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "ALTER TABLE [dbo].[Users] DROP COLUMN [SecurityRoleId]");
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "ALTER TABLE [dbo].[Users] DROP COLUMN [BuiltInAccount]");
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "DROP PROCEDURE [dbo].[spS_Users]");
			// Replaces the procedure with one that reads Users alone, because the role columns and
			// tables are gone.
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "CREATE PROCEDURE [dbo].[spS_Users] @UserId int = NULL AS\nSELECT * FROM [dbo].[Users] WHERE @UserId IS NULL OR UserId = @UserId");
			// Pat is inserted with a plain password. The 1.1 branch stores it hashed, and a 1.0
			// upgrade must hash it.
			SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "INSERT INTO [dbo].[Users] (FirstName, LoginId, Password) VALUES ('Pat', 'pat', 'secret')");
			if (version == 1000)
			{
				// A 1.0 admin has an empty plain password. The upgrade is expected to turn it into
				// the hash of "".
				SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "UPDATE [dbo].[Users] SET Password = '' WHERE LoginId = 'admin'");
				foreach (string proc in new string[] { "spS_ApplicationInfo_GetDefectCheckOffStatusId", "spS_ApplicationInfo_GetFeatureCheckOffStatusId", "spU_ApplicationInfo" })
					SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "DROP PROCEDURE [dbo].[" + proc + "]");
				// Without ApplicationInfo, GetDatabaseVersion throws UnknownDBVersionException, so
				// the caller passes 1000 to UpgradeDatabase itself.
				SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "DROP TABLE [dbo].[ApplicationInfo]");
			}
			else
			{
				SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "UPDATE [dbo].[Users] SET Password = '" + Security.ComputeHash("secret") + "' WHERE LoginId = 'pat'");
				// The version is an int, so only digits are concatenated into the SQL.
				SqlHelper.ExecuteNonQuery(cs, CommandType.Text, "UPDATE [dbo].[ApplicationInfo] SET DatabaseVersion = " + version);
			}
			return cs;
		}

		[Fact]
		public void UpgradeBringsOlderDatabasesTo3000InOneTransaction()
		{
			new OnTimeDatabase(TestDatabase.ServerConString).CreateNewDatabase("V2100");
			OnTimeDatabase v2100 = new OnTimeDatabase(TestDatabase.ConString("V2100"));
			// A fresh 3000 database is marked 2100 to run the upgrade from that version.
			SqlHelper.ExecuteNonQuery(v2100.ConnectionString, CommandType.Text, "Update ApplicationInfo Set DatabaseVersion = 2100");
			Assert.True(v2100.UpgradeDatabase(2100));
			Assert.Equal(3000, v2100.GetDatabaseVersion());

			// Version 1.0: no version table, plain passwords, no security roles.
			OnTimeDatabase v1000 = new OnTimeDatabase(OldDatabase("V1000", 1000));
			Assert.Throws<UnknownDBVersionException>(() => v1000.GetDatabaseVersion());
			Assert.True(v1000.UpgradeDatabase(1000));
			Assert.Equal(3000, v1000.GetDatabaseVersion());
			DataTable users = SqlHelper.ExecuteDataset(v1000.ConnectionString, "spS_Users").Tables[0];
			DataRow admin = users.Select("LoginId = 'admin'")[0];
			Assert.Equal(Security.ComputeHash(""), admin["Password"]);
			Assert.True((bool)admin["BuiltInAccount"]);
			Assert.Equal(Security.ComputeHash("secret"), users.Select("LoginId = 'pat'")[0]["Password"]);
			Assert.Equal(3, SqlHelper.ExecuteDataset(v1000.ConnectionString, "spS_SecurityRoles").Tables[0].Rows.Count);

			// A step that fails undoes the steps before it.
			OnTimeDatabase v1100 = new OnTimeDatabase(OldDatabase("V1100", 1100, true));
			// The kept SecurityRoleFeatures table makes one step fail. UpgradeDatabase reports
			// this as false rather than throwing. The version stays 1100, and SecurityRoles is
			// absent afterwards, so nothing the run made is left.
			Assert.False(v1100.UpgradeDatabase(1100));
			Assert.Equal(1100, v1100.GetDatabaseVersion());
			Assert.ThrowsAny<SqlException>(() => Scalar(v1100.ConnectionString, "Select count(*) From SecurityRoles"));
			// Once the conflicting table is gone, the same upgrade succeeds, so a failed run can
			// simply be repeated.
			SqlHelper.ExecuteNonQuery(v1100.ConnectionString, CommandType.Text, "DROP TABLE [dbo].[SecurityRoleFeatures]");
			Assert.True(v1100.UpgradeDatabase(1100));
			Assert.Equal(3000, v1100.GetDatabaseVersion());
			// Pat's password was already hashed at 1.1 and must come through unchanged, not hashed
			// a second time.
			Assert.Equal(Security.ComputeHash("secret"), SqlHelper.ExecuteDataset(v1100.ConnectionString, "spS_Users").Tables[0].Select("LoginId = 'pat'")[0]["Password"]);
		}

		[Fact]
		public void ProjectsDefectsFeaturesAndAttachmentsAreStoredAndReadBack()
		{
			Projects projects = new Projects();
			int parentId = AddProject("Web");
			int childId = AddProject("Web client", parentId);
			Project child = projects.GetByProjectId(childId);
			Assert.Equal(parentId, child.ParentId);
			Assert.Equal(new DateTime(2026, 1, 5), child.StartDate);
			child.Name = "Browser client";
			child.IsActive = false;
			projects.UpdateProject(child);
			Assert.False(projects.GetByProjectId(childId).IsActive);
			Assert.Equal("Browser client", projects.GetAllDataSet().Tables[0].Select("ProjectId = " + childId)[0]["Name"]);

			Defects defects = new Defects();
			Defect defect = NewDefect(childId, "Login fails");
			defect.AssignedToId = 1;
			// A 20000-character description must come back whole, not cut short.
			defect.Description = new string('x', 20000);
			int defectId = defects.AddDefect(defect);
			Defect readDefect = defects.GetByDefectId(defectId);
			Assert.Equal(20000, readDefect.Description.Length);
			Assert.Equal(1.5F, readDefect.EstimatedDuration);
			Assert.Equal(NoDate, readDefect.DateFixed);
			Assert.Equal(8, readDefect.LastUpdated.Length);
			DataRow listed = defects.GetAllDefectsWithNames().Tables[0].Select("DefectId = " + defectId)[0];
			Assert.Equal("Browser client", listed["ProjectName"]);
			// The expected name keeps a trailing space; trimming either side would fail this
			// check.
			Assert.Equal("Administrator ", listed["AssignedToName"]);
			Assert.Equal("Open", listed["Status"]);
			Assert.Equal("Medium", listed["Priority"]);
			Assert.Equal("Minor", listed["Severity"]);
			Assert.Equal(90, Convert.ToInt32(listed["DurationMinutes"]));

			Features features = new Features();
			int featureId = features.AddFeature(NewFeature(childId, "Dark mode"));
			Feature feature = features.GetByFeatureId(featureId);
			Assert.Equal((byte)25, feature.PercentComplete);
			Assert.Equal(new DateTime(2026, 4, 1), feature.DueDate);
			Assert.Equal(960, Convert.ToInt32(features.GetAllFeaturesWithNames().Tables[0].Select("FeatureId = " + featureId)[0]["DurationMinutes"]));

			// Attachments stored in the database and linked by path.
			byte[] data = new byte[100000];
			// A fixed seed keeps the 100000 bytes the same on every run.
			new Random(1).NextBytes(data);
			readDefect.AttachFile(NewAttachment("trace.bin", data));
			feature.AttachFile(NewAttachment("spec.txt", null));
			DataTable defectFiles = readDefect.GetAttachments().Tables[0];
			// This defect has only one attachment, so row 0 is it.
			Attachment stored = readDefect.GetAttachmentById((int)defectFiles.Rows[0]["AttachmentId"]);
			Assert.Equal(data, stored.FileData);
			Assert.True(stored.StoreInDB);
			Attachment linked = new Attachments().GetByAttachmentId((int)feature.GetAttachments().Tables[0].Rows[0]["AttachmentId"]);
			Assert.Equal("/srv/files/spec.txt", linked.FullPath);
			Assert.False(linked.StoreInDB);
			linked.Description = "the spec";
			feature.UpdateAttachment(linked);
			Assert.Equal("the spec", new Attachments().GetByAttachmentId(linked.AttachmentId).Description);
			new Attachments().Delete(linked.AttachmentId);
			Assert.Equal(0, feature.GetAttachments().Tables[0].Rows.Count);
		}

		[Fact]
		public void StaleUpdateIsRefusedUnlessForced()
		{
			int projectId = AddProject("Concurrency");
			Defects defects = new Defects();
			int defectId = defects.AddDefect(NewDefect(projectId, "Shared"));
			Defect mine = defects.GetByDefectId(defectId);
			Defect theirs = defects.GetByDefectId(defectId);
			theirs.Name = "Theirs";
			// Saving "theirs" first changes the record, so "mine", read before that save, is
			// stale.
			defects.UpdateDefect(theirs, false);
			mine.Name = "Mine";
			// With force false, the stale update is refused and the stored name stays "Theirs".
			Assert.Throws<RecordNotUpdatedException>(() => defects.UpdateDefect(mine, false));
			Assert.Equal("Theirs", defects.GetByDefectId(defectId).Name);
			// With force true, the stale copy overwrites the record.
			defects.UpdateDefect(mine, true);
			Assert.Equal("Mine", defects.GetByDefectId(defectId).Name);

			Features features = new Features();
			int featureId = features.AddFeature(NewFeature(projectId, "Shared"));
			Feature first = features.GetByFeatureId(featureId);
			Feature second = features.GetByFeatureId(featureId);
			// Saving even an unchanged copy makes every other copy read earlier stale.
			features.UpdateFeature(first, false);
			Assert.Throws<RecordNotUpdatedException>(() => features.UpdateFeature(second, false));
			// The one-argument call succeeds on the same stale copy that was just refused.
			features.UpdateFeature(second);
		}

		[Fact]
		public void DeletingProjectOrFilterRemovesWhatBelongsToIt()
		{
			int projectId = AddProject("Doomed");
			int keepId = AddProject("Kept");
			Defects defects = new Defects();
			Features features = new Features();
			Defect defect = defects.GetByDefectId(defects.AddDefect(NewDefect(projectId, "Gone")));
			Feature feature = features.GetByFeatureId(features.AddFeature(NewFeature(projectId, "Gone too")));
			// A defect in another project must survive the delete.
			int keptDefect = defects.AddDefect(NewDefect(keepId, "Stays"));
			defect.AttachFile(NewAttachment("a.bin", new byte[] { 1, 2, 3 }));
			feature.AttachFile(NewAttachment("b.txt", null));

			// Deleting a project must also remove its defects and features, together with their
			// attachments.
			new Projects().Delete(projectId);

			Assert.Null(new Projects().GetByProjectId(projectId));
			Assert.Null(defects.GetByDefectId(defect.DefectId));
			Assert.Null(features.GetByFeatureId(feature.FeatureId));
			// The in-memory objects still carry their ids, so these queries confirm no attachment
			// rows remain.
			Assert.Equal(0, defect.GetAttachments().Tables[0].Rows.Count);
			Assert.Equal(0, feature.GetAttachments().Tables[0].Rows.Count);
			Assert.NotNull(defects.GetByDefectId(keptDefect));

			Filter filter = new Filter();
			filter.Name = "Temporary";
			filter.UserId = 1;
			filter.FilterType = FilterTypes.DefectFilter;
			int filterId = new Filters().AddFilter(filter);
			// The condition must be removed together with its filter.
			AddCondition(filterId, 1, 2, 1, "1", true);
			new Filters().Delete(filterId);
			Assert.Null(new Filters().GetByFilterId(filterId));
			Assert.Empty(new FilterConditions().GetCollectionByFilterId(filterId));
		}

		internal static void AddCondition(int filterId, int order, int columnId, int operatorId, string value, bool isAnd)
		{
			FilterCondition condition = new FilterCondition();
			condition.FilterId = filterId;
			condition.ConditionOrder = order;
			condition.FilterableColumnId = columnId;
			condition.FilterOperatorId = operatorId;
			condition.FilterValue1 = value;
			condition.IsAnd = isAnd;
			new FilterConditions().AddFilterCondition(condition);
		}

		[Fact]
		public void SavedFilterStringSelectsTheRightDefects()
		{
			int projectId = AddProject("Filtered");
			Defects defects = new Defects();
			Defect openLogin = NewDefect(projectId, "Login times out");
			openLogin.AssignedToId = 1;
			int wanted = defects.AddDefect(openLogin);
			Defect closedLogin = NewDefect(projectId, "Login button");
			closedLogin.StatusTypeId = 5;
			defects.AddDefect(closedLogin);
			defects.AddDefect(NewDefect(projectId, "Crash on save"));

			Filters filters = new Filters();
			Filter filter = new Filter();
			filter.Name = "Open logins";
			filter.UserId = 1;
			filter.Private = true;
			filter.FilterType = FilterTypes.DefectFilter;
			int filterId = filters.AddFilter(filter);
			// Conditions in the order saved: the name, then the status (column 4, "in"), then the
			// assignee being the signed-in user (-1).
			AddCondition(filterId, 2, 4, 20, "1", true);
			AddCondition(filterId, 1, 2, 10, "%login%", true);
			AddCondition(filterId, 3, 7, 20, "-1", true);

			Filter saved = filters.GetByFilterId(filterId);
			Assert.True(saved.IsFilterValid());
			Assert.Equal("Name like '%login%' and StatusTypeId in (1) and AssignedToId in (1)", saved.GetSqlFilterString());
			// Limits the rows to this project, so defects made by other tests cannot match.
			DataTable all = DataTools.CopySubTable(defects.GetAllDefectsWithNames().Tables[0], "ProjectId = " + projectId, "");
			// Only the open login defect matches. The closed one has status 5, and the crash
			// defect fails the name test.
			Assert.Equal(new int[] { wanted }, all.Select(saved.GetSqlFilterString()).Select(r => (int)r["DefectId"]).ToArray());
			// The display string uses column and status names, not field names and ids.
			Assert.Contains("Name is like '%login%' and Status is one of (Open)", saved.GetDisplayString());

			// Another user's private filter is not offered; public ones are.
			Filter other = new Filter();
			other.Name = "Someone's";
			other.UserId = 99;
			other.Private = true;
			other.FilterType = FilterTypes.DefectFilter;
			filters.AddFilter(other);
			other.Name = "Everyone's";
			other.Private = false;
			filters.AddFilter(other);
			// User 1 is offered its own private filter and the public one, but not user 99's
			// private filter.
			DataTable offered = filters.GetByUserAndFilterType(1, FilterTypes.DefectFilter).Tables[0];
			Assert.Single(offered.Select("Name = 'Open logins'"));
			Assert.Single(offered.Select("Name = 'Everyone''s'"));
			Assert.Empty(offered.Select("Name = 'Someone''s'"));

			// "Within this week" runs from this week's Monday and holds today, a Sunday too; last week ends there.
			DateTime start, end, lastStart, lastEnd;
			WithinDateOperators.GetDates(WithinDateOperators.ThisWeek, out start, out end);
			WithinDateOperators.GetDates(WithinDateOperators.LastWeek, out lastStart, out lastEnd);
			Assert.Equal(DayOfWeek.Monday, start.DayOfWeek);
			// The end is exclusive: today lies between start and one day before end.
			Assert.InRange(DateTime.Today, start, end.AddDays(-1));
			// Last week ends exactly where this week starts, so the two ranges neither overlap nor
			// leave a gap.
			Assert.Equal(start, lastEnd);
		}

		[Fact]
		public void UsersAreFoundByIdLoginAndWindowsIdAndCountedWhileActive()
		{
			Users users = new Users();
			int before = users.GetActiveUserCount();
			User user = new User();
			user.FirstName = "Jo";
			user.LastName = "Doe";
			user.Email = "jo@example.org";
			user.LoginId = "jdoe";
			user.Password = Security.ComputeHash("pw");
			user.WindowsId = "corp\\jdoe";
			user.IsActive = true;
			user.SecurityRoleId = 2;
			int userId = users.AddUser(user);
			Assert.Equal(before + 1, users.GetActiveUserCount());

			// Login lookup ignores case: "JDOE" finds "jdoe".
			Assert.Equal(userId, users.GetByLoginId("JDOE").UserId);
			Assert.Equal(userId, users.GetByWindowsId("corp\\jdoe").UserId);
			User read = users.GetByUserId(userId);
			Assert.Equal("Doe", read.LastName);
			// Role 2 grants DefectAdd, and the permissions come loaded with the user.
			Assert.True(read.Permissions.HasPermission(SecuredFeatureIds.DefectAdd));

			read.Settings.ShowInactiveProjects = false;
			// Saving settings must not touch the user's other fields; Email is checked after the
			// reload.
			users.UpdateUserSettings(read);
			read = users.GetByUserId(userId);
			Assert.False(read.Settings.ShowInactiveProjects);
			Assert.Equal("jo@example.org", read.Email);

			read.IsActive = false;
			users.UpdateUser(read);
			// An inactive user no longer counts, which brings the count back to its starting
			// value.
			Assert.Equal(before, users.GetActiveUserCount());
			users.Delete(userId);
			Assert.Null(users.GetByUserId(userId));
		}

		[Fact]
		public void RoleFeaturesDecideWhatSecurityPermissionsAllow()
		{
			SecurityRoles roles = new SecurityRoles();
			SecurityRole role = new SecurityRole();
			role.RoleName = "Testers";
			int roleId = roles.AddSecurityRole(role);
			SecurityRoleFeatures grants = new SecurityRoleFeatures();
			grants.AddNewRoleFeature(roleId, (int)SecuredFeatureIds.DefectAdd);
			grants.AddNewRoleFeature(roleId, (int)SecuredFeatureIds.DefectEdit);
			// Removing one grant leaves the role's other grants in place.
			grants.Delete(roleId, (int)SecuredFeatureIds.DefectEdit);

			SecurityPermissions permissions = new SecurityPermissions(roleId);
			Assert.True(permissions.HasPermission(SecuredFeatureIds.DefectAdd));
			Assert.False(permissions.HasPermission(SecuredFeatureIds.DefectEdit));
			// The static check reads the same grants without building an instance.
			Assert.False(SecurityPermissions.HasPermission(roleId, SecuredFeatureIds.ProjectDelete));
			Assert.True(SecurityPermissions.HasPermission(1, SecuredFeatureIds.ProjectDelete));
			DataTable access = new SecurityFeatures().GetAllWithRoleAccessInfo(roleId).Tables[0];
			Assert.True((bool)access.Select("SecurityFeatureId = 1201")[0]["HasAccess"]);
			Assert.False((bool)access.Select("SecurityFeatureId = 1202")[0]["HasAccess"]);

			Assert.False(roles.IsRoleUsed(roleId));
			Assert.True(roles.IsRoleUsed(1));
			Assert.Single(roles.GetAllDataSet(false).Select("RoleName = 'Testers'"));
			Assert.Empty(roles.GetAllDataSet(false).Select("IsAdmin = 1"));
			roles.Delete(roleId);
			Assert.Null(roles.GetBySecurityRoleId(roleId));
		}

		[Fact]
		public void ListTypesAndCheckOffStatusesAreKept()
		{
			StatusTypes statuses = new StatusTypes();
			StatusType status = new StatusType();
			status.Name = "Verified";
			status.DisplayOrder = statuses.GetNextDisplayOrder();
			// The next display order follows the seeded statuses.
			Assert.Equal(7, status.DisplayOrder);
			int statusId = statuses.AddStatusType(status);
			status = statuses.GetByStatusTypeId(statusId);
			status.Name = "Checked";
			statuses.UpdateStatusType(status);
			Assert.Equal("Checked", statuses.GetByStatusTypeId(statusId).Name);
			// Only the defect check-off status changes; the feature one stays 6.
			statuses.SetDefectCheckOffStatusId(statusId);
			Assert.Equal(statusId, statuses.GetDefectCheckOffStatusId());
			Assert.Equal(6, statuses.GetFeatureCheckOffStatusId());
			// Restores the seeded check-off status (5) before the new status is deleted, so no
			// setting points at a removed status.
			statuses.SetDefectCheckOffStatusId(5);
			statuses.Delete(statusId);
			Assert.Null(statuses.GetByStatusTypeId(statusId));

			PriorityTypes priorities = new PriorityTypes();
			PriorityType priority = new PriorityType();
			priority.Name = "Urgent";
			priority.DisplayOrder = priorities.GetNextDisplayOrder();
			int priorityId = priorities.AddPriorityType(priority);
			Assert.Equal(4, priorities.GetByPriorityTypeId(priorityId).DisplayOrder);
			priorities.Delete(priorityId);

			SeverityTypes severities = new SeverityTypes();
			SeverityType severity = new SeverityType();
			severity.Name = "Blocker";
			severity.DisplayOrder = severities.GetNextDisplayOrder();
			int severityId = severities.AddSeverityType(severity);
			Assert.Equal("Blocker", severities.GetBySeverityTypeId(severityId).Name);
			severities.Delete(severityId);

			TimeUnitTypes units = new TimeUnitTypes();
			TimeUnitType unit = new TimeUnitType();
			unit.Name = "Months";
			unit.Abbreviation = "mo";
			unit.DisplayOrder = 5;
			unit.ConversionFactor = 9600;
			int unitId = units.AddTimeUnitType(unit);
			Assert.Equal(9600, units.GetByTimeUnitTypeId(unitId).ConversionFactor);
			units.Delete(unitId);
		}

		[Fact]
		public void NotificationSettingsAreSavedWithTheSmtpPasswordEncrypted()
		{
			NotificationSettingsHandler handler = new NotificationSettingsHandler();
			NotificationSettings settings = handler.GetNotificationSettings();
			string server = settings.SmtpServer;
			settings.SmtpRequiresAuth = true;
			settings.SmtpUserId = "mailer";
			settings.SmtpPassword = "s3cret";
			// The field name is lower-case as declared.
			settings.mailFormat = MessageType.Html;
			settings.FeatureDeletedNotifyAssignee = false;
			handler.UpdateNotificationSettings(settings);

			NotificationSettings read = handler.GetNotificationSettings();
			Assert.Equal("s3cret", read.SmtpPassword);
			Assert.Equal(MessageType.Html, read.mailFormat);
			Assert.False(read.FeatureDeletedNotifyAssignee);
			// A flag left alone keeps its stored value.
			Assert.True(read.FeatureDeletedNotifyRequestedBy);
			// The stored column differs from the plain text, so the password is encrypted on save
			// and decrypted on read.
			Assert.NotEqual("s3cret", Scalar(DataTools.GetConnectionString(), "Select SmtpPassword From NotificationSettings"));

			// Puts the changed settings back, because other tests read the same settings row.
			read.SmtpRequiresAuth = false;
			read.mailFormat = MessageType.Text;
			read.FeatureDeletedNotifyAssignee = true;
			read.SmtpServer = server;
			handler.UpdateNotificationSettings(read);
		}

		[Fact]
		public void NewDefectIsMailedToItsAssignee()
		{
			// A unique folder per run keeps earlier messages out of the checks.
			string mailbox = Path.Combine(Path.GetTempPath(), "ontime-mail-" + Guid.NewGuid().ToString("N"));
			int port = TestDatabase.FreePort();
			// aiosmtpd's Mailbox handler writes each received message as a file under the folder's
			// "new" subdirectory, which the loops below poll.
			TestDatabase.Launch("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + mailbox, null, port);

			NotificationSettingsHandler handler = new NotificationSettingsHandler();
			NotificationSettings settings = handler.GetNotificationSettings();
			// The server is given as host:port, so the mail goes to the local listener.
			settings.SmtpServer = "127.0.0.1:" + port;
			settings.SmtpFromEmail = "ontime@example.org";
			handler.UpdateNotificationSettings(settings);
			User dana = new User();
			dana.FirstName = "Dana";
			dana.LastName = "Lee";
			dana.Email = "dana@example.org";
			dana.LoginId = "dana";
			dana.IsActive = true;
			dana.SecurityRoleId = 2;
			Defect defect = NewDefect(AddProject("Mailed"), "Printer jams");
			defect.AssignedToId = new Users().AddUser(dana);
			try
			{
				int defectId = new Defects().AddDefect(defect);

				string mail = null;
				// Polls up to 100 times at 100 ms, about ten seconds, because the message reaches
				// the folder through another process.
				for (int i = 0; i < 100 && mail == null; i++, Thread.Sleep(100))
				{
					if (Directory.Exists(Path.Combine(mailbox, "new")))
						mail = Directory.GetFiles(Path.Combine(mailbox, "new")).Select(File.ReadAllText).FirstOrDefault();
				}
				Assert.NotNull(mail);
				Assert.Contains("dana@example.org", mail);
				Assert.Contains("Defect " + defectId + " added: Printer jams", mail);
				// The sender is named by the creator, whose id is 1.
				Assert.Contains("by Administrator", mail);

				// With the assignees told of no changes, a removed attachment still goes to the reporter and
				// the requester that are told of changes.
				settings.DefectChangedNotifyAssignee = false;
				settings.FeatureChangedNotifyAssignee = false;
				handler.UpdateNotificationSettings(settings);
				Defect reported = NewDefect(defect.ProjectId, "Toner smears");
				// The new user is now the reporter and requester, not the assignee, so the mail
				// must follow the "notify of changes" setting for those roles.
				reported.ReportedById = defect.AssignedToId;
				reported = new Defects().GetByDefectId(new Defects().AddDefect(reported));
				Feature requested = NewFeature(defect.ProjectId, "Duplex printing");
				requested.RequestedById = defect.AssignedToId;
				requested = new Features().GetByFeatureId(new Features().AddFeature(requested));
				reported.AttachFile(NewAttachment("log.txt", null));
				requested.AttachFile(NewAttachment("draft.txt", null));
				new Attachments().Delete((int)reported.GetAttachments().Tables[0].Rows[0]["AttachmentId"]);
				new Attachments().Delete((int)requested.GetAttachments().Tables[0].Rows[0]["AttachmentId"]);
				// Each subject is searched separately, because the folder holds every message sent
				// during this test.
				foreach (string subject in new[] { "Defect " + reported.DefectId + " attachment removed", "Feature " + requested.FeatureId + " attachment removed" })
				{
					mail = null;
					for (int i = 0; i < 100 && mail == null; i++, Thread.Sleep(100))
						mail = Directory.GetFiles(Path.Combine(mailbox, "new")).Select(File.ReadAllText).FirstOrDefault(m => m.Contains(subject));
					Assert.NotNull(mail);
					Assert.Contains("dana@example.org", mail);
				}
			}
			finally
			{
				// Runs even when an assert fails, so the notification changes never outlive this
				// test.
				settings.SmtpServer = "";
				settings.DefectChangedNotifyAssignee = true;
				settings.FeatureChangedNotifyAssignee = true;
				handler.UpdateNotificationSettings(settings);
			}
		}
	}
}
