/*
 * Drives the application's add and edit dialogs end to end against the test database and checks
 * what each one saves, using the data layer classes. In each test a form is built, and the Ok
 * helper gives a FormDriver the message box answers plus a step that fills controls and clicks OK;
 * the dialog must then close with OK. The texts of the message boxes the driver recorded are
 * compared afterwards. Controls are looked up by their field name strings. Saved rows are read
 * back by id, and several fields are compared at once as object arrays.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class EditDialogTests
	{
		/// <summary>
		/// Expected value of date fields the dialogs leave blank, such as a new project's DueDate
		/// or a new defect's DateFixed.
		/// </summary>
		private static readonly DateTime NoDate = new DateTime(1753, 1, 1);
		/// <summary>
		/// Text of the prompt shown when OK is pressed on a record that was changed in the database
		/// after the dialog loaded it. No keeps the dialog open and Yes saves over the other
		/// change.
		/// </summary>
		private const string Stale = "Record Has Been Changed: It appears that another user has modified this record.  Do you want to overwrite their changes?";

		/// <summary>
		/// xUnit builds a new instance for every test, so TestDatabase.Use runs before each one.
		/// </summary>
		public EditDialogTests()
		{
			TestDatabase.Use();
		}

		/// <summary>Shows the dialog, runs fill, clicks OK (answering message boxes) and expects OK.</summary>
		private static FormDriver Ok(Form form, Action fill, params DialogResult[] answers)
		{
			FormDriver driver = new FormDriver();
			// Answers are given in the order the message boxes appear; the defect and feature
			// tests pass No and then Yes for two stale prompts.
			foreach (DialogResult answer in answers)
				driver.Answer(answer);
			// fill runs while the form is shown, so it may click OK itself to test refusals before
			// this final click.
			Assert.Equal(DialogResult.OK, driver.Then(delegate { fill(); FormDriver.Click(form, "okButton"); }).Run(form));
			return driver;
		}

		private static Control Get(Form form, string name)
		{
			return FormDriver.Field<Control>(form, name);
		}

		private static void Set(Form form, string name, object value)
		{
			Control control = Get(form, name);
			// ComboBoxes are set by SelectedValue, so callers pass an id rather than display text.
			// NumericUpDown goes through Convert.ToDecimal so int arguments work. Every other
			// control, rich text boxes included, gets its Text, and a value that is not a string
			// throws InvalidCastException there.
			if (control is ComboBox)
				((ComboBox)control).SelectedValue = value;
			else if (control is NumericUpDown)
				((NumericUpDown)control).Value = Convert.ToDecimal(value);
			else if (control is CheckBox)
				((CheckBox)control).Checked = (bool)value;
			else
				control.Text = (string)value;
		}

		/// <summary>Clicks OK and checks that a refusal or "No" left the dialog open.</summary>
		private static void OkStaysOpen(Form form)
		{
			FormDriver.Click(form, "okButton");
			// None means the click did not close the form, as happens when validation refuses or a
			// prompt is answered No.
			Assert.Equal(DialogResult.None, form.DialogResult);
		}

		[Fact]
		public void InputBoxReturnsTypedTextOrDefaultOnCancel()
		{
			string text = null;
			FormDriver driver = new FormDriver().Then(delegate
			{
				SingleInputForm form = FormDriver.Find<SingleInputForm>();
				FormDriver.Field<TextBox>(form, "inputTextBox").Text = "Typed";
				FormDriver.Click(form, "okButton");
			});
			// The step runs while InputBox shows its dialog; the returned result and the out text
			// are checked after it closes.
			Assert.Equal(DialogResult.OK, driver.Run(() => UIUtils.InputBox("Title", "Header", "Name:", "Default", out text)));
			Assert.Equal("Typed", text);

			driver = new FormDriver().Then(delegate
			{
				SingleInputForm form = FormDriver.Find<SingleInputForm>();
				FormDriver.Field<TextBox>(form, "inputTextBox").Text = "Typed";
				FormDriver.Click(form, "cancelButton");
			});
			// Cancel discards the typed text and hands back the default.
			Assert.Equal(DialogResult.Cancel, driver.Run(() => UIUtils.InputBox("Title", "Header", "Name:", "Default", out text)));
			Assert.Equal("Default", text);
		}

		[Fact]
		public void ProjectDialogAddsUnderTheDefaultParentAndEditsTheStoredProject()
		{
			int parentId = DataLayerTests.AddProject("Dialog parent");
			AddEditProjectForm form = new AddEditProjectForm();
			form.DefaultParentId = parentId;
			FormDriver driver = Ok(form, delegate
			{
				// Clicking OK with the name still empty must be refused with the single Name
				// Required message checked below.
				OkStaysOpen(form);
				Set(form, "nameTextBox", "Dialog child");
				Set(form, "descriptionTextBox", "Made in the dialog");
			});
			Assert.Equal(new[] { "Name Required: Please enter a name for the project." }, driver.MessageBoxes);
			Projects projects = new Projects();
			// The new id is found by name in the full project set, and Single fails if that name
			// is missing or duplicated.
			int id = (int)projects.GetAllDataSet().Tables[0].Select("Name = 'Dialog child'").Single()["ProjectId"];
			Project project = projects.GetByProjectId(id);
			// A new project takes the default parent, is active, starts today and has no due date.
			Assert.Equal(new object[] { parentId, "Made in the dialog", true, DateTime.Today, NoDate },
				new object[] { project.ParentId, project.Description, project.IsActive, project.StartDate, project.DueDate });

			// Neither the project nor one below it can become its parent.
			int belowId = DataLayerTests.AddProject("Dialog grandchild", id);
			form = new AddEditProjectForm(id);
			Ok(form, delegate
			{
				Assert.Equal("Dialog child", Get(form, "nameTextBox").Text);
				Assert.Equal("Made in the dialog", Get(form, "descriptionTextBox").Text);
				ComboBox parents = (ComboBox)Get(form, "parentComboBox");
				Assert.Equal(parentId, parents.SelectedValue);
				// Searches the combo's DataTable rather than its items, using an in-list of both
				// ids built into the filter string.
				Assert.Empty(((DataTable)parents.DataSource).Select("ProjectId in (" + id + ", " + belowId + ")"));
				// Parent 0 is saved as ParentId 0, which is what the check after the dialog
				// expects for a top-level project.
				Set(form, "parentComboBox", 0);
				Set(form, "nameTextBox", "Dialog top");
				Set(form, "activeCheckBox", false);
			});
			project = projects.GetByProjectId(id);
			Assert.Equal(new object[] { 0, "Dialog top", false, DateTime.Today, NoDate },
				new object[] { project.ParentId, project.Name, project.IsActive, project.StartDate, project.DueDate });
		}

		[Fact]
		public void DefectDialogAddsWithTheUsersDefaultsAndOverwritesAChangedRowOnlyWhenTold()
		{
			int projectId = DataLayerTests.AddProject("Dialog defects");
			User robin = new User();
			robin.FirstName = robin.LoginId = "Robin";
			robin.LastName = robin.Email = "";
			robin.IsActive = true;
			robin.SecurityRoleId = 2;
			int assigneeId = new Users().AddUser(robin);
			// Sets status 2, priority 3, severity 4 and build 1.2 on the signed-in user's
			// defaults, and the new defect must pick these up.
			DefaultSettingsOf(2, 3, 4).BuildNumber = "1.2";
			AddEditDefectForm form = new AddEditDefectForm();
			form.DefaultProjectId = projectId;
			Ok(form, delegate
			{
				Set(form, "nameTextBox", "Crash on print");
				Set(form, "assignedToComboBox", assigneeId);
				Set(form, "estimatedNumericUpDown", 3);
				Set(form, "estimatedUnitComboBox", 2);
				Set(form, "reproduceRichTextBox", "Print twice");
			});
			Defects defects = new Defects();
			Defect defect = defects.GetByDefectId(form.NewDefectId);
			// Creator and reporter are expected as 1 and DateFixed as blank. The estimate of 3
			// comes back as a float with unit 2, and the description is empty because only the
			// reproduce box was filled.
			Assert.Equal(new object[] { "Crash on print", projectId, 1, 1, assigneeId, 2, 3, 4, "1.2", DateTime.Today, NoDate, 3F, 2, "" },
				new object[] { defect.Name, defect.ProjectId, defect.CreatorId, defect.ReportedById, defect.AssignedToId, defect.StatusTypeId, defect.PriorityTypeId,
					defect.SeverityTypeId, defect.BuildNumber, defect.DateFound, defect.DateFixed, defect.EstimatedDuration, defect.DurationUnitTypeId, defect.Description });
			// Reproduction steps are saved as RTF markup, so only the prefix and the typed words
			// are checked.
			Assert.StartsWith("{\\rtf", defect.ReplicationProcedures);
			Assert.Contains("Print twice", defect.ReplicationProcedures);

			form = new AddEditDefectForm(defect.DefectId);
			FormDriver driver = Ok(form, delegate
			{
				Assert.Equal("Crash on print", Get(form, "nameTextBox").Text);
				Set(form, "nameTextBox", "Crash on every print");
				// Saving the row through the data layer while the dialog is open makes the
				// dialog's copy stale.
				defects.UpdateDefect(defects.GetByDefectId(defect.DefectId), false);
				// The first stale prompt is answered No, so the dialog stays open and the stored
				// name is unchanged. The final OK from Ok gets Yes and overwrites it.
				OkStaysOpen(form);
				Assert.Equal("Crash on print", defects.GetByDefectId(defect.DefectId).Name);
			}, DialogResult.No, DialogResult.Yes);
			Assert.Equal(new[] { Stale, Stale }, driver.MessageBoxes);
			Assert.Equal("Crash on every print", defects.GetByDefectId(defect.DefectId).Name);
		}

		/// <summary>The signed-in user's defaults for new defects and features.</summary>
		private static DefaultSettings DefaultSettingsOf(int statusId, int priorityId, int severityId)
		{
			// Edits the settings object kept under CurrentUser in the AppDomain in place. Nothing
			// restores the old values, so tests that run later in the same domain see them too.
			DefaultSettings defaults = ((User)AppDomain.CurrentDomain.GetData("CurrentUser")).Settings.DefaultSettings;
			defaults.StatusTypeId = statusId;
			defaults.PriorityTypeId = priorityId;
			defaults.SeverityTypeId = severityId;
			return defaults;
		}

		[Fact]
		public void FeatureDialogAddsWithTheUsersDefaultsAndOverwritesAChangedRowOnlyWhenTold()
		{
			int projectId = DataLayerTests.AddProject("Dialog features");
			// Features take status 3 and priority 1 from the defaults; the severity argument
			// appears in none of the checked fields.
			DefaultSettingsOf(3, 1, 0);
			AddEditFeatureForm form = new AddEditFeatureForm();
			form.DefaultProjectId = projectId;
			Ok(form, delegate
			{
				Set(form, "nameTextBox", "Export to CSV");
				Set(form, "percentCompleteNumericUpDown", 40);
				Set(form, "plannedBuildTextBox", "2.0");
				// The completion date is given a value and marked checked, and the test expects
				// that exact date back.
				DateTimePicker completion = (DateTimePicker)Get(form, "completionDateDatePicker");
				completion.Value = new DateTime(2026, 5, 4);
				completion.Checked = true;
				Set(form, "descriptionRichTextBox", "Comma separated");
			});
			Features features = new Features();
			Feature feature = features.GetByFeatureId(form.NewFeatureId);
			// Percent complete comes back as a byte. StartDate is today and DueDate is blank,
			// while the completion date is the one set in the picker.
			Assert.Equal(new object[] { "Export to CSV", projectId, 1, 1, 3, 1, (byte)40, "2.0", DateTime.Today, NoDate, new DateTime(2026, 5, 4), "" },
				new object[] { feature.Name, feature.ProjectId, feature.CreatorId, feature.RequestedById, feature.StatusTypeId, feature.PriorityTypeId,
					feature.PercentComplete, feature.PlannedBuildNumber, feature.StartDate, feature.DueDate, feature.CompletionDate, feature.Notes });
			Assert.Contains("Comma separated", feature.Description);

			form = new AddEditFeatureForm(feature.FeatureId);
			FormDriver driver = Ok(form, delegate
			{
				Assert.Equal(40m, ((NumericUpDown)Get(form, "percentCompleteNumericUpDown")).Value);
				Set(form, "percentCompleteNumericUpDown", 60);
				// This repeats the stale check from the defect test. An update made outside the
				// dialog is followed by a No that keeps 40 stored, and then a Yes that stores 60.
				features.UpdateFeature(features.GetByFeatureId(feature.FeatureId), false);
				OkStaysOpen(form);
				Assert.Equal((byte)40, features.GetByFeatureId(feature.FeatureId).PercentComplete);
			}, DialogResult.No, DialogResult.Yes);
			Assert.Equal(new[] { Stale, Stale }, driver.MessageBoxes);
			Assert.Equal((byte)60, features.GetByFeatureId(feature.FeatureId).PercentComplete);
		}

		private static DataRow Only(DataSet attachments)
		{
			// Single throws unless the first table in the set holds exactly one row.
			return attachments.Tables[0].Rows.Cast<DataRow>().Single();
		}

		[Fact]
		public void AttachmentDialogStoresOrLinksFilesAndEditsThem()
		{
			// Two temp files with different bytes let the test tell a stored copy from a fresh
			// read of either file.
			string file = Path.GetTempFileName(), other = Path.GetTempFileName();
			File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
			File.WriteAllBytes(other, new byte[] { 4, 5 });
			int projectId = DataLayerTests.AddProject("Dialog attachments");
			Defects defects = new Defects();
			Defect defect = defects.GetByDefectId(defects.AddDefect(DataLayerTests.NewDefect(projectId, "With a file")));

			// A defect's file stored in the database; a missing file is refused first.
			AddEditAttachmentForm form = new AddEditAttachmentForm(defect);
			FormDriver driver = Ok(form, delegate
			{
				// The ".gone" suffix gives a path with no file, and the OK click that follows must
				// leave the dialog open.
				Set(form, "fileTextBox", file + ".gone");
				OkStaysOpen(form);
				Set(form, "fileTextBox", file);
				Set(form, "descriptionTextBox", "log");
			});
			Assert.Equal(new[] { "File Not Found: The file '" + file + ".gone' could not be found." }, driver.MessageBoxes);
			Attachments attachments = new Attachments();
			Attachment stored = attachments.GetByAttachmentId((int)Only(defect.GetAttachments())["AttachmentId"]);
			// A stored attachment keeps only the file name, belongs to the defect and was created
			// by user 1.
			Assert.Equal(new object[] { Path.GetFileName(file), "log", true, AttachmentSourceTypes.Defect, defect.DefectId, 1 },
				new object[] { stored.FileName, stored.Description, stored.StoreInDB, stored.SourceType, stored.SourceId, stored.CreatedById });
			Assert.Equal(new byte[] { 1, 2, 3 }, stored.FileData);

			// Editing the description keeps the stored bytes though the file has changed since.
			File.WriteAllBytes(file, new byte[] { 9 });
			form = new AddEditAttachmentForm(stored);
			Ok(form, delegate { Set(form, "descriptionTextBox", "trace"); });
			stored = attachments.GetByAttachmentId(stored.AttachmentId);
			Assert.Equal("trace", stored.Description);
			Assert.Equal(new byte[] { 1, 2, 3 }, stored.FileData);
			form = new AddEditAttachmentForm(stored);
			// Turning off database storage turns the attachment into a link. FullPath then holds
			// the path and FileData becomes DBNull.
			Ok(form, delegate { Set(form, "storeInDBCheckBox", false); });
			DataRow linked = Only(defect.GetAttachments());
			Assert.Equal(new object[] { file, false, DBNull.Value }, new object[] { linked["FullPath"], linked["StoreInDB"], linked["FileData"] });

			// A feature's file linked by its path, then another file picked and stored.
			Features features = new Features();
			Feature feature = features.GetByFeatureId(features.AddFeature(DataLayerTests.NewFeature(projectId, "With a link")));
			form = new AddEditAttachmentForm(feature);
			Ok(form, delegate
			{
				Set(form, "fileTextBox", file);
				Set(form, "storeInDBCheckBox", false);
			});
			linked = Only(feature.GetAttachments());
			Assert.Equal(new object[] { file, Path.GetFileName(file), false, DBNull.Value, (int)AttachmentSourceTypes.Feature, feature.FeatureId },
				new object[] { linked["FullPath"], linked["FileName"], linked["StoreInDB"], linked["FileData"], Convert.ToInt32(linked["SourceType"]), linked["SourceId"] });
			// Moving the link to the other file with storage turned on reads that file's two bytes
			// and replaces the path and the name.
			form = new AddEditAttachmentForm(attachments.GetByAttachmentId((int)linked["AttachmentId"]));
			Ok(form, delegate
			{
				Set(form, "fileTextBox", other);
				Set(form, "storeInDBCheckBox", true);
			});
			stored = attachments.GetByAttachmentId((int)linked["AttachmentId"]);
			Assert.Equal(new object[] { other, Path.GetFileName(other), true }, new object[] { stored.FullPath, stored.FileName, stored.StoreInDB });
			Assert.Equal(new byte[] { 4, 5 }, stored.FileData);
			File.Delete(file);
			File.Delete(other);
		}
	}
}
