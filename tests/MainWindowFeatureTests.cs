/*
 * Drives the feature tab of MainWindow end to end against the test database. Each fact seeds
 * projects, features, filters or files through the data layer, opens a window, acts through its
 * menus, toolbar buttons and private controls reached by name, and then checks both the controls
 * and the records read back. Dialogs and message boxes are answered by a FormDriver whose queued
 * steps run while Drive performs the action that opens them. The constructor points the data layer
 * at the test database and loads user 1, and Dispose writes that user back, so settings stored by
 * a closing window do not leak into the next test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.UserInterface;
using TalmeTix.WinControls;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so the constructor and Dispose bracket every test
	/// separately.
	/// </summary>
	public class MainWindowFeatureTests : IDisposable
	{
		private readonly User admin;
		private readonly Features features;

		public MainWindowFeatureTests()
		{
			// Runs first so that the Users and Features objects created next work against the test
			// database.
			TestDatabase.Use();
			// Snapshot of user 1 taken before any window can change that row.
			admin = new Users().GetByUserId(1);
			features = new Features();
		}

		// Closing the main window stores the admin's list settings (filter, sort, e-mail contact).
		public void Dispose()
		{
			// Writes the snapshot back over whatever the test's windows stored in the row.
			new Users().UpdateUser(admin);
		}

		private static string Text(string rtf)
		{
			// Loads the RTF into a throwaway RichTextBox and reads its plain Text, so assertions
			// compare visible words rather than RTF markup.
			return new RichTextBox { Rtf = rtf }.Text;
		}

		/// <summary>Raises a control's event as Windows Forms does (OnKeyPress, OnColumnClick, OnDragOver...).</summary>
		private static void Raise(Control control, string method, EventArgs e)
		{
			// Looks the protected method up by name on the runtime type; a misspelt name makes
			// GetMethod return null and Invoke throw NullReferenceException. DoEvents then lets
			// the window process anything the handler queued before the test asserts.
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
			Application.DoEvents();
		}

		private static string[] Report(MainWindow window, Action open)
		{
			// Stays null if the queued step never runs.
			string[] rows = null;
			FormDriver driver = new FormDriver().Then(() =>
			{
				ReportsForm report = FormDriver.Find<ReportsForm>();
				CrystalReportViewer viewer = FormDriver.Field<CrystalReportViewer>(report, "reportViewer");
				// The title comes first, then the first-column text of each report row, giving for
				// example { "Feature List", "12", "7" } for two features.
				rows = new[] { FormDriver.Field<Label>(viewer, "titleLabel").Text }.Concat(FormDriver.Field<ListView>(viewer, "rowsListView").Items.Cast<ListViewItem>().Select(i => i.Text)).ToArray();
				report.Close();
			});
			window.Drive(driver, open);
			return rows;
		}

		/// <summary>
		/// One window is walked through the steps in order, and later steps rely on earlier ones:
		/// beta is created, edited, closed and deleted, and alpha is sorted, searched and finally
		/// dragged to another project.
		/// </summary>
		[Fact]
		public void FeatureListShowsFiltersSortsReportsAddsEditsClosesDeletesAndMovesFeatures()
		{
			int project = DataLayerTests.AddProject("Feature list");
			int target = DataLayerTests.AddProject("Feature target");
			// 240 minutes 25 % done and 120 minutes 50 % done.
			Feature feature = DataLayerTests.NewFeature(project, "Zeta login");
			feature.EstimatedDuration = 4;
			feature.DurationUnitTypeId = 2;
			// Descriptions are stored as RTF, so a RichTextBox produces it here and it is compared
			// later as plain text.
			feature.Description = new RichTextBox { Text = "Log in with a card" }.Rtf;
			int zeta = features.AddFeature(feature);
			// Gives the attachments list exactly one row to check when zeta is selected.
			features.GetByFeatureId(zeta).AttachFile(new Attachment { FileName = "spec.txt", FullPath = "/srv/spec.txt", Description = "", AttachDate = DateTime.Now, CreatedById = 1 });
			feature = DataLayerTests.NewFeature(project, "Alpha export");
			feature.EstimatedDuration = 2;
			feature.DurationUnitTypeId = 2;
			feature.PercentComplete = 50;
			int alpha = features.AddFeature(feature);
			// A private feature filter owned by user 1, so it appears in that user's filter menu.
			int filterId = new Filters().AddFilter(new Filter { Name = "Logins only", UserId = 1, Private = true, FilterType = FilterTypes.FeatureFilter });
			// The '%login%' pattern matches "Zeta login" but not "Alpha export", which is what the
			// filter check relies on.
			DataLayerTests.AddCondition(filterId, 1, 17, 10, "%login%", true);

			using (MainWindow window = new MainWindow())
			{
				ListView list = window.Field<ListView>("featuresListView");
				window.Field<TabControl>("mainTabControl").SelectedIndex = 1;
				window.SelectProject(project);

				// J36: details, attachments, and totals weighted by the work left (180 + 60 of 360 minutes).
				window.SelectRow("featuresListView", zeta);
				Assert.Equal("Log in with a card", window.Field<RichTextBoxWithToolbar>("featureDescriptionRichTextBox").Text.Trim());
				Assert.Equal("spec.txt", window.Field<ListView>("featureAttachmentsListView").Items.Cast<ListViewItem>().Single().Text);
				// Zeta has 240 minutes with 180 left and alpha 120 with 60 left, so 360 minutes
				// make 6 hours, and 120 minutes done is 33.3 %, which the panel shows as 34%.
				Assert.Equal("2 Features in list - Estimated Work: 6 Hours (34% Completed)", window.Field<StatusBarPanel>("featuresStatusBarPanel").Text);

				// J42: a saved filter chosen from the filter menu (S9) applies; the menu turns it off.
				window.Field<ContextMenu>("featureFiltersContextMenu").MenuItems.Cast<MenuItem>().Single(m => m.Text == "Logins only").PerformClick();
				// Lets the filtered reload finish before the ids are read.
				Application.DoEvents();
				Assert.Equal(new[] { zeta }, window.Ids("featuresListView"));
				window.Menu("mainMenuFeatureToggleFilterMenuItem");
				// Toggling the filter off brings both rows back.
				Assert.Equal(2, list.Items.Count);

				// J43: a header click sorts by that column, a second click reverses it.
				Raise(list, "OnColumnClick", new ColumnClickEventArgs(2));
				Assert.Equal(new[] { alpha, zeta }, window.Ids("featuresListView"));
				Raise(list, "OnColumnClick", new ColumnClickEventArgs(2));
				Assert.Equal(new[] { zeta, alpha }, window.Ids("featuresListView"));

				// J45, J46: the reports show the list's rows in its order.
				Assert.Equal(new[] { "Feature List", zeta.ToString(), alpha.ToString() }, Report(window, () => window.ToolBar("featuresToolBar", "printPreviewFeaturesToolBarButton")));
				Assert.Equal(new[] { "Feature Details", zeta.ToString(), alpha.ToString() }, Report(window, () => window.Menu("mainMenuFeatureReportDetailsMenuItem")));

				// J41: Enter in the search box searches; Clear shows all again.
				window.Field<TextBox>("featureSearchTextBox").Text = "export";
				// '\r' is the character Enter produces in KeyPress.
				Raise(window.Field<TextBox>("featureSearchTextBox"), "OnKeyPress", new KeyPressEventArgs('\r'));
				// Only "Alpha export" contains "export".
				Assert.Equal(new[] { alpha }, window.Ids("featuresListView"));
				window.Field<Button>("featureSearchClearButton").PerformClick();
				Assert.Equal(2, list.Items.Count);

				// J37: a new feature goes into the selected project and is selected.
				FormDriver driver = new FormDriver().Then(() => { AddEditFeatureForm f = FormDriver.Find<AddEditFeatureForm>(); FormDriver.Field<TextBox>(f, "nameTextBox").Text = "Beta import"; FormDriver.Click(f, "okButton"); });
				window.Drive(driver, () => window.Menu("mainMenuFeatureNewMenuItem"));
				// Row tags hold feature ids, and the saved feature is the selected row.
				int beta = (int)list.SelectedItems[0].Tag;
				Assert.Equal(project, features.GetByFeatureId(beta).ProjectId);

				// J38: editing the selected feature.
				driver = new FormDriver().Then(() => { AddEditFeatureForm f = FormDriver.Find<AddEditFeatureForm>(); FormDriver.Field<TextBox>(f, "nameTextBox").Text = "Beta import 2"; FormDriver.Click(f, "okButton"); });
				window.Drive(driver, () => window.ToolBar("featuresToolBar", "editFeatureToolBarButton"));
				Assert.Equal("Beta import 2", list.SelectedItems[0].SubItems[2].Text);

				// J40: closing sets the check-off status, 100 % and today's completion date.
				window.Menu("mainMenuFeatureCloseMenuItem");
				feature = features.GetByFeatureId(beta);
				// The values are boxed into arrays so one assert checks all three; PercentComplete
				// is compared as a byte, and .Date drops the time so the result matches
				// DateTime.Today.
				Assert.Equal(new object[] { 6, (byte)100, DateTime.Today }, new object[] { feature.StatusTypeId, feature.PercentComplete, feature.CompletionDate.Date });
				// Column 10 shows the percentage complete.
				Assert.Equal("100%", list.Items.Cast<ListViewItem>().Single(i => (int)i.Tag == beta).SubItems[10].Text);

				// J39: deleting after the confirmation.
				window.SelectRow("featuresListView", beta);
				// Answers the delete confirmation with Yes.
				driver = new FormDriver().Answer(DialogResult.Yes);
				window.Drive(driver, () => window.ToolBar("featuresToolBar", "deleteFeatureToolBarButton"));
				Assert.DoesNotContain(beta, window.Ids("featuresListView"));
				Assert.Null(features.GetByFeatureId(beta));

				// J44: a feature added elsewhere shows after a refresh.
				int late = features.AddFeature(DataLayerTests.NewFeature(project, "Late"));
				Assert.DoesNotContain(late, window.Ids("featuresListView"));
				window.ToolBar("featuresToolBar", "refreshFeaturesToolBarButton");
				Assert.Contains(late, window.Ids("featuresListView"));

				// J55: dragged over a project, a feature moves there when dropped.
				window.SelectRow("featuresListView", alpha);
				TreeView tree = window.Field<TreeView>("projectsTreeView");
				TreeNode node = MainWindow.FindNode(tree.Nodes, target);
				// Scrolls the node into view so that its Bounds fall on the visible tree for the
				// hit test.
				node.EnsureVisible();
				// Drag events carry screen coordinates, so a point two pixels inside the node is
				// converted from the tree's client coordinates.
				Point at = tree.PointToScreen(new Point(node.Bounds.X + 2, node.Bounds.Y + 2));
				// Move is the allowed effect and None the starting one; the handler decides the
				// effect.
				DragEventArgs drag = new DragEventArgs(new DataObject(features.GetByFeatureId(alpha)), 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.None);
				Raise(tree, "OnDragOver", drag);
				// Hovering selects the node under the pointer and writes the move hint to the
				// status bar.
				Assert.Equal(new object[] { node, "Change the project of the item being dragged to 'Feature target'" }, new object[] { tree.SelectedNode, window.Field<StatusBarPanel>("mainStatusBarPanel").Text });
				Raise(tree, "OnDragDrop", drag);
				Assert.Equal(target, features.GetByFeatureId(alpha).ProjectId);
				// The hover left the target project selected, so the list now shows that project,
				// holding only alpha.
				Assert.Equal(new[] { alpha }, window.Ids("featuresListView"));
			}
		}

		[Fact]
		public void FeatureDetailsAreMailedEditedInPlaceAndStamped()
		{
			int project = DataLayerTests.AddProject("Feature details");
			// An active user with an e-mail address, assigned to the feature so the Email button
			// has a recipient.
			User lee = new User { FirstName = "Lee", LastName = "Mail", Email = "lee@example.org", LoginId = "featurelee", Password = "", IsActive = true, SecurityRoleId = 2 };
			Feature feature = DataLayerTests.NewFeature(project, "Mailed");
			feature.AssignedToId = new Users().AddUser(lee);
			// Empty text so the No answer below can be checked against an unchanged, empty
			// description.
			feature.Description = feature.Notes = "";
			int id = features.AddFeature(feature);

			using (MainWindow window = new MainWindow())
			{
				window.Field<TabControl>("mainTabControl").SelectedIndex = 1;
				window.SelectProject(project);
				window.SelectRow("featuresListView", id);

				// J47: the Email button hands the assignee's mailto link over, the '#' before the id escaped.
				string link = "mailto:lee@example.org?subject=Regarding Feature Id %23" + id;
				using (Opened opened = new Opened())
				{
					window.ToolBar("featuresToolBar", "emailFeaturesToolBarButton");
					Assert.Equal(link, opened.Wait(1).Single());
				}
				FormDriver driver = new FormDriver();
				// Requested By is left unset, so this item can only report that by message box.
				window.Drive(driver, () => window.Field<MenuItem>("featuresEmailRequestedByMenuItem").PerformClick());
				Assert.Equal(new[] { "Can't E-mail: Requested By has not been set for this feature." }, driver.MessageBoxes);

				// J48: an in-place edit saved over another user's change asks first; No keeps editing.
				RichTextBoxWithToolbar description = window.Field<RichTextBoxWithToolbar>("featureDescriptionRichTextBox");
				window.Field<Button>("editFeatureDescButton").PerformClick();
				// Edit puts the box into edit mode, then the text changes before anyone saves.
				description.Text = "Use single sign-on";
				Feature other = features.GetByFeatureId(id);
				other.Name = "Renamed meanwhile";
				// Saving a separately loaded copy changes the stored record, so the copy the
				// window holds is now out of date.
				features.UpdateFeature(other);
				driver = new FormDriver().Answer(DialogResult.No);
				window.Drive(driver, () => window.Field<Button>("saveFeatureDescButton").PerformClick());
				Assert.StartsWith("Record Has Been Changed: ", driver.MessageBoxes.Single());
				// After No the button still reads Cancel, so editing goes on, and the stored
				// description is still empty.
				Assert.Equal(new object[] { "Cancel", "" }, new object[] { window.Field<Button>("editFeatureDescButton").Text, features.GetByFeatureId(id).Description });
				driver = new FormDriver().Answer(DialogResult.Yes);
				window.Drive(driver, () => window.Field<Button>("saveFeatureDescButton").PerformClick());
				feature = features.GetByFeatureId(id);
				// After Yes the window's whole copy is written, so the name goes back to "Mailed"
				// over the other change.
				Assert.Equal(new object[] { "Edit", "Mailed", "Use single sign-on" }, new object[] { window.Field<Button>("editFeatureDescButton").Text, feature.Name, Text(feature.Description).Trim() });

				// J49: Stamp appends "Edited by" to the notes, saved with them.
				window.SelectRow("featuresListView", 0);
				window.SelectRow("featuresListView", id);
				window.Field<TabControl>("featuresTabControl").SelectedTab = window.Field<TabPage>("featureNotesTabPage");
				window.Field<Button>("stampFeatureNotesButton").PerformClick();
				driver = new FormDriver();
				window.Drive(driver, () => window.Field<Button>("saveFeatureNotesButton").PerformClick());
				// No conflict prompt appears this time, because the notes edit started from the
				// reloaded record.
				Assert.Empty(driver.MessageBoxes);
				Assert.Equal("Edited by Administrator  on " + DateTime.Now.ToLongDateString(), Text(features.GetByFeatureId(id).Notes).Trim());
			}
		}

		[Fact]
		public void FeatureAttachmentsAreAddedSavedEditedOpenedAndRemoved()
		{
			int id = features.AddFeature(DataLayerTests.NewFeature(DataLayerTests.AddProject("Feature files"), "With files"));
			// A Guid in the "N" format (32 hex digits) gives each run a folder of its own.
			string folder = Path.Combine(Path.GetTempPath(), "ontime-files-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "spec.txt");
			File.WriteAllText(file, "spec v1");

			using (MainWindow window = new MainWindow())
			{
				window.Field<TabControl>("mainTabControl").SelectedIndex = 1;
				// The attachments tab is selected before the feature is shown.
				window.Field<TabControl>("featuresTabControl").SelectedTab = window.Field<TabPage>("featureAttachmentsTabPage");
				window.SelectProject(features.GetByFeatureId(id).ProjectId);
				window.SelectRow("featuresListView", id);
				ListView files = window.Field<ListView>("featureAttachmentsListView");

				// J50: a file attached and stored in the database.
				FormDriver driver = new FormDriver().Then(() =>
				{
					AddEditAttachmentForm f = FormDriver.Find<AddEditAttachmentForm>();
					FormDriver.Field<TextBox>(f, "fileTextBox").Text = file;
					FormDriver.Field<TextBox>(f, "descriptionTextBox").Text = "Spec";
					// Stores the file's bytes in the database, which the list shows as "Yes" in
					// column 2.
					FormDriver.Field<CheckBox>(f, "storeInDBCheckBox").Checked = true;
					FormDriver.Click(f, "okButton");
				});
				window.Drive(driver, () => window.Field<Button>("addFeatureAttachmentButton").PerformClick());
				ListViewItem row = files.Items.Cast<ListViewItem>().Single();
				Assert.Equal(new[] { "spec.txt", "Yes", "Spec" }, new[] { row.Text, row.SubItems[2].Text, row.SubItems[3].Text });
				int attachmentId = (int)row.Tag;

				// J54: Save As writes the stored bytes.
				window.SelectRow("featureAttachmentsListView", attachmentId);
				string copy = Path.Combine(folder, "copy.txt");
				// Reads a private field of the FileDialog base class by name, reaching the form
				// and controls that the window's SaveFileDialog draws.
				Func<string, object> save = name => typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Field<SaveFileDialog>("saveFileDialog"));
				driver = new FormDriver().Then(() =>
				{
					// Throws FormNotOpenException rather than touching the controls of a dialog
					// that is not shown yet.
					if (!((Form)save("form")).Visible)
						throw new FormDriver.FormNotOpenException();
					((ComboBox)save("fileNameComboBox")).Text = copy;
					((Button)save("openSaveButton")).PerformClick();
				});
				window.Drive(driver, () => window.Field<Button>("saveFeatureAttachmentButton").PerformClick());
				// The copy holds the stored bytes, so its contents match what spec.txt had when it
				// was attached.
				Assert.Equal("spec v1", File.ReadAllText(copy));
				Assert.Equal(new[] { "Save Success!: File saved successfully" }, driver.MessageBoxes);

				// J51: the attachment edited to link another file; J53: Open hands that file over.
				Opened opened = new Opened();
				string linked = Path.Combine(folder, "linked.txt");
				File.WriteAllText(linked, "linked");
				driver = new FormDriver().Then(() =>
				{
					AddEditAttachmentForm f = FormDriver.Find<AddEditAttachmentForm>();
					FormDriver.Field<TextBox>(f, "fileTextBox").Text = linked;
					// Unchecked, so the attachment only links the file, and Save As is disabled
					// for it afterwards.
					FormDriver.Field<CheckBox>(f, "storeInDBCheckBox").Checked = false;
					FormDriver.Click(f, "okButton");
				});
				window.Drive(driver, () => window.Field<Button>("editFeatureAttachmentButton").PerformClick());
				Attachment attachment = new Attachments().GetByAttachmentId(attachmentId);
				// The description stays "Spec" because the edit changed only the file.
				Assert.Equal(new object[] { "linked.txt", false, "Spec" }, new object[] { attachment.FileName, attachment.StoreInDB, attachment.Description });
				window.SelectRow("featureAttachmentsListView", attachmentId);
				Assert.False(window.Field<Button>("saveFeatureAttachmentButton").Enabled);
				window.Field<Button>("openFeatureAttachmentButton").PerformClick();
				Assert.Equal(linked, opened.Wait(1).Single());
				// A linked file that was moved away shows the error box and goes to no opener.
				File.Delete(linked);
				driver = new FormDriver();
				window.Drive(driver, () => window.Field<Button>("openFeatureAttachmentButton").PerformClick());
				Assert.StartsWith("Error Opening File", driver.MessageBoxes.Single());
				// Still one entry: the failed open handed nothing over.
				Assert.Single(opened.Wait(1));
				opened.Dispose();

				// J52: removed after the confirmation.
				driver = new FormDriver().Answer(DialogResult.Yes);
				window.Drive(driver, () => window.Field<Button>("removeFeatureAttachmentButton").PerformClick());
				Assert.Empty(files.Items);
				// Checks the database as well as the list, through the feature's attachment table.
				Assert.Empty(features.GetByFeatureId(id).GetAttachments().Tables[0].Rows);
			}
			// Recursive delete removes the folder together with spec.txt and copy.txt.
			Directory.Delete(folder, true);
		}
	}
}
