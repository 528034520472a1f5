/*
 * Lets the user name a filter, mark it private, and add, edit, delete and reorder its conditions,
 * writing each change to the data layer at once rather than on OK. Load creates a new Filter for
 * the current user or reads the stored one. After every change, RefreshConditions reloads the
 * conditions ArrayList and the list box together so that their indexes match. SaveFilter stores a
 * new filter before its first condition dialog opens, and OK stores the name and private flag
 * again. Cancel leaves anything already written in place.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Adds or edits a saved filter: its name, whether it is private, and its conditions in
	/// order. Conditions are written as they are changed; a new filter is saved before its
	/// first condition so that the condition has a filter id.
	/// </summary>
	public class AddEditFilterForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.CheckBox privateCheckBox;
		private System.Windows.Forms.ListBox conditionsListBox;
		private System.Windows.Forms.Button addConditionButton;
		private System.Windows.Forms.Button editConditionButton;
		private System.Windows.Forms.Button deleteConditionButton;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// This stays 0 until the caller sets FilterIdForEdit, and Load reads it once to choose
		/// between adding and editing.
		/// </summary>
		private int filterId;
		private FilterTypes filterType;
		/// <summary>
		/// The working filter. Its FilterId stays 0 until SaveFilter first stores it, and every
		/// condition call relies on that id.
		/// </summary>
		private Filter filter;
		// The filter's conditions in the order the list shows them.
		private ArrayList conditions;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AddEditFilterForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The filter to edit; 0 adds a new one.
		/// </summary>
		public int FilterIdForEdit
		{
			set{filterId = value;}
		}

		/// <summary>
		/// The type of a new filter; an edited filter keeps its own.
		/// </summary>
		public FilterTypes FilterType
		{
			set{filterType = value;}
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.privateCheckBox = new System.Windows.Forms.CheckBox();
			this.conditionsListBox = new System.Windows.Forms.ListBox();
			this.addConditionButton = new System.Windows.Forms.Button();
			this.editConditionButton = new System.Windows.Forms.Button();
			this.deleteConditionButton = new System.Windows.Forms.Button();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 16);
			this.label1.Text = "Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(90, 12);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(300, 20);
			// 
			// privateCheckBox
			// 
			this.privateCheckBox.Checked = true;
			this.privateCheckBox.Location = new System.Drawing.Point(90, 38);
			this.privateCheckBox.Name = "privateCheckBox";
			this.privateCheckBox.Size = new System.Drawing.Size(300, 20);
			this.privateCheckBox.Text = "Private (only its creator can use it)";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 66);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.Text = "Conditions:";
			// 
			// conditionsListBox
			// 
			this.conditionsListBox.Location = new System.Drawing.Point(12, 84);
			this.conditionsListBox.Name = "conditionsListBox";
			this.conditionsListBox.Size = new System.Drawing.Size(378, 160);
			// 
			// addConditionButton
			// 
			this.addConditionButton.Location = new System.Drawing.Point(400, 84);
			this.addConditionButton.Name = "addConditionButton";
			this.addConditionButton.Text = "&Add...";
			this.addConditionButton.Click += new System.EventHandler(this.addConditionButton_Click);
			// 
			// editConditionButton
			// 
			this.editConditionButton.Location = new System.Drawing.Point(400, 112);
			this.editConditionButton.Name = "editConditionButton";
			this.editConditionButton.Text = "&Edit...";
			this.editConditionButton.Click += new System.EventHandler(this.editConditionButton_Click);
			// 
			// deleteConditionButton
			// 
			this.deleteConditionButton.Location = new System.Drawing.Point(400, 140);
			this.deleteConditionButton.Name = "deleteConditionButton";
			this.deleteConditionButton.Text = "&Delete";
			this.deleteConditionButton.Click += new System.EventHandler(this.deleteConditionButton_Click);
			// 
			// upButton
			// 
			this.upButton.Location = new System.Drawing.Point(400, 176);
			this.upButton.Name = "upButton";
			this.upButton.Text = "Move &Up";
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			this.downButton.Location = new System.Drawing.Point(400, 204);
			this.downButton.Name = "downButton";
			this.downButton.Text = "Move Do&wn";
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(319, 256);
			this.okButton.Name = "okButton";
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(400, 256);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "&Cancel";
			// 
			// AddEditFilterForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(487, 291);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.nameTextBox, this.privateCheckBox, this.label2, this.conditionsListBox,
				this.addConditionButton, this.editConditionButton, this.deleteConditionButton,
				this.upButton, this.downButton, this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddEditFilterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Filter";
			this.Load += new System.EventHandler(this.AddEditFilterForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void AddEditFilterForm_Load(object sender, System.EventArgs e)
		{
			// Both properties must be set before the form is shown, since Load is the only place
			// they are read.
			if (filterId == 0)
			{
				// A new filter belongs to the signed-in user.
				filter = new Filter();
				filter.UserId = ((User)AppDomain.CurrentDomain.GetData("CurrentUser")).UserId;
				filter.FilterType = filterType;
			}
			else
			{
				filter = new Filters().GetByFilterId(filterId);
				Text = "Edit Filter";
				nameTextBox.Text = filter.Name;
				privateCheckBox.Checked = filter.Private;
			}
			RefreshConditions();
		}

		private void RefreshConditions()
		{
			// The list is read again from the store rather than patched, so the box and the
			// ArrayList are rebuilt from the same collection and row n of the box is element n of
			// conditions.
			conditions = new FilterConditions().GetCollectionByFilterId(filter.FilterId);
			System.Resources.ResourceManager resources = DataTools.GetResourceManager();

			conditionsListBox.Items.Clear();
			foreach (FilterCondition condition in conditions)
			{
				// As in the filter's own display string, the first condition's and/or is not used.
				string text = condition.OpenParenthesis + condition.GetDisplayString() + condition.CloseParenthesis;
				// Every row after the first gets the and/or word from the resources, with the
				// condition's parentheses around its text. For two conditions a and b, where b is
				// marked or, the rows read "a" and "or b".
				if (conditionsListBox.Items.Count > 0)
					text = resources.GetString(condition.IsAnd ? "and" : "or") + " " + text;
				conditionsListBox.Items.Add(text);
			}
		}

		private FilterCondition SelectedCondition
		{
			// Returns null when no row is selected. Otherwise the box index is used directly on
			// conditions, which only holds because RefreshConditions fills both in the same order.
			get{return conditionsListBox.SelectedIndex < 0 ? null : (FilterCondition)conditions[conditionsListBox.SelectedIndex];}
		}

		private void SaveFilter()
		{
			filter.Name = nameTextBox.Text;
			filter.Private = privateCheckBox.Checked;
			Filters filters = new Filters();
			// A FilterId of 0 means not yet stored. AddFilter's returned id is kept, so later
			// calls update instead of adding again.
			if (filter.FilterId == 0)
				filter.FilterId = filters.AddFilter(filter);
			else
				filters.UpdateFilter(filter);
		}

		/// <summary>
		/// Opens the condition dialog; a condition id of 0 adds one after the last.
		/// </summary>
		private void EditCondition(int conditionId)
		{
			// A new filter has no id yet, so it is stored first, with the current name and private
			// flag, to give the condition a filter id.
			if (filter.FilterId == 0)
				SaveFilter();

			AddEditConditionForm conditionForm = new AddEditConditionForm();
			conditionForm.FilterId = filter.FilterId;
			conditionForm.FilterType = filter.FilterType;
			conditionForm.ConditionToEditId = conditionId;
			// The next order number is one past the last listed condition: with orders 1, 2 and 5
			// it is 6, and with none it is 1. The value is passed even when editing.
			conditionForm.ConditionOrder = conditions.Count == 0 ? 1 : ((FilterCondition)conditions[conditions.Count - 1]).ConditionOrder + 1;
			conditionForm.ShowDialog();
			// The condition dialog reports Cancel even when it saved, so the list is read again
			// whatever it returns.
			RefreshConditions();
		}

		private void addConditionButton_Click(object sender, System.EventArgs e)
		{
			EditCondition(0);
		}

		private void editConditionButton_Click(object sender, System.EventArgs e)
		{
			if (SelectedCondition != null)
				EditCondition(SelectedCondition.FilterConditionId);
		}

		private void deleteConditionButton_Click(object sender, System.EventArgs e)
		{
			if (SelectedCondition != null)
			{
				// The remaining conditions keep their order numbers, so gaps can appear. Adding
				// still works because it takes the last order plus one.
				new FilterConditions().Delete(SelectedCondition.FilterConditionId);
				RefreshConditions();
			}
		}

		/// <summary>
		/// Swaps the order of the selected condition and its neighbour.
		/// </summary>
		private void MoveSelected(int step)
		{
			int index = conditionsListBox.SelectedIndex;
			int other = index + step;
			// Nothing happens with no selection or at either end. For example, Move Up on row 0
			// gives other as -1.
			if (index < 0 || other < 0 || other >= conditions.Count)
				return;

			FilterCondition condition = (FilterCondition)conditions[index];
			FilterCondition otherCondition = (FilterCondition)conditions[other];
			// Only the two order numbers are swapped and written. Rows 2 and 1 with orders 3 and 2
			// become 2 and 3.
			int order = condition.ConditionOrder;
			condition.ConditionOrder = otherCondition.ConditionOrder;
			otherCondition.ConditionOrder = order;
			FilterConditions filterConditions = new FilterConditions();
			filterConditions.UpdateFilterCondition(condition);
			filterConditions.UpdateFilterCondition(otherCondition);
			RefreshConditions();
			// After the list is rebuilt, the selection moves to the neighbour's old row index.
			conditionsListBox.SelectedIndex = other;
		}

		private void upButton_Click(object sender, System.EventArgs e)
		{
			MoveSelected(-1);
		}

		private void downButton_Click(object sender, System.EventArgs e)
		{
			MoveSelected(1);
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The filter is stored again even if nothing changed, so a new filter with no
			// conditions is first added here.
			SaveFilter();
			DialogResult = DialogResult.OK;
		}
	}
}
