/*
 * Edits four lookup lists, one tab each, and the two statuses that check off defects and features.
 * A single edit panel is moved onto whichever tab is shown. RefreshList reloads that tab's list
 * from the data layer into the shared types table, ordered by DisplayOrder. The list methods read
 * the selected tab index to pick the data class, the id column and whether the time unit fields
 * apply. Add, save, delete and move each write to the data layer at once and then call
 * RefreshList, so the table is reloaded rather than kept as edited in memory.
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
	/// The status, priority, severity and time unit lists, one tab each, and the statuses that
	/// check off a defect or a feature. Every change is written at once.
	/// </summary>
	public class ManageListTypesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl typesTabControl;
		private System.Windows.Forms.TabPage statusTabPage;
		private System.Windows.Forms.TabPage priorityTabPage;
		private System.Windows.Forms.TabPage severityTabPage;
		private System.Windows.Forms.TabPage timeUnitTabPage;
		private System.Windows.Forms.Panel editPanel;
		private System.Windows.Forms.ListBox typesListBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.TextBox abbreviationTextBox;
		private System.Windows.Forms.NumericUpDown conversionNumericUpDown;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.ComboBox defectCheckOffComboBox;
		private System.Windows.Forms.ComboBox featureCheckOffComboBox;
		private System.Windows.Forms.Button closeButton;
		// The id column of each tab's list, in tab order.
		private static readonly string[] idFields = {"StatusTypeId", "PriorityTypeId", "SeverityTypeId", "TimeUnitTypeId"};
		/// <summary>
		/// Holds the current tab's list as last loaded. RefreshList replaces it, and the list box
		/// shows its DefaultView. NextDisplayOrder and MoveSelected read it, so its view order must
		/// match the list box's index order.
		/// </summary>
		private DataTable types;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ManageListTypesForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.typesTabControl = new System.Windows.Forms.TabControl();
			this.statusTabPage = new System.Windows.Forms.TabPage();
			this.priorityTabPage = new System.Windows.Forms.TabPage();
			this.severityTabPage = new System.Windows.Forms.TabPage();
			this.timeUnitTabPage = new System.Windows.Forms.TabPage();
			this.editPanel = new System.Windows.Forms.Panel();
			this.typesListBox = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.abbreviationTextBox = new System.Windows.Forms.TextBox();
			this.conversionNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.addButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.defectCheckOffComboBox = new System.Windows.Forms.ComboBox();
			this.featureCheckOffComboBox = new System.Windows.Forms.ComboBox();
			this.closeButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.conversionNumericUpDown)).BeginInit();
			this.typesTabControl.SuspendLayout();
			this.statusTabPage.SuspendLayout();
			this.editPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// typesTabControl
			// 
			this.typesTabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.statusTabPage, this.priorityTabPage, this.severityTabPage, this.timeUnitTabPage});
			this.typesTabControl.Location = new System.Drawing.Point(8, 8);
			this.typesTabControl.Name = "typesTabControl";
			this.typesTabControl.SelectedIndex = 0;
			this.typesTabControl.Size = new System.Drawing.Size(472, 262);
			this.typesTabControl.SelectedIndexChanged += new System.EventHandler(this.typesTabControl_SelectedIndexChanged);
			// 
			// statusTabPage
			// 
			this.statusTabPage.Controls.Add(this.editPanel);
			this.statusTabPage.Name = "statusTabPage";
			this.statusTabPage.Text = "Status";
			// 
			// priorityTabPage
			// 
			this.priorityTabPage.Name = "priorityTabPage";
			this.priorityTabPage.Text = "Priority";
			// 
			// severityTabPage
			// 
			this.severityTabPage.Name = "severityTabPage";
			this.severityTabPage.Text = "Severity";
			// 
			// timeUnitTabPage
			// 
			this.timeUnitTabPage.Name = "timeUnitTabPage";
			this.timeUnitTabPage.Text = "Time Units";
			// 
			// editPanel
			// 
			this.editPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.typesListBox, this.label1, this.nameTextBox, this.label2, this.abbreviationTextBox,
				this.label3, this.conversionNumericUpDown, this.addButton, this.saveButton,
				this.deleteButton, this.upButton, this.downButton});
			this.editPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editPanel.Name = "editPanel";
			// 
			// typesListBox
			// 
			this.typesListBox.DisplayMember = "Name";
			this.typesListBox.Location = new System.Drawing.Point(8, 8);
			this.typesListBox.Name = "typesListBox";
			this.typesListBox.Size = new System.Drawing.Size(200, 212);
			this.typesListBox.SelectedIndexChanged += new System.EventHandler(this.typesListBox_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(220, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.Text = "Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(324, 8);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(124, 20);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(220, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.Text = "Abbreviation:";
			// 
			// abbreviationTextBox
			// 
			this.abbreviationTextBox.Location = new System.Drawing.Point(324, 34);
			this.abbreviationTextBox.Name = "abbreviationTextBox";
			this.abbreviationTextBox.Size = new System.Drawing.Size(124, 20);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(220, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.Text = "Minutes per unit:";
			// 
			// conversionNumericUpDown
			// 
			this.conversionNumericUpDown.Location = new System.Drawing.Point(324, 60);
			this.conversionNumericUpDown.Maximum = new decimal(1000000);
			this.conversionNumericUpDown.Name = "conversionNumericUpDown";
			this.conversionNumericUpDown.Size = new System.Drawing.Size(124, 20);
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(220, 96);
			this.addButton.Name = "addButton";
			this.addButton.Text = "&Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// saveButton
			// 
			this.saveButton.Location = new System.Drawing.Point(298, 96);
			this.saveButton.Name = "saveButton";
			this.saveButton.Text = "&Save";
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Location = new System.Drawing.Point(376, 96);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Text = "&Delete";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// upButton
			// 
			this.upButton.Location = new System.Drawing.Point(220, 130);
			this.upButton.Name = "upButton";
			this.upButton.Text = "Move &Up";
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			this.downButton.Location = new System.Drawing.Point(298, 130);
			this.downButton.Name = "downButton";
			this.downButton.Text = "Move Do&wn";
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 285);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(150, 16);
			this.label4.Text = "Defect check-off status:";
			// 
			// defectCheckOffComboBox
			// 
			this.defectCheckOffComboBox.DisplayMember = "Name";
			this.defectCheckOffComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.defectCheckOffComboBox.Location = new System.Drawing.Point(160, 282);
			this.defectCheckOffComboBox.Name = "defectCheckOffComboBox";
			this.defectCheckOffComboBox.Size = new System.Drawing.Size(200, 21);
			this.defectCheckOffComboBox.ValueMember = "StatusTypeId";
			this.defectCheckOffComboBox.SelectionChangeCommitted += new System.EventHandler(this.defectCheckOffComboBox_SelectionChangeCommitted);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 311);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(150, 16);
			this.label5.Text = "Feature check-off status:";
			// 
			// featureCheckOffComboBox
			// 
			this.featureCheckOffComboBox.DisplayMember = "Name";
			this.featureCheckOffComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.featureCheckOffComboBox.Location = new System.Drawing.Point(160, 308);
			this.featureCheckOffComboBox.Name = "featureCheckOffComboBox";
			this.featureCheckOffComboBox.Size = new System.Drawing.Size(200, 21);
			this.featureCheckOffComboBox.ValueMember = "StatusTypeId";
			this.featureCheckOffComboBox.SelectionChangeCommitted += new System.EventHandler(this.featureCheckOffComboBox_SelectionChangeCommitted);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(405, 340);
			this.closeButton.Name = "closeButton";
			this.closeButton.Text = "&Close";
			// 
			// ManageListTypesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(488, 375);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.typesTabControl, this.label4, this.defectCheckOffComboBox, this.label5,
				this.featureCheckOffComboBox, this.closeButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageListTypesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage List Types";
			this.Load += new System.EventHandler(this.ManageListTypesForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.conversionNumericUpDown)).EndInit();
			this.typesTabControl.ResumeLayout(false);
			this.statusTabPage.ResumeLayout(false);
			this.editPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Tab 0 is selected at load, so this first refresh also fills the check-off combo boxes.
		/// </summary>
		private void ManageListTypesForm_Load(object sender, System.EventArgs e)
		{
			RefreshList();
		}

		/// <summary>
		/// Adding editPanel to the new tab's Controls takes it off the tab it was on, because a
		/// control has one parent. The designer places it on the status tab first.
		/// </summary>
		private void typesTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The one set of list, fields and buttons moves to the tab shown.
			typesTabControl.SelectedTab.Controls.Add(editPanel);
			RefreshList();
		}

		/// <summary>
		/// Each call makes a new instance. Index 3, or any index past 2, falls through to time
		/// units.
		/// </summary>
		private BaseDataClass TypesOfTab()
		{
			switch (typesTabControl.SelectedIndex)
			{
				case 0:
					return new StatusTypes();
				case 1:
					return new PriorityTypes();
				case 2:
					return new SeverityTypes();
			}
			return new TimeUnitTypes();
		}

		private void RefreshList()
		{
			// Only time units have an abbreviation and minutes per unit. On other tabs the two
			// fields stay disabled, and SaveFields ignores them.
			bool timeUnits = typesTabControl.SelectedIndex == 3;
			abbreviationTextBox.Enabled = timeUnits;
			conversionNumericUpDown.Enabled = timeUnits;

			// Only the first table of the returned set is used. Sorting the default view by
			// DisplayOrder makes a list box index equal the view index that MoveSelected uses.
			types = TypesOfTab().GetAllDataSet().Tables[0];
			types.DefaultView.Sort = "DisplayOrder";
			typesListBox.DataSource = types.DefaultView;

			if (typesTabControl.SelectedIndex == 0)
			{
				// The check-off choices follow the status list.
				StatusTypes statusTypes = new StatusTypes();
				// Each combo gets its own DataView over the status table, so each keeps its own
				// current position; bound to one shared source, a choice in one would move the
				// other. Their selections come from the stored check-off ids, not from the list
				// selection.
				defectCheckOffComboBox.DataSource = new DataView(types, "", "DisplayOrder", DataViewRowState.CurrentRows);
				featureCheckOffComboBox.DataSource = new DataView(types, "", "DisplayOrder", DataViewRowState.CurrentRows);
				defectCheckOffComboBox.SelectedValue = statusTypes.GetDefectCheckOffStatusId();
				featureCheckOffComboBox.SelectedValue = statusTypes.GetFeatureCheckOffStatusId();
			}
		}

		private DataRow SelectedRow
		{
			// Items are DataRowView because the list is bound to a DataView. The property is null
			// when nothing is selected, as with an empty list.
			get{return typesListBox.SelectedItem == null ? null : ((DataRowView)typesListBox.SelectedItem).Row;}
		}

		private void typesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Rebinding in RefreshList can raise this with no selection, and then there is nothing
			// to load.
			if (SelectedRow == null)
				return;
			nameTextBox.Text = SelectedRow["Name"].ToString();
			if (typesTabControl.SelectedIndex == 3)
			{
				abbreviationTextBox.Text = SelectedRow["Abbreviation"].ToString();
				// The control takes 0 to 1,000,000, so the Value setter refuses a stored factor
				// outside that range.
				conversionNumericUpDown.Value = (int)SelectedRow["ConversionFactor"];
			}
		}

		/// <summary>
		/// Status, priority and severity ask their data class for the next order.
		/// </summary>
		private int NextDisplayOrder()
		{
			switch (typesTabControl.SelectedIndex)
			{
				case 0:
					return new StatusTypes().GetNextDisplayOrder();
				case 1:
					return new PriorityTypes().GetNextDisplayOrder();
				case 2:
					return new SeverityTypes().GetNextDisplayOrder();
			}
			// Time units have no such procedure: the next is one past the highest listed.
			object highest = types.Compute("Max(DisplayOrder)", "");
			// Max over an empty table yields DBNull, not an int, so the first unit gets 1. With
			// orders 1, 2 and 5 the next is 6.
			return highest is int ? (int)highest + 1 : 1;
		}

		/// <summary>
		/// Writes a row of the tab's list; an id of 0 adds it.
		/// </summary>
		private void SaveRow(DataRow row)
		{
			// The id column is chosen by tab index. A row made by addButton_Click holds 0 here.
			int id = (int)row[idFields[typesTabControl.SelectedIndex]];
			string name = row["Name"].ToString();
			int order = (int)row["DisplayOrder"];

			switch (typesTabControl.SelectedIndex)
			{
				case 0:
					StatusType status = new StatusType();
					status.StatusTypeId = id;
					status.Name = name;
					status.DisplayOrder = order;
					if (id == 0)
						new StatusTypes().AddStatusType(status);
					else
						new StatusTypes().UpdateStatusType(status);
					break;
				case 1:
					PriorityType priority = new PriorityType();
					priority.PriorityTypeId = id;
					priority.Name = name;
					priority.DisplayOrder = order;
					if (id == 0)
						new PriorityTypes().AddPriorityType(priority);
					else
						new PriorityTypes().UpdatePriorityType(priority);
					break;
				case 2:
					SeverityType severity = new SeverityType();
					severity.SeverityTypeId = id;
					severity.Name = name;
					severity.DisplayOrder = order;
					if (id == 0)
						new SeverityTypes().AddSeverityType(severity);
					else
						new SeverityTypes().UpdateSeverityType(severity);
					break;
				case 3:
					TimeUnitType unit = new TimeUnitType();
					unit.TimeUnitTypeId = id;
					unit.Name = name;
					unit.DisplayOrder = order;
					// Only time units also write an abbreviation and minutes per unit.
					unit.Abbreviation = row["Abbreviation"].ToString();
					unit.ConversionFactor = (int)row["ConversionFactor"];
					if (id == 0)
						new TimeUnitTypes().AddTimeUnitType(unit);
					else
						new TimeUnitTypes().UpdateTimeUnitType(unit);
					break;
			}
		}

		/// <summary>
		/// Copies the edit fields into the row, writes it through SaveRow and reloads. The
		/// in-memory change to the row goes away with the old table when RefreshList replaces it.
		/// </summary>
		private void SaveFields(DataRow row)
		{
			row["Name"] = nameTextBox.Text;
			if (typesTabControl.SelectedIndex == 3)
			{
				row["Abbreviation"] = abbreviationTextBox.Text;
				row["ConversionFactor"] = (int)conversionNumericUpDown.Value;
			}
			SaveRow(row);
			RefreshList();
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			// The new row is never added to types. It only carries the id of 0, the next display
			// order and, through SaveFields, the typed values. The name is taken as typed, even
			// when empty.
			DataRow row = types.NewRow();
			row[idFields[typesTabControl.SelectedIndex]] = 0;
			row["DisplayOrder"] = NextDisplayOrder();
			SaveFields(row);
		}

		private void saveButton_Click(object sender, System.EventArgs e)
		{
			if (SelectedRow != null)
				SaveFields(SelectedRow);
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			// Nothing happens with no selection or when the user answers No. The row is removed by
			// the value in the tab's id column.
			if (SelectedRow != null && MessageBox.Show("Are you sure you want to delete '" + SelectedRow["Name"] + "'?", "Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				TypesOfTab().Delete((int)SelectedRow[idFields[typesTabControl.SelectedIndex]]);
				RefreshList();
			}
		}

		/// <summary>
		/// Swaps the display orders of the selected item and its neighbour.
		/// </summary>
		private void MoveSelected(int step)
		{
			// Step is -1 for up and 1 for down. Moving up from index 0 gives -1, and moving down
			// from the last item gives Count; both stop at the check below.
			int index = typesListBox.SelectedIndex;
			int other = index + step;
			if (index < 0 || other < 0 || other >= types.DefaultView.Count)
				return;

			// For example, with orders 3 and 4 the selected row takes 4 and its neighbour takes 3,
			// and each is written by its own SaveRow call.
			DataRow row = types.DefaultView[index].Row;
			DataRow otherRow = types.DefaultView[other].Row;
			object order = row["DisplayOrder"];
			row["DisplayOrder"] = otherRow["DisplayOrder"];
			otherRow["DisplayOrder"] = order;
			SaveRow(row);
			SaveRow(otherRow);
			RefreshList();
			// With distinct orders, the moved item sits at the neighbour's old index after the
			// reload, so selecting that index keeps it selected.
			typesListBox.SelectedIndex = other;
		}

		private void upButton_Click(object sender, System.EventArgs e)
		{
			MoveSelected(-1);
		}

		private void downButton_Click(object sender, System.EventArgs e)
		{
			MoveSelected(1);
		}

		/// <summary>
		/// SelectionChangeCommitted fires on the user's choice but not when RefreshList sets
		/// SelectedValue, so reloading the list does not write the setting back.
		/// </summary>
		private void defectCheckOffComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			new StatusTypes().SetDefectCheckOffStatusId((int)defectCheckOffComboBox.SelectedValue);
		}

		private void featureCheckOffComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			new StatusTypes().SetFeatureCheckOffStatusId((int)featureCheckOffComboBox.SelectedValue);
		}
	}
}
