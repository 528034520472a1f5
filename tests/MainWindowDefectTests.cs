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
	public class MainWindowDefectTests : IDisposable
	{
		private readonly Defects defects;
		private readonly User admin;

		public MainWindowDefectTests()
		{
			TestDatabase.Use();
			defects = new Defects();
			admin = new Users().GetByUserId(1);
		}

		// The main window saves the signed-in user's settings (sort, filter, e-mail contact) on close.
		public void Dispose()
		{
			new Users().UpdateUser(admin);
		}

		[Fact]
		public void DefectsAreAddedEditedClosedRefreshedDeletedAndDraggedToAnotherProject()
		{
			int project = DataLayerTests.AddProject("Defect jobs");
			int other = DataLayerTests.AddProject("Defect target");
			int pear = defects.AddDefect(DataLayerTests.NewDefect(project, "Pear"));

			using (MainWindow window = new MainWindow())
			{
				window.SelectProject(project);
				// J17: Ctrl+D (Defects > New) and the toolbar add to the selected project and select the new row.
				Rename(window, "Apple", () => Invoke(window.Form, typeof(Form), "ProcessCmdKey", new Message(), Keys.Control | Keys.D));
				int apple = Selected(window);
				Rename(window, "Cherry", () => window.ToolBar("defectToolBar", "addDefectToolBarButton"));
				int cherry = Selected(window);
				Assert.Equal(new[] { project, project }, new[] { apple, cherry }.Select(id => defects.GetByDefectId(id).ProjectId));

				// J18: double-click and Defects > Edit.
				Rename(window, "Cherry pie", () => Invoke(window.Field<ListView>("defectsListView"), typeof(Control), "OnDoubleClick", EventArgs.Empty));
				Assert.Equal("Cherry pie", defects.GetByDefectId(cherry).Name);
				Rename(window, "Cherry tart", () => window.Menu("mainMenuDefectEditMenuItem"));
				Assert.Equal("Cherry tart", defects.GetByDefectId(cherry).Name);

				// J20: the check-off status and today's fix date.
				window.ToolBar("defectToolBar", "closeDefectToolBarButton");
				Defect closed = defects.GetByDefectId(cherry);
				Assert.Equal(new StatusTypes().GetDefectCheckOffStatusId(), closed.StatusTypeId);
				Assert.Equal(DateTime.Today, closed.DateFixed.Date);

				// J24: a defect saved elsewhere shows after a refresh.
				int late = defects.AddDefect(DataLayerTests.NewDefect(project, "Late"));
				Assert.DoesNotContain(late, window.Ids("defectsListView"));
				window.ToolBar("defectToolBar", "refreshDefectsToolBarButton");
				Assert.Contains(late, window.Ids("defectsListView"));

				// J19: confirmed deletion; the row at the same place is selected.
				window.SelectRow("defectsListView", late);
				int index = window.Ids("defectsListView").IndexOf(late);
				window.Drive(new FormDriver().Answer(DialogResult.Yes), () => window.Menu("mainMenuDefectDeleteMenuItem"));
				Assert.Null(defects.GetByDefectId(late));
				Assert.Equal(new[] { Math.Min(index, window.Ids("defectsListView").Count - 1) }, window.Field<ListView>("defectsListView").SelectedIndices.Cast<int>());

				// J35: dropping a defect on another project's node moves it there.
				TreeView tree = window.Field<TreeView>("projectsTreeView");
				TreeNode target = MainWindow.FindNode(tree.Nodes, other);
				Point point = tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + target.Bounds.Height / 2));
				DragEventArgs drag = new DragEventArgs(new DataObject(defects.GetByDefectId(pear)), 1, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move);
				Invoke(window.Form, typeof(MainForm), "projectsTreeView_DragOver", tree, drag);
				Assert.Same(target, tree.SelectedNode);
				Invoke(window.Form, typeof(MainForm), "projectsTreeView_DragDrop", tree, drag);
				Assert.Equal(other, defects.GetByDefectId(pear).ProjectId);
				Assert.Equal(new[] { pear }, window.Ids("defectsListView"));
			}
		}

		[Fact]
		public void DefectListIsSearchedFilteredSortedAndReported()
		{
			int project = DataLayerTests.AddProject("Defect search");
			int pear = defects.AddDefect(DataLayerTests.NewDefect(project, "Pear"));
			int apple = defects.AddDefect(DataLayerTests.NewDefect(project, "Apple zebra"));
			int banana = defects.AddDefect(DataLayerTests.NewDefect(project, "Banana zebra"));
			Filter filter = new Filter();
			filter.Name = "Zebras";
			filter.UserId = 1;
			filter.Private = true;
			filter.FilterType = FilterTypes.DefectFilter;
			int filterId = new Filters().AddFilter(filter);
			DataLayerTests.AddCondition(filterId, 1, 2, 10, "%zebra%", true);

			using (MainWindow window = new MainWindow())
			{
				window.Field<TabControl>("mainTabControl").SelectedIndex = 0;
				window.SelectProject(project);
				ListView list = window.Field<ListView>("defectsListView");

				// J23: a header click sorts by that column, a second click descending.
				Invoke(list, typeof(ListView), "OnColumnClick", new ColumnClickEventArgs(2));
				Assert.Equal(new[] { apple, banana, pear }, window.Ids("defectsListView"));
				Invoke(list, typeof(ListView), "OnColumnClick", new ColumnClickEventArgs(2));
				Assert.Equal(new[] { pear, banana, apple }, window.Ids("defectsListView"));

				// J21: Enter searches the chosen field, so does the button; Clear ends the search.
				ComboBox field = window.Field<ComboBox>("defectSearchFieldComboBox");
				TextBox text = window.Field<TextBox>("defectSearchTextBox");
				field.SelectedIndex = 2;
				text.Text = "zebra";
				Invoke(text, typeof(Control), "OnKeyPress", new KeyPressEventArgs('\r'));
				Assert.Equal(new[] { banana, apple }, window.Ids("defectsListView"));
				field.SelectedIndex = 1;
				text.Text = pear.ToString();
				window.Field<Button>("defectSearchButton").PerformClick();
				Assert.Equal(new[] { pear }, window.Ids("defectsListView"));
				window.Field<Button>("defectSearchClearButton").PerformClick();
				Assert.Equal(3, window.Ids("defectsListView").Count);
				Assert.False(window.Field<Button>("defectSearchClearButton").Enabled);

				// J22: a saved filter chosen from the filter menu applies at once; the toggle turns it off and on.
				window.Field<ContextMenu>("defectFiltersContextMenu").MenuItems.Cast<MenuItem>().Single(m => m.Text == "Zebras").PerformClick();
				Assert.Equal(new[] { banana, apple }, window.Ids("defectsListView"));
				window.ToolBar("defectToolBar", "defectFilterToggleToolBarButton");
				Assert.Equal(3, window.Ids("defectsListView").Count);
				window.Menu("mainMenuDefectToggleFilterMenuItem");
				Assert.Equal(new[] { banana, apple }, window.Ids("defectsListView"));

				// J25, J26: both reports show the rows of the list, in its order.
				string[] shown = window.Ids("defectsListView").Select(id => id.ToString()).ToArray();
				Assert.Equal(shown, Report(window, () => window.ToolBar("defectToolBar", "printPreviewDefectsToolBarButton")));
				Assert.Equal(shown, Report(window, () => window.Menu("mainMenuDefectReportDetailsMenuItem")));
			}
		}

		[Fact]
		public void SelectedDefectShowsDetailsMailsEditsInPlaceAndKeepsAttachments()
		{
			int project = DataLayerTests.AddProject("Defect details");
			Defect defect = DataLayerTests.NewDefect(project, "Printer jams");
			defect.Description = @"{\rtf1\ansi Paper jams on page two\par}";
			int id = defects.AddDefect(defect);
			Defect old = DataLayerTests.NewDefect(project, "Old");
			old.StatusTypeId = 5;
			int closed = defects.AddDefect(old);

			using (Opened opened = new Opened())
			using (MainWindow window = new MainWindow())
			{
				window.Field<TabControl>("mainTabControl").SelectedIndex = 0;
				TabControl tabs = window.Field<TabControl>("defectsTabControl");
				window.SelectProject(project);
				window.SelectRow("defectsListView", id);

				// J16: the details of the selected defect and the list totals (1.5 h each, one closed).
				Assert.Equal("Paper jams on page two", window.Field<RichTextBoxWithToolbar>("defectDescriptionRichTextBox").Text.Trim());
				Assert.Equal("2 Defects in list - Estimated Work: 3 Hours (50% Completed)", window.Field<StatusBarPanel>("defectsStatusBarPanel").Text);

				// J27: the mailto link handed over for the chosen contact; none assigned is refused.
				User mailed = new Users().GetByUserId(1);
				mailed.Email = "admin@example.test";
				new Users().UpdateUser(mailed);
				string link = "mailto:admin@example.test?subject=Regarding Defect Id %23" + id;
				FormDriver driver = new FormDriver();
				window.Drive(driver, () => window.Menu("defectsEmailAssignedToMenuItem"));
				Assert.Equal(new[] { "Can't E-mail: Noone has been assigned to this defect." }, driver.MessageBoxes);
				window.Menu("defectsEmailReportedByMenuItem");
				window.ToolBar("defectToolBar", "emailDefectsToolBarButton");
				Assert.Equal(new[] { link, link }, opened.Wait(2));

				// J29: the stamp goes to the end of the notes and starts editing.
				tabs.SelectedIndex = 3;
				window.Field<Button>("stampDefectNotesButton").PerformClick();
				Assert.EndsWith("Edited by " + admin.FirstName + " " + admin.LastName + " on " + DateTime.Now.ToLongDateString(), window.Field<RichTextBoxWithToolbar>("defectNotesRichTextBox").Text.Trim());

				// J28: saving after another user's save asks first: No keeps editing, Yes overwrites theirs.
				window.Field<RichTextBoxWithToolbar>("defectDescriptionRichTextBox").Text = "Jams on every page";
				Defect theirs = defects.GetByDefectId(id);
				theirs.Resolution = @"{\rtf1\ansi Theirs\par}";
				defects.UpdateDefect(theirs, false);
				driver = new FormDriver().Answer(DialogResult.No);
				window.Drive(driver, () => window.Field<Button>("saveDefectNotesButton").PerformClick());
				Assert.StartsWith("Record Has Been Changed: It appears that another user has modified this record.", driver.MessageBoxes.Single());
				Assert.Contains("Theirs", defects.GetByDefectId(id).Resolution);
				window.Drive(new FormDriver().Answer(DialogResult.Yes), () => window.Field<Button>("saveDefectNotesButton").PerformClick());
				Defect saved = defects.GetByDefectId(id);
				Assert.Contains("Jams on every page", saved.Description);
				Assert.Contains("Edited by", saved.Notes);
				Assert.Equal("", saved.Resolution);
				Assert.Equal("Edit", window.Field<Button>("editDefectNotesButton").Text);

				// J30: a file attached through the dialog, stored in the database.
				string notes = Path.Combine(Path.GetTempPath(), "notes" + id + ".txt");
				File.WriteAllText(notes, "Jams after the second page");
				tabs.SelectedIndex = 4;
				Attachment(window, () => window.Field<Button>("addDefectAttachmentButton").PerformClick(), notes, "Notes");
				int attachment = window.Ids("defectAttachmentsListView").Single();
				// J16: the attachments list follows the selected defect.
				window.SelectRow("defectsListView", closed);
				Assert.Empty(window.Ids("defectAttachmentsListView"));
				window.SelectRow("defectsListView", id);
				Assert.Equal(new[] { attachment }, window.Ids("defectAttachmentsListView"));

				// J31: a double-click edits the attachment's details.
				ListView files = window.Field<ListView>("defectAttachmentsListView");
				window.SelectRow("defectAttachmentsListView", attachment);
				Attachment(window, () => Invoke(files, typeof(Control), "OnDoubleClick", EventArgs.Empty), notes, "Jam notes");
				Assert.Equal("Jam notes", files.Items[0].SubItems[3].Text);

				// J33: Open writes the stored file beside the program and hands it to the desktop.
				window.SelectRow("defectAttachmentsListView", attachment);
				window.Field<Button>("openDefectAttachmentButton").PerformClick();
				string copy = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TempFiles", Path.GetFileName(notes));
				Assert.Equal(copy, opened.Wait(3)[2]);
				Assert.Equal(File.ReadAllBytes(notes), File.ReadAllBytes(copy));
				File.Delete(copy);
				if (Directory.GetFileSystemEntries(Path.GetDirectoryName(copy)).Length == 0)
					Directory.Delete(Path.GetDirectoryName(copy));

				// J34: Save As writes the stored file where the save dialog points.
				string kept = Path.Combine(Path.GetTempPath(), "kept" + attachment + ".txt");
				driver = new FormDriver();
				driver.Then(() =>
				{
					SaveFileDialog dialog = window.Field<SaveFileDialog>("saveFileDialog");
					if (!Get<Form>(dialog, typeof(CommonDialog), "form").Visible)
						throw new FormDriver.FormNotOpenException();
					Get<ComboBox>(dialog, typeof(FileDialog), "fileNameComboBox").Text = kept;
					Get<Button>(dialog, typeof(FileDialog), "openSaveButton").PerformClick();
				});
				window.Drive(driver, () => window.Field<Button>("saveDefectAttachmentButton").PerformClick());
				Assert.Equal(new[] { "Save Success!: File saved successfully" }, driver.MessageBoxes);
				Assert.Equal(File.ReadAllBytes(notes), File.ReadAllBytes(kept));
				File.Delete(kept);
				File.Delete(notes);

				// J32: Remove, once confirmed.
				window.Drive(new FormDriver().Answer(DialogResult.Yes), () => window.Field<Button>("removeDefectAttachmentButton").PerformClick());
				Assert.Empty(window.Ids("defectAttachmentsListView"));
				Assert.Empty(defects.GetByDefectId(id).GetAttachments().Tables[0].Rows);
			}
		}

		private static T Get<T>(object target, Type type, string field)
		{
			return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>Fills the attachment dialog that open shows (file stored in the database) and saves it.</summary>
		private static void Attachment(MainWindow window, Action open, string file, string description)
		{
			FormDriver driver = new FormDriver();
			driver.Then(() =>
			{
				AddEditAttachmentForm f = FormDriver.Find<AddEditAttachmentForm>();
				FormDriver.Field<TextBox>(f, "fileTextBox").Text = file;
				FormDriver.Field<TextBox>(f, "descriptionTextBox").Text = description;
				FormDriver.Field<CheckBox>(f, "storeInDBCheckBox").Checked = true;
				FormDriver.Click(f, "okButton");
			});
			window.Drive(driver, open);
		}

		/// <summary>The DefectId column of the report that open shows.</summary>
		private static string[] Report(MainWindow window, Action open)
		{
			string[] ids = null;
			FormDriver driver = new FormDriver();
			driver.Then(() =>
			{
				ReportsForm report = FormDriver.Find<ReportsForm>();
				ListView rows = FormDriver.Field<ListView>(FormDriver.Field<CrystalReportViewer>(report, "reportViewer"), "rowsListView");
				int column = rows.Columns.Cast<ColumnHeader>().Single(c => c.Text == "DefectId").Index;
				ids = rows.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
				report.Close();
			});
			window.Drive(driver, open);
			return ids;
		}

		private static void Invoke(object target, Type type, string method, params object[] args)
		{
			type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
			Application.DoEvents();
		}

		private static int Selected(MainWindow window)
		{
			return (int)window.Field<ListView>("defectsListView").SelectedItems.Cast<ListViewItem>().Single().Tag;
		}

		/// <summary>Names the defect in the defect dialog that open shows, and saves it.</summary>
		private static void Rename(MainWindow window, string name, Action open)
		{
			FormDriver driver = new FormDriver();
			driver.Then(() => { AddEditDefectForm f = FormDriver.Find<AddEditDefectForm>(); FormDriver.Field<TextBox>(f, "nameTextBox").Text = name; FormDriver.Click(f, "okButton"); });
			window.Drive(driver, open);
		}
	}
}
