/*
 * Runs the defect side of the main form: project tree state, the defect toolbar and menus, the
 * defect list with its filters and search, attachments, and e-mailing a defect's contacts. Every
 * list change goes through RefreshDefectListView, which re-queries defectsDataSet only when asked
 * or when nothing is cached. It then selects rows with a filter built from the project filter, the
 * saved filter in _defectsFilterString and the search in defectSearchCriteria. Afterwards it
 * refreshes the details, toolbar, status bar and attachments for the new selection. Most actions
 * require exactly one selected defect and check a permission before touching the database.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using TalmeTix.Common.Data;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.WinControls;

namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// The main class is the main form for the OnTime Application.
	/// </summary>

	public partial class MainForm: System.Windows.Forms.Form
	{
		/// <summary>
		/// Saves the expand/collapse layout into the user's window settings so it can be restored
		/// later; skipped while doingInitialTreeExpansion is set so the restore itself does not
		/// overwrite the saved layout.
		/// </summary>
		private void projectsTreeView_AfterCollapse ( object sender,
		                                              System.Windows.Forms.TreeViewEventArgs e )
		{
			// don't do this when we are initializing the TreeView
			if (!doingInitialTreeExpansion)
			{
				currentUser.Settings.WindowSettings.MainWindow.ProjectTreeViewState = projectsTreeView.GetTreeState();
			}
		}

		/// <summary>
		/// Same as the collapse handler: any expansion after initialization records the new tree
		/// layout in the user's settings.
		/// </summary>
		private void projectsTreeView_AfterExpand ( object sender,
		                                            System.Windows.Forms.TreeViewEventArgs e )
		{
			// don't do this when we are initializing the TreeView
			if (!doingInitialTreeExpansion)
			{
				currentUser.Settings.WindowSettings.MainWindow.ProjectTreeViewState = projectsTreeView.GetTreeState();
			}
		}

		private void addProjectMenuItem_Click( object sender, System.EventArgs e)
		{
			AddProject();
		}

		private void editProjectMenuItem_Click( object sender, System.EventArgs e)
		{
			EditSelectedProject();
		}

		private void deleteProjectMenuItem_Click( object sender, System.EventArgs e)
		{
			DeleteSelectedProject();
		}

		private void addDefectMenuItem_Click( object sender, System.EventArgs e)
		{
			AddDefect();
		}

		private void addFeatureMenuItem_Click( object sender, System.EventArgs e)
		{
			AddFeature();
		}

		/// <summary>
		/// On a right click, the node under the cursor is selected first, so the context menu acts
		/// on that node; a click on empty space gives GetNodeAt a null result, which clears the
		/// selection.
		/// </summary>
		private void projectsTreeView_MouseUp ( object sender,
		                                        System.Windows.Forms.MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Right )
			{
				Point cMenuPoint;

				// Select node under the cursor.
				projectsTreeView.SelectedNode = projectsTreeView.GetNodeAt(e.X, e.Y);

				// Display a context menu.
				cMenuPoint = PointToClient(projectsTreeView.PointToScreen(new Point(e.X, e.Y)));
				projectsContextMenu.Show(this, cMenuPoint);
			}
		}

		#region Project Assignment Management
		private void mainMenuProjectAssignmentsMenuItem_Click ( object sender, System.EventArgs e )
		{
			MakeProjectAssignments();
		}
		#endregion Project Assignment Management

		#region Defect Management
		/// <summary>
		/// Dispatches on the button's Tag text; a button whose Tag matches no case does nothing.
		/// </summary>
		private void defectToolBar_ButtonClick ( object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e )
		{
			switch ( e.Button.Tag.ToString())
			{ 
				case "Add":
					AddDefect();
					break;
				case "Edit":
					EditSelectedDefect();
					break;
				case "Delete":
					DeleteSelectedDefect();
					break;
				case "Close":
					CloseSelectedDefect();
					break;
				case "EditFilters":
					EditDefectFilters();
					break;
				case "FilterToggle":
					// Switches the icon to match the new pushed state, then re-filters the cached
					// data without a database query.
					defectFilterToggleToolBarButton.ImageIndex = defectFilterToggleToolBarButton.Pushed ? 5 : 6;
					RefreshDefectListView();
					break;
				case "Refresh":
					// Passing true forces a fresh query, so changes made by other users show up.
					RefreshDefectListView( true );
					break;
				case "PrintPreview":
					PreviewReport( AvailableReports.DefectList );
					break;
				case "Email":
					// The checked state of the AssignedTo menu item picks which contact receives
					// the mail; otherwise it goes to the reporter.
					if ( defectsEmailAssignedToMenuItem.Checked )
						EmailDefectContact ( DefectContacts.AssignedTo );
					else
						EmailDefectContact ( DefectContacts.ReportedBy );
					break;
			}
		}

		private void AddDefect ()
		{
			// Without DefectAdd, only a message is shown and no form opens.
			if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectAdd ))
			{
				AddEditDefectForm addEditDefectForm = new AddEditDefectForm ();

				// If a project is selected in the Projects TreeView, use it as the default when adding a defect
				if( projectsTreeView.SelectedNode != null && (int) projectsTreeView.SelectedNode.Tag != 0 )
				{
					addEditDefectForm.DefaultProjectId = (int) projectsTreeView.SelectedNode.Tag;
				}
				if ( addEditDefectForm.ShowDialog() == DialogResult.OK )
				{
					// Passing the new id re-queries the database and selects the new defect in the
					// rebuilt list.
					RefreshDefectListView( true, addEditDefectForm.NewDefectId );
				}
			}
			else
			{
				MessageBox.Show("You don't have the proper security permissions to perform that action.",
				                "Permission Denied");
			}
		}		

		private void EditSelectedDefect ()
		{
			// With zero or several defects selected, nothing happens and no permission message
			// appears.
			if( defectsListView.SelectedItems.Count == 1 )
			{
				if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit ))
				{
					// The item's Tag holds the DefectId, set in AddDefectToListView.
					int selectedId = (int) defectsListView.SelectedItems[0].Tag;

					AddEditDefectForm addEditDefectForm = new AddEditDefectForm (selectedId);
					if( addEditDefectForm.ShowDialog() == DialogResult.OK )
					{
						RefreshDefectListView( true, selectedId );
					}
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.",
					                "Permission Denied");
				}
			}
		}

		private void DeleteSelectedDefect ()
		{
			if( defectsListView.SelectedItems.Count == 1 )
			{
				if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectDelete ))
				{
					// The confirmation text uses the first column, which AddDefectToListView fills
					// with the DefectId.
					ListViewItem item = defectsListView.SelectedItems[0];
					string defectId = item.SubItems[0].Text;
					if ( MessageBox.Show("Are you sure you want to delete defect #" + defectId + "?",
						"Confirm Deletion", MessageBoxButtons.YesNo) == DialogResult.Yes )
					{
						// The index is saved before the refresh, because the refresh clears and
						// rebuilds the list.
						int itemIndex = defectsListView.SelectedIndices[0];

						Defects defects = new Defects();
						defects.Delete(	(int) defectsListView.SelectedItems[0].Tag );
						RefreshDefectListView(true);

						// now select the item at the same location as the one we deleted
						if( defectsListView.Items.Count > 0 )
						{
							// Clamps the old index to the shrunken list; e.g. deleting the last of
							// 5 rows (index 4) leaves 4 rows, so index 3 is selected.
							while ( itemIndex > defectsListView.Items.Count-1 )
								itemIndex--;

							defectsListView.Items[itemIndex].Selected = true;
							defectsListView.Items[itemIndex].Focused = true;
							defectsListView.EnsureVisible(itemIndex);
						}
					}
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.",
					                "Permission Denied");
				}
			}
		}

		private void CloseSelectedDefect ()
		{
			if( defectsListView.SelectedItems.Count == 1 )
			{
				// Closing changes the defect's status, so it is gated by DefectEdit rather than a
				// separate permission.
				if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit ))
				{
					StatusTypes statusTypes = new StatusTypes();
					Defects defects = new Defects();
					Defect defect = defects.GetByDefectId(	(int) defectsListView.SelectedItems[0].Tag );

					// Sets the defect to the check-off status, the same status that
					// RefreshDefectListView leaves out of the remaining-work total, and stamps the
					// fix date with the current time.
					defect.StatusTypeId = statusTypes.GetDefectCheckOffStatusId();
					defect.DateFixed = DateTime.Now;

					defects.UpdateDefect(defect);

					RefreshDefectListView(true);
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.",
					                "Permission Denied");
				}
			}
		}
		/// <summary>
		/// Re-filters the cached data only; used after filter or search changes where no database
		/// query is needed.
		/// </summary>
		private void RefreshDefectListView ()
		{
			RefreshDefectListView(false);
		}
		private void RefreshDefectListView ( bool hitDatabase )
		{
			RefreshDefectListView(hitDatabase, 0);
		}
		/// <summary>
		/// The list is cleared and rebuilt, so a selection survives only through selectedId; the
		/// shorter overloads pass 0, which selects only a row whose DefectId is 0.
		/// </summary>
		private void RefreshDefectListView ( bool hitDatabase, int selectedId )
		{
			// With no cached data yet, a query happens even when hitDatabase is false.
			if ( hitDatabase || defectsDataSet == null )
			{
				RefreshDefectsDataSet();
			}

			// BeginUpdate/EndUpdate stop the list from redrawing after every added row.
			defectsListView.BeginUpdate();
			defectsListView.Items.Clear();

			string filterString = BuildDefectsFilterString();

			// Both totals are recomputed from the filtered rows on every rebuild, so they always
			// describe what the list shows.
			this.defectEstWork = defectWorkRemaining = 0;

			StatusTypes statusTypes = new StatusTypes();

			// DataTable.Select uses DataColumn expression syntax; an empty filter returns every
			// row, ordered by defectsSortString.
			foreach( DataRow dr in defectsDataSet.Tables[0].Select(filterString, defectsSortString) )
			{
				if ( (int)dr["DefectId"] == selectedId )
				{
					AddDefectToListView ( dr, true );
				}
				else
				{
					AddDefectToListView ( dr, false );
				}
				// A null duration counts as 0; e.g. visible durations 30, null and 60 give an
				// estimate of 90.
				this.defectEstWork += dr["DurationMinutes"].Equals(DBNull.Value) ? 0 : Convert.ToInt32(dr["DurationMinutes"]);
				// Rows at the check-off status add nothing to the remaining work; if the 60-minute
				// row above were checked off, the remaining work would be 30.
				this.defectWorkRemaining += (int) dr["StatusTypeId"] == statusTypes.GetDefectCheckOffStatusId()
					? 0 : dr["DurationMinutes"].Equals(DBNull.Value) ? 0 : Convert.ToInt32(dr["DurationMinutes"]);
			}

			// Scrolls the pre-selected item into view after the rebuild.
			if( defectsListView.SelectedIndices.Count > 0 )
			{
				defectsListView.EnsureVisible(defectsListView.SelectedIndices[0]);
			}

			defectsListView.EndUpdate();

			// The refreshes below all read the list's new selection, so they must run after the
			// list is rebuilt.
			FillDefectDetails();
			RefreshDefectToolbar();
			RefreshStatusBar();
			RefreshDefectAttachments();
			RefreshDefectDetailButtons();
		}

		private void RefreshDefectsDataSet ()
		{
			Defects defects = new Defects();
			this.defectsDataSet = defects.GetAllDefectsWithNames();
		}

		/// <summary>
		/// The column order of itemStrings must match the order of the list view's columns.
		/// </summary>
		private void AddDefectToListView ( System.Data.DataRow dr,
		                                   bool IsSelected  )
		{
			string[] itemStrings = {dr["DefectId"].ToString(),
				dr["ProjectName"].ToString(),
				dr["Name"].ToString(),
				dr["ReportedByName"].ToString(),
				dr["AssignedToName"].ToString(),
				dr["EstimatedDuration"].ToString(),
				dr["ActualDuration"].ToString(),
				dr["Severity"].ToString(),
				dr["Status"].ToString(),
				dr["Priority"].ToString(),
				dr["BuildNumber"].ToString(),
				dr["BuildNumberOfFix"].ToString(),
				(DateTime) dr["DateFound"] == DateTimePicker.MinDateTime ? "" : ((DateTime) dr["DateFound"]).ToShortDateString(),
				(DateTime) dr["DateFixed"] == DateTimePicker.MinDateTime ? "" : ((DateTime) dr["DateFixed"]).ToShortDateString() };

			ListViewItem item = new ListViewItem(itemStrings);
			// The boxed DefectId in Tag is what every selection handler casts back to int.
			item.Tag = dr["DefectId"];
			defectsListView.Items.Add ( item );

			if ( IsSelected )
			{
				item.Selected = true;
				item.Focused = true;
			}
		}

		private void RefreshDefectToolbar ()
		{
			// Report entries depend only on ReportAccessGeneral, and the add entries only on
			// DefectAdd, whatever the selection.
			mainMenuDefectReportDetailsMenuItem.Enabled =
				currentUser.Permissions.HasPermission ( SecuredFeatureIds.ReportAccessGeneral );
			mainMenuDefectReportListMenuItem.Enabled =
				currentUser.Permissions.HasPermission ( SecuredFeatureIds.ReportAccessGeneral );
			printPreviewDefectsToolBarButton.Enabled =
				currentUser.Permissions.HasPermission ( SecuredFeatureIds.ReportAccessGeneral );

			addDefectListViewMenuItem.Enabled =
				    currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectAdd );
			addDefectMenuItem.Enabled =
				    currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectAdd );
			addDefectToolBarButton.Enabled =
				currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectAdd );
			mainMenuDefectNewMenuItem.Enabled =
				currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectAdd );

			// Edit, delete, close and e-mail entries need exactly one selected defect; e-mail
			// needs no permission.
			if ( defectsListView.SelectedItems.Count == 1 )
			{
				editDefectToolBarButton.Enabled =
					currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit );
				deleteDefectToolBarButton.Enabled =
					currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectDelete );
				closeDefectToolBarButton.Enabled =
					currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit );
				emailDefectsToolBarButton.Enabled = true;
				editDefectListViewMenuItem.Enabled =
					currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit );
				deleteDefectListViewMenuItem.Enabled =
					currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectDelete );
				mainMenuDefectEditMenuItem.Enabled =
					currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit );
				mainMenuDefectDeleteMenuItem.Enabled =
					currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectDelete );
			}
			else
			{
				editDefectToolBarButton.Enabled = false;
				deleteDefectToolBarButton.Enabled = false;
				closeDefectToolBarButton.Enabled = false;
				emailDefectsToolBarButton.Enabled = false;
				editDefectListViewMenuItem.Enabled = false;
				deleteDefectListViewMenuItem.Enabled = false;
				mainMenuDefectEditMenuItem.Enabled = false;
				mainMenuDefectDeleteMenuItem.Enabled = false;
			}

			// The clear-search button is enabled only while a search is in effect.
			if ( defectSearchCriteria == null || defectSearchCriteria == "" )
				defectSearchClearButton.Enabled = false;
			else
				defectSearchClearButton.Enabled = true;

			// The menu check marks copy the toolbar toggle so all three controls agree.
			toggleFilterListViewMenuItem.Checked = defectFilterToggleToolBarButton.Pushed;
			mainMenuDefectToggleFilterMenuItem.Checked = defectFilterToggleToolBarButton.Pushed;
		}

		/// <summary>
		/// Runs regardless of the dialog result, because filters may have been changed before the
		/// dialog closed.
		/// </summary>
		private void EditDefectFilters ()
		{
			ManageFiltersForm manageFiltersForm = new ManageFiltersForm();
			manageFiltersForm.SelectedFilterType = FilterTypes.DefectFilter;
			manageFiltersForm.ShowDialog();

			// Update the filters menu on the toolbar
			RefreshDefectFiltersMenu();
			RefreshDefectListView();
		}

		/// <summary>
		/// ANDs together up to three parts, each present only when non-empty: e.g. project part P,
		/// toggle filter F and search S give "P AND (F) AND S", and no parts give "", which shows
		/// every row.
		/// </summary>
		private string BuildDefectsFilterString ()
		{
			bool needANDOp = false;

			StringBuilder filterString = new StringBuilder();

			// base filter for the current project
			string projFilter = BuildProjectFilter();
			if ( projFilter != "" )
			{
				filterString.Append ( projFilter );
				needANDOp = true;
			}

			// include the toggle filter
			if ( defectFilterToggleToolBarButton.Pushed && _defectsFilterString.Length > 0 )
			{
				if ( needANDOp )
					filterString.Append( " AND " );

				filterString.Append("(" + _defectsFilterString + ")");
				needANDOp = true;
			}

			// include the search criteria
			if ( defectSearchCriteria != null && defectSearchCriteria != "" )
			{
				if (needANDOp)
					filterString.Append( " AND " );
				
				// No parentheses are added here, because SetDefectSearch already wraps its
				// criteria.
				filterString.Append( defectSearchCriteria );
			}

			return filterString.ToString();
		}

		/// <summary>
		/// Turns the search box text into a DataColumn filter expression stored in
		/// defectSearchCriteria, then re-filters the cached rows.
		/// </summary>
		private void SetDefectSearch()
		{
			if( defectSearchTextBox.Text != "" )
			{
				// Each defectSearchStrings entry holds a column name at index 1; combo entry 0
				// means searching all columns from entry 1 to the last.
				string columnName = defectSearchStrings[defectSearchFieldComboBox.SelectedIndex][1];

				int start, end;
				if ( defectSearchFieldComboBox.SelectedIndex == 0 )
				{
					// each field containing the string
                    start = 1;
					end = defectSearchStrings.Length-1;
				}
				else
				{
					// just the selected field
					start = end = defectSearchFieldComboBox.SelectedIndex;
				}

				StringBuilder searchSB = new StringBuilder();

				// addOrOp becomes true once any term has been written, so the first term gets no "
				// or " before it.
				bool addOrOp = false;
				searchSB.Append ( "(" );
				for ( int i = start; i <= end; i++ )
				{
					columnName = defectSearchStrings[i][1];

					if ( addOrOp )
					{
						searchSB.Append ( " or " );
					}
						
					// The DefectId column is compared as a number; text that does not parse as an
					// int adds no DefectId term.
					if( columnName == "[DefectId]" )
					{
						// make sure the field is a valid number
						try
						{
							Convert.ToInt32(defectSearchTextBox.Text);
							searchSB.Append(columnName);
							searchSB.Append(" = " + defectSearchTextBox.Text);
							addOrOp = true;
						}
						catch {}
					}
					else
					{
						searchSB.Append(columnName);
						// Matches the text anywhere in the column, with the user's text escaped
						// first.
						searchSB.Append(" LIKE '%" + EscapeFilterLikeValue(defectSearchTextBox.Text) + "%'");
						addOrOp = true;
					}
				}
				searchSB.Append ( ")" );

				defectSearchCriteria = searchSB.ToString();

				// "()" results when DefectId was the only field searched and the text was not a
				// number; e.g. "abc" on DefectId alone gives "()", which becomes an empty search.
				if( defectSearchCriteria == "()" )
					defectSearchCriteria = "";
			}
			else
			{
				defectSearchCriteria = "";
			}

			RefreshDefectListView();
		}

		/// <summary>
		/// Escapes text for a DataColumn LIKE pattern: brackets and the * and % wildcards are
		/// wrapped in brackets, and single quotes are doubled, so "50%'s" becomes "50[%]''s".
		/// </summary>
		private static string EscapeFilterLikeValue ( string value )
		{
			StringBuilder escaped = new StringBuilder();
			foreach ( char c in value )
			{
				if ( c == '[' || c == ']' || c == '*' || c == '%' )
					escaped.Append( "[" + c + "]" );
				else if ( c == '\'' )
					escaped.Append( "''" );
				else
					escaped.Append( c );
			}
			return escaped.ToString();
		}
		#endregion Defect Management

		#region Defect Attachment Management
		private void AddDefectAttachment ()
		{
			if ( defectsListView.SelectedItems.Count == 1 )
			{
				if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit ))
				{
					// get the defect and create the add/edit form
					Defects defects = new Defects();
					Defect defect = defects.GetByDefectId ( (int) defectsListView.SelectedItems[0].Tag );
					
					// A defect that no longer exists opens no form.
					if ( defect != null )
					{
						AddEditAttachmentForm aeaForm = new AddEditAttachmentForm ( defect );
						if ( aeaForm.ShowDialog() == DialogResult.OK )
						{
							// Only the attachment list is reloaded; the defect list is left as it
							// is.
							RefreshDefectAttachments();
						}
					}
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.",
					                "Permission Denied");
				}
			}
		}
		private void EditDefectAttachment ()
		{
			if ( defectAttachmentsListView.SelectedItems.Count == 1 )
			{
				if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit ))
				{
					// get the attachment and create the add/edit form
					Attachments attachments = new Attachments();
					Attachment attachment = attachments.GetByAttachmentId ( (int) defectAttachmentsListView.SelectedItems[0].Tag );
					AddEditAttachmentForm aeaForm = new AddEditAttachmentForm ( attachment );
					
					// Only an OK result reloads the attachment list.
					if ( aeaForm.ShowDialog() == DialogResult.OK )
					{
						RefreshDefectAttachments();
					}
				}
			}
		}
		private void RemoveDefectAttachment () 
		{
			if ( defectAttachmentsListView.SelectedItems.Count == 1 )
			{
				if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit ))
				{
					string attachmentName = defectAttachmentsListView.SelectedItems[0].SubItems[0].Text;
					// Cancel and No both leave the attachment in place; only Yes deletes it.
					if ( MessageBox.Show ( "Are you sure you want to delete " + attachmentName + "?",
						"Confirm Delete", MessageBoxButtons.YesNoCancel) == DialogResult.Yes )
					{
						//now delete the document
						Attachments attachments = new Attachments();
						attachments.Delete(	(int) defectAttachmentsListView.SelectedItems[0].Tag );
						RefreshDefectAttachments();
					}
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.",
					                "Permission Denied");
				}
			}
		}
		/// <summary>
		/// Opening needs no permission; any user can view an attachment.
		/// </summary>
		private void OpenDefectAttachment ()
		{
			if ( defectAttachmentsListView.SelectedItems.Count == 1 )
			{
				Attachments attachments = new Attachments();
				Attachment attachment = attachments.GetByAttachmentId ( (int) defectAttachmentsListView.SelectedItems[0].Tag );

				UIUtils.OpenAttachment ( attachment );
			}
		}

		private void SaveDefectAttachment ()
		{
			if ( defectAttachmentsListView.SelectedItems.Count == 1 )
			{
				Attachments attachments = new Attachments();
				Attachment attachment = attachments.GetByAttachmentId ( (int) defectAttachmentsListView.SelectedItems[0].Tag );
				
				// The dialog suggests the attachment's stored file name.
				saveFileDialog.Title = "Save Attachment As";
				saveFileDialog.FileName = attachment.FileName;

				if( saveFileDialog.ShowDialog() == DialogResult.OK )
				{
					try
					{
						// FileMode.Create overwrites an existing file; any failure to open or
						// write shows its message and nothing else happens.
						using (FileStream outputFile = new FileStream(saveFileDialog.FileName, FileMode.Create))
						{
							// write the data
							outputFile.Write(attachment.FileData, 0, attachment.FileData.Length);
						}
						MessageBox.Show ( "File saved successfully", "Save Success!");
					}
					catch ( Exception f )
					{
						MessageBox.Show ( f.Message, "Failed saving file" );
					}
				}
			}
		}

		/// <summary>
		/// Also caches the attachment rows in defectAttachmentsDataSet, which
		/// RefreshDefectAttachmentButtons reads, so the buttons refresh last.
		/// </summary>
		private void RefreshDefectAttachments ()
		{
			defectAttachmentsListView.Items.Clear();

			if( defectsListView.SelectedItems.Count != 1 )
			{
				// The attachments tab is disabled unless exactly one defect is selected; the list
				// stays empty then.
				defectAttachmentsTabPage.Enabled = false;
			}
			else
			{
				Defects defects = new Defects();
				Defect defect = defects.GetByDefectId ( (int) defectsListView.SelectedItems[0].Tag );

				defectAttachmentsTabPage.Enabled = true;
				
				defectAttachmentsDataSet = defect.GetAttachments();
				UIUtils.FillAttachmentsList(defectAttachmentsListView, defectAttachmentsDataSet);
			}
			RefreshDefectAttachmentButtons();
		}
		private void RefreshDefectAttachmentButtons ()
		{
			// Without the DefectEdit permission, attachments can still be opened and saved, but not added or
			// removed.
			if ( currentUser.Permissions.HasPermission ( SecuredFeatureIds.DefectEdit ))
			{
				addDefectAttachmentButton.Enabled = true;

				if ( defectAttachmentsListView.SelectedItems.Count == 1 )
				{
					removeDefectAttachmentButton.Enabled = true;
					editDefectAttachmentButton.Enabled = true;
				}
				else
				{
					removeDefectAttachmentButton.Enabled = false;
					editDefectAttachmentButton.Enabled = false;
				}
			}
			else
			{
				addDefectAttachmentButton.Enabled = false;
				removeDefectAttachmentButton.Enabled = false;
			}

			if ( defectAttachmentsListView.SelectedItems.Count == 1 )
			{
				openDefectAttachmentButton.Enabled = true;

				// Looks up the selected attachment's row by id in the cached rows; saving is
				// offered only when exactly one row matches and its data is stored in the
				// database.
				DataRow[] drs = defectAttachmentsDataSet.Tables[0].Select("AttachmentId = " + ((int)defectAttachmentsListView.SelectedItems[0].Tag).ToString());
				if( drs.GetLength(0) == 1 && (bool)drs[0]["StoreInDB"] == true)
				{
					saveDefectAttachmentButton.Enabled = true;
				}
				else
				{
					saveDefectAttachmentButton.Enabled = false;
				}
			}
			else
			{
				openDefectAttachmentButton.Enabled = false;
				saveDefectAttachmentButton.Enabled = false;
			}
		}
		#endregion Defect Attachment Management

		#region Defect Filter Management
		/// <summary>
		/// Rebuilds the filter menu: private filters, then a separator, then public ones, checking
		/// the filter saved in the user's settings.
		/// </summary>
		private void RefreshDefectFiltersMenu ()
		{
			defectFiltersContextMenu.MenuItems.Clear();

			Filters filters = new Filters();
			DataSet filterDS = filters.GetByUserAndFilterType( currentUser.UserId, FilterTypes.DefectFilter);

			// Add private filters first
			foreach ( DataRow dr in filterDS.Tables[0].Select("Private = 1") )
			{
				DataMenuItem item = new DataMenuItem ( dr["Name"].ToString(), new System.EventHandler(this.defectFiltersContextMenu_Click));
				item.Tag = dr["FilterId"];

				// if this is the currently selected filter, check it
				if( (int) dr["FilterId"] == currentUser.Settings.DefectFilterSettings.SelectedFilterId )
				{
					item.Checked = true;
				}

				defectFiltersContextMenu.MenuItems.Add ( item );
			}

			// Add public filters second
			defectFiltersContextMenu.MenuItems.Add ( new MenuItem ( "-" ) );
			foreach ( DataRow dr in filterDS.Tables[0].Select("Private = 0") )
			{
				DataMenuItem item = new DataMenuItem ( dr["Name"].ToString(),
					new System.EventHandler(this.defectFiltersContextMenu_Click));
				item.Tag = dr["FilterId"];

				// if this is the currently selected filter, check it
				if( (int) dr["FilterId"] == currentUser.Settings.DefectFilterSettings.SelectedFilterId )
				{
					item.Checked = true;
				}

				defectFiltersContextMenu.MenuItems.Add ( item );
			}

			// remove the separator if nothing was added (0 private and 0 public filters)
			if ( defectFiltersContextMenu.MenuItems[0].Text == "-" )
				defectFiltersContextMenu.MenuItems.RemoveAt(0);
			if ( defectFiltersContextMenu.MenuItems.Count > 0 &&
				defectFiltersContextMenu.MenuItems[defectFiltersContextMenu.MenuItems.Count-1].Text == "-" )
				defectFiltersContextMenu.MenuItems.RemoveAt(defectFiltersContextMenu.MenuItems.Count-1);

			// Recomputes _defectsFilterString so it matches the filter id in the user's settings.
			RefreshDefectFilterString();
		}

		private void defectFiltersContextMenu_Click ( object sender, EventArgs e )
		{
			DataMenuItem item = (DataMenuItem) sender;

			// clear the checked state of any other item
			foreach ( MenuItem menuItem in defectFiltersContextMenu.MenuItems )
			{
				menuItem.Checked = false;
			}

			item.Checked = true;

			// The choice is saved in the user's settings and used again when the menu is rebuilt.
			currentUser.Settings.DefectFilterSettings.SelectedFilterId = (int)item.Tag;

			// turn the filter toggle on
			defectFilterToggleToolBarButton.Pushed = true;
			this.RefreshDefectFilterString();
			this.RefreshDefectListView();
		}

		private void RefreshDefectFilterString ()
		{
			Filters filters = new Filters();
			// Cleared first, so a filter that is not valid leaves no filter applied.
			this._defectsFilterString = "";
			
			try
			{
				Filter filter = filters.GetByFilterId( currentUser.Settings.DefectFilterSettings.SelectedFilterId );
				if( filter.IsFilterValid() )
				{
					this._defectsFilterString = filter.GetSqlFilterString();
				}
			}
			catch {	currentUser.Settings.DefectFilterSettings.SelectedFilterId = 0; }
		}
		#endregion Defect Filter Management

		#region Mail Merge Functions
		/// <summary>
		/// Uses a mailto: link/protocol to invoke the default mail client with
		/// the pre-filled information.
		/// </summary>
		/// <param name="contact"></param>
		private void EmailDefectContact ( DefectContacts contact )
		{
			if ( defectsListView.SelectedItems.Count == 1 )
			{
				// Reloads the defect from the database to get the current contact ids.
				int selectedId = (int) defectsListView.SelectedItems[0].Tag;

				Defects defects = new Defects();
				Defect defect = defects.GetByDefectId ( selectedId );

				Users users = new Users();
				User user = new User();

				switch ( contact )
				{
					case DefectContacts.AssignedTo:
						// An id of 0 means no user is set for that role, so no mail client opens.
						if ( defect.AssignedToId == 0 )
						{
							MessageBox.Show ( "Noone has been assigned to this defect.", "Can't E-mail" );
							return;
						}

						user = users.GetByUserId ( defect.AssignedToId );
						break;
					case DefectContacts.ReportedBy:
						if ( defect.ReportedById == 0 )
						{
							MessageBox.Show ( "Reported By has not been set for this defect.",
								"Can't E-mail" );
							return;
						}
						user = users.GetByUserId ( defect.ReportedById );
						break;
				}

				// A user without an e-mail address cannot be mailed.
				if ( user.Email == null || user.Email == "" )
				{
					MessageBox.Show ( 
						"Email address has not been set for this user.",
						"Can't E-mail" );
					return;
				}

				// %23 is the percent-encoded '#', so defect 42 gives the subject "Regarding Defect
				// Id #42" in the mail client.
				string mailLink = "mailto:" + user.Email +
					"?subject=Regarding Defect Id %23" + defect.DefectId;

				UIUtils.Open( mailLink);

			}
		}
		#endregion Mail Merge Functions

		#region Selected Defect Management
		/// <summary>
		/// Loads the selected defect into currentDefect and shows its four rich-text fields; with
		/// no single selection the boxes are emptied, and currentDefect keeps its previous value.
		/// </summary>
		private void FillDefectDetails ()
		{
			if( defectsListView.SelectedItems.Count == 1 )
			{
				Defects defects = new Defects();
				this.currentDefect = defects.GetByDefectId ( (int) defectsListView.SelectedItems[0].Tag );

				// The defect's text fields are assigned as RTF markup, not plain text.
				defectDescriptionRichTextBox.Rtf  = currentDefect.Description;

				defectReproduceRichTextBox.Rtf = currentDefect.ReplicationProcedures;

				defectResolutionRichTextBox.Rtf = currentDefect.Resolution;

				defectNotesRichTextBox.Rtf = currentDefect.Notes;
			}
			else
			{
				defectDescriptionRichTextBox.Rtf = "";
				defectReproduceRichTextBox.Rtf = "";
				defectResolutionRichTextBox.Rtf = "";
				defectNotesRichTextBox.Rtf = "";
			}
		}
		#endregion Selected Defect Management
	}
}
