/*
 * Shows every user in a sortable list view and lets the signed-in user add, edit or delete users
 * through the toolbar or by double-clicking a row, each action gated by that user's permissions.
 * The signed-in user is read from AppDomain data when the form loads, and every later permission
 * check and the saved window size depend on it. Each change rebuilds the whole list from a fresh
 * data set and reapplies the current sort expression. Column clicks update that sort state, and
 * selection changes re-evaluate which toolbar buttons are enabled.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Data;
    using System.Data.SqlClient;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Summary description for ManageUsersForm.
	/// </summary>
	public class ManageUsersForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ToolBarButton addUserToolBarButton;
		private System.Windows.Forms.ToolBarButton deleteUserToolBarButton;
		private System.Windows.Forms.ToolBarButton editUserToolBarButton;
		private System.Windows.Forms.ListView usersListView;
		private System.Windows.Forms.ToolBar mainToolBar;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Index of the column last clicked, so a second click on the same column can flip the sort
		/// direction.
		/// </summary>
		private int currentSortColumn;
		private bool sortIsDescending;
		/// <summary>
		/// DataTable sort expression passed to Select; it becomes, for example, "[LastName] DESC"
		/// when descending.
		/// </summary>
		private string usersSortString;
        private System.Windows.Forms.ImageList manageUsersImageList;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		/// <summary>
		/// Signed-in user taken from AppDomain data in the Load handler; it is null until then.
		/// </summary>
		private User currentUser;

		public ManageUsersForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.currentSortColumn = 0;
			this.sortIsDescending = false;
			this.usersSortString = "[FirstName]";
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ManageUsersForm));
			this.mainToolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.addUserToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.editUserToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.deleteUserToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.manageUsersImageList = new System.Windows.Forms.ImageList(this.components);
			this.usersListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// mainToolBar
			// 
			this.mainToolBar.AutoSize = false;
			this.mainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.toolBarButton1,
																							this.addUserToolBarButton,
																							this.editUserToolBarButton,
																							this.deleteUserToolBarButton});
			this.mainToolBar.DropDownArrows = true;
			this.mainToolBar.ImageList = this.manageUsersImageList;
			this.mainToolBar.Name = "mainToolBar";
			this.mainToolBar.ShowToolTips = true;
			this.mainToolBar.Size = new System.Drawing.Size(656, 28);
			this.mainToolBar.TabIndex = 0;
			this.mainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainToolBar_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// addUserToolBarButton
			// 
			this.addUserToolBarButton.ImageIndex = 0;
			this.addUserToolBarButton.Tag = "Add";
			this.addUserToolBarButton.ToolTipText = "Add a new user";
			// 
			// editUserToolBarButton
			// 
			this.editUserToolBarButton.ImageIndex = 1;
			this.editUserToolBarButton.Tag = "Edit";
			this.editUserToolBarButton.ToolTipText = "Edit the selected user";
			// 
			// deleteUserToolBarButton
			// 
			this.deleteUserToolBarButton.ImageIndex = 2;
			this.deleteUserToolBarButton.Tag = "Delete";
			this.deleteUserToolBarButton.ToolTipText = "Delete the selected user";
			// 
			// manageUsersImageList
			// 
			this.manageUsersImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.manageUsersImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.manageUsersImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("manageUsersImageList.ImageStream")));
			this.manageUsersImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// usersListView
			// 
			this.usersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.columnHeader1,
																							this.columnHeader2,
																							this.columnHeader3,
																							this.columnHeader4,
																							this.columnHeader5,
																							this.columnHeader6});
			this.usersListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.usersListView.FullRowSelect = true;
			this.usersListView.GridLines = true;
			this.usersListView.Location = new System.Drawing.Point(0, 28);
			this.usersListView.MultiSelect = false;
			this.usersListView.Name = "usersListView";
			this.usersListView.Size = new System.Drawing.Size(656, 258);
			this.usersListView.TabIndex = 1;
			this.usersListView.View = System.Windows.Forms.View.Details;
			this.usersListView.DoubleClick += new System.EventHandler(this.usersListView_DoubleClick);
			this.usersListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.usersListView_ColumnClick);
			this.usersListView.SelectedIndexChanged += new System.EventHandler(this.usersListView_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "FirstName";
			this.columnHeader1.Width = 70;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "LastName";
			this.columnHeader2.Width = 70;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Email";
			this.columnHeader3.Width = 200;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "LoginId";
			this.columnHeader4.Width = 120;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Windows Auth";
			this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader5.Width = 85;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Security Role";
			this.columnHeader6.Width = 100;
			// 
			// ManageUsersForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(656, 286);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.usersListView,
																		  this.mainToolBar});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ManageUsersForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage Users";
			this.Load += new System.EventHandler(this.ManageUsersForm_Load);
			this.Closed += new System.EventHandler(this.ManageUsersForm_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		private void mainToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatches on the Tag strings set in InitializeComponent, so renaming a Tag there
			// breaks the matching action here.
			switch (e.Button.Tag.ToString())
			{	
				case "Add" :
					this.AddUser();
					break;

				case "Edit" :
					this.EditSelectedUser();
					break;

				case "Delete" :
					this.DeleteSelectedUser();
					break;
			}
		}

		private void ManageUsersForm_Load(object sender, System.EventArgs e)
		{
			// Must run before RefreshUserListView, because RefreshToolbarButtons dereferences
			// currentUser.
			this.currentUser = (User) AppDomain.CurrentDomain.GetData("CurrentUser");

			// A saved size is applied only when both dimensions are nonzero, so a zero in either
			// keeps the designer size.
			if (this.currentUser.Settings.WindowSettings.UserManagement.SizeHeight != 0 && this.currentUser.Settings.WindowSettings.UserManagement.SizeWidth != 0)
				this.Size = new System.Drawing.Size(this.currentUser.Settings.WindowSettings.UserManagement.SizeWidth, this.currentUser.Settings.WindowSettings.UserManagement.SizeHeight);

			this.RefreshUserListView();
		}

		private void usersListView_DoubleClick(object sender, System.EventArgs e)
		{
			this.EditSelectedUser();
		}

		private void RefreshUserListView()
		{
			Users users = new Users();

			// The list is rebuilt from the database on every refresh rather than patched in place.
			DataSet usersDataSet = users.GetAllDataSet();
			// The login column shows WindowsId for Windows-authenticated users, so it sorts on this.
			usersDataSet.Tables[0].Columns.Add("ShownLogin", typeof(string), "IIF(UseWindowsAuth, WindowsId, LoginId)");

			this.usersListView.Items.Clear();

            // The empty filter selects all rows, and usersSortString orders them, so the row order
            // follows the last column click.
            foreach (DataRow dr in usersDataSet.Tables[0].Select("", usersSortString))
			{
				string[] subItemsArray = new string[6];
                subItemsArray[0] = dr["FirstName"].ToString();
                subItemsArray[1] = dr["LastName"].ToString();
                subItemsArray[2] = dr["Email"].ToString();
                // Temporary value, replaced just below by WindowsId or LoginId depending on the
                // row's authentication flag.
                subItemsArray[3] = "PlaceHolderForLogin";
                // The boolean is shown as its ToString text, for example "True".
                subItemsArray[4] = dr["UseWindowsAuth"].ToString();
                subItemsArray[5] = dr["RoleName"].ToString();

				bool useWinAuth = (bool) dr["UseWindowsAuth"];
				if (useWinAuth)
                    subItemsArray[3] = dr["WindowsId"].ToString();
				else
                    subItemsArray[3] = dr["LoginId"].ToString();


				ListViewItem lvi  = new ListViewItem(subItemsArray);
                // UserId is kept in the Tag and cast back to int by EditSelectedUser and
                // DeleteSelectedUser.
                lvi.Tag = dr["UserId"];

				this.usersListView.Items.Add(lvi);
			}

			this.RefreshToolbarButtons();
		}

		private void RefreshToolbarButtons()
		{
			// Adding needs no selection, so only the permission decides; edit and delete also need
			// exactly one selected row.
			this.addUserToolBarButton.Enabled = this.currentUser.Permissions.HasPermission(TalmeTix.OnTime.DataLayer.SecuredFeatureIds.UserAdd);

			if (this.usersListView.SelectedItems.Count == 1)
			{
				this.editUserToolBarButton.Enabled = this.currentUser.Permissions.HasPermission(TalmeTix.OnTime.DataLayer.SecuredFeatureIds.UserEdit);
				this.deleteUserToolBarButton.Enabled = this.currentUser.Permissions.HasPermission(TalmeTix.OnTime.DataLayer.SecuredFeatureIds.UserDelete);
			}
			else
			{
				this.editUserToolBarButton.Enabled = false;
				this.deleteUserToolBarButton.Enabled = false;
			}
		}

		private void AddUser()
		{
			if (this.currentUser.Permissions.HasPermission(TalmeTix.OnTime.DataLayer.SecuredFeatureIds.UserAdd))
			{
				Users users = new Users();
				// Opens the dialog only while the license limit exceeds the active count; for
				// example, a limit of 5 with 5 active users shows the message instead.
				if (OnTimeApplication.GetMaxUsers() > users.GetActiveUserCount())
				{
					AddEditUserForm addEditUserForm = new AddEditUserForm();
					if (addEditUserForm.ShowDialog() == DialogResult.OK)
					{
						this.RefreshUserListView();
					}
				}
				else
				{
					MessageBox.Show("Maximum users have been reached.  To add more users, please purchase the appropriate license.", "Max Users Reached");
				}
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		private void EditSelectedUser()
		{
			if (this.currentUser.Permissions.HasPermission(TalmeTix.OnTime.DataLayer.SecuredFeatureIds.UserEdit))
			{
				// With no row selected, for example a double-click on empty space, nothing happens
				// and no message is shown.
				if (this.usersListView.SelectedItems.Count == 1)
				{
					Users users = new Users();
					User user = users.GetByUserId((int) this.usersListView.SelectedItems[0].Tag);

					AddEditUserForm addEditUserForm = new AddEditUserForm(user);
					addEditUserForm.ShowDialog();
					
					// Refreshes whatever the dialog returned, so a cancelled edit still reloads
					// the list.
					this.RefreshUserListView();
				}
            }
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		private void DeleteSelectedUser()
		{
			if (this.currentUser.Permissions.HasPermission(TalmeTix.OnTime.DataLayer.SecuredFeatureIds.UserDelete))
			{
				if (this.usersListView.SelectedItems.Count == 1)
				{
					Users users = new Users();
					User user = users.GetByUserId((int) this.usersListView.SelectedItems[0].Tag);

					// Built-in accounts are refused before any confirmation is asked.
					if (user.BuiltInAccount)
					{
						MessageBox.Show("Cannot delete built-in accounts!");
						return;
					}

					if (MessageBox.Show("Are you sure you want to delete '" + user.FirstName + " " + user.LastName + "'?", "Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// Deletes by the row's Tag id, which is the same id used to load the user
						// above.
						users.Delete((int) this.usersListView.SelectedItems[0].Tag);
						this.RefreshUserListView();
					}
				}
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		private void usersListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			switch (e.Column)
			{
				case 0:
					this.usersSortString = "[FirstName]";
					break;
				case 1:
					this.usersSortString = "[LastName]";
					break;
				case 2:
					this.usersSortString = "[EMail]";
					break;
				case 3:
					this.usersSortString = "[ShownLogin]";
					break;
				case 4:
					this.usersSortString = "[UseWindowsAuth]";
					break;
				case 5:
					this.usersSortString = "[RoleName]";
					break;
			}

			// Toggles only on a repeat click while ascending; for example, clicking LastName gives
			// "[LastName]", clicking it again gives "[LastName] DESC", and a third click returns
			// to ascending through the else branch.
			if (e.Column == this.currentSortColumn && !this.sortIsDescending)
			{
				this.usersSortString += " DESC";
				this.sortIsDescending = true;
			}
			else
			{
				this.sortIsDescending = false;
			}

			this.currentSortColumn = e.Column;

			this.RefreshUserListView();
		}

		private void ManageUsersForm_Closed(object sender, System.EventArgs e)
		{
			// Writes the final size back into the shared user's settings, so the next Load can
			// restore it.
			this.currentUser.Settings.WindowSettings.UserManagement.SizeWidth = this.Size.Width;
			this.currentUser.Settings.WindowSettings.UserManagement.SizeHeight = this.Size.Height;
		}

		private void usersListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps the edit and delete buttons in step with the selection count.
			this.RefreshToolbarButtons();
		}
	}
}
