/*
 * Restores the user's saved window layout when the main form loads and writes it back when the
 * form closes. It also drives the project tree and the admin commands around it. Loading reads
 * AppSettings and the current User from the app domain's data slots, applies sizes, tabs, column
 * layouts, sort strings and fonts, and fills the search combos. It then builds the project tree,
 * which in turn reloads the defect and feature lists. The project DataSet is cached in a field
 * between refreshes, so only some paths query the database. Menu and toolbar handlers call
 * permission-checked helpers that open modal dialogs and rebuild the tree when the dialog reports
 * success.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows.Forms;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Windows.Forms;

using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;
using TalmeTix.WinControls;


namespace TalmeTix.OnTime.UserInterface
{
	public partial class MainForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Order matters here. Settings, and then the current user read inside SetUserPreferences,
		/// must be set before anything else reads them. The sort strings restored there must also
		/// be in place before RefreshProjectTreeView(true) reloads the defect and feature lists as
		/// its last step.
		/// </summary>
		[STAThread]
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			settings = (AppSettings)System.AppDomain.CurrentDomain.GetData("AppSettings");

			SetUserPreferences();
			FillSearchCombo();
			RefreshDefectFiltersMenu();
			RefreshFeatureFiltersMenu();
			RefreshProjectTreeView(true);

		}

		/// <summary>
		/// Each row pairs the text shown in a search combo with the bracketed column name it stands
		/// for. Items are added in array order, so a combo's SelectedIndex is also the row index
		/// into its array. Index 0, the "(ALL)" row, is selected by default.
		/// </summary>
		private void FillSearchCombo()
		{
      this.defectSearchStrings = new string[7][] {
                                                   new string[] {"(ALL)", "[ALL]"},
                                                   new string[] {"Defect Id", "[DefectId]"},
                                                   new string[] { "Name", "[Name]"},
                                                   new string[] { "Description", "[Description]" },
                                                   new string[] { "Reproduce", "[ReplicationProcedures]" },
                                                   new string[] { "Resolution", "[Resolution]" },
                                                   new string[] { "Notes", "[Notes]" }
                                                 };

			foreach(string[] ss in defectSearchStrings)
				defectSearchFieldComboBox.Items.Add(ss[0]);
			defectSearchFieldComboBox.SelectedIndex = 0;

      this.featureSearchStrings = new string[5][] {
                                                    new string[] {"(ALL)", "[ALL]"},
                                                    new string[] {"Feature Id", "[FeatureId]"},
                                                    new string[] { "Name", "[Name]"},
                                                    new string[] { "Description", "[Description]" },
                                                    new string[] { "Notes", "[Notes]" }
                                                  };
			foreach(string[] ss in featureSearchStrings)
				featureSearchFieldComboBox.Items.Add(ss[0]);
			featureSearchFieldComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Takes the current user from the app domain slot and copies its saved MainWindow settings
		/// onto the form, then applies the default e-mail contacts and fonts. ManageDatabase calls
		/// this again after a database change, so the layout of whichever user is stored at that
		/// point is reapplied.
		/// </summary>
		private void SetUserPreferences()
		{
			currentUser = (User)System.AppDomain.CurrentDomain.GetData("CurrentUser");
			WindowSettings ws = currentUser.Settings.WindowSettings;

			this.Size = new Size(ws.MainWindow.SizeWidth, ws.MainWindow.SizeHeight);
			// Negative saved coordinates are skipped, and the form keeps the position it already
			// has; the width and height above are applied either way.
			if(ws.MainWindow.LocationX >= 0 && ws.MainWindow.LocationY >= 0)
			{
				this.Location = new System.Drawing.Point(ws.MainWindow.LocationX, ws.MainWindow.LocationY);
			}

			// Only one dimension of each resizable control is restored from settings; the other
			// keeps its current value.
			projectsTreeView.Size = new Size( ws.MainWindow.TreeViewSizeWidth, this.projectsTreeView.Size.Height );
			defectsListView.Size = new Size( this.defectsListView.Size.Width, ws.MainWindow.DefectListViewHeight );
			defectDetailsGroupBox.Size = new Size( this.defectDetailsGroupBox.Size.Width, ws.MainWindow.DefectDetailsGroupBoxHeight );
			featuresListView.Size = new Size( this.featuresListView.Size.Width, ws.MainWindow.FeatureListViewHeight );
			featureDetailsGroupBox.Size = new Size( this.featureDetailsGroupBox.Size.Width, ws.MainWindow.FeatureDetailsGroupBoxHeight );

			mainTabControl.SelectedIndex = ws.MainWindow.MainTabSelectedIndex;
			defectsTabControl.SelectedIndex = ws.MainWindow.DefectsTabSelectedIndex;
			featuresTabControl.SelectedIndex = ws.MainWindow.FeaturesTabSelectedIndex;

			defectFilterToggleToolBarButton.Pushed = ws.MainWindow.DefectsFilterToggle;
			// The toolbar image is chosen from the restored pushed state, 5 when pushed and 6 when
			// not, so the icon matches the toggle before any click.
			defectFilterToggleToolBarButton.ImageIndex = (defectFilterToggleToolBarButton.Pushed?5:6);
			featureFilterToggleToolBarButton.Pushed = ws.MainWindow.FeaturesFilterToggle;
			featureFilterToggleToolBarButton.ImageIndex = (featureFilterToggleToolBarButton.Pushed?5:6);

			// Column orders are applied before widths for each list view. The arrays come from
			// GetColumnOrders and GetColumnWidths, which MainForm_Closed saved.
			this.defectsListView.SetColumnOrders(ws.MainWindow.DefectsListViewColumnSettings.ColumnOrderArray);
			this.defectsListView.SetColumnWidths(ws.MainWindow.DefectsListViewColumnSettings.ColumnWidthArray);
			this.defectAttachmentsListView.SetColumnOrders(ws.MainWindow.DefectAttachmentsListViewColumnSettings.ColumnOrderArray);
			this.defectAttachmentsListView.SetColumnWidths(ws.MainWindow.DefectAttachmentsListViewColumnSettings.ColumnWidthArray);
			this.featuresListView.SetColumnOrders(ws.MainWindow.FeaturesListViewColumnSettings.ColumnOrderArray);
			this.featuresListView.SetColumnWidths(ws.MainWindow.FeaturesListViewColumnSettings.ColumnWidthArray);
			this.featureAttachmentsListView.SetColumnOrders(ws.MainWindow.FeatureAttachmentsListViewColumnSettings.ColumnOrderArray);
			this.featureAttachmentsListView.SetColumnWidths(ws.MainWindow.FeatureAttachmentsListViewColumnSettings.ColumnWidthArray);

			// The sort strings are kept in fields so the list refreshes and the report previews
			// share one ordering.
			defectsSortString = ws.MainWindow.DefectsSortString;
			featuresSortString = ws.MainWindow.FeaturesSortString;

			// The two menu items act as a pair: a recognized contact value checks one and unchecks
			// the other. Any other value leaves both as they were.
			switch(currentUser.Settings.DefaultSettings.DefaultDefectEmailContact)
			{
				case DefectContacts.AssignedTo:
					defectsEmailAssignedToMenuItem.Checked = true;
					defectsEmailReportedByMenuItem.Checked = false;
					break;
				case DefectContacts.ReportedBy:
					defectsEmailAssignedToMenuItem.Checked = false;
					defectsEmailReportedByMenuItem.Checked = true;
					break;
			}
			switch(currentUser.Settings.DefaultSettings.DefaultFeatureEmailContact)
			{
				case FeatureContacts.AssignedTo:
					featuresEmailAssignedToMenuItem.Checked = true;
					featuresEmailRequestedByMenuItem.Checked = false;
					break;
				case FeatureContacts.RequestedBy:
					featuresEmailAssignedToMenuItem.Checked = false;
					featuresEmailRequestedByMenuItem.Checked = true;
					break;
			}

			SetFontSelections();
		}

		/// <summary>
		/// Fonts are stored as strings and converted by Utils.StringToFont.
		/// userOptionsMenuItem_Click calls this again after options are accepted, so changed fonts
		/// apply at once.
		/// </summary>
		private void SetFontSelections()
		{
			this.projectsTreeView.Font = Utils.StringToFont(currentUser.Settings.AppearanceSettings.ProjectTreeFont);
			this.defectsListView.Font = Utils.StringToFont(currentUser.Settings.AppearanceSettings.DefectListFont);
			this.featuresListView.Font = Utils.StringToFont(currentUser.Settings.AppearanceSettings.FeatureListFont);
		}

		/// <summary>
		/// Mirrors SetUserPreferences by copying the current layout back into the user's MainWindow
		/// settings. It then persists the whole user through Users.UpdateUser. The tree's expand
		/// state is not read here; projectsTreeView_AfterSelect stores it on each selection.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			WindowSettings ws = currentUser.Settings.WindowSettings;

			ws.MainWindow.DefectListViewHeight = this.defectsListView.Size.Height;
			ws.MainWindow.DefectDetailsGroupBoxHeight = this.defectDetailsGroupBox.Size.Height;
			ws.MainWindow.DefectsFilterToggle = defectFilterToggleToolBarButton.Pushed;
			ws.MainWindow.DefectsListViewColumnSettings.ColumnOrderArray = this.defectsListView.GetColumnOrders();
			ws.MainWindow.DefectsListViewColumnSettings.ColumnWidthArray = this.defectsListView.GetColumnWidths();
			ws.MainWindow.DefectAttachmentsListViewColumnSettings.ColumnOrderArray = this.defectAttachmentsListView.GetColumnOrders();
			ws.MainWindow.DefectAttachmentsListViewColumnSettings.ColumnWidthArray = this.defectAttachmentsListView.GetColumnWidths();
			ws.MainWindow.DefectsTabSelectedIndex = defectsTabControl.SelectedIndex;

			ws.MainWindow.FeatureListViewHeight = this.featuresListView.Size.Height;
			ws.MainWindow.FeatureDetailsGroupBoxHeight = this.featureDetailsGroupBox.Size.Height;
			ws.MainWindow.FeaturesFilterToggle = featureFilterToggleToolBarButton.Pushed;
			ws.MainWindow.FeaturesListViewColumnSettings.ColumnOrderArray = this.featuresListView.GetColumnOrders();
			ws.MainWindow.FeaturesListViewColumnSettings.ColumnWidthArray = this.featuresListView.GetColumnWidths();
			ws.MainWindow.FeatureAttachmentsListViewColumnSettings.ColumnOrderArray = this.featureAttachmentsListView.GetColumnOrders();
			ws.MainWindow.FeatureAttachmentsListViewColumnSettings.ColumnWidthArray = this.featureAttachmentsListView.GetColumnWidths();
			ws.MainWindow.FeaturesTabSelectedIndex = featuresTabControl.SelectedIndex;

            // Position and size are saved only when both coordinates are non-negative. A minimized
            // window reports negative coordinates, so in that case the values stored earlier are
            // kept.
            if ((this.Location.X >= 0) && (this.Location.Y >= 0))
            {
                ws.MainWindow.LocationX = this.Location.X;
                ws.MainWindow.LocationY = this.Location.Y;
                ws.MainWindow.SizeHeight = this.Size.Height;
                ws.MainWindow.SizeWidth = this.Size.Width;
            }

			ws.MainWindow.MainTabSelectedIndex = mainTabControl.SelectedIndex;
			ws.MainWindow.TreeViewSizeWidth = this.projectsTreeView.Size.Width;

			ws.MainWindow.DefectsSortString = defectsSortString;
			ws.MainWindow.FeaturesSortString = featuresSortString;

			Users u = new Users();
			u.UpdateUser(currentUser);
		}

		/// <summary>
		/// Opens user management only for users holding UsersManage; everyone else gets the
		/// permission message.
		/// </summary>
		private void ManageUsers()
		{
			if (currentUser.Permissions.HasPermission(SecuredFeatureIds.UsersManage))
			{
				ManageUsersForm muf = new ManageUsersForm();
				muf.ShowDialog();
				// The current user is read again from the app domain slot, so this form uses
				// whatever User object is stored there once the dialog closes.
				currentUser = (User) System.AppDomain.CurrentDomain.GetData("CurrentUser");
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		private void ManageListTypes()
		{
			ManageListTypesForm mltf = new ManageListTypesForm();
			mltf.ShowDialog();
		}

		private void ManageDatabase()
		{
			if (currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManageDatabases))
			{
				ManageDatabaseForm mdf = new ManageDatabaseForm();
				OnTimeDatabase ontdb = new OnTimeDatabase(settings.ConString);
				// The connection string in use is captured before the dialog, so it can be
				// restored if the user cancels during the verification loop.
				string currentConString = settings.ConString;
				if (mdf.ShowDialog() == DialogResult.OK)
				{
					// After OK, the new string is read from settings.ConString rather than from
					// the dialog itself.
					ontdb.ConnectionString = settings.ConString;
					// Keeps reopening the database dialog until the connection string in settings
					// points to a database that passes verification for the current user.
					// Cancelling the dialog leaves the loop and goes back to the database in use.
					while((!OnTimeApplication.VerifyDatabaseAndUser(ontdb)))
					{
						if (mdf.ShowDialog() == DialogResult.Cancel)
						{
							// Restoring and serializing the old string keeps the saved settings
							// pointing at the database still in use.
							settings.ConString = currentConString;
							settings.Serialize();
							break;
						}
						ontdb.ConnectionString = settings.ConString;
					}
					// Everything tied to the database is rebuilt: preferences are reapplied, the
					// tree is reloaded from the database, and the saved filter menus are rebuilt.
					// This also runs after a cancel has restored the original connection.
					SetUserPreferences();
					RefreshProjectTreeView(true);
					RefreshDefectFiltersMenu();
					RefreshFeatureFiltersMenu();
				}
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		/// <summary>
		/// Hands the report form the same filter and sort the main lists use. Defect reports get
		/// the defect filter and sort, and feature reports the feature ones. The project summary
		/// gets only a project filter built from the selected node and its descendants, with no
		/// sort string.
		/// </summary>
		private void PreviewReport(AvailableReports reportType)
		{
			bool fieldsBlank = false;

			ReportsForm rf = new ReportsForm();
			rf.ReportType = reportType;
			switch (reportType)
			{
				case AvailableReports.DefectDetails:
				case AvailableReports.DefectList:
					rf.FilterString = BuildDefectsFilterString();
					rf.SortString = defectsSortString;
					break;
				case AvailableReports.FeatureDetails:
				case AvailableReports.FeatureList:
					rf.FilterString = BuildFeaturesFilterString();
					rf.SortString = featuresSortString;
					break;
				case AvailableReports.ProjectSummary:
					rf.FilterString = BuildProjectFilter();
					break;
			}
            
			if ((!fieldsBlank) && (currentUser.Permissions.HasPermission(SecuredFeatureIds.ReportAccessGeneral)))
			{
				rf.ShowDialog();
			}
			else if(fieldsBlank && (currentUser.Permissions.HasPermission(SecuredFeatureIds.ReportAccessAdmin)))
			{
				rf.ShowDialog();
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		/// <summary>
		/// Unlike the other admin actions, managing security roles requires IsAdmin rather than a
		/// specific feature permission.
		/// </summary>
		private void ManageSecurityRoles()
		{
			if (currentUser.Permissions.IsAdmin())
			{
				SecuritySettingsForm ssf = new SecuritySettingsForm();
				ssf.ShowDialog();
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		/// <summary>
		/// Builds both status bar texts from the item counts and work totals. Work is divided by 60
		/// in integer math, so it is shown in whole hours and truncated, e.g. 90 gives 1 Hours. The
		/// percent appears only when the estimate is positive, which also keeps the division away
		/// from zero. Example: an estimate of 600 with 150 remaining gives 10 Hours; 150/600 =
		/// 0.25, times 100 is 25, and 100 - 25 shows 75% Completed.
		/// </summary>
		private void RefreshStatusBar()
		{
			StringBuilder Defectsb = new StringBuilder();
			StringBuilder Featuresb = new StringBuilder();

			Defectsb.Append(defectsListView.Items.Count.ToString() + " Defects in list");
			Defectsb.Append(" - Estimated Work: ");
			int hours = defectEstWork / 60;
			Defectsb.Append(hours.ToString() + " Hours");
			if (defectEstWork > 0)
			{
				int percentDone = 100 - (int) (((float) defectWorkRemaining / (float) defectEstWork) * 100);
				Defectsb.Append(" (" + percentDone.ToString() + "% Completed)");
			}
			defectsStatusBarPanel.Text = Defectsb.ToString();

			Featuresb.Append(featuresListView.Items.Count.ToString() + " Features in list");
			Featuresb.Append(" - Estimated Work: ");
			hours = featureEstWork / 60;
			Featuresb.Append(hours.ToString() + " Hours");
			if (featureEstWork > 0)
			{
				int percentDone = 100 - (int) (((float) featureWorkRemaining / (float) featureEstWork) * 100);
				Featuresb.Append(" (" + percentDone.ToString() + "% Completed)");
			}
			featuresStatusBarPanel.Text = Featuresb.ToString();
		}

		/// <summary>
		/// Puts a rich-text edit stamp on the clipboard: a blank line, the user's full name and the
		/// long date in bold, then a line break in the starting font. The text is formatted in a
		/// RichTextBox that is never added to the form, so Copy places rich text on the clipboard.
		/// Both that box and the saved font are disposed afterwards.
		/// </summary>
		private void PutStampInClipboard()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("Edited by ");
			sb.Append(currentUser.FirstName + " " + currentUser.LastName);
			sb.Append(" on ");
			sb.Append(DateTime.Now.ToLongDateString());

			RichTextBox rtb = new RichTextBox();
			// A copy of the starting font is taken before bold is applied, so the trailing line
			// break can switch back to the original style.
			Font orig = new Font(rtb.SelectionFont, rtb.SelectionFont.Style);
			rtb.AppendText("\r\n\r\n");
			rtb.SelectionFont = new Font(rtb.SelectionFont, rtb.SelectionFont.Style | FontStyle.Bold);
			rtb.AppendText(sb.ToString());
			rtb.SelectionFont = new Font(orig, orig.Style);
			rtb.AppendText("\r\n");
			// Mono's SelectAll selects nothing for this text, which starts and ends with line breaks.
			rtb.Select(0, rtb.TextLength);
			rtb.Copy();
			orig.Dispose();
			rtb.Dispose();
		}


		private void ConfigureNotifications()
		{
			if (currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManageNotifications))
			{
				NotificationServicesForm nsf = new NotificationServicesForm();
				nsf.ShowDialog();
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}
		}

		/// <summary>
		/// Opens the registration form on tab index 1; the activate item below opens the same form
		/// on its default tab.
		/// </summary>
		private void mainMenuRegistrationMenuItem_Click(object sender, System.EventArgs e)
		{
			RegistrationForm rf = new RegistrationForm();
			rf.SelectedTabIndex = 1;
			rf.ShowDialog();
		}

		private void mainMenuActivateMenuItem_Click(object sender, System.EventArgs e)
		{
			RegistrationForm rf = new RegistrationForm();
			rf.ShowDialog();
		}

		private void manageUsersMenuItem_Click(object sender, System.EventArgs e)
		{
			ManageUsers();
		}

		private void mainMenuCheckForUpdatesMenuItem_Click(object sender, System.EventArgs e)
		{
			// Update checking starts only after the user confirms. A false result from
			// CheckForUpdates is shown as already being current. Any exception it throws is
			// reported as a network problem.
			if(MessageBox.Show("About to start checking for updates.  Be sure you are connected to the Internet.", "OnTime Product Update: Check for Updates", MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
                try
                {
                    if(!OnTimeApplication.CheckForUpdates())
                    {
                        MessageBox.Show("You are running the most recent version of OnTime.", "Current");
                    }
                }
                catch
                {
                    MessageBox.Show("There is a network problem at this time.  Make sure you are connected to the internet and try checking for updates later.", "Network Error");
                }
			}
		}

		private void mainMenuSendCommentMenuItem_Click(object sender, System.EventArgs e)
		{
			// Show the Send Comment Form
			FeedbackForm ff = new FeedbackForm();
			ff.FeedbackType = FeedbackType.Comment;
			ff.ShowDialog();
		
		}

		private void mainMenuReportDefectMenuItem_Click(object sender, System.EventArgs e)
		{
			//Show the Report Defect Form
			FeedbackForm ff = new FeedbackForm();
			ff.FeedbackType = FeedbackType.DefectReport;
			ff.ShowDialog();
		
		}

		private void mainMenuSuggestFeatureMenuItem_Click(object sender, System.EventArgs e)
		{
			//Show the Suggest Features Form
			FeedbackForm ff = new FeedbackForm();
			ff.FeedbackType = FeedbackType.FeatureSuggestion;
			ff.ShowDialog();
		}

		private void mainMenuAboutMenuItem_Click(object sender, System.EventArgs e)
		{
			// Show the About Box
			About aboutBox = new About();
			aboutBox.ShowDialog();
		}

		private void mainMenuProjectExitMenuItem_Click(object sender, System.EventArgs e)
		{
			//Close the form
			this.Close();
		}

		private void manageSecurityRolesMenuItem_Click(object sender, System.EventArgs e)
		{
			ManageSecurityRoles();
		}

		/// <summary>
		/// On OK, fonts are reapplied and the tree is rebuilt from cached data without a database
		/// query. This also applies a changed ShowInactiveProjects choice.
		/// </summary>
		private void userOptionsMenuItem_Click(object sender, System.EventArgs e)
		{
			UserOptionsForm uof = new UserOptionsForm();
			if(uof.ShowDialog() == DialogResult.OK)
			{
				SetFontSelections();
				RefreshProjectTreeView();
			}
		}

		private void manageListTypesMenuItem_Click(object sender, System.EventArgs e)
		{
			ManageListTypes();
		}

		private void emailNotificationsMenuItem_Click(object sender, System.EventArgs e)
		{
			ConfigureNotifications();
		}

		private void mainMenuSupportForumsMenuItem_Click(object sender, System.EventArgs e)
		{
			UIUtils.Open("http://www.vendor-support.example/SupportForums");
		}

		/// <summary>
		/// When a project with a nonzero tag is selected, it becomes the new project's default
		/// parent. With no selection, or with the tag-0 node, no default parent is set. The tree is
		/// reloaded from the database only when the dialog returns OK.
		/// </summary>
		private void AddProject()
		{
			//Add a project
			if (currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectAdd))
			{
				AddEditProjectForm aeProject = new AddEditProjectForm();

				if(projectsTreeView.SelectedNode != null && (int)projectsTreeView.SelectedNode.Tag != 0)
				{
					aeProject.DefaultParentId = (int)projectsTreeView.SelectedNode.Tag;
				}


				if (aeProject.ShowDialog() == DialogResult.OK)
				{
					RefreshProjectTreeView(true);
				}
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
			}

		
		}

		/// <summary>
		/// Does nothing unless a node with a nonzero project tag is selected. Any dialog result
		/// other than Cancel triggers a full reload from the database.
		/// </summary>
		private void EditSelectedProject()
		{
			if (projectsTreeView.SelectedNode != null && (int)projectsTreeView.SelectedNode.Tag != 0)
			{
				// Edit a project
				if (currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectEdit))
				{
					AddEditProjectForm aeProject = new AddEditProjectForm((int) projectsTreeView.SelectedNode.Tag);
					if (aeProject.ShowDialog() != DialogResult.Cancel)
					{
						RefreshProjectTreeView(true);
					}
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
				}

			}
		}

		/// <summary>
		/// Deletion is refused while the node has child nodes, matching RefreshProjectToolbar,
		/// which disables delete for such nodes. After a Yes confirmation, Projects.Delete receives
		/// the node's project id. The confirmation text warns that all related defects and features
		/// go with it.
		/// </summary>
		private void DeleteSelectedProject()
		{
			if (projectsTreeView.SelectedNode != null && (int)projectsTreeView.SelectedNode.Tag != 0)
			{
				if (currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectDelete))
				{
					TreeNode node = projectsTreeView.SelectedNode;
					if(node.Nodes.Count > 0)
					{
						MessageBox.Show("Delete sub-projects first.");
						return;
					}
					if (MessageBox.Show("Are you sure you want to delete '" + node.Text + "' and ALL related Defects & Features?", "Confirm Deletion", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						Projects p = new Projects();
						p.Delete((int)node.Tag);

						RefreshProjectTreeView(true);
					}
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
				}

			}
		}

		/// <summary>
		/// Shorthand for rebuilding the tree from the cached project DataSet without a database
		/// query.
		/// </summary>
		private void RefreshProjectTreeView()
		{
			RefreshProjectTreeView(false);
		}

		/// <summary>
		/// Queries the database when asked to, or when nothing is cached yet. It then binds either
		/// the full table or a copy holding only rows with IsActive = 1. The defect and feature
		/// lists are reloaded only on a database hit, while the toolbar is refreshed on every call.
		/// </summary>
		private void RefreshProjectTreeView(bool hitDatabase)
		{
			if (hitDatabase || this.projectsDataSet == null)
			{
				//Populate the project tree view
				Projects projectData = new Projects();
				this.projectsDataSet = projectData.GetAllDataSet();
			}
		
			if (currentUser.Settings.ShowInactiveProjects)
			{
				projectsTreeView.DataTableSource = projectsDataSet.Tables[0];
			}
			else
			{
				// The filtered copy is rebuilt from the cached table on each call, so toggling the
				// inactive-project option needs no query.
				projectsTreeView.DataTableSource = DataTools.CopySubTable(projectsDataSet.Tables[0], "IsActive = 1", "");
			}
			
			projectsTreeView.BeginUpdate();
			projectsTreeView.ShowRootParent = true;
			projectsTreeView.RootNodeText = "All Projects";
			// Rows link to their parent through ParentId. Each node's Tag holds its ProjectId and
			// its text holds the Name, which is why the other methods cast Tag to int.
			projectsTreeView.DataParentField = "ParentId";
			projectsTreeView.DataTagField = "ProjectId";
			projectsTreeView.DataTextField = "Name";

			// Set flag so we don't hit database again
			this.doingInitialTreeExpansion = true;
			projectsTreeView.RefreshDataTree();
			projectsTreeView.ExpandAll();

			// The saved tree state is applied after ExpandAll, so the user's stored expansion is
			// what the tree ends up with.
			projectsTreeView.SetTreeState(currentUser.Settings.WindowSettings.MainWindow.ProjectTreeViewState);

			// Allow future AfterExpand events to go through.
			this.doingInitialTreeExpansion = false;
			projectsTreeView.EndUpdate();

			if (hitDatabase)
			{
				RefreshDefectListView(true);
				RefreshFeatureListView(true);
			}
			RefreshProjectToolbar();
		}

		/// <summary>
		/// Recomputes the enabled state of the project and admin commands from the current user's
		/// permissions. Edit and delete require a selected node with a nonzero tag. Delete is also
		/// disabled when that node has children, since DeleteSelectedProject refuses those.
		/// </summary>
		private void RefreshProjectToolbar()
		{
			manageSecurityRolesMenuItem.Enabled = currentUser.Permissions.IsAdmin();
			manageSecurityRolesToolBarButton.Enabled = currentUser.Permissions.IsAdmin();
			manageDatabaseMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManageDatabases);
			manageDatabaseToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManageDatabases);
			manageListTypesMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManageListTypes);
			manageUsersMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.UsersManage);
			manageUsersToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.UsersManage);
			addProjectMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectAdd);
			newProjectToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectAdd);
			mainMenuProjectNewMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectAdd);
			projectReportToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ReportAccessGeneral);
			mainMenuProjectReportSummaryMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ReportAccessGeneral);
			emailNotificationsMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.AdminManageNotifications);

			if (projectsTreeView.SelectedNode != null && (int)projectsTreeView.SelectedNode.Tag != 0)
			{
				editProjectToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectEdit);
				editProjectMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectEdit);
				mainMenuProjectEditMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectEdit);
				if(projectsTreeView.SelectedNode.Nodes.Count == 0)
				{
					deleteProjectToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectDelete);
					deleteProjectMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectDelete);
					mainMenuProjectDeleteMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ProjectDelete);
				}
				else
				{
					deleteProjectToolBarButton.Enabled = false;
					deleteProjectMenuItem.Enabled = false;
					mainMenuProjectDeleteMenuItem.Enabled = false;
				}
			}
			else
			{
				editProjectToolBarButton.Enabled = false;
				deleteProjectToolBarButton.Enabled = false;
				editProjectMenuItem.Enabled = false;
				deleteProjectMenuItem.Enabled = false;
				mainMenuProjectEditMenuItem.Enabled = false;
				mainMenuProjectDeleteMenuItem.Enabled = false;
			}
		}

		/// <summary>
		/// Returns an IN clause listing the selected project and all its descendants. It returns an
		/// empty string when nothing is selected or the node's tag is null or 0. Example: selecting
		/// project 5 with children 7 and 9, where 9 has child 12, gives "[ProjectId] in (5, 7, 9,
		/// 12)".
		/// </summary>
		private string BuildProjectFilter()
		{

			StringBuilder sb = new StringBuilder();

			if(projectsTreeView.SelectedNode != null && projectsTreeView.SelectedNode.Tag != null && (int)projectsTreeView.SelectedNode.Tag != 0)
			{
				sb.Append("[ProjectId] in (");
				sb.Append(BuildSelectedProjectsList(projectsTreeView.SelectedNode));
				sb.Append(")");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Walks the tree depth-first: the node's own id comes first, followed by each child's list
		/// in tree order, joined with ", ". Only nodes present in the tree are listed, so projects
		/// the tree hides as inactive are left out of the filter.
		/// </summary>
		private string BuildSelectedProjectsList(TreeNode node)
		{
			StringBuilder sb = new StringBuilder();
			
			sb.Append(node.Tag);
			if(node.Nodes.Count > 0)
			{
				foreach(TreeNode child in node.Nodes)
				{
					sb.Append(", " + BuildSelectedProjectsList(child));
				}
			}
		
			return sb.ToString();
		}
		private void MakeProjectAssignments()
		{
			//Show project assignment form
			ProjectAssignmentsForm projectAssignments = new ProjectAssignmentsForm();
			projectAssignments.ShowDialog();
		}

		private void manageDatabaseMenuItem_Click(object sender, System.EventArgs e)
		{
			ManageDatabase();
		}

		/// <summary>
		/// Dispatches on the clicked button's Tag text. Each button needs a non-null Tag, and tags
		/// not listed here are ignored.
		/// </summary>
		private void mainToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch (e.Button.Tag.ToString())
			{
				case "Add":
					AddProject();
					break;
				case "Edit":
					EditSelectedProject();
					break;
				case "Delete":
					DeleteSelectedProject();
					break;
				case "ManageUsers":
					ManageUsers();
					break;
				case "ManageDatabase":
					ManageDatabase();
					break;
				case "Refresh":
					RefreshProjectTreeView(true);
					break;
				case "ManageRoles":
					ManageSecurityRoles();
					break;
				case "ProjectAssignments":
					MakeProjectAssignments();
					break;
				case "ProjectReport":
					PreviewReport(AvailableReports.ProjectSummary);
					break;
			}
		}

		/// <summary>
		/// A new selection refreshes both lists through their overloads without arguments, then the
		/// toolbar and status bar. It also stores the tree state in the user's settings, which
		/// MainForm_Closed persists with the rest of the user.
		/// </summary>
		private void projectsTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			RefreshDefectListView();
			RefreshFeatureListView();
			RefreshProjectToolbar();
			RefreshStatusBar();

			currentUser.Settings.WindowSettings.MainWindow.ProjectTreeViewState = projectsTreeView.GetTreeState();
		}
	}
}
