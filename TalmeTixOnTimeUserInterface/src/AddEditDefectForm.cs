/*
 * Dialog that creates or edits a Defect. The constructor records only the id, where 0 means a new
 * defect. Load reads the current user from AppDomain data, restores the saved window size and
 * fills the lookup lists. It then either fills a new defect with the user's defaults or loads the
 * existing one from Defects, and copies its fields into the controls. OK checks the name, copies
 * the controls back, and adds or updates the defect, prompting when another user has changed it.
 * Closed writes the window size back to the user's settings object. Both handlers use currentUser,
 * which Load sets, so Load must run first.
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
	/// Adds a defect, or edits one when given its id; OK means it was saved.
	/// </summary>
	public class AddEditDefectForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label projectLabel;
		private System.Windows.Forms.ComboBox projectComboBox;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.ComboBox statusComboBox;
		private System.Windows.Forms.Label reportedByLabel;
		private System.Windows.Forms.ComboBox reportedByComboBox;
		private System.Windows.Forms.Label priorityLabel;
		private System.Windows.Forms.ComboBox priorityComboBox;
		private System.Windows.Forms.Label assignedToLabel;
		private System.Windows.Forms.ComboBox assignedToComboBox;
		private System.Windows.Forms.Label severityLabel;
		private System.Windows.Forms.ComboBox severityComboBox;
		private System.Windows.Forms.Label dateFoundLabel;
		private System.Windows.Forms.DateTimePicker dateFoundDatePicker;
		private System.Windows.Forms.Label dateFixedLabel;
		private System.Windows.Forms.DateTimePicker dateFixedDatePicker;
		private System.Windows.Forms.Label buildLabel;
		private System.Windows.Forms.TextBox buildTextBox;
		private System.Windows.Forms.Label buildOfFixLabel;
		private System.Windows.Forms.TextBox buildOfFixTextBox;
		private System.Windows.Forms.Label estimatedLabel;
		private System.Windows.Forms.NumericUpDown estimatedNumericUpDown;
		private System.Windows.Forms.ComboBox estimatedUnitComboBox;
		private System.Windows.Forms.Label actualLabel;
		private System.Windows.Forms.NumericUpDown actualNumericUpDown;
		private System.Windows.Forms.ComboBox actualUnitComboBox;
		private System.Windows.Forms.TabControl textTabControl;
		private System.Windows.Forms.TabPage descriptionTabPage;
		private TalmeTix.WinControls.RichTextBoxWithToolbar descriptionRichTextBox;
		private System.Windows.Forms.TabPage reproduceTabPage;
		private TalmeTix.WinControls.RichTextBoxWithToolbar reproduceRichTextBox;
		private System.Windows.Forms.TabPage resolutionTabPage;
		private TalmeTix.WinControls.RichTextBoxWithToolbar resolutionRichTextBox;
		private System.Windows.Forms.TabPage notesTabPage;
		private TalmeTix.WinControls.RichTextBoxWithToolbar notesRichTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// DefectId 0 marks a new defect. For an existing defect, Load replaces this object with
		/// the one from the database.
		/// </summary>
		private Defect defect = new Defect();
		/// <summary>
		/// Used only for a new defect. It must be set before the form loads.
		/// </summary>
		private int defaultProjectId;
		/// <summary>
		/// Set in Load; okButton_Click and the Closed handler depend on it.
		/// </summary>
		private User currentUser;

		public AddEditDefectForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Only the id is kept here; the full record is loaded in Load.
		/// </summary>
		public AddEditDefectForm(int defectId) : this()
		{
			defect.DefectId = defectId;
		}

		/// <summary>
		/// The project a new defect starts in.
		/// </summary>
		public int DefaultProjectId
		{
			// Write-only. Load reads it, so it must be set before ShowDialog.
			set{defaultProjectId = value;}
		}

		/// <summary>
		/// The id of the defect once it is saved.
		/// </summary>
		public int NewDefectId
		{
			// Holds the id that AddDefect sets. For a new defect whose dialog was cancelled, it
			// stays 0.
			get{return defect.DefectId;}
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
			this.reportedByLabel = new System.Windows.Forms.Label();
			this.reportedByComboBox = new System.Windows.Forms.ComboBox();
			this.priorityLabel = new System.Windows.Forms.Label();
			this.priorityComboBox = new System.Windows.Forms.ComboBox();
			this.assignedToLabel = new System.Windows.Forms.Label();
			this.assignedToComboBox = new System.Windows.Forms.ComboBox();
			this.severityLabel = new System.Windows.Forms.Label();
			this.severityComboBox = new System.Windows.Forms.ComboBox();
			this.dateFoundLabel = new System.Windows.Forms.Label();
			this.dateFoundDatePicker = new System.Windows.Forms.DateTimePicker();
			this.dateFixedLabel = new System.Windows.Forms.Label();
			this.dateFixedDatePicker = new System.Windows.Forms.DateTimePicker();
			this.buildLabel = new System.Windows.Forms.Label();
			this.buildTextBox = new System.Windows.Forms.TextBox();
			this.buildOfFixLabel = new System.Windows.Forms.Label();
			this.buildOfFixTextBox = new System.Windows.Forms.TextBox();
			this.estimatedLabel = new System.Windows.Forms.Label();
			this.estimatedNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.estimatedUnitComboBox = new System.Windows.Forms.ComboBox();
			this.actualLabel = new System.Windows.Forms.Label();
			this.actualNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.actualUnitComboBox = new System.Windows.Forms.ComboBox();
			this.textTabControl = new System.Windows.Forms.TabControl();
			this.descriptionTabPage = new System.Windows.Forms.TabPage();
			this.descriptionRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.reproduceTabPage = new System.Windows.Forms.TabPage();
			this.reproduceRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.resolutionTabPage = new System.Windows.Forms.TabPage();
			this.resolutionRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.notesTabPage = new System.Windows.Forms.TabPage();
			this.notesRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.textTabControl.SuspendLayout();
			this.descriptionTabPage.SuspendLayout();
			this.reproduceTabPage.SuspendLayout();
			this.resolutionTabPage.SuspendLayout();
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
			// reportedByLabel
			// 
			this.reportedByLabel.Location = new System.Drawing.Point(12, 67);
			this.reportedByLabel.Name = "reportedByLabel";
			this.reportedByLabel.Size = new System.Drawing.Size(88, 16);
			this.reportedByLabel.TabIndex = 6;
			this.reportedByLabel.Text = "Reported By:";
			// 
			// reportedByComboBox
			// 
			this.reportedByComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.reportedByComboBox.Location = new System.Drawing.Point(100, 64);
			this.reportedByComboBox.Name = "reportedByComboBox";
			this.reportedByComboBox.Size = new System.Drawing.Size(180, 21);
			this.reportedByComboBox.TabIndex = 7;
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
			// severityLabel
			// 
			this.severityLabel.Location = new System.Drawing.Point(300, 93);
			this.severityLabel.Name = "severityLabel";
			this.severityLabel.Size = new System.Drawing.Size(88, 16);
			this.severityLabel.TabIndex = 12;
			this.severityLabel.Text = "Severity:";
			// 
			// severityComboBox
			// 
			this.severityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.severityComboBox.Location = new System.Drawing.Point(388, 90);
			this.severityComboBox.Name = "severityComboBox";
			this.severityComboBox.Size = new System.Drawing.Size(200, 21);
			this.severityComboBox.TabIndex = 13;
			// 
			// dateFoundLabel
			// 
			this.dateFoundLabel.Location = new System.Drawing.Point(12, 119);
			this.dateFoundLabel.Name = "dateFoundLabel";
			this.dateFoundLabel.Size = new System.Drawing.Size(88, 16);
			this.dateFoundLabel.TabIndex = 14;
			this.dateFoundLabel.Text = "Date Found:";
			// 
			// dateFoundDatePicker
			// 
			this.dateFoundDatePicker.Location = new System.Drawing.Point(100, 116);
			this.dateFoundDatePicker.Name = "dateFoundDatePicker";
			this.dateFoundDatePicker.ShowCheckBox = true;
			this.dateFoundDatePicker.Size = new System.Drawing.Size(180, 20);
			this.dateFoundDatePicker.TabIndex = 15;
			// 
			// dateFixedLabel
			// 
			this.dateFixedLabel.Location = new System.Drawing.Point(300, 119);
			this.dateFixedLabel.Name = "dateFixedLabel";
			this.dateFixedLabel.Size = new System.Drawing.Size(88, 16);
			this.dateFixedLabel.TabIndex = 16;
			this.dateFixedLabel.Text = "Date Fixed:";
			// 
			// dateFixedDatePicker
			// 
			this.dateFixedDatePicker.Location = new System.Drawing.Point(388, 116);
			this.dateFixedDatePicker.Name = "dateFixedDatePicker";
			this.dateFixedDatePicker.ShowCheckBox = true;
			this.dateFixedDatePicker.Size = new System.Drawing.Size(200, 20);
			this.dateFixedDatePicker.TabIndex = 17;
			// 
			// buildLabel
			// 
			this.buildLabel.Location = new System.Drawing.Point(12, 145);
			this.buildLabel.Name = "buildLabel";
			this.buildLabel.Size = new System.Drawing.Size(88, 16);
			this.buildLabel.TabIndex = 18;
			this.buildLabel.Text = "Build:";
			// 
			// buildTextBox
			// 
			this.buildTextBox.Location = new System.Drawing.Point(100, 142);
			this.buildTextBox.Name = "buildTextBox";
			this.buildTextBox.Size = new System.Drawing.Size(180, 20);
			this.buildTextBox.TabIndex = 19;
			// 
			// buildOfFixLabel
			// 
			this.buildOfFixLabel.Location = new System.Drawing.Point(300, 145);
			this.buildOfFixLabel.Name = "buildOfFixLabel";
			this.buildOfFixLabel.Size = new System.Drawing.Size(88, 16);
			this.buildOfFixLabel.TabIndex = 20;
			this.buildOfFixLabel.Text = "Build of Fix:";
			// 
			// buildOfFixTextBox
			// 
			this.buildOfFixTextBox.Location = new System.Drawing.Point(388, 142);
			this.buildOfFixTextBox.Name = "buildOfFixTextBox";
			this.buildOfFixTextBox.Size = new System.Drawing.Size(200, 20);
			this.buildOfFixTextBox.TabIndex = 21;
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
			this.textTabControl.Controls.Add(this.reproduceTabPage);
			this.textTabControl.Controls.Add(this.resolutionTabPage);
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
			// reproduceTabPage
			// 
			this.reproduceTabPage.Controls.Add(this.reproduceRichTextBox);
			this.reproduceTabPage.Name = "reproduceTabPage";
			this.reproduceTabPage.Size = new System.Drawing.Size(568, 250);
			this.reproduceTabPage.Text = "Reproduce Steps";
			// 
			// reproduceRichTextBox
			// 
			this.reproduceRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.reproduceRichTextBox.Name = "reproduceRichTextBox";
			this.reproduceRichTextBox.ReadOnly = false;
			this.reproduceRichTextBox.Size = new System.Drawing.Size(568, 250);
			// 
			// resolutionTabPage
			// 
			this.resolutionTabPage.Controls.Add(this.resolutionRichTextBox);
			this.resolutionTabPage.Name = "resolutionTabPage";
			this.resolutionTabPage.Size = new System.Drawing.Size(568, 250);
			this.resolutionTabPage.Text = "Resolution";
			// 
			// resolutionRichTextBox
			// 
			this.resolutionRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resolutionRichTextBox.Name = "resolutionRichTextBox";
			this.resolutionRichTextBox.ReadOnly = false;
			this.resolutionRichTextBox.Size = new System.Drawing.Size(568, 250);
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
			// AddEditDefectForm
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
			this.Controls.Add(this.buildOfFixTextBox);
			this.Controls.Add(this.buildOfFixLabel);
			this.Controls.Add(this.buildTextBox);
			this.Controls.Add(this.buildLabel);
			this.Controls.Add(this.dateFixedDatePicker);
			this.Controls.Add(this.dateFixedLabel);
			this.Controls.Add(this.dateFoundDatePicker);
			this.Controls.Add(this.dateFoundLabel);
			this.Controls.Add(this.severityComboBox);
			this.Controls.Add(this.severityLabel);
			this.Controls.Add(this.assignedToComboBox);
			this.Controls.Add(this.assignedToLabel);
			this.Controls.Add(this.priorityComboBox);
			this.Controls.Add(this.priorityLabel);
			this.Controls.Add(this.reportedByComboBox);
			this.Controls.Add(this.reportedByLabel);
			this.Controls.Add(this.statusComboBox);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.projectComboBox);
			this.Controls.Add(this.projectLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.nameLabel);
			this.MinimizeBox = false;
			this.Name = "AddEditDefectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Defect";
			this.Closed += new System.EventHandler(this.AddEditDefectForm_Closed);
			this.Load += new System.EventHandler(this.AddEditDefectForm_Load);
			this.textTabControl.ResumeLayout(false);
			this.descriptionTabPage.ResumeLayout(false);
			this.reproduceTabPage.ResumeLayout(false);
			this.resolutionTabPage.ResumeLayout(false);
			this.notesTabPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void AddEditDefectForm_Load(object sender, System.EventArgs e)
		{
			currentUser = (User) AppDomain.CurrentDomain.GetData("CurrentUser");
			// The same settings object is written back in the Closed handler.
			GenericWindowSettings ws = currentUser.Settings.WindowSettings.DefectAddEdit;
			// A zero width or height means no size was saved.
			if (ws.SizeWidth != 0 && ws.SizeHeight != 0)
			{
				// Restores the outer size, the same measure the Closed handler saves.
				this.Size = new Size(ws.SizeWidth, ws.SizeHeight);
			}

			// Each list gets its own table, as lists bound to one table share one selection.
			DataTable users = new Users().GetUserNames().Tables[0];
			DataTable units = new TimeUnitTypes().GetAllDataSet().Tables[0];
			EditUtils.FillList(projectComboBox, new Projects().GetAllDataSet().Tables[0], "ProjectId", null);
			EditUtils.FillList(reportedByComboBox, users, "UserId", "(none)");
			EditUtils.FillList(assignedToComboBox, users.Copy(), "UserId", null);
			EditUtils.FillList(statusComboBox, new StatusTypes().GetAllDataSet().Tables[0], "StatusTypeId", null);
			EditUtils.FillList(priorityComboBox, new PriorityTypes().GetAllDataSet().Tables[0], "PriorityTypeId", null);
			EditUtils.FillList(severityComboBox, new SeverityTypes().GetAllDataSet().Tables[0], "SeverityTypeId", null);
			EditUtils.FillList(estimatedUnitComboBox, units, "TimeUnitTypeId", null);
			EditUtils.FillList(actualUnitComboBox, units.Copy(), "TimeUnitTypeId", null);

			// A new defect takes its project from DefaultProjectId, its creator and reporter from
			// the current user, and its status, priority, severity and build from the user's
			// default settings.
			if (defect.DefectId == 0)
			{
				DefaultSettings defaults = currentUser.Settings.DefaultSettings;
				defect.ProjectId = defaultProjectId;
				defect.CreatorId = currentUser.UserId;
				defect.ReportedById = currentUser.UserId;
				defect.StatusTypeId = defaults.StatusTypeId;
				defect.PriorityTypeId = defaults.PriorityTypeId;
				defect.SeverityTypeId = defaults.SeverityTypeId;
				defect.BuildNumber = defaults.BuildNumber;
				defect.DateFound = DateTime.Today;
				// DateTimePicker.MinDateTime is the smallest date the picker accepts.
				defect.DateFixed = DateTimePicker.MinDateTime;
				// The four text fields start empty rather than null before they are assigned to
				// the RTF boxes.
				defect.Description = defect.ReplicationProcedures = defect.Resolution = defect.Notes = "";
			}
			else
			{
				// The loaded object replaces the placeholder entirely, so DefaultProjectId has no
				// effect on an existing defect.
				defect = new Defects().GetByDefectId(defect.DefectId);
			}
			nameTextBox.Text = defect.Name;
			EditUtils.Select(projectComboBox, defect.ProjectId);
			EditUtils.Select(reportedByComboBox, defect.ReportedById);
			EditUtils.Select(assignedToComboBox, defect.AssignedToId);
			EditUtils.Select(statusComboBox, defect.StatusTypeId);
			EditUtils.Select(priorityComboBox, defect.PriorityTypeId);
			EditUtils.Select(severityComboBox, defect.SeverityTypeId);
			EditUtils.SetDate(dateFoundDatePicker, defect.DateFound);
			EditUtils.SetDate(dateFixedDatePicker, defect.DateFixed);
			buildTextBox.Text = defect.BuildNumber;
			buildOfFixTextBox.Text = defect.BuildNumberOfFix;
			// NumericUpDown.Value throws ArgumentOutOfRangeException for a stored value outside 0
			// to 100000, the range set in the designer.
			estimatedNumericUpDown.Value = (decimal) defect.EstimatedDuration;
			EditUtils.Select(estimatedUnitComboBox, defect.DurationUnitTypeId);
			actualNumericUpDown.Value = (decimal) defect.ActualDuration;
			EditUtils.Select(actualUnitComboBox, defect.ActualUnitTypeId);
			descriptionRichTextBox.Rtf = defect.Description;
			reproduceRichTextBox.Rtf = defect.ReplicationProcedures;
			resolutionRichTextBox.Rtf = defect.Resolution;
			notesRichTextBox.Rtf = defect.Notes;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// A name of only spaces is rejected, but a valid name is saved untrimmed.
			if (nameTextBox.Text.Trim() == "")
			{
				MessageBox.Show("Please enter a name for the defect.", "Name Required");
				return;
			}
			defect.Name = nameTextBox.Text;
			// Convert.ToInt32 of a null SelectedValue gives 0, so a list with nothing selected
			// saves an id of 0.
			defect.ProjectId = Convert.ToInt32(projectComboBox.SelectedValue);
			defect.ReportedById = Convert.ToInt32(reportedByComboBox.SelectedValue);
			defect.AssignedToId = Convert.ToInt32(assignedToComboBox.SelectedValue);
			defect.StatusTypeId = Convert.ToInt32(statusComboBox.SelectedValue);
			defect.PriorityTypeId = Convert.ToInt32(priorityComboBox.SelectedValue);
			defect.SeverityTypeId = Convert.ToInt32(severityComboBox.SelectedValue);
			defect.DateFound = EditUtils.GetDate(dateFoundDatePicker);
			defect.DateFixed = EditUtils.GetDate(dateFixedDatePicker);
			defect.BuildNumber = buildTextBox.Text;
			defect.BuildNumberOfFix = buildOfFixTextBox.Text;
			// The decimal picker value is narrowed to the float the Defect stores.
			defect.EstimatedDuration = (float) estimatedNumericUpDown.Value;
			defect.DurationUnitTypeId = Convert.ToInt32(estimatedUnitComboBox.SelectedValue);
			defect.ActualDuration = (float) actualNumericUpDown.Value;
			defect.ActualUnitTypeId = Convert.ToInt32(actualUnitComboBox.SelectedValue);
			defect.Description = EditUtils.GetRtf(descriptionRichTextBox);
			defect.ReplicationProcedures = EditUtils.GetRtf(reproduceRichTextBox);
			defect.Resolution = EditUtils.GetRtf(resolutionRichTextBox);
			defect.Notes = EditUtils.GetRtf(notesRichTextBox);

			Defects defects = new Defects();
			if (defect.DefectId == 0)
			{
				// AddDefect sets the new id on the defect.
				defects.AddDefect(defect);
			}
			else
			{
				try
				{
					// The first attempt passes false. RecordNotUpdatedException leads to the
					// prompt, and only a Yes retries with true.
					defects.UpdateDefect(defect, false);
				}
				catch (RecordNotUpdatedException)
				{
					// No leaves the dialog open with the edits.
					if (MessageBox.Show("It appears that another user has modified this record.  Do you want to overwrite their changes?", "Record Has Been Changed", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
					{
						return;
					}
					// An exception from this second call propagates out of the click handler, and
					// the dialog stays open.
					defects.UpdateDefect(defect, true);
				}
			}
			// Setting DialogResult closes the modal dialog and tells the caller the defect was
			// saved.
			this.DialogResult = DialogResult.OK;
		}

		private void AddEditDefectForm_Closed(object sender, System.EventArgs e)
		{
			// The size is stored after either OK or Cancel, because Closed runs in both cases.
			currentUser.Settings.WindowSettings.DefectAddEdit.SizeWidth = this.Size.Width;
			currentUser.Settings.WindowSettings.DefectAddEdit.SizeHeight = this.Size.Height;
		}
	}
}
