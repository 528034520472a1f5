/*
 * Exercises the project tree of MainWindow in one sequence against the test database: selection
 * scoping the defect and feature lists, then add, edit, refresh, the summary report and delete.
 * Projects, defects and a feature are seeded through the data layer first, and each later step
 * builds on the tree left by the one before. Dialogs are answered by FormDriver steps run during
 * Drive.
 */
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class MainWindowProjectTests
	{
		public MainWindowProjectTests()
		{
			TestDatabase.Use();
		}

		[Fact]
		public void ProjectTreeSelectsAddsEditsRefreshesAndDeletesProjects()
		{
			int top = DataLayerTests.AddProject("Tree top");
			// The second argument makes "Tree sub" a child of "Tree top".
			int sub = DataLayerTests.AddProject("Tree sub", top);
			int other = DataLayerTests.AddProject("Tree other");
			Defects defects = new Defects();
			int subDefect = defects.AddDefect(DataLayerTests.NewDefect(sub, "In sub"));
			int otherDefect = defects.AddDefect(DataLayerTests.NewDefect(other, "Elsewhere"));
			int subFeature = new Features().AddFeature(DataLayerTests.NewFeature(sub, "Sub feature"));

			using (MainWindow window = new MainWindow())
			{
				// J09: a project scopes both lists to itself and its sub-projects.
				window.SelectProject(top);
				Assert.Contains(subDefect, window.Ids("defectsListView"));
				Assert.DoesNotContain(otherDefect, window.Ids("defectsListView"));
				// Top has no feature of its own and other's are excluded, so the only row is the
				// sub-project's feature.
				Assert.Equal(new int[] { subFeature }, window.Ids("featuresListView").ToArray());

				// J10: a new project goes under the selected one.
				FormDriver driver = new FormDriver();
				// Only the name is set; the parent comes from the selected project.
				driver.Then(() => { AddEditProjectForm f = FormDriver.Find<AddEditProjectForm>(); FormDriver.Field<TextBox>(f, "nameTextBox").Text = "Tree new"; FormDriver.Click(f, "okButton"); });
				window.Drive(driver, () => window.Menu("mainMenuProjectNewMenuItem"));
				// Walks from the root to "Tree top" and on to "Tree new"; First throws if either
				// is missing.
				TreeNode added = window.Field<TreeView>("projectsTreeView").Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Tree top").Nodes.Cast<TreeNode>().First(n => n.Text == "Tree new");
				Assert.Equal(top, new Projects().GetByProjectId((int)added.Tag).ParentId);

				// Adding with "All Projects" expanded and selected keeps it expanded.
				window.SelectProject(0);
				// The root is expanded before the add, so the check below shows that adding does
				// not collapse it.
				window.Field<TreeView>("projectsTreeView").Nodes[0].Expand();
				driver = new FormDriver();
				driver.Then(() => { AddEditProjectForm f = FormDriver.Find<AddEditProjectForm>(); FormDriver.Field<TextBox>(f, "nameTextBox").Text = "Tree beside"; FormDriver.Click(f, "okButton"); });
				window.Drive(driver, () => window.Menu("mainMenuProjectNewMenuItem"));
				TreeNode root = window.Field<TreeView>("projectsTreeView").Nodes[0];
				Assert.True(root.IsExpanded);
				Assert.Contains("Tree beside", root.Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.Contains("Tree top", root.Nodes.Cast<TreeNode>().Select(n => n.Text));

				// J11: editing the selected project.
				window.SelectProject(sub);
				driver = new FormDriver();
				driver.Then(() => { AddEditProjectForm f = FormDriver.Find<AddEditProjectForm>(); FormDriver.Field<TextBox>(f, "nameTextBox").Text = "Tree renamed"; FormDriver.Click(f, "okButton"); });
				window.Drive(driver, () => window.ToolBar("mainToolBar", "editProjectToolBarButton"));
				Assert.Equal("Tree renamed", MainWindow.FindNode(window.Field<TreeView>("projectsTreeView").Nodes, sub).Text);

				// J13: a project added elsewhere shows after a refresh.
				int late = DataLayerTests.AddProject("Tree late");
				Assert.Null(MainWindow.FindNode(window.Field<TreeView>("projectsTreeView").Nodes, late));
				window.ToolBar("mainToolBar", "refreshProjectsToolBarButton");
				Assert.NotNull(MainWindow.FindNode(window.Field<TreeView>("projectsTreeView").Nodes, late));

				// J14: the summary report covers the project and its sub-projects.
				window.SelectProject(top);
				driver = new FormDriver();
				string[] reported = null;
				driver.Then(() =>
				{
					ReportsForm report = FormDriver.Find<ReportsForm>();
					ListView rows = FormDriver.Field<ListView>(FormDriver.Field<CrystalReportViewer>(report, "reportViewer"), "rowsListView");
					reported = rows.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
					report.Close();
				});
				window.Drive(driver, () => window.ToolBar("mainToolBar", "projectReportToolBarButton"));
				// Both sides are sorted, so the check ignores the report's row order; the rows are
				// top, sub and the project added under top.
				Assert.Equal(new string[] { top.ToString(), sub.ToString(), added.Tag.ToString() }.OrderBy(s => s), reported.OrderBy(s => s));

				// J12: a project with sub-projects is kept; a leaf goes with its defects and features.
				window.SelectProject(top);
				driver = new FormDriver();
				window.Drive(driver, () => window.ToolBar("mainToolBar", "deleteProjectToolBarButton"));
				// Splits at the first ": " to drop the message box title, as in the "Title: text"
				// messages checked elsewhere.
				Assert.Equal("Delete sub-projects first.", driver.MessageBoxes.Single().Split(new[] { ": " }, 2, System.StringSplitOptions.None)[1]);
				window.SelectProject(sub);
				driver = new FormDriver().Answer(DialogResult.Yes);
				window.Drive(driver, () => window.Menu("mainMenuProjectDeleteMenuItem"));
				Assert.Null(MainWindow.FindNode(window.Field<TreeView>("projectsTreeView").Nodes, sub));
				Assert.Null(defects.GetByDefectId(subDefect));
				TreeView tree = window.Field<TreeView>("projectsTreeView");
				// After the delete, the selection falls back to the root.
				Assert.Same(tree.Nodes[0], tree.SelectedNode);
				// With the root selected, the defect list shows other projects' defects again.
				Assert.Contains(otherDefect, window.Ids("defectsListView"));
				bool editOpened = false;
				driver = new FormDriver().Then(() => { FormDriver.Find<AddEditProjectForm>().Close(); editOpened = true; });
				window.Drive(driver, () => window.Menu("mainMenuProjectEditMenuItem"));
				// Edit with the root selected opens no project dialog, so the step never runs and
				// the flag stays false.
				Assert.False(editOpened);
			}
		}
	}
}
