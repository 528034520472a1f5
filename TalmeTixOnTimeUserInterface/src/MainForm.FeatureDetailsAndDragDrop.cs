/*
 * Handles the features tab: the selected feature's attachments, the feature filter menu, the
 * in-place edit mode for the description and notes boxes, column sorting, e-mailing a feature
 * contact, and dragging defects or features onto the project tree. A change of feature selection
 * re-reads the feature into currentFeature and rebuilds the toolbar, the attachment list and the
 * detail buttons, in that order. Edit mode is held in editFeatureMode, which every edit, save,
 * cancel and tab-leave path checks before acting. Attachment buttons read
 * featureAttachmentsDataSet, so RefreshFeatureAttachments must fill it before
 * RefreshFeatureAttachmentButtons runs. Sorting state lives in featuresSortString,
 * featuresSortColumn and featuresSortIsDescending, and the active filter's SQL in
 * _featuresFilterString.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;
using TalmeTix.WinControls;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;


namespace TalmeTix.OnTime.UserInterface
{
	public partial class MainForm : System.Windows.Forms.Form
	{	
		/// <summary>
		/// Opens the edit dialog for the one selected attachment and reloads the list only when the
		/// dialog returns OK, so a cancelled dialog leaves the list as it was.
		/// </summary>
		private void EditFeatureAttachment()
		{
			// Unlike remove, this path shows no permission message; without FeatureEdit or with
			// zero or several rows selected it silently does nothing.
			if (featureAttachmentsListView.SelectedItems.Count == 1 && currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit)) 
			{
				Attachment currentAttachment;
				Attachments attachments = new Attachments();

				// Each list item's Tag holds the attachment id, and the record is re-read from the
				// data layer rather than taken from the list row.
				currentAttachment = attachments.GetByAttachmentId((int)featureAttachmentsListView.SelectedItems[0].Tag);
	
				AddEditAttachmentForm form = new AddEditAttachmentForm(currentAttachment);

				if (form.ShowDialog() == DialogResult.OK)
				{
					RefreshFeatureAttachments();
				}
			}
		}

		/// <summary>
		/// Deletes the selected attachment after confirmation, or tells the user they lack
		/// FeatureEdit permission; nothing happens unless exactly one attachment is selected.
		/// </summary>
		private void RemoveFeatureAttachment()
		{
			if (featureAttachmentsListView.SelectedItems.Count == 1) 
			{
				if (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit)) 
				{
					string filename = featureAttachmentsListView.SelectedItems[0].SubItems[0].Text;
					// The dialog has Yes, No and Cancel, but only Yes deletes; No and Cancel both
					// leave the attachment in place.
					if (MessageBox.Show("Are you sure you want to delete " + filename + "?", "Confirm Delete", MessageBoxButtons.YesNoCancel) == DialogResult.Yes) 
					{
						Attachments attachments = new Attachments();
						// The list is rebuilt right after the delete so the removed row and any
						// buttons tied to it disappear.
						attachments.Delete((int) featureAttachmentsListView.SelectedItems[0].Tag);

						RefreshFeatureAttachments();
					}
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
				}
			}

		}

		/// <summary>
		/// Opening needs no permission check, only a single selected attachment; the full record is
		/// fetched and handed to UIUtils.OpenAttachment.
		/// </summary>
		private void OpenFeatureAttachment()
		{
			if (featureAttachmentsListView.SelectedItems.Count == 1) 
			{
				Attachments attachments = new Attachments();
				Attachment currentAttachment = attachments.GetByAttachmentId((int)featureAttachmentsListView.SelectedItems[0].Tag);

				UIUtils.OpenAttachment(currentAttachment);
			}
		}

		/// <summary>
		/// Writes the attachment's stored bytes to a file the user picks, showing the outcome in a
		/// message box.
		/// </summary>
		private void SaveFeatureAttachment()
		{
			if (featureAttachmentsListView.SelectedItems.Count == 1) 
			{
				Attachment currentAttachment;
				Attachments attachments = new Attachments();

				currentAttachment = attachments.GetByAttachmentId((int)featureAttachmentsListView.SelectedItems[0].Tag);
	
				saveFileDialog.Title = "Save Attachment As";
				// The dialog is prefilled with the attachment's own file name so the default save
				// keeps its original name.
				saveFileDialog.FileName = currentAttachment.FileName;
			
				// FileMode.Create overwrites a file that already exists at the chosen path; any
				// I/O error is caught below and shown instead of being thrown.
				if (saveFileDialog.ShowDialog() == DialogResult.OK) 
				{
					try
					{
						// The stream is closed whether Write succeeds or throws.
						using (FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create))
						{
							fileStream.Write(currentAttachment.FileData, 0, currentAttachment.FileData.Length);
						}

						MessageBox.Show("File saved successfully", "Save Success!");
					}
					catch (Exception exception)
					{
						MessageBox.Show(exception.Message, "Failed saving file");
					}

				}
			}
		}

		/// <summary>
		/// Rebuilds the attachment list for the selected feature and then the attachment buttons;
		/// with zero or several features selected the list stays empty and the tab is disabled.
		/// </summary>
		private void RefreshFeatureAttachments()
		{
			// Cleared first so a stale list never survives a change to no selection or to several.
			featureAttachmentsListView.Items.Clear();

			// If more than/less than one feature is selected means we can't have attachments
			if (featuresListView.SelectedItems.Count != 1)
			{
				featureAttachmentsTabPage.Enabled = false;
			}
			// Otherwise, fill the attachments
			else
			{
				Features features = new Features();
				// The feature is fetched again by the id in the list item's Tag to get its current
				// attachments.
				Feature currentFeature = features.GetByFeatureId((int)featuresListView.SelectedItems[0].Tag);

				featureAttachmentsTabPage.Enabled = true;

				// Kept in a field because RefreshFeatureAttachmentButtons later looks up the
				// selected attachment's StoreInDB flag in this data set.
				featureAttachmentsDataSet = currentFeature.GetAttachments();
				
				UIUtils.FillAttachmentsList(featureAttachmentsListView, featureAttachmentsDataSet);
			}

			// Runs on both branches so the buttons always match the list that was just built.
			RefreshFeatureAttachmentButtons();
		}

		/// <summary>
		/// Sets each attachment button from the current feature and attachment selection and the
		/// user's FeatureEdit permission, starting from all disabled.
		/// </summary>
		private void RefreshFeatureAttachmentButtons()
		{
			// Start off assuming we can NOT do anything.
			this.addFeatureAttachmentButton.Enabled = false;
			this.removeFeatureAttachmentButton.Enabled = false;
			this.editFeatureAttachmentButton.Enabled = false;
			
			DataRow[] dataRows;

			// Depending on what's selected, tweak the UI
			if (featuresListView.SelectedItems.Count == 1) 
			{			
				// Add is available if we have only one feature selected
				this.addFeatureAttachmentButton.Enabled = true;

				// Without FeatureEdit, Add is switched back off even though one feature is
				// selected, and Remove and Edit stay off.
				if  (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit))
				{
					// Remove, Edit are available if we have one file selected
					if (featureAttachmentsListView.SelectedItems.Count == 1) 
					{
						this.removeFeatureAttachmentButton.Enabled = true;
						this.editFeatureAttachmentButton.Enabled = true;
					} 
					else 
					{					
						this.removeFeatureAttachmentButton.Enabled = false;
						this.editFeatureAttachmentButton.Enabled = false;
					}
				}
				else
				{
					// Edit is not touched here because it was already disabled at the top of the
					// method.
					this.addFeatureAttachmentButton.Enabled = false;
					this.removeFeatureAttachmentButton.Enabled = false;
				}
			}
			
			// Open is available if one file is selected
			if (featureAttachmentsListView.SelectedItems.Count == 1) 
			{
				this.openFeatureAttachmentButton.Enabled = true;

				// The selected item's Tag is the attachment id; with id 5 the filter becomes
				// "AttachmentId = 5" against the set loaded by RefreshFeatureAttachments.
				dataRows = featureAttachmentsDataSet.Tables[0].Select("AttachmentId = " + (int)featureAttachmentsListView.SelectedItems[0].Tag);

				// Save is enabled only when exactly one row matches and its StoreInDB flag is
				// true, since only such attachments carry FileData that SaveFeatureAttachment can
				// write out.
				if (dataRows.GetLength(0) == 1 && (bool)dataRows[0]["StoreInDB"] == true) 
				{
					this.saveFeatureAttachmentButton.Enabled = true;
				} 
				else 
				{
					this.saveFeatureAttachmentButton.Enabled = false;
				}
			} 
			else 
			{
				this.openFeatureAttachmentButton.Enabled = false;
				this.saveFeatureAttachmentButton.Enabled = false;
			}
		}

        /// <summary>
        /// Rebuilds the feature filter context menu with private filters, then a separator, then
        /// public filters, checking the one whose id matches the user's selected filter.
        /// </summary>
        private void RefreshFeatureFiltersMenu()
        {
			// Clear everything-out
			this.featureFiltersContextMenu.MenuItems.Clear();

			// Pull-out all private filter IDs
			Filters filters = new Filters();
			// One query returns both kinds of filter; the Private column is used below to split
			// them into the two groups.
			DataSet dataSet = filters.GetByUserAndFilterType(currentUser.UserId, FilterTypes.FeatureFilter);

			// Create menu items
			foreach (DataRow row in dataSet.Tables[0].Select("Private = 1"))
			{
				DataMenuItem newMenuItem = new DataMenuItem(row["Name"].ToString(), new EventHandler(featureFiltersContextMenu_Click));
				// The FilterId is kept on the menu item so the click handler can store it as the
				// user's selected filter.
				newMenuItem.Tag = row["FilterId"];

				// Check if this is the current filter
				if ((int)row["FilterId"] == currentUser.Settings.FeatureFilterSettings.SelectedFilterId)
				{
					newMenuItem.Checked = true;
				}

				// Add it to our context menu
				this.featureFiltersContextMenu.MenuItems.Add(newMenuItem);
			}

			// Add a separator line between the two sets of filters
			this.featureFiltersContextMenu.MenuItems.Add(new MenuItem("-"));

			// Pull-out all public filter IDs
			foreach (DataRow row in dataSet.Tables[0].Select("Private = 0"))
			{
				DataMenuItem newMenuItem = new DataMenuItem(row["Name"].ToString(), new EventHandler(featureFiltersContextMenu_Click));
				newMenuItem.Tag = row["FilterId"];

				// Check if this is the current filter
				if ((int)row["FilterId"] == currentUser.Settings.FeatureFilterSettings.SelectedFilterId)
				{
					newMenuItem.Checked = true;
				}

				// Add it to our context menu
				this.featureFiltersContextMenu.MenuItems.Add(newMenuItem);
			}
			
			// Remove the separator line if there was no private filters
			if (this.featureFiltersContextMenu.MenuItems[0].Text == "-")
			{
				// With no private filters the separator was added first, so it is at index 0 and
				// is dropped here.
				this.featureFiltersContextMenu.MenuItems.RemoveAt(0);
			}

			// Remove the separator line if there was no public filters
			if (this.featureFiltersContextMenu.MenuItems.Count > 0 
				&& this.featureFiltersContextMenu.MenuItems[this.featureFiltersContextMenu.MenuItems.Count - 1].Text == "-")
			{
				// With no public filters the separator is last; when both groups are empty the
				// first removal already emptied the menu, and the Count check keeps this from
				// indexing an empty list.
				this.featureFiltersContextMenu.MenuItems.RemoveAt(this.featureFiltersContextMenu.MenuItems.Count - 1);
			}
            
			// Update the filter string
			RefreshFeatureFilterString();
        }

		/// <summary>
		/// Makes the clicked filter the only checked item, saves its id in the user settings, turns
		/// the filter toggle on and refreshes the filter string and the feature list.
		/// </summary>
		private void featureFiltersContextMenu_Click(object sender, System.EventArgs e)
		{
			DataMenuItem menuItem = (DataMenuItem)sender; 

			// Mark none of the items as checked
			foreach (MenuItem otherMenuItem in this.featureFiltersContextMenu.MenuItems)
			{
				// Every item, separators included, is unchecked so only one filter ever shows as
				// active.
				otherMenuItem.Checked = false;
			}

			// Mark this one as checked
			menuItem.Checked = true;

			// Store this in the user settings
			currentUser.Settings.FeatureFilterSettings.SelectedFilterId = (int)menuItem.Tag;

			// Toggle the filter
			featureFilterToggleToolBarButton.Pushed = true;

			// Update the filter string
			RefreshFeatureFilterString();

			// Refresh, using this one
			RefreshFeatureListView();
		}

		/// <summary>
		/// Rebuilds _featuresFilterString from the user's selected filter, leaving it empty when
		/// the filter is not valid or cannot be loaded.
		/// </summary>
		private void RefreshFeatureFilterString()
		{
			Filters filters = new Filters();
			// Reset before the lookup so an invalid filter or a failed lookup leaves no filter
			// applied rather than the previous one.
			_featuresFilterString = "";

			try
			{
				Filter filter = filters.GetByFilterId(currentUser.Settings.FeatureFilterSettings.SelectedFilterId);
				
				if (filter.IsFilterValid()) 
				{
					_featuresFilterString = filter.GetSqlFilterString();
				}
			}
			catch
			{
				// Any failure to load or read the filter clears the selection to 0, so the next
				// refresh does not retry the same filter id.
				currentUser.Settings.FeatureFilterSettings.SelectedFilterId = 0;
			}
		}

		/// <summary>
		/// Builds a mailto link to the selected feature's assigned-to or requested-by user and
		/// opens it, with the feature id in the subject.
		/// </summary>
		private void EmailFeatureContact(FeatureContacts contact)
		{
			if (featuresListView.SelectedItems.Count == 1)
			{
				int featureId = (int)featuresListView.SelectedItems[0].Tag;

				Features features = new Features();
				Feature feature = features.GetByFeatureId(featureId);

				Users users = new Users();
				User userToEmail = new User();
				string mailLink;

				switch (contact)
				{
					case FeatureContacts.AssignedTo:

						// A contact id of 0 means the field is unset, so the user is told and no
						// mail is started.
						if (feature.AssignedToId == 0)
						{
							MessageBox.Show("Noone has been assigned to this feature.", "Can't E-mail");
							return;
						}
					
						userToEmail = users.GetByUserId(feature.AssignedToId);
						break;
					case FeatureContacts.RequestedBy:

						if (feature.RequestedById == 0)
						{
							MessageBox.Show("Requested By has not been set for this feature.", "Can't E-mail");
							return;
						}

						userToEmail = users.GetByUserId(feature.RequestedById);
						break;
				}

				// Both null and empty addresses stop here before a link with no recipient is
				// built.
				if (userToEmail.Email == null || userToEmail.Email == "")
				{
					MessageBox.Show("Email address has not been set for this user.", "Can't E-mail");
					return;
				}

				// Create 'mailto' string
				mailLink = "mailto:" + userToEmail.Email;
				// The '#' in the subject is escaped so that the mail handler does not take the id
				// for a fragment.
				mailLink += "?subject=Regarding Feature Id %23" + feature.FeatureId.ToString();

				// E-mail that user
				UIUtils.Open(mailLink);
			}

		}

		/// <summary>
		/// Enters edit mode for the description and notes boxes and returns whether the feature can
		/// now be edited; it returns true when edit mode was already on, which the stamp buttons
		/// rely on.
		/// </summary>
		private bool PutIntoEditFeatureMode()
		{
			// Make sure something is selected (this shouldn't happen because we only allow the Edit to be done if something is selected)
			if (featuresListView.SelectedItems.Count == 1)
			{
				// Make sure the user has proper permissions
				if  (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit))
				{
					// Only the first entry flips the flag and unlocks the boxes; a repeat call
					// leaves the current edits alone.
					if (editFeatureMode == false) 
					{
						editFeatureMode = true;

						featureDescriptionRichTextBox.ReadOnly = false;
						featureNotesRichTextBox.ReadOnly = false;

						RefreshFeatureDetailButtons();
					}
					return true;
				}
				else
				{
					MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
				}

			}
			return false;
		}

		/// <summary>
		/// Writes the edited description and notes back to the feature and leaves edit mode; if the
		/// user refuses to overwrite another user's change, edit mode stays on so nothing typed is
		/// lost.
		/// </summary>
		private void SaveFeatureEdit()
		{
			if (editFeatureMode == true) 
			{			
				Features features = new Features();

				// Update currentFeature
				if (currentFeature != null)
				{
					// An empty box is stored as an empty string rather than its Rtf, which still
					// holds RTF markup even when no text is present.
					currentFeature.Description = featureDescriptionRichTextBox.Text == "" ? "" : featureDescriptionRichTextBox.Rtf;
					currentFeature.Notes = featureNotesRichTextBox.Text == "" ? "" : featureNotesRichTextBox.Rtf;

					// Actually update the features (try without forcing)
					try 
					{
						// The first attempt passes false so a record changed by someone else
						// raises RecordNotUpdatedException instead of silently overwriting it.
						features.UpdateFeature(currentFeature, false);
					}
					catch (RecordNotUpdatedException) 
					{
						// Passing true on Yes forces the update over the other user's change.
						if(MessageBox.Show("It appears that another user has modified this record.  Do you want to overwrite their changes?",
							"Record Has Been Changed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
						{
							features.UpdateFeature(currentFeature, true);

						}
						else
						{
							// Returning here skips the exit from edit mode and the refresh below,
							// so the boxes stay editable with the user's text.
							return;
						}
					}
				}
			
				// Go back to non-edit mode
				editFeatureMode = false;
				featureDescriptionRichTextBox.ReadOnly = true;
				featureNotesRichTextBox.ReadOnly = true;

				// Refresh
				RefreshFeatureDetailButtons();
				// Reloads the features so the list reflects the saved values.
				RefreshFeaturesDataSet();
			}
		}

		/// <summary>
		/// Leaves edit mode without saving and reloads both boxes from the database, throwing away
		/// the typed changes.
		/// </summary>
		private void CancelFeatureEdit()
		{
			if (editFeatureMode == true) 
			{			
				// Go back to non-edit mode
				editFeatureMode = false;
				featureDescriptionRichTextBox.ReadOnly = true;
				featureNotesRichTextBox.ReadOnly = true;

				RefreshFeatureDetailButtons();
				
				// Re-fill detail fields
				FillFeatureDetails();
			}
		}

		/// <summary>
		/// Called when the description or notes tab loses focus; in edit mode the user must either
		/// save or discard, so edit mode never carries over to another tab.
		/// </summary>
		private void VerifyFeatureTabLeave()
		{
			// If we're in edit mode...
			if (editFeatureMode == true) 
			{
				// Verify that the user wants to save
				if (MessageBox.Show("Do you want to save your changes?", "Save Changes?", MessageBoxButtons.YesNo) == DialogResult.Yes) 
				{
					SaveFeatureEdit();
				} 
				else 
				{
					CancelFeatureEdit();
				}
			}
		}

		/// <summary>
		/// Loads the selected feature into currentFeature and shows its RTF description and notes;
		/// with zero or several features selected both boxes are cleared.
		/// </summary>
		private void FillFeatureDetails()
		{			
			if (featuresListView.SelectedItems.Count == 1) 
			{
				Features features = new Features();
				
				currentFeature = features.GetByFeatureId((int)featuresListView.SelectedItems[0].Tag);

				// currentFeature is the object SaveFeatureEdit later updates, so it must be loaded
				// here before any edit starts.
				featureDescriptionRichTextBox.Rtf = currentFeature.Description;
				featureNotesRichTextBox.Rtf = currentFeature.Notes;
			} 
			else 
			{
				featureDescriptionRichTextBox.Rtf =  "";
				featureNotesRichTextBox.Rtf = "";
			}
			
		}

		/// <summary>
		/// Sets the edit, stamp and save buttons for description and notes; all stay disabled
		/// unless the user has FeatureEdit and exactly one feature is selected.
		/// </summary>
		private void RefreshFeatureDetailButtons()
		{
			// Start off assuming we can NOT do anything.
			editFeatureDescButton.Enabled = false;
			stampFeatureDescButton.Enabled = false;
			saveFeatureDescButton.Enabled = false;
			editFeatureNotesButton.Enabled = false;
			stampFeatureNotesButton.Enabled = false;
			saveFeatureNotesButton.Enabled = false;

			// First, if the user doesn't have permission, disable
			if  (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit))
			{
				// Then, if we have one thing selected, we can do stuff
				if (featuresListView.SelectedItems.Count == 1) 
				{
					editFeatureDescButton.Enabled = true;
					stampFeatureDescButton.Enabled = true;
					editFeatureNotesButton.Enabled = true;
					stampFeatureNotesButton.Enabled = true;

					// Check the mode, and change the Edit button accordingly
					if (editFeatureMode == true) 
					{
						// In edit mode the Edit buttons read Cancel and the click handlers cancel
						// instead of entering edit mode; Save is enabled only then.
						editFeatureDescButton.Text = "Cancel";
						saveFeatureDescButton.Enabled = true;
						editFeatureNotesButton.Text = "Cancel";
						saveFeatureNotesButton.Enabled = true;
					} 
					else 
					{
						editFeatureDescButton.Text = "Edit";
						editFeatureNotesButton.Text = "Edit";
					}
				}
			}
		}

		private void featuresListView_DoubleClick(object sender, System.EventArgs e)
		{
			EditSelectedFeature();
		}

		/// <summary>
		/// Order matters: FillFeatureDetails sets currentFeature first, and
		/// RefreshFeatureAttachments fills the data set the attachment buttons read.
		/// </summary>
		private void featuresListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			FillFeatureDetails();
			RefreshFeatureToolbar();
			RefreshFeatureAttachments();
			RefreshFeatureDetailButtons();
		}

		/// <summary>
		/// Maps the clicked column to a sort expression and toggles direction on repeated clicks of
		/// the same column before reloading the list.
		/// </summary>
		private void featuresListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			switch (e.Column)
			{
				case 0:
					featuresSortString = "[FeatureId]";
					break;
				case 1:
					featuresSortString = "[ProjectName]";
					break;
				case 2:
					featuresSortString = "[Name]";
					break;
				case 3:
					featuresSortString = "[RequestedByName]";
					break;
				case 4:
					featuresSortString = "[AssignedToName]";
					break;
				case 5:
					featuresSortString = "[DurationMinutes]";
					break;
				case 6:
					featuresSortString = "[ActualMinutes]";
					break;
				case 7:
					featuresSortString = "[StatusDisplayOrder]";
					break;
				case 8:
					featuresSortString = "[PriorityDisplayOrder]";
					break;
				case 9:
					featuresSortString = "[PlannedBuildNumber]";
					break;
				case 10:
					featuresSortString = "[PercentComplete]";
					break;
				case 11:
					featuresSortString = "[StartDate]";
					break;
				case 12:
					featuresSortString = "[DueDate]";
					break;
				case 13:
					featuresSortString = "[CompletionDate]";
					break;

			}

			// Clicking Name three times gives "[Name]" ascending, then "[Name] DESC", then
			// ascending again; clicking a different column always starts ascending.
			if (e.Column == featuresSortColumn && featuresSortIsDescending == false)
			{
				featuresSortString += " DESC";
				featuresSortIsDescending = true;
			} 
			else 
			{
				featuresSortIsDescending = false;
			}

			// Remembered so the next click can tell whether the same column was clicked again.
			featuresSortColumn = e.Column;

			RefreshFeatureListView();

		}		

		private void newFeatureListViewMenuItem_Click(object sender, System.EventArgs e)
		{
			AddFeature();
		}

		private void editFeatureListViewMenuItem_Click(object sender, System.EventArgs e)
		{
			EditSelectedFeature();
		}

		private void deleteFeatureListViewMenuItem_Click(object sender, System.EventArgs e)
		{
			DeleteSelectedFeature();
		}

		private void closeFeatureListViewMenuItem_Click(object sender, System.EventArgs e)
		{
			CloseSelectedFeature();
		}
		
		private void editFeatureFiltersListViewMenuItem_Click(object sender, System.EventArgs e)
		{
			EditFeatureFilters();
		}

		/// <summary>
		/// Flips whether the selected filter is applied and reloads the list to match.
		/// </summary>
		private void toggleFeatureFilterListViewMenuItem_Click(object sender, System.EventArgs e)
		{
			featureFilterToggleToolBarButton.Pushed = !featureFilterToggleToolBarButton.Pushed;
			RefreshFeatureListView();
		}

		private void featureSearchButton_Click(object sender, System.EventArgs e)
		{
			this.SetFeatureSearch();
		}

		private void featureSearchClearButton_Click(object sender, System.EventArgs e)
		{
			featureSearchTextBox.Text = "";
			this.SetFeatureSearch();
		}

		private void featureSearchTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter in the search box runs the search.
			if (e.KeyChar == '\r') 
			{
				// Marking the key handled stops the text box from processing the Enter itself.
				e.Handled = true;

				this.SetFeatureSearch();
			}
		}

		private void featureSearchTextBox_TextChanged(object sender, System.EventArgs e)
		{
		}


		private void mainMenuFeatureReportDetailsMenuItem_Click(object sender, System.EventArgs e)
		{
			PreviewReport(AvailableReports.FeatureDetails);
		}
		
		private void mainMenuFeatureReportListMenuItem_Click(object sender, System.EventArgs e)
		{
			PreviewReport(AvailableReports.FeatureList);
		}

		private void addFeatureAttachmentButton_Click(object sender, System.EventArgs e)
		{
			this.AddFeatureAttachment();
		}

		private void editFeatureAttachmentButton_Click(object sender, System.EventArgs e)
		{
			this.EditFeatureAttachment();
		}

		private void removeFeatureAttachmentButton_Click(object sender, System.EventArgs e)
		{
			this.RemoveFeatureAttachment();
		}

		private void openFeatureAttachmentButton_Click(object sender, System.EventArgs e)
		{
			this.OpenFeatureAttachment();
		}

		private void saveFeatureAttachmentButton_Click(object sender, System.EventArgs e)
		{
			this.SaveFeatureAttachment();
		}

		private void featureAttachmentsListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.RefreshFeatureAttachmentButtons();
		}

		private void featureAttachmentsListView_DoubleClick(object sender, System.EventArgs e)
		{
			this.EditFeatureAttachment();
		}

		/// <summary>
		/// Acts as a toggle: enters edit mode, or cancels the current edit when already editing.
		/// </summary>
		private void editFeatureDescButton_Click(object sender, System.EventArgs e)
		{
			// If not in edit mode...
			if (editFeatureMode == false) 
			{
				PutIntoEditFeatureMode();
			} 
			// Otherwise, we're in edit mode, so allow user to cancel
			else 
			{
				CancelFeatureEdit();
			}
		}

		private void saveFeatureDescButton_Click(object sender, System.EventArgs e)
		{
			SaveFeatureEdit();
		}

		/// <summary>
		/// Puts the boxes into edit mode if allowed, then appends the stamp from the clipboard to
		/// the end of the description and focuses it.
		/// </summary>
		private void stampFeatureDescButton_Click(object sender, System.EventArgs e)
		{
			if (PutIntoEditFeatureMode())
			{
				// PutStampInClipboard loads the stamp into the clipboard, which PasteAtEnd then
				// pastes, so the two calls must stay in this order.
				PutStampInClipboard();
				featureDescriptionRichTextBox.PasteAtEnd();
				featureDescriptionRichTextBox.Focus();
			}
		}

		private void editFeatureNotesButton_Click(object sender, System.EventArgs e)
		{
			// If not in edit mode...
			if (editFeatureMode == false) 
			{
				PutIntoEditFeatureMode();
			} 
			// Otherwise, we're in edit mode, so allow user to cancel
			else 
			{
				CancelFeatureEdit();
			}
		}

		private void saveFeatureNotesButton_Click(object sender, System.EventArgs e)
		{
			SaveFeatureEdit();
		}

		private void stampFeatureNotesButton_Click(object sender, System.EventArgs e)
		{
			if (PutIntoEditFeatureMode())
			{
				PutStampInClipboard();
				featureNotesRichTextBox.PasteAtEnd();
				featureNotesRichTextBox.Focus();
			}
		}

		private void projectSummaryReportMenuItem_Click(object sender, System.EventArgs e)
		{
			PreviewReport(AvailableReports.ProjectSummary);
		}

		private void featureDescriptionTabPage_Leave(object sender, System.EventArgs e)
		{
			VerifyFeatureTabLeave();
		}

		private void featureNotesTabPage_Leave(object sender, System.EventArgs e)
		{
			VerifyFeatureTabLeave();
		}

		/// <summary>
		/// Remembers the chosen contact as the user's default, checks only this menu item, then
		/// sends the mail.
		/// </summary>
		private void featuresEmailAssignedToMenuItem_Click(object sender, System.EventArgs e)
		{
            currentUser.Settings.DefaultSettings.DefaultFeatureEmailContact = FeatureContacts.AssignedTo;
			featuresEmailAssignedToMenuItem.Checked = true;
			featuresEmailRequestedByMenuItem.Checked = false;

			EmailFeatureContact(FeatureContacts.AssignedTo);
		}

		private void featuresEmailRequestedByMenuItem_Click(object sender, System.EventArgs e)
		{
            currentUser.Settings.DefaultSettings.DefaultFeatureEmailContact = FeatureContacts.RequestedBy;
			featuresEmailRequestedByMenuItem.Checked = true;
			featuresEmailAssignedToMenuItem.Checked = false;

			EmailFeatureContact(FeatureContacts.RequestedBy);
		}

		/// <summary>
		/// Starts a drag of the selected defect only when the user has DefectEdit; the defect
		/// object itself is the drag data.
		/// </summary>
		private void defectsListView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if (currentUser.Permissions.HasPermission(SecuredFeatureIds.DefectEdit)) 
			{
				// The first selected item is used as the dragged defect, its Tag holding the
				// defect id.
				int defectId = (int)defectsListView.SelectedItems[0].Tag;
				Defects defects = new Defects();
				Defect defect = defects.GetByDefectId(defectId);
		   
				// Move is the only effect offered, matching the Move effect the project tree sets
				// on drag-over.
				defectsListView.DoDragDrop(defect, DragDropEffects.Move);
			}
		}

		private void featuresListView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit)) 
			{
				int featureId = (int)featuresListView.SelectedItems[0].Tag;
				Features features = new Features();
				Feature feature = features.GetByFeatureId(featureId);
		   
				featuresListView.DoDragDrop(feature, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Moves the dropped defect or feature into the project of the tree's selected node, which
		/// DragOver keeps pointing at the node under the cursor.
		/// </summary>
		private void projectsTreeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Make sure this is a defect
			if (e.Data.GetFormats()[0] == typeof(Defect).ToString()) 
			{
				// A missing selection or a node whose Tag is 0 is not taken as a target project,
				// so nothing is changed.
				if (projectsTreeView.SelectedNode != null && (int)projectsTreeView.SelectedNode.Tag != 0) 
				{
					Defect defect = (Defect)(e.Data.GetData(typeof(Defect)));
					Defects defects = new Defects();

					// Only the project id changes before the record is written back; the list is
					// then reloaded.
					defect.ProjectId = (int)projectsTreeView.SelectedNode.Tag;
					defects.UpdateDefect(defect);

					RefreshDefectListView(true);
				}
			} 
			else if (e.Data.GetFormats()[0] == typeof(Feature).ToString()) 
			{
				if (projectsTreeView.SelectedNode != null && (int)projectsTreeView.SelectedNode.Tag != 0) 
				{
					Feature feature = (Feature)(e.Data.GetData(typeof(Feature)));
					Features features = new Features();

					feature.ProjectId = (int)projectsTreeView.SelectedNode.Tag;
					// This call omits the force flag that SaveFeatureEdit passes.
					features.UpdateFeature(feature);

					RefreshFeatureListView(true);
				}
			}

			// Reset the status bar
			mainStatusBarPanel.Text = "Ready";
		}

		/// <summary>
		/// Accepts only defect or feature drag data and, as the cursor moves, selects the node
		/// beneath it and reloads the matching list.
		/// </summary>
		private void projectsTreeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{

			if (e.Data.GetFormats()[0] == typeof(Defect).ToString() || e.Data.GetFormats()[0] == typeof(Feature).ToString()) 
			{
				e.Effect = DragDropEffects.Move;

				// Select the node, refresh the list view if we're in Find Project mode
				TreeNode hoverOverNode = projectsTreeView.GetNodeAt(projectsTreeView.PointToClient(new Point(e.X, e.Y)));

				// Set the selected node, if not nothing
				if (hoverOverNode != null && projectsTreeView.SelectedNode != hoverOverNode)
				{
					// Selecting the hovered node makes it the drop target DragDrop reads from
					// SelectedNode.
					projectsTreeView.SelectedNode = hoverOverNode;

					// The status bar names the project the item will move to; DragDrop and
					// DragLeave reset it to Ready.
					mainStatusBarPanel.Text = "Change the project of the item being dragged to '" + hoverOverNode.Text + "'";

					// The list is reloaded only when the hovered node changes, not on every mouse
					// move.
					if (e.Data.GetFormats()[0] == typeof(Defect).ToString()) 
					{
						RefreshDefectListView();
					}
					else if (e.Data.GetFormats()[0] == typeof(Feature).ToString()) 
					{
						RefreshFeatureListView();
					}
				}
			} 
			else 
			{
				// Any other data shows a no-drop cursor and never reaches DragDrop.
				e.Effect = DragDropEffects.None;
			}


		}

		/// <summary>
		/// Restores the status bar when a drag leaves the tree without dropping.
		/// </summary>
		private void projectsTreeView_DragLeave(object sender, System.EventArgs e)
		{
			// Reset the status bar
			mainStatusBarPanel.Text = "Ready";
		}
	}
}
