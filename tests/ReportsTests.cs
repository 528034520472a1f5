/*
 * Previews the list, details and summary reports the way the main window does, and compares what
 * the report viewer shows with rows the tests add first. Preview shows a ReportsForm, reads the
 * header and item texts of the viewer's ListView, and closes the form so that Run returns. The
 * tests add projects, defects and features through the DataLayerTests helpers. They then check the
 * column names, which items the filter keeps, their order, every field of a single item, and the
 * minute totals per project. The duration units in the data work out as 1 minute, 60 for an hour,
 * 480 for a day and 2400 for a week.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class ReportsTests
	{
		// Previews the report as MainForm.PreviewReport does; the viewer's header row, then its rows.
		private static List<string[]> Preview(AvailableReports type, string filter, string sort, string title)
		{
			ReportsForm form = new ReportsForm();
			form.ReportType = type;
			form.FilterString = filter;
			form.SortString = sort;
			List<string[]> rows = new List<string[]>();
			// The step runs once the form is shown; the viewer is only read there, and closing the
			// form ends Run.
			new FormDriver().Then(delegate
			{
				Control viewer = FormDriver.Field<Control>(form, "reportViewer");
				Assert.Equal(title, FormDriver.Field<Label>(viewer, "titleLabel").Text);
				ListView list = FormDriver.Field<ListView>(viewer, "rowsListView");
				// The first entry of the result always holds the column titles, so rows[0] is the
				// header and item rows start at index 1.
				rows.Add(list.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray());
				rows.AddRange(list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()));
				form.Close();
			}).Run(form);
			return rows;
		}

		[Fact]
		public void ListReportsShowTheRowsTheMainWindowsFilterSelectsInItsOrder()
		{
			TestDatabase.Use();
			// Projects A and B are in the filter and C is not.
			int a = DataLayerTests.AddProject("List A"), b = DataLayerTests.AddProject("List B"), c = DataLayerTests.AddProject("List C");
			// Project, name, description, priority, status; the filter keeps the open and in-progress
			// items of A and B that mention "crash" in their name or description.
			object[][] items = {
				new object[] {b, "Crash on open", "", 2, 1},
				new object[] {a, "Typo", "", 1, 1},
				new object[] {a, "Slow start", "then a CRASH", 1, 2},
				new object[] {b, "Crash when closed", "", 3, 5},
				new object[] {a, "crash in print", "", 3, 2},
				new object[] {c, "Crash elsewhere", "", 3, 1}};
			// Each item is added once as a defect and once as a feature, so both lists line up
			// with the items array.
			List<int> defectIds = new List<int>(), featureIds = new List<int>();
			foreach (object[] item in items)
			{
				Defect defect = DataLayerTests.NewDefect((int)item[0], (string)item[1]);
				defect.Description = (string)item[2];
				defect.PriorityTypeId = (int)item[3];
				defect.StatusTypeId = (int)item[4];
				defectIds.Add(new Defects().AddDefect(defect));
				Feature feature = DataLayerTests.NewFeature((int)item[0], (string)item[1]);
				feature.Description = (string)item[2];
				feature.PriorityTypeId = (int)item[3];
				feature.StatusTypeId = (int)item[4];
				featureIds.Add(new Features().AddFeature(feature));
			}
			// Traced: item 0 (B, open, "Crash on open") is kept; item 1 has no crash; item 2 is
			// kept through its description "then a CRASH", so the match ignores case; item 3 has
			// status 5; item 4 is kept; item 5 belongs to C. That leaves items 0, 2 and 4.
			string filter = "[ProjectId] in (" + a + ", " + b + ") AND (StatusTypeId in (1, 2)) AND ([Name] LIKE '%crash%' or [Description] LIKE '%crash%')";
			// Lowest priority first: A, B, A, an order the project filter alone does not give.
			int[] expected = {4, 0, 2};

			// Sorting by PriorityDisplayOrder descending puts priority 3 (item 4) before 2 (item
			// 0) before 1 (item 2).
			List<string[]> rows = Preview(AvailableReports.DefectList, filter, "[PriorityDisplayOrder] DESC", "Defect List");
			Assert.Equal(new[] {"DefectId", "ProjectName", "Name", "ReportedByName", "AssignedToName", "Severity", "Status", "Priority", "DateFound", "DateFixed"}, rows[0]);
			Assert.Equal(expected.Select(i => defectIds[i].ToString()), rows.Skip(1).Select(r => r[0]));
			// The first row is item 4: column 7 is Priority, which reads "Low" for id 3, and
			// column 6 is Status, "In Progress" for id 2.
			Assert.Equal(new[] {"List A", "crash in print", "Low", "In Progress"}, new[] {rows[1][1], rows[1][2], rows[1][7], rows[1][6]});

			rows = Preview(AvailableReports.FeatureList, filter, "[PriorityDisplayOrder] DESC", "Feature List");
			Assert.Equal(new[] {"FeatureId", "ProjectName", "Name", "RequestedByName", "AssignedToName", "Status", "Priority", "PercentComplete", "DueDate"}, rows[0]);
			Assert.Equal(expected.Select(i => featureIds[i].ToString()), rows.Skip(1).Select(r => r[0]));
		}

		[Fact]
		public void DetailsReportsShowEveryFieldOfEachItem()
		{
			TestDatabase.Use();
			User admin = new Users().GetByUserId(1);
			// Trim drops the space when the first or last name is empty.
			string adminName = (admin.FirstName + " " + admin.LastName).Trim();
			int project = DataLayerTests.AddProject("Details");
			// The report should show the RTF description as its plain text, "Screen freezes".
			const string rtf = @"{\rtf1\ansi Screen {\b freezes}\par}";

			Defect defect = DataLayerTests.NewDefect(project, "Freeze");
			defect.AssignedToId = 1;
			defect.Description = rtf;
			defect.BuildNumber = "1.2";
			defect.BuildNumberOfFix = "1.3";
			// DateFound, severity, priority, the estimate and the feature's dates are not set here
			// and stay as NewDefect and NewFeature leave them.
			defect.DateFixed = new DateTime(2026, 3, 9);
			defect.ReplicationProcedures = "Open twice";
			defect.Resolution = "Reset the cache";
			defect.Notes = "Seen on Mono";
			defect.StatusTypeId = 4;
			// Two actual units of type 3 (days) come to 960 ActualMinutes, 2 × 480.
			defect.ActualDuration = 2;
			defect.ActualUnitTypeId = 3;
			new Defects().AddDefect(defect);
			Feature feature = DataLayerTests.NewFeature(project, "Export");
			feature.RequestedById = 1;
			feature.Description = rtf;
			feature.Notes = "For the auditors";
			feature.PlannedBuildNumber = "2.0";
			feature.StatusTypeId = 2;
			// No unit is set here, and 45 reads back as 45 ActualMinutes.
			feature.ActualDuration = 45;
			new Features().AddFeature(feature);

			string filter = "[ProjectId] in (" + project + ")";
			Assert.Empty(Fields(Preview(AvailableReports.DefectDetails, filter, null, "Defect Details"), new Dictionary<string, string> {
				{"Name", "Freeze"}, {"Description", "Screen freezes"}, {"ProjectName", "Details"},
				{"ReportedByName", adminName}, {"AssignedToName", adminName}, {"BuildNumber", "1.2"},
				{"BuildNumberOfFix", "1.3"}, {"DateFound", new DateTime(2026, 3, 2).ToShortDateString()},
				{"DateFixed", new DateTime(2026, 3, 9).ToShortDateString()}, {"Severity", "Minor"}, {"Status", "Fixed"},
				{"Priority", "Medium"}, {"ReplicationProcedures", "Open twice"}, {"Resolution", "Reset the cache"},
				{"Notes", "Seen on Mono"}, {"DurationMinutes", "90"}, {"ActualMinutes", "960"}}));
			Assert.Empty(Fields(Preview(AvailableReports.FeatureDetails, filter, null, "Feature Details"), new Dictionary<string, string> {
				{"Name", "Export"}, {"Description", "Screen freezes"}, {"ProjectName", "Details"},
				{"RequestedByName", adminName}, {"AssignedToName", ""}, {"PlannedBuildNumber", "2.0"},
				{"Status", "In Progress"}, {"Priority", "High"}, {"PercentComplete", "25"},
				{"StartDate", new DateTime(2026, 2, 1).ToShortDateString()}, {"DueDate", new DateTime(2026, 4, 1).ToShortDateString()},
				{"CompletionDate", ""}, {"Notes", "For the auditors"}, {"DurationMinutes", "960"}, {"ActualMinutes", "45"}}));
		}

		// The fields of the report's only row that differ from the expected texts.
		private static string[] Fields(List<string[]> rows, Dictionary<string, string> expected)
		{
			// One header and exactly one item row are expected.
			Assert.Equal(2, rows.Count);
			// A key is listed when its column is missing from the header or its trimmed text
			// differs, so the empty assertions above name the fields that failed.
			return expected.Where(e => Array.IndexOf(rows[0], e.Key) < 0 || rows[1][Array.IndexOf(rows[0], e.Key)].Trim() != e.Value)
				.Select(e => e.Key).ToArray();
		}

		[Fact]
		public void ProjectSummaryTotalsEachSelectedProject()
		{
			TestDatabase.Use();
			int top = DataLayerTests.AddProject("Summary top");
			// Sub is a child of top and subSub is a child of sub; "other" is outside the filter,
			// so its items must not be counted.
			int sub = DataLayerTests.AddProject("Summary a sub", top);
			int subSub = DataLayerTests.AddProject("Summary b sub sub", sub);
			int other = DataLayerTests.AddProject("Summary other");
			// Project, estimate, unit, status (5 checks a defect off, 6 a feature), percent complete.
			foreach (int[] d in new[] {new[] {top, 90, 1, 1}, new[] {top, 2, 3, 5}, new[] {sub, 1, 4, 2}, new[] {other, 1, 1, 1}})
			{
				Defect defect = DataLayerTests.NewDefect(d[0], "Summed");
				defect.EstimatedDuration = d[1];
				defect.DurationUnitTypeId = d[2];
				defect.StatusTypeId = d[3];
				new Defects().AddDefect(defect);
			}
			// Top features: 2 days at 25% leave 720 of 960; 30 minutes with status 6 leave 0; 1
			// hour with status 5 is still open, so 60 remain. That is 1050 estimated and 780
			// remaining. Sub: 3 hours at 50% leave 90 of 180.
			foreach (int[] f in new[] {new[] {top, 2, 3, 1, 25}, new[] {top, 30, 1, 6, 100}, new[] {top, 1, 2, 5, 0}, new[] {sub, 3, 2, 2, 50}, new[] {other, 1, 1, 1, 0}})
			{
				Feature feature = DataLayerTests.NewFeature(f[0], "Summed");
				feature.EstimatedDuration = f[1];
				feature.DurationUnitTypeId = f[2];
				feature.StatusTypeId = f[3];
				feature.PercentComplete = (byte)f[4];
				new Features().AddFeature(feature);
			}

			List<string[]> rows = Preview(AvailableReports.ProjectSummary, "[ProjectId] in (" + top + ", " + sub + ", " + subSub + ")", null, "Project Summary");
			Assert.Equal(new[] {"ProjectId", "ParentId", "ProjectName", "DefectCount", "OpenDefectCount", "DefectEstimatedMinutes", "DefectRemainingMinutes",
				"FeatureCount", "OpenFeatureCount", "FeatureEstimatedMinutes", "FeatureRemainingMinutes"}, rows[0]);
			// Top: defects 90 min open + 2 days closed; features 2 days 25% done, 30 min completed,
			// 1 hour closed (open for features). Sub: a week in progress; 3 hours half done.
			// In the stored procedure's order, by name.
			Assert.Equal(new[] {
				new object[] {sub, top, "Summary a sub", 1, 1, 2400, 2400, 1, 1, 180, 90},
				new object[] {subSub, sub, "Summary b sub sub", 0, 0, 0, 0, 0, 0, 0, 0},
				new object[] {top, 0, "Summary top", 2, 1, 1050, 90, 3, 2, 1050, 780}}.Select(r => r.Select(v => v.ToString()).ToArray()),
				rows.Skip(1));
		}
	}
}
