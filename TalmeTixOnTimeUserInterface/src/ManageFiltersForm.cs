/*
 * A modal dialog that loads every saved filter in one fetch and splits the rows by FilterType into
 * two ListViews, one per tab. On Load it reads the current user from AppDomain data and calls
 * RefreshFiltersListView, which fills both lists with a boxed FilterTag in each item's Tag and
 * then resets the detail boxes and buttons. A selection change in either list reruns
 * RefreshFilterDetails and RefreshButtons for both tabs. Add and Edit open AddEditFilterForm with
 * a filter type cast from the selected tab index, Delete asks for confirmation, and all three end
 * with a full reload. currentUser and the two sort strings are shared state and must be set before
 * the first refresh.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using TalmeTix.OnTime.DataLayer;

namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// Dialog listing saved defect and feature filters on two tabs. Edit and delete are offered
	/// only for the creator of a filter or a holder of AdminManagePublicFilters.
	/// </summary>
	public class ManageFiltersForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ColumnHeader columnHeader2;

		#region Local Datastructures
		/// <summary>
		/// Stored boxed in each ListViewItem.Tag, so the permission check and the detail lookup
		/// need no extra query.
		/// </summary>
		private struct FilterTag
		{
			/// <summary>
			/// Key passed to Filters.GetByFilterId, Filters.Delete and
			/// AddEditFilterForm.FilterIdForEdit. It is read from the FilterId column.
			/// </summary>
			public	int	FilterId;
			/// <summary>
			/// Read from the UserId column and compared with currentUser.UserId in RefreshButtons
			/// to decide who may edit or delete.
			/// </summary>
			public	int	CreatedById;
		}

		#endregion

		#region Windows Form Designer generated code
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Holds one item per defect filter. Each row's sub-items follow the header order: Filter
		/// Name, Created By, Private.
		/// </summary>
		private System.Windows.Forms.ListView defectFiltersListView;
		private System.Windows.Forms.Button defectAddFilterButton;
		private System.Windows.Forms.Button defectEditFilterButton;
		private System.Windows.Forms.Button defectDeleteFilterButton;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button featureFilterAddButton;
		private System.Windows.Forms.Button featureFilterEditButton;
		private System.Windows.Forms.Button featureFilterDeleteButton;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ListView featureFiltersListView;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader7;

		#endregion
		private System.Windows.Forms.TabControl mainTabControl;
		/// <summary>
		/// Passed as the sort argument to DataTable.Select. Like featureFiltersSortString, it is
		/// assigned only in ManageFiltersForm_Load.
		/// </summary>
		private string defectFiltersSortString;
		private string featureFiltersSortString;
		private System.Windows.Forms.TextBox defectFilterDetailsTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox featureFilterDetailsTextBox;
		/// <summary>
		/// Null until the Load event runs. RefreshButtons dereferences it whenever exactly one item
		/// is selected.
		/// </summary>
		private User currentUser;

		public FilterTypes SelectedFilterType
		{
			set
			{
				// The tab order must match the FilterTypes values: the Defect tab at index 0 and
				// the Feature tab at index 1. AddFilter and EditFilter cast SelectedIndex back to
				// FilterTypes.
				mainTabControl.SelectedIndex = (int)value;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only builds the controls, because data loading waits for the Load event. A caller can
		/// therefore set SelectedFilterType between construction and ShowDialog.
		/// </summary>
		public ManageFiltersForm()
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
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ManageFiltersForm));
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.mainTabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.defectFiltersListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.defectAddFilterButton = new System.Windows.Forms.Button();
			this.defectEditFilterButton = new System.Windows.Forms.Button();
			this.defectDeleteFilterButton = new System.Windows.Forms.Button();
			this.defectFilterDetailsTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.featureFilterDetailsTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.featureFiltersListView = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.featureFilterAddButton = new System.Windows.Forms.Button();
			this.featureFilterEditButton = new System.Windows.Forms.Button();
			this.featureFilterDeleteButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.mainTabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Filter Name";
			this.columnHeader2.Width = 195;
			// 
			// mainTabControl
			// 
			this.mainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.mainTabControl.Controls.Add(this.tabPage1);
			this.mainTabControl.Controls.Add(this.tabPage2);
			this.mainTabControl.Location = new System.Drawing.Point(8, 8);
			this.mainTabControl.Name = "mainTabControl";
			this.mainTabControl.SelectedIndex = 0;
			this.mainTabControl.Size = new System.Drawing.Size(438, 344);
			this.mainTabControl.TabIndex = 5;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(430, 318);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Defect Filters";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.defectFiltersListView);
			this.groupBox1.Controls.Add(this.defectAddFilterButton);
			this.groupBox1.Controls.Add(this.defectEditFilterButton);
			this.groupBox1.Controls.Add(this.defectDeleteFilterButton);
			this.groupBox1.Controls.Add(this.defectFilterDetailsTextBox);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(430, 318);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// defectFiltersListView
			// 
			this.defectFiltersListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.defectFiltersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									 this.columnHeader1,
																									 this.columnHeader6,
																									 this.columnHeader3});
			this.defectFiltersListView.FullRowSelect = true;
			this.defectFiltersListView.HideSelection = false;
			this.defectFiltersListView.Location = new System.Drawing.Point(8, 16);
			this.defectFiltersListView.Name = "defectFiltersListView";
			this.defectFiltersListView.Size = new System.Drawing.Size(312, 200);
			this.defectFiltersListView.TabIndex = 5;
			this.defectFiltersListView.View = System.Windows.Forms.View.Details;
			this.defectFiltersListView.SelectedIndexChanged += new System.EventHandler(this.defectFiltersListView_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Filter Name";
			this.columnHeader1.Width = 134;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Created By";
			this.columnHeader6.Width = 110;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Private";
			// 
			// defectAddFilterButton
			// 
			this.defectAddFilterButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.defectAddFilterButton.Location = new System.Drawing.Point(334, 20);
			this.defectAddFilterButton.Name = "defectAddFilterButton";
			this.defectAddFilterButton.Size = new System.Drawing.Size(84, 23);
			this.defectAddFilterButton.TabIndex = 4;
			this.defectAddFilterButton.Text = "&Add New";
			this.defectAddFilterButton.Click += new System.EventHandler(this.defectAddFilterButton_Click);
			// 
			// defectEditFilterButton
			// 
			this.defectEditFilterButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.defectEditFilterButton.Location = new System.Drawing.Point(334, 48);
			this.defectEditFilterButton.Name = "defectEditFilterButton";
			this.defectEditFilterButton.Size = new System.Drawing.Size(84, 23);
			this.defectEditFilterButton.TabIndex = 3;
			this.defectEditFilterButton.Text = "&Edit";
			this.defectEditFilterButton.Click += new System.EventHandler(this.defectEditFilterButton_Click);
			// 
			// defectDeleteFilterButton
			// 
			this.defectDeleteFilterButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.defectDeleteFilterButton.Location = new System.Drawing.Point(334, 76);
			this.defectDeleteFilterButton.Name = "defectDeleteFilterButton";
			this.defectDeleteFilterButton.Size = new System.Drawing.Size(84, 23);
			this.defectDeleteFilterButton.TabIndex = 2;
			this.defectDeleteFilterButton.Text = "&Delete";
			this.defectDeleteFilterButton.Click += new System.EventHandler(this.defectDeleteFilterButton_Click);
			// 
			// defectFilterDetailsTextBox
			// 
			this.defectFilterDetailsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.defectFilterDetailsTextBox.Location = new System.Drawing.Point(8, 240);
			this.defectFilterDetailsTextBox.Multiline = true;
			this.defectFilterDetailsTextBox.Name = "defectFilterDetailsTextBox";
			this.defectFilterDetailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.defectFilterDetailsTextBox.Size = new System.Drawing.Size(312, 72);
			this.defectFilterDetailsTextBox.TabIndex = 8;
			this.defectFilterDetailsTextBox.Text = "";
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label1.Location = new System.Drawing.Point(8, 224);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(124, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "Filter Details:";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox2);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(430, 318);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Feature Filters";
			this.tabPage2.Visible = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.featureFilterDetailsTextBox);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.featureFiltersListView);
			this.groupBox2.Controls.Add(this.featureFilterAddButton);
			this.groupBox2.Controls.Add(this.featureFilterEditButton);
			this.groupBox2.Controls.Add(this.featureFilterDeleteButton);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(430, 318);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			// 
			// featureFilterDetailsTextBox
			// 
			this.featureFilterDetailsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.featureFilterDetailsTextBox.Location = new System.Drawing.Point(8, 240);
			this.featureFilterDetailsTextBox.Multiline = true;
			this.featureFilterDetailsTextBox.Name = "featureFilterDetailsTextBox";
			this.featureFilterDetailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.featureFilterDetailsTextBox.Size = new System.Drawing.Size(312, 72);
			this.featureFilterDetailsTextBox.TabIndex = 10;
			this.featureFilterDetailsTextBox.Text = "";
			// 
			// label2
			// 
			this.label2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label2.Location = new System.Drawing.Point(8, 224);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(124, 16);
			this.label2.TabIndex = 9;
			this.label2.Text = "Filter Details:";
			// 
			// featureFiltersListView
			// 
			this.featureFiltersListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.featureFiltersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									  this.columnHeader4,
																									  this.columnHeader5,
																									  this.columnHeader7});
			this.featureFiltersListView.FullRowSelect = true;
			this.featureFiltersListView.HideSelection = false;
			this.featureFiltersListView.Location = new System.Drawing.Point(8, 16);
			this.featureFiltersListView.Name = "featureFiltersListView";
			this.featureFiltersListView.Size = new System.Drawing.Size(312, 200);
			this.featureFiltersListView.TabIndex = 6;
			this.featureFiltersListView.View = System.Windows.Forms.View.Details;
			this.featureFiltersListView.SelectedIndexChanged += new System.EventHandler(this.featureFiltersListView_SelectedIndexChanged);
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Filter Name";
			this.columnHeader4.Width = 134;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Created By";
			this.columnHeader5.Width = 110;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Private";
			// 
			// featureFilterAddButton
			// 
			this.featureFilterAddButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.featureFilterAddButton.Location = new System.Drawing.Point(334, 20);
			this.featureFilterAddButton.Name = "featureFilterAddButton";
			this.featureFilterAddButton.Size = new System.Drawing.Size(84, 23);
			this.featureFilterAddButton.TabIndex = 4;
			this.featureFilterAddButton.Text = "&Add New";
			this.featureFilterAddButton.Click += new System.EventHandler(this.featureFilterAddButton_Click);
			// 
			// featureFilterEditButton
			// 
			this.featureFilterEditButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.featureFilterEditButton.Location = new System.Drawing.Point(334, 48);
			this.featureFilterEditButton.Name = "featureFilterEditButton";
			this.featureFilterEditButton.Size = new System.Drawing.Size(84, 23);
			this.featureFilterEditButton.TabIndex = 3;
			this.featureFilterEditButton.Text = "&Edit";
			this.featureFilterEditButton.Click += new System.EventHandler(this.featureFilterEditButton_Click);
			// 
			// featureFilterDeleteButton
			// 
			this.featureFilterDeleteButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.featureFilterDeleteButton.Location = new System.Drawing.Point(334, 76);
			this.featureFilterDeleteButton.Name = "featureFilterDeleteButton";
			this.featureFilterDeleteButton.Size = new System.Drawing.Size(84, 23);
			this.featureFilterDeleteButton.TabIndex = 2;
			this.featureFilterDeleteButton.Text = "&Delete";
			this.featureFilterDeleteButton.Click += new System.EventHandler(this.featureFilterDeleteButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(358, 358);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(84, 23);
			this.closeButton.TabIndex = 6;
			this.closeButton.Text = "&Close";
			// 
			// ManageFiltersForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(452, 390);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.mainTabControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageFiltersForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage Filters";
			this.Load += new System.EventHandler(this.ManageFiltersForm_Load);
			this.mainTabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private Methods
		private void ManageFiltersForm_Load(object sender, System.EventArgs e)
		{
			// This must be set before RefreshFiltersListView runs, because RefreshButtons reads
			// currentUser as soon as an item is selected.
			currentUser = (User)AppDomain.CurrentDomain.GetData("CurrentUser");
			// With an empty sort string, DataTable.Select returns rows in table order.
			defectFiltersSortString = "";
			featureFiltersSortString = "";
			RefreshFiltersListView();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Rebuilds both lists from one fetch. Any selection is lost, so the detail boxes and
		/// buttons are reset at the end.
		/// </summary>
		private void RefreshFiltersListView()
		{
			// One Filters instance and one DataSet serve both lists. Table 0 is expected to hold
			// rows of both types with a FilterType column.
			Filters theFilters = new Filters();
			DataSet theFiltersDataSet = theFilters.GetAllDataSet();

			// Clearing first stops repeated refreshes from duplicating rows. It also drops any
			// selection.
			defectFiltersListView.Items.Clear();
			featureFiltersListView.Items.Clear();

			DataTable filtersDataTable = theFiltersDataSet.Tables[0];
			// Row filter expression on the integer value of the enum, for example "FilterType = "
			// followed by the Defect value.
			string selectString = "FilterType = " + ((int)FilterTypes.DefectFilter).ToString();
			// The filter expression keeps only defect rows. The sort string orders them.
			DataRow[] filterDataRows = filtersDataTable.Select(selectString,defectFiltersSortString);
			int x;

			for(x = 0;x < filterDataRows.Length;x++)
			{
				DataRow filterDataRow = filterDataRows[x];
				// Each cell is the column's ToString result, so a DBNull value shows as an empty
				// cell rather than throwing.
				string[] detailsString = 
					{
						filterDataRow["Name"].ToString(),
						filterDataRow["CreatorName"].ToString(),
						filterDataRow["Private"].ToString()
					};
 
				ListViewItem filterItem = new ListViewItem(detailsString);
				FilterTag theTag;

				// Unboxing casts throw if UserId or FilterId is DBNull or not an int.
				theTag.CreatedById = (int)filterDataRow["UserId"];
				theTag.FilterId = (int)filterDataRow["FilterId"];
				// Assigning a struct to Tag boxes a copy. Later reads need an unboxing cast and
				// get their own copy, so changing theTag afterwards would not affect the item.
				filterItem.Tag = theTag;
				defectFiltersListView.Items.Add(filterItem);
			}
            
			// The same table and loop counter are reused with the feature type and its own sort
			// string. The loop below mirrors the defect loop exactly.
			selectString = "FilterType = " + ((int)FilterTypes.FeatureFilter).ToString();
			filterDataRows = filtersDataTable.Select(selectString,featureFiltersSortString);

			for(x = 0;x < filterDataRows.Length;x++)
			{
				DataRow filterDataRow = filterDataRows[x];
				string[] detailsString = 
					{
						filterDataRow["Name"].ToString(),
						filterDataRow["CreatorName"].ToString(),
						filterDataRow["Private"].ToString()
					};
 
				ListViewItem filterItem = new ListViewItem(detailsString);
				FilterTag theTag;

				theTag.CreatedById = (int)filterDataRow["UserId"];
				theTag.FilterId = (int)filterDataRow["FilterId"];
				filterItem.Tag = theTag;
				featureFiltersListView.Items.Add(filterItem);
			}

			// Both lists were just cleared, so nothing is selected. These calls therefore empty
			// both detail boxes and disable all four Edit and Delete buttons.
			RefreshFilterDetails();
			RefreshButtons();
		}

		/// <summary>
		/// Both pairs of buttons are disabled first, so an earlier enable never outlives a change
		/// of selection.
		/// </summary>
		private void RefreshButtons()
		{
            defectEditFilterButton.Enabled = false;
            defectDeleteFilterButton.Enabled = false;

            if (defectFiltersListView.SelectedItems.Count == 1)
            {
                // Unboxes the FilterTag stored by RefreshFiltersListView. The cast throws if Tag
                // holds anything else.
                ManageFiltersForm.FilterTag SelectedFilterTag =
                    (FilterTag)defectFiltersListView.SelectedItems[0].Tag;

                // Creator or AdminManagePublicFilters permission. No selection or several selected items
                // leave the buttons disabled.
                if (currentUser.UserId == SelectedFilterTag.CreatedById
                    || currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManagePublicFilters))
                {
                    defectEditFilterButton.Enabled = true;
                    defectDeleteFilterButton.Enabled = true;
                }
            }

            // The feature tab applies the same rule independently, so each tab's buttons reflect
            // only its own list's selection.
            featureFilterEditButton.Enabled = false;
            featureFilterDeleteButton.Enabled = false;

            if (featureFiltersListView.SelectedItems.Count == 1)
            {
                ManageFiltersForm.FilterTag SelectedFilterTag =
                    (FilterTag)featureFiltersListView.SelectedItems[0].Tag;

                if (currentUser.UserId == SelectedFilterTag.CreatedById
                    || currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManagePublicFilters))
                {
                    featureFilterEditButton.Enabled = true;
                    featureFilterDeleteButton.Enabled = true;
                }
            }

		}

		/// <summary>
		/// Fills both tabs on every call, fetching each selected filter again by its id.
		/// </summary>
		private void RefreshFilterDetails()
		{
			// Created even when nothing is selected. The two lookups below share it.
			Filters theFilters = new Filters();
            // Both boxes are emptied up front, so a list with no selection, or with several items
            // selected, shows no details.
            defectFilterDetailsTextBox.Text = "";
            featureFilterDetailsTextBox.Text = "";

			if(defectFiltersListView.SelectedItems.Count == 1)
			{
				FilterTag theTag = (FilterTag)defectFiltersListView.SelectedItems[0].Tag;
				// The Tag holds only ids, so the full filter is fetched on every selection change.
				// The text reflects the current stored filter, not the snapshot shown in the list.
				Filter theFilter = theFilters.GetByFilterId (theTag.FilterId);
		
				defectFilterDetailsTextBox.Text = theFilter.GetDisplayString();
			}

			if(featureFiltersListView.SelectedItems.Count == 1)
			{
				FilterTag theTag = (FilterTag)featureFiltersListView.SelectedItems[0].Tag;
                Filter theFilter = theFilters.GetByFilterId(theTag.FilterId);

				featureFilterDetailsTextBox.Text = theFilter.GetDisplayString();
			}
		}

		/// <summary>
		/// Requires exactly one selected item, since SelectedItems[0] throws when nothing is
		/// selected. Only the Edit button calls it, and that button is enabled only in that state.
		/// </summary>
		private void EditFilter(ListView listView)
		{
			AddEditFilterForm theForm = new AddEditFilterForm();

			// Passes the id of the selected filter, so the dialog opens in edit mode for that
			// filter.
			theForm.FilterIdForEdit = ((FilterTag)listView.SelectedItems[0].Tag).FilterId;
			// The type comes from the active tab, not from the listView argument. They agree
			// because each Edit button sits on its own tab, which is the selected tab when
			// clicked.
			theForm.FilterType = (FilterTypes)mainTabControl.SelectedIndex;
			// ShowDialog blocks until the dialog closes. A form shown modally is not disposed on
			// close, so Dispose is called explicitly.
			theForm.ShowDialog();
			theForm.Dispose();
			// The lists are reloaded whatever the dialog returned.
			RefreshFiltersListView();
		}

		private void AddFilter()
		{
			AddEditFilterForm theForm = new AddEditFilterForm();

			// The add path passes 0 in place of an existing filter id.
			theForm.FilterIdForEdit = 0;
			// Both Add buttons call this method. The tab holding the clicked button is the
			// selected one, so the cast yields the matching type.
			theForm.FilterType = (FilterTypes)mainTabControl.SelectedIndex;
			theForm.ShowDialog();
			theForm.Dispose();
			// A reload also clears the selection, leaving Edit and Delete disabled until the user
			// picks a row again.
			RefreshFiltersListView();
		}
		#endregion

		/// <summary>
		/// Add needs no list argument because AddFilter reads the filter type from the active tab.
		/// </summary>
		private void featureFilterAddButton_Click(object sender, System.EventArgs e)
		{
			AddFilter();
		}

		private void featureFilterEditButton_Click(object sender, System.EventArgs e)
		{
			EditFilter(featureFiltersListView);
		}

		private void defectAddFilterButton_Click(object sender, System.EventArgs e)
		{
			AddFilter();
		}

		private void defectEditFilterButton_Click(object sender, System.EventArgs e)
		{
			EditFilter(defectFiltersListView);
		}

		/// <summary>
		/// Either list changing refreshes both tabs, which keeps the code shared.
		/// </summary>
		private void defectFiltersListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshFilterDetails();
			RefreshButtons();
		}

		/// <summary>
		/// Same work as the defect handler. Both tabs are refreshed whichever list raised the
		/// event.
		/// </summary>
		private void featureFiltersListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshFilterDetails();
			RefreshButtons();
		}

		private void featureFilterDeleteButton_Click(object sender, System.EventArgs e)
		{
			// Re-checks for a single selection so that SelectedItems[0] below cannot throw if the
			// handler runs without one.
			if(featureFiltersListView.SelectedItems.Count == 1)
			{
				DialogResult dialogResult;

				dialogResult = MessageBox.Show("Are you sure you want to delete" +
					" the selected filter?","Confirm Delete",MessageBoxButtons.YesNoCancel);
				// Only Yes deletes. No and Cancel both leave the filter unchanged.
				if(dialogResult == DialogResult.Yes)
				{
					Filters theFilters = new Filters();
					FilterTag theTag = (FilterTag)featureFiltersListView.SelectedItems[0].Tag;

					// Deletes by the id stored in the Tag. The reload then removes the row and
					// resets the details and buttons.
					theFilters.Delete(theTag.FilterId);
					RefreshFiltersListView();
				}
			}	
		}

		private void defectDeleteFilterButton_Click(object sender, System.EventArgs e)
		{
			// Mirrors the feature delete handler: a single-selection guard, a Yes-only
			// confirmation, then delete by id and a full reload.
			if(defectFiltersListView.SelectedItems.Count == 1)
			{
				DialogResult dialogResult;

				dialogResult = MessageBox.Show("Are you sure you want to delete" +
					" the selected filter?","Confirm Delete",MessageBoxButtons.YesNoCancel);
				if(dialogResult == DialogResult.Yes)
				{
					Filters theFilters = new Filters();
					FilterTag theTag = (FilterTag)defectFiltersListView.SelectedItems[0].Tag;

					theFilters.Delete(theTag.FilterId);
					RefreshFiltersListView();
				}
			}
		}
	}
}
