/*
 * Edits one Project record through a dialog. Load fills the parent list, then either sets defaults
 * for a new project or reads the stored one, and copies its fields into the controls. OK checks
 * the name, copies the controls back into the same Project object, and adds or updates it
 * depending on whether its ProjectId is 0. The parent list leaves out the project itself and every
 * project below it, so no choice can form a loop.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Adds a project, or edits one when given its id; OK means it was saved.
	/// </summary>
	public class AddEditProjectForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label parentLabel;
		private System.Windows.Forms.ComboBox parentComboBox;
		private System.Windows.Forms.Label startDateLabel;
		private System.Windows.Forms.DateTimePicker startDatePicker;
		private System.Windows.Forms.Label dueDateLabel;
		private System.Windows.Forms.DateTimePicker dueDatePicker;
		private System.Windows.Forms.CheckBox activeCheckBox;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shared by Load and OK. Its ProjectId, set only by the id constructor, decides add (0) or
		/// edit, and Load replaces the object with the stored one when editing.
		/// </summary>
		private Project project = new Project();
		/// <summary>
		/// Used only when adding; an edited project keeps its stored parent.
		/// </summary>
		private int defaultParentId;

		public AddEditProjectForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public AddEditProjectForm(int projectId) : this()
		{
			project.ProjectId = projectId;
		}

		/// <summary>
		/// The parent a new project starts with.
		/// </summary>
		public int DefaultParentId
		{
			set{defaultParentId = value;}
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
			this.parentLabel = new System.Windows.Forms.Label();
			this.parentComboBox = new System.Windows.Forms.ComboBox();
			this.startDateLabel = new System.Windows.Forms.Label();
			this.startDatePicker = new System.Windows.Forms.DateTimePicker();
			this.dueDateLabel = new System.Windows.Forms.Label();
			this.dueDatePicker = new System.Windows.Forms.DateTimePicker();
			this.activeCheckBox = new System.Windows.Forms.CheckBox();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.descriptionTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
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
			this.nameTextBox.Size = new System.Drawing.Size(288, 20);
			this.nameTextBox.TabIndex = 1;
			// 
			// parentLabel
			// 
			this.parentLabel.Location = new System.Drawing.Point(12, 41);
			this.parentLabel.Name = "parentLabel";
			this.parentLabel.Size = new System.Drawing.Size(88, 16);
			this.parentLabel.TabIndex = 2;
			this.parentLabel.Text = "Parent Project:";
			// 
			// parentComboBox
			// 
			this.parentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.parentComboBox.Location = new System.Drawing.Point(100, 38);
			this.parentComboBox.Name = "parentComboBox";
			this.parentComboBox.Size = new System.Drawing.Size(288, 21);
			this.parentComboBox.TabIndex = 3;
			// 
			// startDateLabel
			// 
			this.startDateLabel.Location = new System.Drawing.Point(12, 67);
			this.startDateLabel.Name = "startDateLabel";
			this.startDateLabel.Size = new System.Drawing.Size(88, 16);
			this.startDateLabel.TabIndex = 4;
			this.startDateLabel.Text = "Start Date:";
			// 
			// startDatePicker
			// 
			this.startDatePicker.Location = new System.Drawing.Point(100, 64);
			this.startDatePicker.Name = "startDatePicker";
			this.startDatePicker.ShowCheckBox = true;
			this.startDatePicker.Size = new System.Drawing.Size(200, 20);
			this.startDatePicker.TabIndex = 5;
			// 
			// dueDateLabel
			// 
			this.dueDateLabel.Location = new System.Drawing.Point(12, 93);
			this.dueDateLabel.Name = "dueDateLabel";
			this.dueDateLabel.Size = new System.Drawing.Size(88, 16);
			this.dueDateLabel.TabIndex = 6;
			this.dueDateLabel.Text = "Due Date:";
			// 
			// dueDatePicker
			// 
			this.dueDatePicker.Location = new System.Drawing.Point(100, 90);
			this.dueDatePicker.Name = "dueDatePicker";
			this.dueDatePicker.ShowCheckBox = true;
			this.dueDatePicker.Size = new System.Drawing.Size(200, 20);
			this.dueDatePicker.TabIndex = 7;
			// 
			// activeCheckBox
			// 
			this.activeCheckBox.Checked = true;
			this.activeCheckBox.Location = new System.Drawing.Point(100, 116);
			this.activeCheckBox.Name = "activeCheckBox";
			this.activeCheckBox.Size = new System.Drawing.Size(120, 20);
			this.activeCheckBox.TabIndex = 8;
			this.activeCheckBox.Text = "Active";
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Location = new System.Drawing.Point(12, 142);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(88, 16);
			this.descriptionLabel.TabIndex = 9;
			this.descriptionLabel.Text = "Description:";
			// 
			// descriptionTextBox
			// 
			this.descriptionTextBox.AcceptsReturn = true;
			this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.descriptionTextBox.Location = new System.Drawing.Point(12, 160);
			this.descriptionTextBox.Multiline = true;
			this.descriptionTextBox.Name = "descriptionTextBox";
			this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.descriptionTextBox.Size = new System.Drawing.Size(376, 96);
			this.descriptionTextBox.TabIndex = 10;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(232, 266);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 11;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(313, 266);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 12;
			this.cancelButton.Text = "&Cancel";
			// 
			// AddEditProjectForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 301);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.descriptionTextBox);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.activeCheckBox);
			this.Controls.Add(this.dueDatePicker);
			this.Controls.Add(this.dueDateLabel);
			this.Controls.Add(this.startDatePicker);
			this.Controls.Add(this.startDateLabel);
			this.Controls.Add(this.parentComboBox);
			this.Controls.Add(this.parentLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.nameLabel);
			this.MinimizeBox = false;
			this.Name = "AddEditProjectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project";
			this.Load += new System.EventHandler(this.AddEditProjectForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void AddEditProjectForm_Load(object sender, System.EventArgs e)
		{
			Projects projects = new Projects();
			DataTable parents = projects.GetAllDataSet().Tables[0];
			// This must run before the list is filled. For a new project the id is 0, which
			// matches no row, so nothing is removed.
			RemoveProject(parents, project.ProjectId);
			EditUtils.FillList(parentComboBox, parents, "ProjectId", "(none)");

			if (project.ProjectId == 0)
			{
				project.ParentId = defaultParentId;
				project.StartDate = DateTime.Today;
				// A new project starts with today as its start date and DateTimePicker.MinDateTime
				// as its due date, and both pass through EditUtils.SetDate in the same way as
				// stored dates.
				project.DueDate = DateTimePicker.MinDateTime;
				project.IsActive = true;
			}
			else
			{
				project = projects.GetByProjectId(project.ProjectId);
			}
			nameTextBox.Text = project.Name;
			descriptionTextBox.Text = project.Description;
			EditUtils.Select(parentComboBox, project.ParentId);
			EditUtils.SetDate(startDatePicker, project.StartDate);
			EditUtils.SetDate(dueDatePicker, project.DueDate);
			activeCheckBox.Checked = project.IsActive;
		}

		/// <summary>
		/// A project cannot be its own parent or the child of a project below it.
		/// </summary>
		private static void RemoveProject(DataTable projects, int projectId)
		{
			// Removes the row, then each child's subtree recursively. For project 5 with children
			// 7 and 9, and 11 under 9, rows 5, 7, 9 and 11 go. Children are only searched once the
			// row itself is found.
			foreach (DataRow row in projects.Select("ProjectId = " + projectId))
			{
				projects.Rows.Remove(row);
				foreach (DataRow child in projects.Select("ParentId = " + projectId))
				{
					RemoveProject(projects, (int) child["ProjectId"]);
				}
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// A blank or spaces-only name shows a message and leaves the dialog open without
			// saving.
			if (nameTextBox.Text.Trim() == "")
			{
				MessageBox.Show("Please enter a name for the project.", "Name Required");
				return;
			}
			project.Name = nameTextBox.Text;
			project.Description = descriptionTextBox.Text;
			// The parent id is taken from the combo's selected value, which Load filled from the
			// ProjectId column.
			project.ParentId = Convert.ToInt32(parentComboBox.SelectedValue);
			project.StartDate = EditUtils.GetDate(startDatePicker);
			project.DueDate = EditUtils.GetDate(dueDatePicker);
			project.IsActive = activeCheckBox.Checked;

			Projects projects = new Projects();
			if (project.ProjectId == 0)
			{
				projects.AddProject(project);
			}
			else
			{
				projects.UpdateProject(project);
			}
			// Setting DialogResult closes the modal dialog with OK, and only after the add or
			// update call returns.
			this.DialogResult = DialogResult.OK;
		}
	}
}
