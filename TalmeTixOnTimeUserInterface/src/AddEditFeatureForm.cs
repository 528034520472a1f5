/*
 * Edits one feature record in a modal dialog. Load takes the current user from the app domain's
 * "CurrentUser" slot, fills the lists from data-layer tables, then either builds defaults for a
 * new feature or fetches the stored one, and copies its fields into the controls. OK validates the
 * name, copies the controls back into the same object, then adds or updates it. On a conflict it
 * asks before overwriting. Closed writes the window size back into the user settings read in Load,
 * so Load must have run first. The dialog result becomes OK only after a successful save.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;
	using TalmeTix.OnTime.Settings;

	/// <summary>
	/// Adds a feature, or edits one when given its id; OK means it was saved.
	/// </summary>
	public class AddEditFeatureForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label projectLabel;
		private System.Windows.Forms.ComboBox projectComboBox;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.ComboBox statusComboBox;
		private System.Windows.Forms.Label requestedByLabel;
		private System.Windows.Forms.ComboBox requestedByComboBox;
		private System.Windows.Forms.Label priorityLabel;
		private System.Windows.Forms.ComboBox priorityComboBox;
		private System.Windows.Forms.Label assignedToLabel;
		private System.Windows.Forms.ComboBox assignedToComboBox;
		private System.Windows.Forms.Label plannedBuildLabel;
		private System.Windows.Forms.TextBox plannedBuildTextBox;
		private System.Windows.Forms.Label startDateLabel;
		private System.Windows.Forms.DateTimePicker startDateDatePicker;
		private System.Windows.Forms.Label dueDateLabel;
		private System.Windows.Forms.DateTimePicker dueDateDatePicker;
		private System.Windows.Forms.Label completionDateLabel;
		private System.Windows.Forms.DateTimePicker completionDateDatePicker;
		private System.Windows.Forms.Label percentCompleteLabel;
		private System.Windows.Forms.NumericUpDown percentCompleteNumericUpDown;
		private System.Windows.Forms.Label estimatedLabel;
		private System.Windows.Forms.NumericUpDown estimatedNumericUpDown;
		private System.Windows.Forms.ComboBox estimatedUnitComboBox;
		private System.Windows.Forms.Label actualLabel;
		private System.Windows.Forms.NumericUpDown actualNumericUpDown;
		private System.Windows.Forms.ComboBox actualUnitComboBox;
		private System.Windows.Forms.TabControl textTabControl;
		private System.Windows.Forms.TabPage descriptionTabPage;
		private TalmeTix.WinControls.RichTextBoxWithToolbar descriptionRichTextBox;
		private System.Windows.Forms.TabPage notesTabPage;
		private TalmeTix.WinControls.RichTextBoxWithToolbar notesRichTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A FeatureId of zero means "new" everywhere in this form. Load replaces this object when
		/// the id is non-zero, and OK saves whichever object is held here.
		/// </summary>
		private Feature feature = new Feature();
		/// <summary>
		/// Used only for new features. It stays 0 if the setter is never called.
		/// </summary>
		private int defaultProjectId;
		/// <summary>
		/// Set in Load and read again in Closed.
		/// </summary>
		private User currentUser;

		public AddEditFeatureForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Passing 0 behaves like the parameterless constructor, because Load treats id 0 as a new
		/// feature.
		/// </summary>
		public AddEditFeatureForm(int featureId) : this()
		{
			feature.FeatureId = featureId;
		}

		/// <summary>
		/// The project a new feature starts in.
		/// </summary>
		public int DefaultProjectId
		{
			set{defaultProjectId = value;}
		}

		/// <summary>
		/// The id of the feature once it is saved.
		/// </summary>
		public int NewFeatureId
		{
			// After an add, this is the id AddFeature placed on the feature. After an edit, it is
			// the id that was passed in.
			get{return feature.FeatureId;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.projectLabel = new System.Windows.Forms.Label();
			this.projectComboBox = new System.Windows.Forms.ComboBox();
			this.statusLabel = new System.Windows.Forms.Label();
			this.statusComboBox = new System.Windows.Forms.ComboBox();
			this.requestedByLabel = new System.Windows.Forms.Label();
			this.requestedByComboBox = new System.Windows.Forms.ComboBox();
			this.priorityLabel = new System.Windows.Forms.Label();
			this.priorityComboBox = new System.Windows.Forms.ComboBox();
			this.assignedToLabel = new System.Windows.Forms.Label();
			this.assignedToComboBox = new System.Windows.Forms.ComboBox();
			this.plannedBuildLabel = new System.Windows.Forms.Label();
			this.plannedBuildTextBox = new System.Windows.Forms.TextBox();
			this.startDateLabel = new System.Windows.Forms.Label();
			this.startDateDatePicker = new System.Windows.Forms.DateTimePicker();
			this.dueDateLabel = new System.Windows.Forms.Label();
			this.dueDateDatePicker = new System.Windows.Forms.DateTimePicker();
			this.completionDateLabel = new System.Windows.Forms.Label();
			this.completionDateDatePicker = new System.Windows.Forms.DateTimePicker();
			this.percentCompleteLabel = new System.Windows.Forms.Label();
			this.percentCompleteNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.estimatedLabel = new System.Windows.Forms.Label();
			this.estimatedNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.estimatedUnitComboBox = new System.Windows.Forms.ComboBox();
			this.actualLabel = new System.Windows.Forms.Label();
			this.actualNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.actualUnitComboBox = new System.Windows.Forms.ComboBox();
			this.textTabControl = new System.Windows.Forms.TabControl();
			this.descriptionTabPage = new System.Windows.Forms.TabPage();
			this.descriptionRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.notesTabPage = new System.Windows.Forms.TabPage();
			this.notesRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.textTabControl.SuspendLayout();
			this.descriptionTabPage.SuspendLayout();
			this.notesTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(12, 15);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(88, 16);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(100, 12);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(488, 20);
			this.nameTextBox.TabIndex = 1;
			// 
			// projectLabel
			// 
			this.projectLabel.Location = new System.Drawing.Point(12, 41);
			this.projectLabel.Name = "projectLabel";
			this.projectLabel.Size = new System.Drawing.Size(88, 16);
			this.projectLabel.TabIndex = 2;
			this.projectLabel.Text = "Project:";
			// 
			// projectComboBox
			// 
			this.projectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.projectComboBox.Location = new System.Drawing.Point(100, 38);
			this.projectComboBox.Name = "projectComboBox";
			this.projectComboBox.Size = new System.Drawing.Size(180, 21);
			this.projectComboBox.TabIndex = 3;
			// 
			// statusLabel
			// 
			this.statusLabel.Location = new System.Drawing.Point(300, 41);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(88, 16);
			this.statusLabel.TabIndex = 4;
			this.statusLabel.Text = "Status:";
			// 
			// statusComboBox
			// 
			this.statusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.statusComboBox.Location = new System.Drawing.Point(388, 38);
			this.statusComboBox.Name = "statusComboBox";
			this.statusComboBox.Size = new System.Drawing.Size(200, 21);
			this.statusComboBox.TabIndex = 5;
			// 
			// requestedByLabel
			// 
			this.requestedByLabel.Location = new System.Drawing.Point(12, 67);
			this.requestedByLabel.Name = "requestedByLabel";
			this.requestedByLabel.Size = new System.Drawing.Size(88, 16);
			this.requestedByLabel.TabIndex = 6;
			this.requestedByLabel.Text = "Requested By:";
			// 
			// requestedByComboBox
			// 
			this.requestedByComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.requestedByComboBox.Location = new System.Drawing.Point(100, 64);
			this.requestedByComboBox.Name = "requestedByComboBox";
			this.requestedByComboBox.Size = new System.Drawing.Size(180, 21);
			this.requestedByComboBox.TabIndex = 7;
			// 
			// priorityLabel
			// 
			this.priorityLabel.Location = new System.Drawing.Point(300, 67);
			this.priorityLabel.Name = "priorityLabel";
			this.priorityLabel.Size = new System.Drawing.Size(88, 16);
			this.priorityLabel.TabIndex = 8;
			this.priorityLabel.Text = "Priority:";
			// 
			// priorityComboBox
			// 
			this.priorityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.priorityComboBox.Location = new System.Drawing.Point(388, 64);
			this.priorityComboBox.Name = "priorityComboBox";
			this.priorityComboBox.Size = new System.Drawing.Size(200, 21);
			this.priorityComboBox.TabIndex = 9;
			// 
			// assignedToLabel
			// 
			this.assignedToLabel.Location = new System.Drawing.Point(12, 93);
			this.assignedToLabel.Name = "assignedToLabel";
			this.assignedToLabel.Size = new System.Drawing.Size(88, 16);
			this.assignedToLabel.TabIndex = 10;
			this.assignedToLabel.Text = "Assigned To:";
			// 
			// assignedToComboBox
			// 
			this.assignedToComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.assignedToComboBox.Location = new System.Drawing.Point(100, 90);
			this.assignedToComboBox.Name = "assignedToComboBox";
			this.assignedToComboBox.Size = new System.Drawing.Size(180, 21);
			this.assignedToComboBox.TabIndex = 11;
			// 
			// plannedBuildLabel
			// 
			this.plannedBuildLabel.Location = new System.Drawing.Point(300, 93);
			this.plannedBuildLabel.Name = "plannedBuildLabel";
			this.plannedBuildLabel.Size = new System.Drawing.Size(88, 16);
			this.plannedBuildLabel.TabIndex = 12;
			this.plannedBuildLabel.Text = "Planned Build:";
			// 
			// plannedBuildTextBox
			// 
			this.plannedBuildTextBox.Location = new System.Drawing.Point(388, 90);
			this.plannedBuildTextBox.Name = "plannedBuildTextBox";
			this.plannedBuildTextBox.Size = new System.Drawing.Size(200, 20);
			this.plannedBuildTextBox.TabIndex = 13;
			// 
			// startDateLabel
			// 
			this.startDateLabel.Location = new System.Drawing.Point(12, 119);
			this.startDateLabel.Name = "startDateLabel";
			this.startDateLabel.Size = new System.Drawing.Size(88, 16);
			this.startDateLabel.TabIndex = 14;
			this.startDateLabel.Text = "Start Date:";
			// 
			// startDateDatePicker
			// 
			this.startDateDatePicker.Location = new System.Drawing.Point(100, 116);
			this.startDateDatePicker.Name = "startDateDatePicker";
			this.startDateDatePicker.ShowCheckBox = true;
			this.startDateDatePicker.Size = new System.Drawing.Size(180, 20);
			this.startDateDatePicker.TabIndex = 15;
			// 
			// dueDateLabel
			// 
			this.dueDateLabel.Location = new System.Drawing.Point(300, 119);
			this.dueDateLabel.Name = "dueDateLabel";
			this.dueDateLabel.Size = new System.Drawing.Size(88, 16);
			this.dueDateLabel.TabIndex = 16;
			this.dueDateLabel.Text = "Due Date:";
			// 
			// dueDateDatePicker
			// 
			this.dueDateDatePicker.Location = new System.Drawing.Point(388, 116);
			this.dueDateDatePicker.Name = "dueDateDatePicker";
			this.dueDateDatePicker.ShowCheckBox = true;
			this.dueDateDatePicker.Size = new System.Drawing.Size(200, 20);
			this.dueDateDatePicker.TabIndex = 17;
			// 
			// completionDateLabel
			// 
			this.completionDateLabel.Location = new System.Drawing.Point(12, 145);
			this.completionDateLabel.Name = "completionDateLabel";
			this.completionDateLabel.Size = new System.Drawing.Size(88, 16);
			this.completionDateLabel.TabIndex = 18;
			this.completionDateLabel.Text = "Completed:";
			// 
			// completionDateDatePicker
			// 
			this.completionDateDatePicker.Location = new System.Drawing.Point(100, 142);
			this.completionDateDatePicker.Name = "completionDateDatePicker";
			this.completionDateDatePicker.ShowCheckBox = true;
			this.completionDateDatePicker.Size = new System.Drawing.Size(180, 20);
			this.completionDateDatePicker.TabIndex = 19;
			// 
			// percentCompleteLabel
			// 
			this.percentCompleteLabel.Location = new System.Drawing.Point(300, 145);
			this.percentCompleteLabel.Name = "percentCompleteLabel";
			this.percentCompleteLabel.Size = new System.Drawing.Size(88, 16);
			this.percentCompleteLabel.TabIndex = 20;
			this.percentCompleteLabel.Text = "% Complete:";
			// 
			// percentCompleteNumericUpDown
			// 
			this.percentCompleteNumericUpDown.Location = new System.Drawing.Point(388, 142);
			this.percentCompleteNumericUpDown.Maximum = new decimal(new int[] {
				100,
				0,
				0,
				0});
			this.percentCompleteNumericUpDown.Name = "percentCompleteNumericUpDown";
			this.percentCompleteNumericUpDown.Size = new System.Drawing.Size(80, 20);
			this.percentCompleteNumericUpDown.TabIndex = 21;
			// 
			// estimatedLabel
			// 
			this.estimatedLabel.Location = new System.Drawing.Point(12, 171);
			this.estimatedLabel.Name = "estimatedLabel";
			this.estimatedLabel.Size = new System.Drawing.Size(88, 16);
			this.estimatedLabel.TabIndex = 22;
			this.estimatedLabel.Text = "Estimated:";
			// 
			// estimatedNumericUpDown
			// 
			this.estimatedNumericUpDown.DecimalPlaces = 2;
			this.estimatedNumericUpDown.Location = new System.Drawing.Point(100, 168);
			this.estimatedNumericUpDown.Maximum = new decimal(new int[] {
				100000,
				0,
				0,
				0});
			this.estimatedNumericUpDown.Name = "estimatedNumericUpDown";
			this.estimatedNumericUpDown.Size = new System.Drawing.Size(80, 20);
			this.estimatedNumericUpDown.TabIndex = 23;
			// 
			// estimatedUnitComboBox
			// 
			this.estimatedUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.estimatedUnitComboBox.Location = new System.Drawing.Point(184, 168);
			this.estimatedUnitComboBox.Name = "estimatedUnitComboBox";
			this.estimatedUnitComboBox.Size = new System.Drawing.Size(96, 21);
			this.estimatedUnitComboBox.TabIndex = 24;
			// 
			// actualLabel
			// 
			this.actualLabel.Location = new System.Drawing.Point(300, 171);
			this.actualLabel.Name = "actualLabel";
			this.actualLabel.Size = new System.Drawing.Size(88, 16);
			this.actualLabel.TabIndex = 25;
			this.actualLabel.Text = "Actual:";
			// 
			// actualNumericUpDown
			// 
			this.actualNumericUpDown.DecimalPlaces = 2;
			this.actualNumericUpDown.Location = new System.Drawing.Point(388, 168);
			this.actualNumericUpDown.Maximum = new decimal(new int[] {
				100000,
				0,
				0,
				0});
			this.actualNumericUpDown.Name = "actualNumericUpDown";
			this.actualNumericUpDown.Size = new System.Drawing.Size(80, 20);
			this.actualNumericUpDown.TabIndex = 26;
			// 
			// actualUnitComboBox
			// 
			this.actualUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.actualUnitComboBox.Location = new System.Drawing.Point(472, 168);
			this.actualUnitComboBox.Name = "actualUnitComboBox";
			this.actualUnitComboBox.Size = new System.Drawing.Size(116, 21);
			this.actualUnitComboBox.TabIndex = 27;
			// 
			// textTabControl
			// 
			this.textTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textTabControl.Controls.Add(this.descriptionTabPage);
			this.textTabControl.Controls.Add(this.notesTabPage);
			this.textTabControl.Location = new System.Drawing.Point(12, 200);
			this.textTabControl.Name = "textTabControl";
			this.textTabControl.SelectedIndex = 0;
			this.textTabControl.Size = new System.Drawing.Size(576, 276);
			this.textTabControl.TabIndex = 28;
			// 
			// descriptionTabPage
			// 
			this.descriptionTabPage.Controls.Add(this.descriptionRichTextBox);
			this.descriptionTabPage.Name = "descriptionTabPage";
			this.descriptionTabPage.Size = new System.Drawing.Size(568, 250);
			this.descriptionTabPage.Text = "Description";
			// 
			// descriptionRichTextBox
			// 
			this.descriptionRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.descriptionRichTextBox.Name = "descriptionRichTextBox";
			this.descriptionRichTextBox.ReadOnly = false;
			this.descriptionRichTextBox.Size = new System.Drawing.Size(568, 250);
			// 
			// notesTabPage
			// 
			this.notesTabPage.Controls.Add(this.notesRichTextBox);
			this.notesTabPage.Name = "notesTabPage";
			this.notesTabPage.Size = new System.Drawing.Size(568, 250);
			this.notesTabPage.Text = "Notes";
			// 
			// notesRichTextBox
			// 
			this.notesRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.notesRichTextBox.Name = "notesRichTextBox";
			this.notesRichTextBox.ReadOnly = false;
			this.notesRichTextBox.Size = new System.Drawing.Size(568, 250);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(432, 486);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 29;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(513, 486);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 30;
			this.cancelButton.Text = "&Cancel";
			// 
			// AddEditFeatureForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(600, 519);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.textTabControl);
			this.Controls.Add(this.actualUnitComboBox);
			this.Controls.Add(this.actualNumericUpDown);
			this.Controls.Add(this.actualLabel);
			this.Controls.Add(this.estimatedUnitComboBox);
			this.Controls.Add(this.estimatedNumericUpDown);
			this.Controls.Add(this.estimatedLabel);
			this.Controls.Add(this.percentCompleteNumericUpDown);
			this.Controls.Add(this.percentCompleteLabel);
			this.Controls.Add(this.completionDateDatePicker);
			this.Controls.Add(this.completionDateLabel);
			this.Controls.Add(this.dueDateDatePicker);
			this.Controls.Add(this.dueDateLabel);
			this.Controls.Add(this.startDateDatePicker);
			this.Controls.Add(this.startDateLabel);
			this.Controls.Add(this.plannedBuildTextBox);
			this.Controls.Add(this.plannedBuildLabel);
			this.Controls.Add(this.assignedToComboBox);
			this.Controls.Add(this.assignedToLabel);
			this.Controls.Add(this.priorityComboBox);
			this.Controls.Add(this.priorityLabel);
			this.Controls.Add(this.requestedByComboBox);
			this.Controls.Add(this.requestedByLabel);
			this.Controls.Add(this.statusComboBox);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.projectComboBox);
			this.Controls.Add(this.projectLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.nameLabel);
			this.MinimizeBox = false;
			this.Name = "AddEditFeatureForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Feature";
			this.Closed += new System.EventHandler(this.AddEditFeatureForm_Closed);
			this.Load += new System.EventHandler(this.AddEditFeatureForm_Load);
			this.textTabControl.ResumeLayout(false);
			this.descriptionTabPage.ResumeLayout(false);
			this.notesTabPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void AddEditFeatureForm_Load(object sender, System.EventArgs e)
		{
			// The slot must already hold a User. If it is empty, the next line throws a
			// NullReferenceException.
			currentUser = (User) AppDomain.CurrentDomain.GetData("CurrentUser");
			GenericWindowSettings ws = currentUser.Settings.WindowSettings.FeatureAddEdit;
			// A zero width or height means no size was saved.
			if (ws.SizeWidth != 0 && ws.SizeHeight != 0)
			{
				this.Size = new Size(ws.SizeWidth, ws.SizeHeight);
			}

			// Each list gets its own table, as lists bound to one table share one selection.
			DataTable users = new Users().GetUserNames().Tables[0];
			// Loaded once. The actual-unit list gets a copy of this table so that it keeps its own
			// selection.
			DataTable units = new TimeUnitTypes().GetAllDataSet().Tables[0];
			EditUtils.FillList(projectComboBox, new Projects().GetAllDataSet().Tables[0], "ProjectId", null);
			// Only this list is given the "(none)" argument. Every other FillList call passes
			// null.
			EditUtils.FillList(requestedByComboBox, users, "UserId", "(none)");
			EditUtils.FillList(assignedToComboBox, users.Copy(), "UserId", null);
			EditUtils.FillList(statusComboBox, new StatusTypes().GetAllDataSet().Tables[0], "StatusTypeId", null);
			EditUtils.FillList(priorityComboBox, new PriorityTypes().GetAllDataSet().Tables[0], "PriorityTypeId", null);
			EditUtils.FillList(estimatedUnitComboBox, units, "TimeUnitTypeId", null);
			EditUtils.FillList(actualUnitComboBox, units.Copy(), "TimeUnitTypeId", null);

			// New feature: the start date is today, while the due and completion dates start at
			// DateTimePicker.MinDateTime. The text fields are set to empty strings before they are
			// assigned to Rtf below.
			if (feature.FeatureId == 0)
			{
				feature.ProjectId = defaultProjectId;
				feature.CreatorId = currentUser.UserId;
				feature.RequestedById = currentUser.UserId;
				feature.StatusTypeId = currentUser.Settings.DefaultSettings.StatusTypeId;
				feature.PriorityTypeId = currentUser.Settings.DefaultSettings.PriorityTypeId;
				feature.StartDate = DateTime.Today;
				feature.DueDate = DateTimePicker.MinDateTime;
				feature.CompletionDate = DateTimePicker.MinDateTime;
				feature.Description = feature.Notes = "";
			}
			else
			{
				// The fetched object keeps FeatureId non-zero, so OK takes the update path for it.
				feature = new Features().GetByFeatureId(feature.FeatureId);
			}
			nameTextBox.Text = feature.Name;
			EditUtils.Select(projectComboBox, feature.ProjectId);
			EditUtils.Select(requestedByComboBox, feature.RequestedById);
			EditUtils.Select(assignedToComboBox, feature.AssignedToId);
			EditUtils.Select(statusComboBox, feature.StatusTypeId);
			EditUtils.Select(priorityComboBox, feature.PriorityTypeId);
			plannedBuildTextBox.Text = feature.PlannedBuildNumber;
			EditUtils.SetDate(startDateDatePicker, feature.StartDate);
			EditUtils.SetDate(dueDateDatePicker, feature.DueDate);
			EditUtils.SetDate(completionDateDatePicker, feature.CompletionDate);
			// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
			// Those limits are 0..100 here and 0..100000 for the two durations below.
			percentCompleteNumericUpDown.Value = feature.PercentComplete;
			// The float becomes a decimal, and the control shows it to 2 decimal places.
			estimatedNumericUpDown.Value = (decimal) feature.EstimatedDuration;
			EditUtils.Select(estimatedUnitComboBox, feature.DurationUnitTypeId);
			actualNumericUpDown.Value = (decimal) feature.ActualDuration;
			EditUtils.Select(actualUnitComboBox, feature.ActualUnitTypeId);
			descriptionRichTextBox.Rtf = feature.Description;
			notesRichTextBox.Rtf = feature.Notes;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// A whitespace-only name is rejected. An accepted name is stored untrimmed on the next
			// line, so " Login " keeps its spaces.
			if (nameTextBox.Text.Trim() == "")
			{
				MessageBox.Show("Please enter a name for the feature.", "Name Required");
				return;
			}
			feature.Name = nameTextBox.Text;
			// Convert.ToInt32 turns a null SelectedValue into 0, so a list with no selection saves
			// 0.
			feature.ProjectId = Convert.ToInt32(projectComboBox.SelectedValue);
			feature.RequestedById = Convert.ToInt32(requestedByComboBox.SelectedValue);
			feature.AssignedToId = Convert.ToInt32(assignedToComboBox.SelectedValue);
			feature.StatusTypeId = Convert.ToInt32(statusComboBox.SelectedValue);
			feature.PriorityTypeId = Convert.ToInt32(priorityComboBox.SelectedValue);
			feature.PlannedBuildNumber = plannedBuildTextBox.Text;
			feature.StartDate = EditUtils.GetDate(startDateDatePicker);
			feature.DueDate = EditUtils.GetDate(dueDateDatePicker);
			feature.CompletionDate = EditUtils.GetDate(completionDateDatePicker);
			// The control's maximum of 100 keeps this within byte range.
			feature.PercentComplete = (byte) percentCompleteNumericUpDown.Value;
			// Decimal to float can lose precision, for example on values close to 100000 with two
			// decimals.
			feature.EstimatedDuration = (float) estimatedNumericUpDown.Value;
			feature.DurationUnitTypeId = Convert.ToInt32(estimatedUnitComboBox.SelectedValue);
			feature.ActualDuration = (float) actualNumericUpDown.Value;
			feature.ActualUnitTypeId = Convert.ToInt32(actualUnitComboBox.SelectedValue);
			feature.Description = EditUtils.GetRtf(descriptionRichTextBox);
			feature.Notes = EditUtils.GetRtf(notesRichTextBox);

			Features features = new Features();
			if (feature.FeatureId == 0)
			{
				// AddFeature sets the new id on the feature.
				features.AddFeature(feature);
			}
			else
			{
				try
				{
					// The first attempt passes false. The true overwrite is tried only after the
					// user agrees in the catch block below.
					features.UpdateFeature(feature, false);
				}
				catch (RecordNotUpdatedException)
				{
					// No leaves the dialog open with the edits.
					if (MessageBox.Show("It appears that another user has modified this record.  Do you want to overwrite their changes?", "Record Has Been Changed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
					{
						return;
					}
					// An exception from this second call is not caught here.
					features.UpdateFeature(feature, true);
				}
			}
			// Setting DialogResult closes the modal form. The OK button has no DialogResult of its
			// own, so an empty name or a "No" answer leaves the dialog open.
			this.DialogResult = DialogResult.OK;
		}

		private void AddEditFeatureForm_Closed(object sender, System.EventArgs e)
		{
			// Runs on every close, Cancel included, so the next Load restores this size.
			currentUser.Settings.WindowSettings.FeatureAddEdit.SizeWidth = this.Size.Width;
			currentUser.Settings.WindowSettings.FeatureAddEdit.SizeHeight = this.Size.Height;
		}
	}
}
