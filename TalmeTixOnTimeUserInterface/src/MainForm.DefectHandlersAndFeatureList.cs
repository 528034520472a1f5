/*
 * Handles the defect and feature tabs of the main window: the defect detail boxes' edit, stamp,
 * save and cancel cycle, plus feature list loading, filtering, searching and editing. A shared
 * editDefectMode flag ties the four defect rich text boxes, their buttons and the tab-leave prompt
 * together, and RefreshDefectDetailButtons must run after each change to that flag. Feature data
 * is cached in featuresDataSet and reloaded only when asked or missing; the list is then rebuilt
 * from that cache through a filter string made from the project, saved-filter and search clauses.
 * Every feature action that changes data ends with a list refresh, which in turn refreshes
 * details, toolbar, status bar, attachments and buttons.
 */
namespace TalmeTix.OnTime.UserInterface {
    using System;
    using System.Text;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Data;
    using System.Net.Sockets;
    using System.Web;
    using TalmeTix.OnTime.DataLayer;
    using TalmeTix.OnTime.Settings;
    using TalmeTix.OnTime.UserInterface;
    using TalmeTix.WinControls;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    #region MainForm
    public partial class MainForm : System.Windows.Forms.Form {

        #region Defects

        #region Details
        /// <summary>
        /// Resets every button to disabled first, then enables only what applies, so no button is
        /// left enabled from an earlier selection or mode. Edit and stamp need the DefectEdit
        /// permission and exactly one selected defect; save is enabled only while in edit mode.
        /// </summary>
        private void RefreshDefectDetailButtons() {
            editDefectDescButton.Enabled = false;
            stampDefectDescButton.Enabled = false;
            saveDefectDescButton.Enabled = false;

            editDefectReproduceButton.Enabled = false;
            stampDefectReproduceButton.Enabled = false;
            saveDefectReproduceButton.Enabled = false;

            editDefectResolutionButton.Enabled = false;
            stampDefectResolutionButton.Enabled = false;
            saveDefectResolutionButton.Enabled = false;

            editDefectNotesButton.Enabled = false;
            stampDefectNotesButton.Enabled = false;
            saveDefectNotesButton.Enabled = false;

            if (currentUser.Permissions.HasPermission(SecuredFeatureIds.DefectEdit) && defectsListView.SelectedItems.Count == 1) {
                editDefectDescButton.Enabled = true;
                stampDefectDescButton.Enabled = true;

                editDefectReproduceButton.Enabled = true;
                stampDefectReproduceButton.Enabled = true;

                editDefectResolutionButton.Enabled = true;
                stampDefectResolutionButton.Enabled = true;

                editDefectNotesButton.Enabled = true;
                stampDefectNotesButton.Enabled = true;

                // In edit mode the Edit buttons become Cancel buttons; the click handlers below
                // use editDefectMode, not this text, to choose between entering edit mode and
                // cancelling.
                if (editDefectMode) {
                    editDefectDescButton.Text = "Cancel";
                    saveDefectDescButton.Enabled = true;

                    editDefectReproduceButton.Text = "Cancel";
                    saveDefectReproduceButton.Enabled = true;

                    editDefectResolutionButton.Text = "Cancel";
                    saveDefectResolutionButton.Enabled = true;

                    editDefectNotesButton.Text = "Cancel";
                    saveDefectNotesButton.Enabled = true;
                }
                else {
                    editDefectDescButton.Text = "Edit";
                    editDefectReproduceButton.Text = "Edit";
                    editDefectResolutionButton.Text = "Edit";
                    editDefectNotesButton.Text = "Edit";
                }
            }
        }
        /// <summary>
        /// Returns true when the boxes are editable after the call, including when edit mode was
        /// already on, so the stamp handlers can paste either way. With no single selection it
        /// returns false silently; with the selection but no permission it shows a message and
        /// returns false.
        /// </summary>
        private bool PutIntoEditDefectMode() {
            if (defectsListView.SelectedItems.Count == 1) {
                if (currentUser.Permissions.HasPermission(SecuredFeatureIds.DefectEdit)) {
                    // Guards against a repeat call re-running the setup when edit mode is already
                    // active.
                    if (!editDefectMode) {
                        editDefectMode = true;
                        defectDescriptionRichTextBox.ReadOnly = false;
                        defectReproduceRichTextBox.ReadOnly = false;
                        defectResolutionRichTextBox.ReadOnly = false;
                        defectNotesRichTextBox.ReadOnly = false;
                        RefreshDefectDetailButtons();
                    }
                    return true;
                } else {
                    MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
                }
            }
            return false;
        }
        /// <summary>
        /// Writes all four boxes back to currentDefect and saves it, then leaves edit mode and
        /// reloads the defect data. If currentDefect is null nothing is saved, but edit mode is
        /// still ended.
        /// </summary>
        private void SaveDefectEdit() {
            if (editDefectMode) {
                Defects defects = new Defects();
                if (currentDefect != null) {
                    // An empty box is stored as an empty string rather than the RTF markup of an
                    // empty control, so a field the user cleared stays truly empty.
                    currentDefect.Description = (defectDescriptionRichTextBox.Text == "" ? "" : defectDescriptionRichTextBox.Rtf);
                    currentDefect.Notes = (defectNotesRichTextBox.Text == "" ? "" : defectNotesRichTextBox.Rtf);
                    currentDefect.ReplicationProcedures = (defectReproduceRichTextBox.Text == "" ? "" : defectReproduceRichTextBox.Rtf);
                    currentDefect.Resolution = (defectResolutionRichTextBox.Text == "" ? "" : defectResolutionRichTextBox.Rtf);
                    // The first attempt passes false; per the message shown on
                    // RecordNotUpdatedException, that case is treated as another user having
                    // changed the record, and only after the user agrees is the update repeated
                    // with true.
                    try {
                        defects.UpdateDefect(currentDefect, false);
                    }
                    catch (RecordNotUpdatedException) {
                        if (MessageBox.Show("It appears that another user has modified this record.  Do you want to overwrite their changes?", "Record Has Been Changed", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
                            defects.UpdateDefect(currentDefect, true);
                        }
                        else {
                            // Declining the overwrite returns before the mode reset, so the boxes
                            // stay editable with the user's text and nothing is reloaded.
                            return;
                        }
                    }
                }
                editDefectMode = false;
                defectDescriptionRichTextBox.ReadOnly = true;
                defectReproduceRichTextBox.ReadOnly = true;
                defectResolutionRichTextBox.ReadOnly = true;
                defectNotesRichTextBox.ReadOnly = true;
                RefreshDefectDetailButtons();
                // Reloaded after the save so the list and details reflect what was written.
                RefreshDefectsDataSet();
            }
        }
        /// <summary>
        /// Discards edits by restoring read-only, refreshing the buttons and then calling
        /// FillDefectDetails for the current selection; it does nothing when not in edit mode.
        /// </summary>
        private void CancelDefectEdit() {
            if (editDefectMode) {
                editDefectMode = false;
                defectDescriptionRichTextBox.ReadOnly = true;
                defectReproduceRichTextBox.ReadOnly = true;
                defectResolutionRichTextBox.ReadOnly = true;
                defectNotesRichTextBox.ReadOnly = true;
                RefreshDefectDetailButtons();
                FillDefectDetails();
            }
        }
        #endregion

        #region ListView
        private void defectsListView_DoubleClick(object sender, System.EventArgs e) {
            EditSelectedDefect();
        }
        /// <summary>
        /// A new selection refreshes details, toolbar, attachments and detail buttons in that
        /// order; the detail buttons depend on the selection count being exactly one.
        /// </summary>
        private void defectsListView_SelectedIndexChanged(object sender, System.EventArgs e) {
            FillDefectDetails();
            RefreshDefectToolbar();
            RefreshDefectAttachments();
            RefreshDefectDetailButtons();
        }
        /// <summary>
        /// Maps each of the fourteen columns (0 to 13) to the DataTable column used as the sort
        /// expression; sorting by the display order columns makes severity, status and priority
        /// sort by rank rather than by name.
        /// </summary>
        private void defectsListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
            switch (e.Column) {
                case 0: defectsSortString = "[DefectId]"; break;
                case 1: defectsSortString = "[ProjectName]"; break;
                case 2: defectsSortString = "[Name]"; break;
                case 3: defectsSortString = "[ReportedByName]"; break;
                case 4: defectsSortString = "[AssignedToName]"; break;
                case 5: defectsSortString = "[DurationMinutes]"; break;
                case 6: defectsSortString = "[ActualMinutes]"; break;
                case 7: defectsSortString = "[SeverityDisplayOrder]"; break;
                case 8: defectsSortString = "[StatusDisplayOrder]"; break;
                case 9: defectsSortString = "[PriorityDisplayOrder]"; break;
                case 10: defectsSortString = "[BuildNumber]"; break;
                case 11: defectsSortString = "[BuildNumberOfFix]"; break;
                case 12: defectsSortString = "[DateFound]"; break;
                case 13: defectsSortString = "[DateFixed]"; break;
            }
            // Clicking the same column again toggles direction: for example, clicking column 2
            // gives "[Name]", a second click gives "[Name] DESC", and a third click returns to
            // ascending. Clicking a different column always starts ascending.
            if (e.Column == defectsSortColumn && !defectsSortIsDescending) {
                defectsSortString += " DESC";
                defectsSortIsDescending = true;
            }
            else {
                defectsSortIsDescending = false;
            }
            // Remembered so the next click can tell whether it is on the same column.
            defectsSortColumn = e.Column;
            RefreshDefectListView();
        }
        #endregion

        #region ListView Popup Menu
        private void addDefectListViewMenuItem_Click(object sender, System.EventArgs e) {
            AddDefect();
        }
        private void editDefectListViewMenuItem_Click(object sender, System.EventArgs e) {
            EditSelectedDefect();
        }
        private void deleteDefectListViewMenuItem_Click(object sender, System.EventArgs e) {
            DeleteSelectedDefect();
        }
        private void closeDefectListViewMenuItem_Click(object sender, System.EventArgs e) {
            CloseSelectedDefect();
        }
        private void editFilterListViewMenuItem_Click(object sender, System.EventArgs e) {
            EditDefectFilters();
        }
        /// <summary>
        /// The toolbar button's Pushed state serves as the stored on/off value of the filter, so
        /// the menu item flips that state instead of keeping its own.
        /// </summary>
        private void toggleFilterListViewMenuItem_Click(object sender, System.EventArgs e) {
            defectFilterToggleToolBarButton.Pushed = !defectFilterToggleToolBarButton.Pushed;
            RefreshDefectListView();
        }
        #endregion

        #region Search
        private void defectSearchTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            // Enter runs the search; marking it handled stops the text box from processing the key
            // itself.
            if (e.KeyChar == '\r') {
                e.Handled = true;
                SetDefectSearch();
            }
        }
        private void defectSearchButton_Click(object sender, System.EventArgs e) {
            SetDefectSearch();
        }
        /// <summary>
        /// Clearing goes through SetDefectSearch with an empty box so the search criteria and list
        /// are reset by the same path as a normal search.
        /// </summary>
        private void defectSearchClearButton_Click(object sender, System.EventArgs e) {
            defectSearchTextBox.Text = "";
            SetDefectSearch();
        }
        #endregion

        #region Reports
        private void mainMenuDefectReportDetailsMenuItem_Click(object sender, System.EventArgs e) {
            PreviewReport(AvailableReports.DefectDetails);
        }

        private void mainMenuDefectReportListMenuItem_Click(object sender, System.EventArgs e) {
            PreviewReport(AvailableReports.DefectList);
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Choosing a contact also stores it as the user's default and moves the check mark, so the
        /// two menu items act as a pair where only one is checked.
        /// </summary>
        private void defectsEmailAssignedToMenuItem_Click(object sender, System.EventArgs e) {
            currentUser.Settings.DefaultSettings.DefaultDefectEmailContact = DefectContacts.AssignedTo;
            defectsEmailAssignedToMenuItem.Checked = true;
            defectsEmailReportedByMenuItem.Checked = false;
            EmailDefectContact(DefectContacts.AssignedTo);
        }
        private void defectsEmailReportedByMenuItem_Click(object sender, System.EventArgs e) {
            currentUser.Settings.DefaultSettings.DefaultDefectEmailContact = DefectContacts.ReportedBy;
            defectsEmailAssignedToMenuItem.Checked = false;
            defectsEmailReportedByMenuItem.Checked = true;
            EmailDefectContact(DefectContacts.ReportedBy);
        }
        #endregion

        #region Attachments
        private void addDefectAttachmentButton_Click(object sender, System.EventArgs e) {
            AddDefectAttachment();
        }
        private void editDefectAttachmentButton_Click(object sender, System.EventArgs e) {
            EditDefectAttachment();
        }
        private void removeDefectAttachmentButton_Click(object sender, System.EventArgs e) {
            RemoveDefectAttachment();
        }
        private void openDefectAttachmentButton_Click(object sender, System.EventArgs e) {
            OpenDefectAttachment();
        }
        private void saveDefectAttachmentButton_Click(object sender, System.EventArgs e) {
            SaveDefectAttachment();
        }
        private void defectAttachmentsListView_SelectedIndexChanged(object sender, System.EventArgs e) {
            RefreshDefectAttachmentButtons();
        }
        private void defectAttachmentsListView_DoubleClick(object sender, System.EventArgs e) {
            EditDefectAttachment();
        }
        #endregion

        #region Editable Text Boxes
        /// <summary>
        /// The same button enters edit mode or, when already editing, cancels;
        /// RefreshDefectDetailButtons updates its text to match. The other three Edit buttons
        /// behave the same because all four boxes share one edit mode.
        /// </summary>
        private void editDefectDescButton_Click(object sender, System.EventArgs e) {
            if (!editDefectMode) {
                PutIntoEditDefectMode();
            } else {
                CancelDefectEdit();
            }
        }
        private void saveDefectDescButton_Click(object sender, System.EventArgs e) {
            SaveDefectEdit();
        }

        /// <summary>
        /// The stamp is pasted only if edit mode could be entered; PutStampInClipboard runs first
        /// so PasteAtEnd has the stamp to insert at the end of the box, and focus moves there so
        /// typing continues after it.
        /// </summary>
        private void stampDefectDescButton_Click(object sender, System.EventArgs e) {
            if (PutIntoEditDefectMode()) {
                PutStampInClipboard();
                defectDescriptionRichTextBox.PasteAtEnd();
                defectDescriptionRichTextBox.Focus();
            }
        }

        private void editDefectReproduceButton_Click(object sender, System.EventArgs e) {
            if (!editDefectMode) {
                PutIntoEditDefectMode();
            }
            else {
                CancelDefectEdit();
            }
        }
        private void saveDefectReproduceButton_Click(object sender, System.EventArgs e) {
            SaveDefectEdit();
        }

        private void stampDefectReproduceButton_Click(object sender, System.EventArgs e) {
            if (PutIntoEditDefectMode()) {
                PutStampInClipboard();
                defectReproduceRichTextBox.PasteAtEnd();
                defectReproduceRichTextBox.Focus();
            }
        }

        private void editDefectResolutionButton_Click(object sender, System.EventArgs e) {
            if (!editDefectMode) {
                PutIntoEditDefectMode();
            }
            else {
                CancelDefectEdit();
            }
        }
        private void saveDefectResolutionButton_Click(object sender, System.EventArgs e) {
            SaveDefectEdit();
        }

        private void stampDefectResolutionButton_Click(object sender, System.EventArgs e) {
            if (PutIntoEditDefectMode()) {
                PutStampInClipboard();
                defectResolutionRichTextBox.PasteAtEnd();
                defectResolutionRichTextBox.Focus();
            }
        }

        private void editDefectNotesButton_Click(object sender, System.EventArgs e) {
            if (!editDefectMode) {
                PutIntoEditDefectMode();
            }
            else {
                CancelDefectEdit();
            }
        }
        private void saveDefectNotesButton_Click(object sender, System.EventArgs e) {
            SaveDefectEdit();
        }

        private void stampDefectNotesButton_Click(object sender, System.EventArgs e) {
            if (PutIntoEditDefectMode()) {
                PutStampInClipboard();
                defectNotesRichTextBox.PasteAtEnd();
                defectNotesRichTextBox.Focus();
            }
        }

        /// <summary>
        /// Leaving any of the four detail tabs goes through the same save-or-discard prompt, since
        /// the tabs share one edit mode.
        /// </summary>
        private void defectDescriptionTabPage_Leave(object sender, System.EventArgs e) {
            VerifyDefectTabLeave();
        }

        private void defectReproduceTabPage_Leave(object sender, System.EventArgs e) {
            VerifyDefectTabLeave();
        }

        private void defectResolutionTabPage_Leave(object sender, System.EventArgs e) {
            VerifyDefectTabLeave();
        }

        private void defectNotesTabPage_Leave(object sender, System.EventArgs e) {
            VerifyDefectTabLeave();
        }

        /// <summary>
        /// Asks only while editing; Yes saves and No cancels, so the user cannot move to another
        /// tab with edit mode left on unless the save is stopped by declining an overwrite.
        /// </summary>
        private void VerifyDefectTabLeave() {
            if (editDefectMode) {
                if (MessageBox.Show("Do you want to save your changes?", "Save Changes?", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    SaveDefectEdit();
                }
                else {
                    CancelDefectEdit();
                }
            }
        }
        #endregion
        #endregion

        #region Features
        /// <summary>
        /// Dispatches on each toolbar button's Tag string, so a button whose Tag matches no case
        /// does nothing.
        /// </summary>
        private void featuresToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
            switch (e.Button.Tag.ToString()) {
                case "Add":
                    AddFeature();
                    break;
                case "Edit":
                    EditSelectedFeature();
                    break;
                case "Delete":
                    DeleteSelectedFeature();
                    break;
                case "Close":
                    CloseSelectedFeature();
                    break;
                case "EditFilters":
                    EditFeatureFilters();
                    break;
                case "FilterToggle":
                    // The toggle button's image is picked from its new Pushed state, and the list
                    // is rebuilt from the cached data because only the filter clause changes.
                    featureFilterToggleToolBarButton.ImageIndex = (featureFilterToggleToolBarButton.Pushed ? 5 : 6);
                    RefreshFeatureListView();
                    break;
                case "Refresh":
                    // Refresh passes true, forcing a reload from the database instead of reusing
                    // featuresDataSet.
                    RefreshFeatureListView(true);
                    break;
                case "PrintPreview":
                    PreviewReport(AvailableReports.FeatureList);
                    break;
                case "Email":
                    // Emails whichever contact is currently checked in the menu, defaulting to the
                    // requester when the assigned-to item is unchecked.
                    if (featuresEmailAssignedToMenuItem.Checked) {
                        EmailFeatureContact(FeatureContacts.AssignedTo);
                    }
                    else {
                        EmailFeatureContact(FeatureContacts.RequestedBy);
                    }
                    break;
            }
        }
        private void AddFeature() {
            if (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureAdd)) {
                AddEditFeatureForm addFeatureForm = new AddEditFeatureForm();
                // A selected project node whose Tag is 0 is treated as no specific project, so the
                // form gets no default project in that case.
                if (projectsTreeView.SelectedNode != null && (int)projectsTreeView.SelectedNode.Tag != 0) {
                    addFeatureForm.DefaultProjectId = (int)projectsTreeView.SelectedNode.Tag;
                }
                if (addFeatureForm.ShowDialog() == DialogResult.OK) {
                    // Reloads from the database and selects the feature the dialog reports as
                    // newly created.
                    RefreshFeatureListView(true, addFeatureForm.NewFeatureId);
                }
            } else {
                MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
            }
        }
        private void EditSelectedFeature() {
            if (featuresListView.SelectedItems.Count == 1) {
                if (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit)) {
                    // Each list item's Tag holds its FeatureId, set in AddFeatureToListView; the
                    // same id is passed to the reload so the edited feature stays selected.
                    int selectedFeatureId = (int)featuresListView.SelectedItems[0].Tag;
                    AddEditFeatureForm editFeatureForm = new AddEditFeatureForm(selectedFeatureId);
                    if (editFeatureForm.ShowDialog() == DialogResult.OK) {
                        RefreshFeatureListView(true, selectedFeatureId);
                    }
                } else {
                    MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
                }
            }
        }
        private void DeleteSelectedFeature() {
            if (featuresListView.SelectedItems.Count == 1) {
                if (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureDelete)) {
                    // The confirmation shows the text of the first column, while the delete itself
                    // uses the id from the Tag.
                    string idText = featuresListView.SelectedItems[0].SubItems[0].Text;
                    if (MessageBox.Show("Are you sure you want to delete feature #" + idText + "?", "Confirm Deletion", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        // The position is saved before deletion so a neighbouring item can be
                        // selected afterwards.
                        int itemIndex = featuresListView.SelectedIndices[0];
                        Features features = new Features();
                        features.Delete((int)featuresListView.SelectedItems[0].Tag);
                        RefreshFeatureListView(true);
                        if (featuresListView.Items.Count > 0) {
                            // Clamps the old position to the shortened list: with five items and
                            // the last (index 4) deleted, four remain and index 3 is selected;
                            // deleting a middle item selects the item that moved into its place.
                            while (itemIndex > featuresListView.Items.Count - 1) {
                                itemIndex--;
                            }
                            featuresListView.Items[itemIndex].Selected = true;
                            featuresListView.Items[itemIndex].Focused = true;
                            featuresListView.EnsureVisible(itemIndex);
                        }
                    }
                } else {
                    MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
                }
            }
        }
        /// <summary>
        /// Closing means setting the status returned by GetFeatureCheckOffStatusId, 100 percent
        /// complete and the current time as the completion date, then saving and reloading the
        /// list.
        /// </summary>
        private void CloseSelectedFeature() {
            if (featuresListView.SelectedItems.Count == 1) {
                if (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit)) {
                    StatusTypes statusTypes = new StatusTypes();
                    Features features = new Features();
                    Feature feature = features.GetByFeatureId((int)featuresListView.SelectedItems[0].Tag);
                    feature.StatusTypeId = statusTypes.GetFeatureCheckOffStatusId();
                    feature.PercentComplete = 100;
                    feature.CompletionDate = DateTime.Now;
                    features.UpdateFeature(feature);
                    RefreshFeatureListView(true);
                } else {
                    MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
                }
            }
        }
        /// <summary>
        /// Rebuilds the list from the cached data without a database round trip.
        /// </summary>
        private void RefreshFeatureListView() {
            RefreshFeatureListView(false);
        }
        private void RefreshFeatureListView(bool hitDatabase) {
            RefreshFeatureListView(hitDatabase, 0);
        }
        /// <summary>
        /// Rebuilds the list and the two work totals in one pass; selectedId marks the row to
        /// select, and 0, passed by the shorter overloads, selects a row only if its FeatureId is
        /// 0.
        /// </summary>
        private void RefreshFeatureListView(bool hitDatabase, int selectedId) {
            DataRow[] rows;
            // A null dataset forces a load even when hitDatabase is false, so the first call
            // always has data.
            if (hitDatabase || featuresDataSet == null) {
                RefreshFeaturesDataSet();
            }

            // BeginUpdate and EndUpdate stop the list from redrawing for each added item.
            featuresListView.BeginUpdate();
            featuresListView.Items.Clear();
            string filterString = BuildFeaturesFilterString();

            // Both totals are reset here because they are summed only over the rows that pass the
            // filter.
            featureWorkRemaining = featureEstWork = 0;
            // DataTable.Select applies the filter expression and sort order; an empty filter
            // string returns every row.
            rows = featuresDataSet.Tables[0].Select(filterString, featuresSortString);
            for (int i = 0; i < rows.Length; i++) {
                DataRow dr = rows[i];
                int pctRemain;
                if ((int)dr["FeatureId"] == selectedId) {
                    AddFeatureToListView(dr, true);
                } else {
                    AddFeatureToListView(dr, false);
                }
                // A null DurationMinutes counts as zero toward both totals.
                featureEstWork += dr["DurationMinutes"].Equals(DBNull.Value) ? 0 : Convert.ToInt32(dr["DurationMinutes"]);
                // A PercentComplete above 100 is treated as 0, so the whole duration counts as
                // remaining.
                pctRemain = 100 -
                    ((byte)dr["PercentComplete"] >= 0 && (byte)dr["PercentComplete"] <= 100
                    ? Convert.ToInt32(dr["PercentComplete"])
                    : 0);
                // Remaining work is the duration times the remaining percentage, with integer
                // division: 480 minutes at 25 percent complete leaves 480 * 75 / 100 = 360; 10
                // minutes at 33 percent gives 10 * 67 / 100 = 6, truncated from 6.7.
                featureWorkRemaining += dr["DurationMinutes"].Equals(DBNull.Value)
                    ? 0
                    : Convert.ToInt32(dr["DurationMinutes"]) * pctRemain / 100;
            }
            // Scrolls the selected row, if any, into view after the rebuild.
            if (featuresListView.SelectedIndices.Count > 0) {
                featuresListView.EnsureVisible(featuresListView.SelectedIndices[0]);
            }
            featuresListView.EndUpdate();
            // The dependent panels are refreshed after EndUpdate so they see the final selection.
            FillFeatureDetails();
            RefreshFeatureToolbar();
            RefreshStatusBar();
            RefreshFeatureAttachments();
            RefreshFeatureDetailButtons();
        }
        /// <summary>
        /// Replaces the whole cached dataset; the list views read from this cache until the next
        /// reload.
        /// </summary>
        private void RefreshFeaturesDataSet() {
            Features features = new Features();
            featuresDataSet = features.GetAllFeaturesWithNames();
        }
        /// <summary>
        /// The array order must match the list view's column order, since each entry becomes one
        /// column.
        /// </summary>
        private void AddFeatureToListView(DataRow dr, bool IsSelected) {
            string[] itemArray = new string[] {
                                                  dr["FeatureId"].ToString(),
                                                  dr["ProjectName"].ToString(),
                                                  dr["Name"].ToString(),
                                                  dr["RequestedByName"].ToString(), 
                                                  dr["AssignedToName"].ToString(), 
                                                  dr["EstimatedDuration"].ToString(), 
                                                  dr["ActualDuration"].ToString(), 
                                                  dr["Status"].ToString(), 
                                                  dr["Priority"].ToString(), 
                                                  dr["PlannedBuildNumber"].ToString(),
                                                  dr["PercentComplete"].ToString() + "%",
                                                  (DateTime)dr["StartDate"] == DateTimePicker.MinDateTime ? "" : ((DateTime)dr["StartDate"]).ToShortDateString(),
                                                  (DateTime)dr["DueDate"] == DateTimePicker.MinDateTime ? "" : ((DateTime)dr["DueDate"]).ToShortDateString(),
                                                  (DateTime)dr["CompletionDate"] == DateTimePicker.MinDateTime ? "" : ((DateTime)dr["CompletionDate"]).ToShortDateString() };

            ListViewItem lvi = new ListViewItem(itemArray);
            // The FeatureId is kept in the Tag because the first column holds text, and the other
            // methods cast this Tag to int to find the record.
            lvi.Tag = dr["FeatureId"];
            featuresListView.Items.Add(lvi);
            if (IsSelected) {
                lvi.Selected = true;
                lvi.Focused = true;
            }
        }
        /// <summary>
        /// Add and report commands depend only on permissions; edit, delete, close and email also
        /// need exactly one selected feature. Email needs no permission check, only the selection.
        /// </summary>
        private void RefreshFeatureToolbar() {

            mainMenuFeatureReportDetailsMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ReportAccessGeneral);
            mainMenuFeatureReportListMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ReportAccessGeneral);
            printPreviewFeaturesToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.ReportAccessGeneral);
            newFeatureListViewMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureAdd);
            addFeatureMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureAdd);
            addFeatureToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureAdd);
            mainMenuFeatureNewMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureAdd);

            if (featuresListView.SelectedItems.Count == 1) {
                editFeatureToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit);
                deleteFeatureToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureDelete);
                closeFeatureToolBarButton.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit);
                emailFeaturesToolBarButton.Enabled = true;
                editFeatureListViewMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit);
                deleteFeatureListViewMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureDelete);
                mainMenuFeatureEditMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit);
                mainMenuFeatureDeleteMenuItem.Enabled = currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureDelete);
            }
            else {
                editFeatureToolBarButton.Enabled = false;
                deleteFeatureToolBarButton.Enabled = false;
                closeFeatureToolBarButton.Enabled = false;
                emailFeaturesToolBarButton.Enabled = false;
                editFeatureListViewMenuItem.Enabled = false;
                deleteFeatureListViewMenuItem.Enabled = false;
                mainMenuFeatureEditMenuItem.Enabled = false;
                mainMenuFeatureDeleteMenuItem.Enabled = false;
            }

            // The clear button is enabled only while a search is active, treating null and empty
            // alike.
            if (featureSearchCriteria == null || featureSearchCriteria == "") {
                featureSearchClearButton.Enabled = false;
            }
            else {
                featureSearchClearButton.Enabled = true;
            }

            // Both menu check marks mirror the toggle button, which holds the actual filter state.
            toggleFeatureFilterListViewMenuItem.Checked = featureFilterToggleToolBarButton.Pushed;
            mainMenuFeatureToggleFilterMenuItem.Checked = featureFilterToggleToolBarButton.Pushed;

        }
        /// <summary>
        /// The dialog result is not checked: the filters menu and the list are refreshed however
        /// the dialog is closed, since filters may have changed.
        /// </summary>
        private void EditFeatureFilters() {
            ManageFiltersForm frm = new ManageFiltersForm();
            frm.SelectedFilterType = FilterTypes.FeatureFilter;
            frm.ShowDialog();
            RefreshFeatureFiltersMenu();
            RefreshFeatureListView();
        }
        /// <summary>
        /// Joins up to three clauses with AND: the project filter, the saved filter (only when the
        /// toggle is pushed and the filter is non-empty) and the search criteria. For example,
        /// clauses P, F and S give "P AND (F) AND S"; with the toggle off it is "P AND S"; with
        /// none it is the empty string, which selects all rows.
        /// </summary>
        private string BuildFeaturesFilterString() {
            bool addedClause = false;
            StringBuilder sb = new StringBuilder();
            string projectFilter = BuildProjectFilter();
            if (projectFilter != "") {
                sb.Append(projectFilter);
                addedClause = true;
            }
            if (featureFilterToggleToolBarButton.Pushed) {
                if (_featuresFilterString.Length > 0) {
                    if (addedClause) {
                        sb.Append(" AND ");
                    }
                    // The saved filter is wrapped in parentheses so an OR inside it cannot bind
                    // across the surrounding AND.
                    sb.Append("(" + _featuresFilterString + ")");
                    addedClause = true;
                }
            }
            if (featureSearchCriteria != null && featureSearchCriteria != "") {
                if (addedClause) {
                    sb.Append(" AND ");
                }
                sb.Append(featureSearchCriteria);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Escapes user text for a quoted LIKE pattern in a DataTable expression: the wildcards *
        /// and % and the brackets are each wrapped in brackets so they match literally, and a
        /// single quote is doubled so it cannot end the string literal. For example, 50%'s becomes
        /// 50[%]''s.
        /// </summary>
        private static string EscapeLikeValue(string value) {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value) {
                if (c == '*' || c == '%' || c == '[' || c == ']') {
                    escaped.Append('[').Append(c).Append(']');
                }
                else if (c == '\'') {
                    escaped.Append("''");
                }
                else {
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }
        /// <summary>
        /// Builds featureSearchCriteria from the search box and field selection, then rebuilds the
        /// list from the cached data; an empty box clears the criteria.
        /// </summary>
        private void SetFeatureSearch() {
            if (featureSearchTextBox.Text != "") {
                string columnName = featureSearchStrings[featureSearchFieldComboBox.SelectedIndex][1];
                int likeExpStart;
                int likeExpEnd;
                // Field index 0 means all fields, so the loop covers entries 1 through the last;
                // any other index searches only that one field. Each featureSearchStrings entry
                // holds the column name at position 1.
                if (featureSearchFieldComboBox.SelectedIndex == 0) {
                    likeExpStart = 1;
                    likeExpEnd = featureSearchStrings.Length - 1;
                }
                else {
                    likeExpStart = likeExpEnd = featureSearchFieldComboBox.SelectedIndex;
                }

                StringBuilder sb = new StringBuilder();
                bool added = false;
                sb.Append("(");

                for (int i = likeExpStart; i <= likeExpEnd; i++) {
                    columnName = featureSearchStrings[i][1];
                    if (added) {
                        sb.Append(" or ");
                    }
                    // The id column is compared numerically and only when the text converts to an
                    // integer; otherwise that column is skipped and the other columns are still
                    // searched.
                    if (columnName == "[FeatureId]") {
                        try {
                            Convert.ToInt32(featureSearchTextBox.Text);
                            sb.Append(columnName);
                            sb.Append(" = " + featureSearchTextBox.Text);
                            added = true;
                        }
                        catch { }
                    }
                    else {
                        sb.Append(columnName);
                        // The percent signs on both sides make this a contains match; the user
                        // text is escaped so its own wildcard and quote characters are taken
                        // literally. For example, abc on the name field gives "([Name] LIKE
                        // '%abc%')".
                        sb.Append(" LIKE '%" + EscapeLikeValue(featureSearchTextBox.Text) + "%'");
                        added = true;
                    }
                }
                sb.Append(")");
                featureSearchCriteria = sb.ToString();
                // If no column was added, such as searching only the id column with non-numeric
                // text, the bare parentheses are dropped so no empty clause reaches the filter
                // string.
                if (featureSearchCriteria == "()") {
                    featureSearchCriteria = "";
                }
            }
            else {
                featureSearchCriteria = "";
            }
            RefreshFeatureListView();
        }
        /// <summary>
        /// Reloads the selected feature by the id in the item's Tag and opens the attachment dialog
        /// for it; the attachment list is refreshed only when the dialog returns OK, and a missing
        /// feature does nothing.
        /// </summary>
        private void AddFeatureAttachment() {
            if (featuresListView.SelectedItems.Count == 1) {
                if (currentUser.Permissions.HasPermission(SecuredFeatureIds.FeatureEdit)) {
                    Features features = new Features();
                    Feature feature = features.GetByFeatureId((int)featuresListView.SelectedItems[0].Tag);
                    if (feature != null) {
                        AddEditAttachmentForm attachmentForm = new AddEditAttachmentForm(feature);
                        if (attachmentForm.ShowDialog() == DialogResult.OK) {
                            RefreshFeatureAttachments();
                        }
                    }
                } else {
                    MessageBox.Show("You don't have the proper security permissions to perform that action.", "Permission Denied");
                }
            }
        }
        #endregion
    }
    #endregion
}
