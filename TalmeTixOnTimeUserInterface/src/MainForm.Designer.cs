using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalmeTix.OnTime.UserInterface
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds every control with layout suspended; docked controls are added last-first.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mainMenuProjectNewMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuProjectEditMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuProjectDeleteMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuProjectReportSummaryMenuItem = new System.Windows.Forms.MenuItem();
			this.projectSummaryReportMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.mainMenuProjectExitMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectNewMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectEditMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectDeleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectReportDetailsMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectReportListMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectCloseMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectEditFiltersMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuDefectToggleFilterMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem140 = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureNewMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureEditMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureDeleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureReportDetailsMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureReportListMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureCloseMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureEditFiltersMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuFeatureToggleFilterMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.emailNotificationsMenuItem = new System.Windows.Forms.MenuItem();
			this.manageUsersMenuItem = new System.Windows.Forms.MenuItem();
			this.manageSecurityRolesMenuItem = new System.Windows.Forms.MenuItem();
			this.manageListTypesMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.manageDatabaseMenuItem = new System.Windows.Forms.MenuItem();
			this.userOptionsMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mainMenuSupportForumsMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.mainMenuActivateMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuCheckForUpdatesMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuFeedbackMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuSendCommentMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuReportDefectMenuItem = new System.Windows.Forms.MenuItem();
			this.mainMenuSuggestFeatureMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mainMenuAboutMenuItem = new System.Windows.Forms.MenuItem();
			this.mainToolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.newProjectToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.editProjectToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.deleteProjectToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.manageUsersToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.projectAssignmentsToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.manageSecurityRolesToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.manageDatabaseToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.projectReportToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton12 = new System.Windows.Forms.ToolBarButton();
			this.refreshProjectsToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
			this.treeViewImageList = new System.Windows.Forms.ImageList(this.components);
			this.projectsContextMenu = new System.Windows.Forms.ContextMenu();
			this.addProjectMenuItem = new System.Windows.Forms.MenuItem();
			this.editProjectMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteProjectMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.addDefectMenuItem = new System.Windows.Forms.MenuItem();
			this.addFeatureMenuItem = new System.Windows.Forms.MenuItem();
			this.defectsContextMenu = new System.Windows.Forms.ContextMenu();
			this.addDefectListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.editDefectListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteDefectListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.closeDefectListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.editFilterListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.toggleFilterListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.featuresContextMenu = new System.Windows.Forms.ContextMenu();
			this.newFeatureListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.editFeatureListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteFeatureListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.closeFeatureListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.editFeatureFiltersListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.toggleFeatureFilterListViewMenuItem = new System.Windows.Forms.MenuItem();
			this.projectsTreeView = new TalmeTix.Common.Utilities.DataTreeView();
			this.verticalSplitter = new System.Windows.Forms.Splitter();
			this.mainStatusBar = new System.Windows.Forms.StatusBar();
			this.mainStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.defectsStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.featuresStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.mainTabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.defectSearchClearButton = new System.Windows.Forms.Button();
			this.defectSearchTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.defectSearchFieldComboBox = new System.Windows.Forms.ComboBox();
			this.defectSearchButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.defectsListView = new TalmeTix.Common.Utilities.ColumnOrderListView();
			this.columnHeader21 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader19 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader42 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader43 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader44 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.defectToolBar = new System.Windows.Forms.ToolBar();
			this.addDefectToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.editDefectToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.deleteDefectToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.closeDefectToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.editDefectFiltersToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.defectFiltersContextMenu = new System.Windows.Forms.ContextMenu();
			this.defectFilterToggleToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton9 = new System.Windows.Forms.ToolBarButton();
			this.printPreviewDefectsToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.refreshDefectsToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton10 = new System.Windows.Forms.ToolBarButton();
			this.emailDefectsToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.defectsEmailContextMenu = new System.Windows.Forms.ContextMenu();
			this.defectsEmailAssignedToMenuItem = new System.Windows.Forms.MenuItem();
			this.defectsEmailReportedByMenuItem = new System.Windows.Forms.MenuItem();
			this.horizontalSplitter = new System.Windows.Forms.Splitter();
			this.defectDetailsGroupBox = new System.Windows.Forms.GroupBox();
			this.defectsTabControl = new System.Windows.Forms.TabControl();
			this.defectDescriptionTabPage = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.defectDescriptionRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.editDefectDescButton = new System.Windows.Forms.Button();
			this.saveDefectDescButton = new System.Windows.Forms.Button();
			this.stampDefectDescButton = new System.Windows.Forms.Button();
			this.defectReproduceTabPage = new System.Windows.Forms.TabPage();
			this.editDefectReproduceButton = new System.Windows.Forms.Button();
			this.saveDefectReproduceButton = new System.Windows.Forms.Button();
			this.stampDefectReproduceButton = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.defectReproduceRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.defectResolutionTabPage = new System.Windows.Forms.TabPage();
			this.editDefectResolutionButton = new System.Windows.Forms.Button();
			this.saveDefectResolutionButton = new System.Windows.Forms.Button();
			this.stampDefectResolutionButton = new System.Windows.Forms.Button();
			this.panel5 = new System.Windows.Forms.Panel();
			this.defectResolutionRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.defectNotesTabPage = new System.Windows.Forms.TabPage();
			this.editDefectNotesButton = new System.Windows.Forms.Button();
			this.saveDefectNotesButton = new System.Windows.Forms.Button();
			this.stampDefectNotesButton = new System.Windows.Forms.Button();
			this.panel6 = new System.Windows.Forms.Panel();
			this.defectNotesRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.defectAttachmentsTabPage = new System.Windows.Forms.TabPage();
			this.addDefectAttachmentButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.defectAttachmentsListView = new TalmeTix.Common.Utilities.ColumnOrderListView();
			this.columnHeader27 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader28 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader29 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader30 = new System.Windows.Forms.ColumnHeader();
			this.removeDefectAttachmentButton = new System.Windows.Forms.Button();
			this.openDefectAttachmentButton = new System.Windows.Forms.Button();
			this.editDefectAttachmentButton = new System.Windows.Forms.Button();
			this.saveDefectAttachmentButton = new System.Windows.Forms.Button();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.featureSearchClearButton = new System.Windows.Forms.Button();
			this.featureSearchTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.featureSearchFieldComboBox = new System.Windows.Forms.ComboBox();
			this.featureSearchButton = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.featuresListView = new TalmeTix.Common.Utilities.ColumnOrderListView();
			this.columnHeader22 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader41 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader39 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader40 = new System.Windows.Forms.ColumnHeader();
			this.featuresToolBar = new System.Windows.Forms.ToolBar();
			this.addFeatureToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.editFeatureToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.deleteFeatureToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.closeFeatureToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.editFeatureFiltersToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.featureFiltersContextMenu = new System.Windows.Forms.ContextMenu();
			this.featureFilterToggleToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
			this.printPreviewFeaturesToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.refreshFeaturesToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton11 = new System.Windows.Forms.ToolBarButton();
			this.emailFeaturesToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.featuresEmailContextMenu = new System.Windows.Forms.ContextMenu();
			this.featuresEmailAssignedToMenuItem = new System.Windows.Forms.MenuItem();
			this.featuresEmailRequestedByMenuItem = new System.Windows.Forms.MenuItem();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.featureDetailsGroupBox = new System.Windows.Forms.GroupBox();
			this.featuresTabControl = new System.Windows.Forms.TabControl();
			this.featureDescriptionTabPage = new System.Windows.Forms.TabPage();
			this.editFeatureDescButton = new System.Windows.Forms.Button();
			this.saveFeatureDescButton = new System.Windows.Forms.Button();
			this.stampFeatureDescButton = new System.Windows.Forms.Button();
			this.panel7 = new System.Windows.Forms.Panel();
			this.featureDescriptionRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.featureNotesTabPage = new System.Windows.Forms.TabPage();
			this.editFeatureNotesButton = new System.Windows.Forms.Button();
			this.saveFeatureNotesButton = new System.Windows.Forms.Button();
			this.stampFeatureNotesButton = new System.Windows.Forms.Button();
			this.panel8 = new System.Windows.Forms.Panel();
			this.featureNotesRichTextBox = new TalmeTix.WinControls.RichTextBoxWithToolbar();
			this.featureAttachmentsTabPage = new System.Windows.Forms.TabPage();
			this.addFeatureAttachmentButton = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.featureAttachmentsListView = new TalmeTix.Common.Utilities.ColumnOrderListView();
			this.columnHeader35 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader36 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader37 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader38 = new System.Windows.Forms.ColumnHeader();
			this.removeFeatureAttachmentButton = new System.Windows.Forms.Button();
			this.openFeatureAttachmentButton = new System.Windows.Forms.Button();
			this.editFeatureAttachmentButton = new System.Windows.Forms.Button();
			this.saveFeatureAttachmentButton = new System.Windows.Forms.Button();
			this.columnHeader23 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader24 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader25 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader26 = new System.Windows.Forms.ColumnHeader();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.columnHeader31 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader32 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader33 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader34 = new System.Windows.Forms.ColumnHeader();
			((System.ComponentModel.ISupportInitialize)(this.mainStatusBarPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.defectsStatusBarPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.featuresStatusBarPanel)).BeginInit();
			this.mainTabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.defectDetailsGroupBox.SuspendLayout();
			this.defectsTabControl.SuspendLayout();
			this.defectDescriptionTabPage.SuspendLayout();
			this.panel3.SuspendLayout();
			this.defectReproduceTabPage.SuspendLayout();
			this.panel4.SuspendLayout();
			this.defectResolutionTabPage.SuspendLayout();
			this.panel5.SuspendLayout();
			this.defectNotesTabPage.SuspendLayout();
			this.panel6.SuspendLayout();
			this.defectAttachmentsTabPage.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.featureDetailsGroupBox.SuspendLayout();
			this.featuresTabControl.SuspendLayout();
			this.featureDescriptionTabPage.SuspendLayout();
			this.panel7.SuspendLayout();
			this.featureNotesTabPage.SuspendLayout();
			this.panel8.SuspendLayout();
			this.featureAttachmentsTabPage.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem5,
																					  this.menuItem140,
																					  this.menuItem4,
																					  this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mainMenuProjectNewMenuItem,
																					  this.mainMenuProjectEditMenuItem,
																					  this.mainMenuProjectDeleteMenuItem,
																					  this.mainMenuProjectReportSummaryMenuItem,
																					  this.menuItem13,
																					  this.mainMenuProjectExitMenuItem});
			this.menuItem1.Text = "&Projects";
			// 
			// mainMenuProjectNewMenuItem
			// 
			this.mainMenuProjectNewMenuItem.Index = 0;
			this.mainMenuProjectNewMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mainMenuProjectNewMenuItem.Text = "&New";
			this.mainMenuProjectNewMenuItem.Click += new System.EventHandler(this.addProjectMenuItem_Click);
			// 
			// mainMenuProjectEditMenuItem
			// 
			this.mainMenuProjectEditMenuItem.Index = 1;
			this.mainMenuProjectEditMenuItem.Text = "&Edit";
			this.mainMenuProjectEditMenuItem.Click += new System.EventHandler(this.editProjectMenuItem_Click);
			// 
			// mainMenuProjectDeleteMenuItem
			// 
			this.mainMenuProjectDeleteMenuItem.Index = 2;
			this.mainMenuProjectDeleteMenuItem.Text = "&Delete";
			this.mainMenuProjectDeleteMenuItem.Click += new System.EventHandler(this.deleteProjectMenuItem_Click);
			// 
			// mainMenuProjectReportSummaryMenuItem
			// 
			this.mainMenuProjectReportSummaryMenuItem.Index = 3;
			this.mainMenuProjectReportSummaryMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																												 this.projectSummaryReportMenuItem});
			this.mainMenuProjectReportSummaryMenuItem.Text = "Reports";
			// 
			// projectSummaryReportMenuItem
			// 
			this.projectSummaryReportMenuItem.Index = 0;
			this.projectSummaryReportMenuItem.Text = "Project Summary";
			this.projectSummaryReportMenuItem.Click += new System.EventHandler(this.projectSummaryReportMenuItem_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 4;
			this.menuItem13.Text = "-";
			// 
			// mainMenuProjectExitMenuItem
			// 
			this.mainMenuProjectExitMenuItem.Index = 5;
			this.mainMenuProjectExitMenuItem.Text = "E&xit";
			this.mainMenuProjectExitMenuItem.Click += new System.EventHandler(this.mainMenuProjectExitMenuItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mainMenuDefectNewMenuItem,
																					  this.mainMenuDefectEditMenuItem,
																					  this.mainMenuDefectDeleteMenuItem,
																					  this.menuItem12,
																					  this.menuItem20,
																					  this.mainMenuDefectCloseMenuItem,
																					  this.mainMenuDefectEditFiltersMenuItem,
																					  this.mainMenuDefectToggleFilterMenuItem});
			this.menuItem5.Text = "&Defects";
			// 
			// mainMenuDefectNewMenuItem
			// 
			this.mainMenuDefectNewMenuItem.Index = 0;
			this.mainMenuDefectNewMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.mainMenuDefectNewMenuItem.Text = "&New";
			this.mainMenuDefectNewMenuItem.Click += new System.EventHandler(this.addDefectListViewMenuItem_Click);
			// 
			// mainMenuDefectEditMenuItem
			// 
			this.mainMenuDefectEditMenuItem.Index = 1;
			this.mainMenuDefectEditMenuItem.Text = "&Edit";
			this.mainMenuDefectEditMenuItem.Click += new System.EventHandler(this.editDefectListViewMenuItem_Click);
			// 
			// mainMenuDefectDeleteMenuItem
			// 
			this.mainMenuDefectDeleteMenuItem.Index = 2;
			this.mainMenuDefectDeleteMenuItem.Text = "&Delete";
			this.mainMenuDefectDeleteMenuItem.Click += new System.EventHandler(this.deleteDefectListViewMenuItem_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 3;
			this.menuItem12.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mainMenuDefectReportDetailsMenuItem,
																					   this.mainMenuDefectReportListMenuItem});
			this.menuItem12.Text = "&Reports";
			// 
			// mainMenuDefectReportDetailsMenuItem
			// 
			this.mainMenuDefectReportDetailsMenuItem.Index = 0;
			this.mainMenuDefectReportDetailsMenuItem.Text = "Defect Details";
			this.mainMenuDefectReportDetailsMenuItem.Click += new System.EventHandler(this.mainMenuDefectReportDetailsMenuItem_Click);
			// 
			// mainMenuDefectReportListMenuItem
			// 
			this.mainMenuDefectReportListMenuItem.Index = 1;
			this.mainMenuDefectReportListMenuItem.Text = "Defect List";
			this.mainMenuDefectReportListMenuItem.Click += new System.EventHandler(this.mainMenuDefectReportListMenuItem_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 4;
			this.menuItem20.Text = "-";
			// 
			// mainMenuDefectCloseMenuItem
			// 
			this.mainMenuDefectCloseMenuItem.Index = 5;
			this.mainMenuDefectCloseMenuItem.Text = "&Close";
			this.mainMenuDefectCloseMenuItem.Click += new System.EventHandler(this.closeDefectListViewMenuItem_Click);
			// 
			// mainMenuDefectEditFiltersMenuItem
			// 
			this.mainMenuDefectEditFiltersMenuItem.Index = 6;
			this.mainMenuDefectEditFiltersMenuItem.Text = "Edit &Filters";
			this.mainMenuDefectEditFiltersMenuItem.Click += new System.EventHandler(this.editFilterListViewMenuItem_Click);
			// 
			// mainMenuDefectToggleFilterMenuItem
			// 
			this.mainMenuDefectToggleFilterMenuItem.Index = 7;
			this.mainMenuDefectToggleFilterMenuItem.Text = "&Turn Filter On";
			this.mainMenuDefectToggleFilterMenuItem.Click += new System.EventHandler(this.toggleFilterListViewMenuItem_Click);
			// 
			// menuItem140
			// 
			this.menuItem140.Index = 2;
			this.menuItem140.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mainMenuFeatureNewMenuItem,
																						this.mainMenuFeatureEditMenuItem,
																						this.mainMenuFeatureDeleteMenuItem,
																						this.menuItem6,
																						this.menuItem17,
																						this.mainMenuFeatureCloseMenuItem,
																						this.mainMenuFeatureEditFiltersMenuItem,
																						this.mainMenuFeatureToggleFilterMenuItem});
			this.menuItem140.Text = "&Features";
			// 
			// mainMenuFeatureNewMenuItem
			// 
			this.mainMenuFeatureNewMenuItem.Index = 0;
			this.mainMenuFeatureNewMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.mainMenuFeatureNewMenuItem.Text = "&New";
			this.mainMenuFeatureNewMenuItem.Click += new System.EventHandler(this.newFeatureListViewMenuItem_Click);
			// 
			// mainMenuFeatureEditMenuItem
			// 
			this.mainMenuFeatureEditMenuItem.Index = 1;
			this.mainMenuFeatureEditMenuItem.Text = "&Edit";
			this.mainMenuFeatureEditMenuItem.Click += new System.EventHandler(this.editFeatureListViewMenuItem_Click);
			// 
			// mainMenuFeatureDeleteMenuItem
			// 
			this.mainMenuFeatureDeleteMenuItem.Index = 2;
			this.mainMenuFeatureDeleteMenuItem.Text = "&Delete";
			this.mainMenuFeatureDeleteMenuItem.Click += new System.EventHandler(this.deleteFeatureListViewMenuItem_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mainMenuFeatureReportDetailsMenuItem,
																					  this.mainMenuFeatureReportListMenuItem});
			this.menuItem6.Text = "&Reports";
			// 
			// mainMenuFeatureReportDetailsMenuItem
			// 
			this.mainMenuFeatureReportDetailsMenuItem.Index = 0;
			this.mainMenuFeatureReportDetailsMenuItem.Text = "Feature Details";
			this.mainMenuFeatureReportDetailsMenuItem.Click += new System.EventHandler(this.mainMenuFeatureReportDetailsMenuItem_Click);
			// 
			// mainMenuFeatureReportListMenuItem
			// 
			this.mainMenuFeatureReportListMenuItem.Index = 1;
			this.mainMenuFeatureReportListMenuItem.Text = "Feature List";
			this.mainMenuFeatureReportListMenuItem.Click += new System.EventHandler(this.mainMenuFeatureReportListMenuItem_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 4;
			this.menuItem17.Text = "-";
			// 
			// mainMenuFeatureCloseMenuItem
			// 
			this.mainMenuFeatureCloseMenuItem.Index = 5;
			this.mainMenuFeatureCloseMenuItem.Text = "&Close";
			this.mainMenuFeatureCloseMenuItem.Click += new System.EventHandler(this.closeFeatureListViewMenuItem_Click);
			// 
			// mainMenuFeatureEditFiltersMenuItem
			// 
			this.mainMenuFeatureEditFiltersMenuItem.Index = 6;
			this.mainMenuFeatureEditFiltersMenuItem.Text = "Edit &Filters";
			this.mainMenuFeatureEditFiltersMenuItem.Click += new System.EventHandler(this.editFeatureFiltersListViewMenuItem_Click);
			// 
			// mainMenuFeatureToggleFilterMenuItem
			// 
			this.mainMenuFeatureToggleFilterMenuItem.Index = 7;
			this.mainMenuFeatureToggleFilterMenuItem.Text = "&Turn Filter On";
			this.mainMenuFeatureToggleFilterMenuItem.Click += new System.EventHandler(this.toggleFeatureFilterListViewMenuItem_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.emailNotificationsMenuItem,
																					  this.manageUsersMenuItem,
																					  this.manageSecurityRolesMenuItem,
																					  this.manageListTypesMenuItem,
																					  this.menuItem9,
																					  this.manageDatabaseMenuItem,
																					  this.userOptionsMenuItem});
			this.menuItem4.Text = "&Tools";
			// 
			// emailNotificationsMenuItem
			// 
			this.emailNotificationsMenuItem.Index = 0;
			this.emailNotificationsMenuItem.Text = "&Email Notifications";
			this.emailNotificationsMenuItem.Click += new System.EventHandler(this.emailNotificationsMenuItem_Click);
			// 
			// manageUsersMenuItem
			// 
			this.manageUsersMenuItem.Index = 1;
			this.manageUsersMenuItem.Text = "Manage &Users";
			this.manageUsersMenuItem.Click += new System.EventHandler(this.manageUsersMenuItem_Click);
			// 
			// manageSecurityRolesMenuItem
			// 
			this.manageSecurityRolesMenuItem.Index = 2;
			this.manageSecurityRolesMenuItem.Text = "Manage &Security Roles";
			this.manageSecurityRolesMenuItem.Click += new System.EventHandler(this.manageSecurityRolesMenuItem_Click);
			// 
			// manageListTypesMenuItem
			// 
			this.manageListTypesMenuItem.Index = 3;
			this.manageListTypesMenuItem.Text = "Manage &List Types";
			this.manageListTypesMenuItem.Click += new System.EventHandler(this.manageListTypesMenuItem_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 4;
			this.menuItem9.Text = "-";
			// 
			// manageDatabaseMenuItem
			// 
			this.manageDatabaseMenuItem.Index = 5;
			this.manageDatabaseMenuItem.Text = "Manage &Database";
			this.manageDatabaseMenuItem.Click += new System.EventHandler(this.manageDatabaseMenuItem_Click);
			// 
			// userOptionsMenuItem
			// 
			this.userOptionsMenuItem.Index = 6;
			this.userOptionsMenuItem.Text = "&User Options";
			this.userOptionsMenuItem.Click += new System.EventHandler(this.userOptionsMenuItem_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mainMenuSupportForumsMenuItem,
																					  this.menuItem14,
																					  this.mainMenuActivateMenuItem,
																					  this.mainMenuCheckForUpdatesMenuItem,
																					  this.mainMenuFeedbackMenuItem,
																					  this.menuItem3,
																					  this.mainMenuAboutMenuItem});
			this.menuItem2.Text = "&Help";
			// 
			// mainMenuSupportForumsMenuItem
			// 
			this.mainMenuSupportForumsMenuItem.Index = 0;
			this.mainMenuSupportForumsMenuItem.Text = "Telrino Support Forums";
			this.mainMenuSupportForumsMenuItem.Click += new System.EventHandler(this.mainMenuSupportForumsMenuItem_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 1;
			this.menuItem14.Text = "-";
			// 
			// mainMenuActivateMenuItem
			// 
			this.mainMenuActivateMenuItem.Index = 2;
			this.mainMenuActivateMenuItem.Text = "&Enter Activation Key";
			this.mainMenuActivateMenuItem.Click += new System.EventHandler(this.mainMenuActivateMenuItem_Click);
			// 
			// mainMenuCheckForUpdatesMenuItem
			// 
			this.mainMenuCheckForUpdatesMenuItem.Index = 3;
			this.mainMenuCheckForUpdatesMenuItem.Text = "&Check for Updates";
			this.mainMenuCheckForUpdatesMenuItem.Click += new System.EventHandler(this.mainMenuCheckForUpdatesMenuItem_Click);
			// 
			// mainMenuFeedbackMenuItem
			// 
			this.mainMenuFeedbackMenuItem.Index = 4;
			this.mainMenuFeedbackMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.mainMenuSendCommentMenuItem,
																									 this.mainMenuReportDefectMenuItem,
																									 this.mainMenuSuggestFeatureMenuItem});
			this.mainMenuFeedbackMenuItem.Text = "Send &Feedback";
			// 
			// mainMenuSendCommentMenuItem
			// 
			this.mainMenuSendCommentMenuItem.Index = 0;
			this.mainMenuSendCommentMenuItem.Text = "Send &Comments";
			this.mainMenuSendCommentMenuItem.Click += new System.EventHandler(this.mainMenuSendCommentMenuItem_Click);
			// 
			// mainMenuReportDefectMenuItem
			// 
			this.mainMenuReportDefectMenuItem.Index = 1;
			this.mainMenuReportDefectMenuItem.Text = "Report a &Defect";
			this.mainMenuReportDefectMenuItem.Click += new System.EventHandler(this.mainMenuReportDefectMenuItem_Click);
			// 
			// mainMenuSuggestFeatureMenuItem
			// 
			this.mainMenuSuggestFeatureMenuItem.Index = 2;
			this.mainMenuSuggestFeatureMenuItem.Text = "Suggest a &Feature";
			this.mainMenuSuggestFeatureMenuItem.Click += new System.EventHandler(this.mainMenuSuggestFeatureMenuItem_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			this.menuItem3.Text = "-";
			// 
			// mainMenuAboutMenuItem
			// 
			this.mainMenuAboutMenuItem.Index = 6;
			this.mainMenuAboutMenuItem.Text = "&About";
			this.mainMenuAboutMenuItem.Click += new System.EventHandler(this.mainMenuAboutMenuItem_Click);
			// 
			// mainToolBar
			// 
			this.mainToolBar.AutoSize = false;
			this.mainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.toolBarButton1,
																						   this.newProjectToolBarButton,
																						   this.editProjectToolBarButton,
																						   this.deleteProjectToolBarButton,
																						   this.toolBarButton6,
																						   this.manageUsersToolBarButton,
																						   this.projectAssignmentsToolBarButton,
																						   this.manageSecurityRolesToolBarButton,
																						   this.manageDatabaseToolBarButton,
																						   this.toolBarButton7,
																						   this.projectReportToolBarButton,
																						   this.toolBarButton12,
																						   this.refreshProjectsToolBarButton});
			this.mainToolBar.DropDownArrows = true;
			this.mainToolBar.ImageList = this.toolbarImageList;
			this.mainToolBar.Location = new System.Drawing.Point(0, 0);
			this.mainToolBar.Name = "mainToolBar";
			this.mainToolBar.ShowToolTips = true;
			this.mainToolBar.Size = new System.Drawing.Size(1024, 28);
			this.mainToolBar.TabIndex = 0;
			this.mainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainToolBar_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// newProjectToolBarButton
			// 
			this.newProjectToolBarButton.ImageIndex = 14;
			this.newProjectToolBarButton.Tag = "Add";
			this.newProjectToolBarButton.ToolTipText = "Add a new project";
			// 
			// editProjectToolBarButton
			// 
			this.editProjectToolBarButton.ImageIndex = 12;
			this.editProjectToolBarButton.Tag = "Edit";
			this.editProjectToolBarButton.ToolTipText = "Edit the selected project";
			// 
			// deleteProjectToolBarButton
			// 
			this.deleteProjectToolBarButton.ImageIndex = 13;
			this.deleteProjectToolBarButton.Tag = "Delete";
			this.deleteProjectToolBarButton.ToolTipText = "Delete the selected project";
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// manageUsersToolBarButton
			// 
			this.manageUsersToolBarButton.ImageIndex = 8;
			this.manageUsersToolBarButton.Tag = "ManageUsers";
			this.manageUsersToolBarButton.ToolTipText = "Manage Users";
			// 
			// projectAssignmentsToolBarButton
			// 
			this.projectAssignmentsToolBarButton.Tag = "ProjectAssignments";
			this.projectAssignmentsToolBarButton.ToolTipText = "Make Project Assignments";
			this.projectAssignmentsToolBarButton.Visible = false;
			// 
			// manageSecurityRolesToolBarButton
			// 
			this.manageSecurityRolesToolBarButton.ImageIndex = 17;
			this.manageSecurityRolesToolBarButton.Tag = "ManageRoles";
			this.manageSecurityRolesToolBarButton.ToolTipText = "Manage Security Roles";
			// 
			// manageDatabaseToolBarButton
			// 
			this.manageDatabaseToolBarButton.ImageIndex = 7;
			this.manageDatabaseToolBarButton.Tag = "ManageDatabase";
			this.manageDatabaseToolBarButton.ToolTipText = "Manage Databases (Create or Open Another)";
			// 
			// toolBarButton7
			// 
			this.toolBarButton7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// projectReportToolBarButton
			// 
			this.projectReportToolBarButton.ImageIndex = 15;
			this.projectReportToolBarButton.Tag = "ProjectReport";
			this.projectReportToolBarButton.ToolTipText = "Preview Project Summary Report";
			// 
			// toolBarButton12
			// 
			this.toolBarButton12.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// refreshProjectsToolBarButton
			// 
			this.refreshProjectsToolBarButton.ImageIndex = 9;
			this.refreshProjectsToolBarButton.Tag = "Refresh";
			// 
			// toolbarImageList
			// 
			this.toolbarImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
			this.toolbarImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// treeViewImageList
			// 
			this.treeViewImageList.ImageSize = new System.Drawing.Size(16, 13);
			this.treeViewImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeViewImageList.ImageStream")));
			this.treeViewImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// projectsContextMenu
			// 
			this.projectsContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.addProjectMenuItem,
																								this.editProjectMenuItem,
																								this.deleteProjectMenuItem,
																								this.menuItem7,
																								this.addDefectMenuItem,
																								this.addFeatureMenuItem});
			// 
			// addProjectMenuItem
			// 
			this.addProjectMenuItem.Index = 0;
			this.addProjectMenuItem.Text = "&New Project";
			this.addProjectMenuItem.Click += new System.EventHandler(this.addProjectMenuItem_Click);
			// 
			// editProjectMenuItem
			// 
			this.editProjectMenuItem.Index = 1;
			this.editProjectMenuItem.Text = "&Edit Project";
			this.editProjectMenuItem.Click += new System.EventHandler(this.editProjectMenuItem_Click);
			// 
			// deleteProjectMenuItem
			// 
			this.deleteProjectMenuItem.Index = 2;
			this.deleteProjectMenuItem.Text = "Delete Project";
			this.deleteProjectMenuItem.Click += new System.EventHandler(this.deleteProjectMenuItem_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 3;
			this.menuItem7.Text = "-";
			// 
			// addDefectMenuItem
			// 
			this.addDefectMenuItem.Index = 4;
			this.addDefectMenuItem.Text = "New &Defect";
			this.addDefectMenuItem.Click += new System.EventHandler(this.addDefectMenuItem_Click);
			// 
			// addFeatureMenuItem
			// 
			this.addFeatureMenuItem.Index = 5;
			this.addFeatureMenuItem.Text = "New &Feature";
			this.addFeatureMenuItem.Click += new System.EventHandler(this.addFeatureMenuItem_Click);
			// 
			// defectsContextMenu
			// 
			this.defectsContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.addDefectListViewMenuItem,
																							   this.editDefectListViewMenuItem,
																							   this.deleteDefectListViewMenuItem,
																							   this.menuItem11,
																							   this.closeDefectListViewMenuItem,
																							   this.editFilterListViewMenuItem,
																							   this.toggleFilterListViewMenuItem});
			// 
			// addDefectListViewMenuItem
			// 
			this.addDefectListViewMenuItem.Index = 0;
			this.addDefectListViewMenuItem.Text = "&New Defect";
			this.addDefectListViewMenuItem.Click += new System.EventHandler(this.addDefectListViewMenuItem_Click);
			// 
			// editDefectListViewMenuItem
			// 
			this.editDefectListViewMenuItem.Index = 1;
			this.editDefectListViewMenuItem.Text = "&Edit Defect";
			this.editDefectListViewMenuItem.Click += new System.EventHandler(this.editDefectListViewMenuItem_Click);
			// 
			// deleteDefectListViewMenuItem
			// 
			this.deleteDefectListViewMenuItem.Index = 2;
			this.deleteDefectListViewMenuItem.Text = "&Delete Defect";
			this.deleteDefectListViewMenuItem.Click += new System.EventHandler(this.deleteDefectListViewMenuItem_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 3;
			this.menuItem11.Text = "-";
			// 
			// closeDefectListViewMenuItem
			// 
			this.closeDefectListViewMenuItem.Index = 4;
			this.closeDefectListViewMenuItem.Text = "&Close Defect";
			this.closeDefectListViewMenuItem.Click += new System.EventHandler(this.closeDefectListViewMenuItem_Click);
			// 
			// editFilterListViewMenuItem
			// 
			this.editFilterListViewMenuItem.Index = 5;
			this.editFilterListViewMenuItem.Text = "Edit &Filters";
			this.editFilterListViewMenuItem.Click += new System.EventHandler(this.editFilterListViewMenuItem_Click);
			// 
			// toggleFilterListViewMenuItem
			// 
			this.toggleFilterListViewMenuItem.Index = 6;
			this.toggleFilterListViewMenuItem.Text = "&Turn Filter On";
			this.toggleFilterListViewMenuItem.Click += new System.EventHandler(this.toggleFilterListViewMenuItem_Click);
			// 
			// featuresContextMenu
			// 
			this.featuresContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.newFeatureListViewMenuItem,
																								this.editFeatureListViewMenuItem,
																								this.deleteFeatureListViewMenuItem,
																								this.menuItem10,
																								this.closeFeatureListViewMenuItem,
																								this.editFeatureFiltersListViewMenuItem,
																								this.toggleFeatureFilterListViewMenuItem});
			// 
			// newFeatureListViewMenuItem
			// 
			this.newFeatureListViewMenuItem.Index = 0;
			this.newFeatureListViewMenuItem.Text = "&New Feature";
			this.newFeatureListViewMenuItem.Click += new System.EventHandler(this.newFeatureListViewMenuItem_Click);
			// 
			// editFeatureListViewMenuItem
			// 
			this.editFeatureListViewMenuItem.Index = 1;
			this.editFeatureListViewMenuItem.Text = "&Edit Feature";
			this.editFeatureListViewMenuItem.Click += new System.EventHandler(this.editFeatureListViewMenuItem_Click);
			// 
			// deleteFeatureListViewMenuItem
			// 
			this.deleteFeatureListViewMenuItem.Index = 2;
			this.deleteFeatureListViewMenuItem.Text = "&Delete Feature";
			this.deleteFeatureListViewMenuItem.Click += new System.EventHandler(this.deleteFeatureListViewMenuItem_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 3;
			this.menuItem10.Text = "-";
			// 
			// closeFeatureListViewMenuItem
			// 
			this.closeFeatureListViewMenuItem.Index = 4;
			this.closeFeatureListViewMenuItem.Text = "&Close Feature";
			this.closeFeatureListViewMenuItem.Click += new System.EventHandler(this.closeFeatureListViewMenuItem_Click);
			// 
			// editFeatureFiltersListViewMenuItem
			// 
			this.editFeatureFiltersListViewMenuItem.Index = 5;
			this.editFeatureFiltersListViewMenuItem.Text = "Edit &Filters";
			this.editFeatureFiltersListViewMenuItem.Click += new System.EventHandler(this.editFeatureFiltersListViewMenuItem_Click);
			// 
			// toggleFeatureFilterListViewMenuItem
			// 
			this.toggleFeatureFilterListViewMenuItem.Index = 6;
			this.toggleFeatureFilterListViewMenuItem.Text = "&Turn Filter On";
			this.toggleFeatureFilterListViewMenuItem.Click += new System.EventHandler(this.toggleFeatureFilterListViewMenuItem_Click);
			// 
			// projectsTreeView
			// 
			this.projectsTreeView.AllowDrop = true;
			this.projectsTreeView.ContextMenu = this.projectsContextMenu;
			this.projectsTreeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.projectsTreeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.projectsTreeView.HideSelection = false;
			this.projectsTreeView.HotTracking = true;
			this.projectsTreeView.ImageList = this.treeViewImageList;
			this.projectsTreeView.Location = new System.Drawing.Point(0, 28);
			this.projectsTreeView.Name = "projectsTreeView";
			this.projectsTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																						 new System.Windows.Forms.TreeNode("All Projects", new System.Windows.Forms.TreeNode[] {
																																												   new System.Windows.Forms.TreeNode("Project 1")})});
			this.projectsTreeView.SelectedImageIndex = 1;
			this.projectsTreeView.ShowLines = false;
			this.projectsTreeView.Size = new System.Drawing.Size(176, 433);
			this.projectsTreeView.Sorted = true;
			this.projectsTreeView.TabIndex = 1;
			this.projectsTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.projectsTreeView_AfterExpand);
			this.projectsTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.projectsTreeView_AfterCollapse);
			this.projectsTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.projectsTreeView_DragOver);
			this.projectsTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.projectsTreeView_DragDrop);
			this.projectsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.projectsTreeView_AfterSelect);
			this.projectsTreeView.DragLeave += new System.EventHandler(this.projectsTreeView_DragLeave);
			// 
			// verticalSplitter
			// 
			this.verticalSplitter.Location = new System.Drawing.Point(176, 28);
			this.verticalSplitter.Name = "verticalSplitter";
			this.verticalSplitter.Size = new System.Drawing.Size(4, 433);
			this.verticalSplitter.TabIndex = 12;
			this.verticalSplitter.TabStop = false;
			// 
			// mainStatusBar
			// 
			this.mainStatusBar.Location = new System.Drawing.Point(180, 439);
			this.mainStatusBar.Name = "mainStatusBar";
			this.mainStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							 this.mainStatusBarPanel,
																							 this.defectsStatusBarPanel,
																							 this.featuresStatusBarPanel});
			this.mainStatusBar.ShowPanels = true;
			this.mainStatusBar.Size = new System.Drawing.Size(844, 22);
			this.mainStatusBar.TabIndex = 13;
			// 
			// mainStatusBarPanel
			// 
			this.mainStatusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.mainStatusBarPanel.Text = "Ready";
			this.mainStatusBarPanel.ToolTipText = "Look for Drag & Drop Messages Here";
			this.mainStatusBarPanel.Width = 47;
			// 
			// defectsStatusBarPanel
			// 
			this.defectsStatusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.defectsStatusBarPanel.Icon = ((System.Drawing.Icon)(resources.GetObject("defectsStatusBarPanel.Icon")));
			this.defectsStatusBarPanel.Text = "28 Defects in List";
			this.defectsStatusBarPanel.Width = 390;
			// 
			// featuresStatusBarPanel
			// 
			this.featuresStatusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.featuresStatusBarPanel.Text = "35 Features in list";
			this.featuresStatusBarPanel.Width = 390;
			// 
			// mainTabControl
			// 
			this.mainTabControl.Controls.Add(this.tabPage1);
			this.mainTabControl.Controls.Add(this.tabPage2);
			this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainTabControl.Location = new System.Drawing.Point(180, 28);
			this.mainTabControl.Name = "mainTabControl";
			this.mainTabControl.SelectedIndex = 0;
			this.mainTabControl.Size = new System.Drawing.Size(844, 411);
			this.mainTabControl.TabIndex = 2;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.defectSearchClearButton);
			this.tabPage1.Controls.Add(this.defectSearchTextBox);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.defectSearchFieldComboBox);
			this.tabPage1.Controls.Add(this.defectSearchButton);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Controls.Add(this.defectsListView);
			this.tabPage1.Controls.Add(this.defectToolBar);
			this.tabPage1.Controls.Add(this.horizontalSplitter);
			this.tabPage1.Controls.Add(this.defectDetailsGroupBox);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(836, 385);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Defects";
			// 
			// defectSearchClearButton
			// 
			this.defectSearchClearButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.defectSearchClearButton.Location = new System.Drawing.Point(576, 4);
			this.defectSearchClearButton.Name = "defectSearchClearButton";
			this.defectSearchClearButton.Size = new System.Drawing.Size(40, 22);
			this.defectSearchClearButton.TabIndex = 3;
			this.defectSearchClearButton.Text = "Clear";
			this.defectSearchClearButton.Click += new System.EventHandler(this.defectSearchClearButton_Click);
			// 
			// defectSearchTextBox
			// 
			this.defectSearchTextBox.AcceptsReturn = true;
			this.defectSearchTextBox.Location = new System.Drawing.Point(332, 4);
			this.defectSearchTextBox.Name = "defectSearchTextBox";
			this.defectSearchTextBox.TabIndex = 0;
			this.defectSearchTextBox.Text = "";
			this.defectSearchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.defectSearchTextBox_KeyPress);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(436, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(16, 12);
			this.label2.TabIndex = 10;
			this.label2.Text = "In:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// defectSearchFieldComboBox
			// 
			this.defectSearchFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.defectSearchFieldComboBox.Location = new System.Drawing.Point(456, 4);
			this.defectSearchFieldComboBox.Name = "defectSearchFieldComboBox";
			this.defectSearchFieldComboBox.Size = new System.Drawing.Size(92, 21);
			this.defectSearchFieldComboBox.TabIndex = 1;
			// 
			// defectSearchButton
			// 
			this.defectSearchButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.defectSearchButton.ImageIndex = 10;
			this.defectSearchButton.ImageList = this.toolbarImageList;
			this.defectSearchButton.Location = new System.Drawing.Point(548, 4);
			this.defectSearchButton.Name = "defectSearchButton";
			this.defectSearchButton.Size = new System.Drawing.Size(24, 22);
			this.defectSearchButton.TabIndex = 2;
			this.defectSearchButton.Click += new System.EventHandler(this.defectSearchButton_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(268, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 12);
			this.label1.TabIndex = 5;
			this.label1.Text = "Search For:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// defectsListView
			// 
			this.defectsListView.AllowColumnReorder = true;
			this.defectsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnHeader21,
																							  this.columnHeader19,
																							  this.columnHeader1,
																							  this.columnHeader2,
																							  this.columnHeader3,
																							  this.columnHeader42,
																							  this.columnHeader43,
																							  this.columnHeader15,
																							  this.columnHeader5,
																							  this.columnHeader6,
																							  this.columnHeader7,
																							  this.columnHeader44,
																							  this.columnHeader4,
																							  this.columnHeader16});
			this.defectsListView.ContextMenu = this.defectsContextMenu;
			this.defectsListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defectsListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.defectsListView.FullRowSelect = true;
			this.defectsListView.GridLines = true;
			this.defectsListView.HideSelection = false;
			this.defectsListView.Location = new System.Drawing.Point(0, 28);
			this.defectsListView.MultiSelect = false;
			this.defectsListView.Name = "defectsListView";
			this.defectsListView.Size = new System.Drawing.Size(836, 153);
			this.defectsListView.TabIndex = 4;
			this.defectsListView.View = System.Windows.Forms.View.Details;
			this.defectsListView.DoubleClick += new System.EventHandler(this.defectsListView_DoubleClick);
			this.defectsListView.SelectedIndexChanged += new System.EventHandler(this.defectsListView_SelectedIndexChanged);
			this.defectsListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.defectsListView_ColumnClick);
			this.defectsListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.defectsListView_ItemDrag);
			// 
			// columnHeader21
			// 
			this.columnHeader21.Text = "Id";
			// 
			// columnHeader19
			// 
			this.columnHeader19.Text = "Project Name";
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Defect Name";
			this.columnHeader1.Width = 130;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Reported By";
			this.columnHeader2.Width = 75;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Assigned To";
			this.columnHeader3.Width = 75;
			// 
			// columnHeader42
			// 
			this.columnHeader42.Text = "Est. Work";
			// 
			// columnHeader43
			// 
			this.columnHeader43.Text = "Actual Work";
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Severity";
			this.columnHeader15.Width = 70;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Status";
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Priority";
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Defect Build";
			this.columnHeader7.Width = 70;
			// 
			// columnHeader44
			// 
			this.columnHeader44.Text = "Fix Build";
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Date Found";
			this.columnHeader4.Width = 70;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Date Fixed";
			this.columnHeader16.Width = 80;
			// 
			// defectToolBar
			// 
			this.defectToolBar.AutoSize = false;
			this.defectToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this.addDefectToolBarButton,
																							 this.editDefectToolBarButton,
																							 this.deleteDefectToolBarButton,
																							 this.toolBarButton3,
																							 this.closeDefectToolBarButton,
																							 this.toolBarButton2,
																							 this.editDefectFiltersToolBarButton,
																							 this.defectFilterToggleToolBarButton,
																							 this.toolBarButton9,
																							 this.printPreviewDefectsToolBarButton,
																							 this.refreshDefectsToolBarButton,
																							 this.toolBarButton10,
																							 this.emailDefectsToolBarButton});
			this.defectToolBar.DropDownArrows = true;
			this.defectToolBar.ImageList = this.toolbarImageList;
			this.defectToolBar.Location = new System.Drawing.Point(0, 0);
			this.defectToolBar.Name = "defectToolBar";
			this.defectToolBar.ShowToolTips = true;
			this.defectToolBar.Size = new System.Drawing.Size(836, 28);
			this.defectToolBar.TabIndex = 3;
			this.defectToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.defectToolBar_ButtonClick);
			// 
			// addDefectToolBarButton
			// 
			this.addDefectToolBarButton.ImageIndex = 0;
			this.addDefectToolBarButton.Tag = "Add";
			this.addDefectToolBarButton.ToolTipText = "Add a new defect";
			// 
			// editDefectToolBarButton
			// 
			this.editDefectToolBarButton.ImageIndex = 1;
			this.editDefectToolBarButton.Tag = "Edit";
			this.editDefectToolBarButton.ToolTipText = "Edit the selected defect";
			// 
			// deleteDefectToolBarButton
			// 
			this.deleteDefectToolBarButton.ImageIndex = 2;
			this.deleteDefectToolBarButton.Tag = "Delete";
			this.deleteDefectToolBarButton.ToolTipText = "Delete the selected defect";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// closeDefectToolBarButton
			// 
			this.closeDefectToolBarButton.ImageIndex = 3;
			this.closeDefectToolBarButton.Tag = "Close";
			this.closeDefectToolBarButton.ToolTipText = "Change Status to Check-Off Status, Set Fix Date to Today";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// editDefectFiltersToolBarButton
			// 
			this.editDefectFiltersToolBarButton.DropDownMenu = this.defectFiltersContextMenu;
			this.editDefectFiltersToolBarButton.ImageIndex = 4;
			this.editDefectFiltersToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.editDefectFiltersToolBarButton.Tag = "EditFilters";
			this.editDefectFiltersToolBarButton.ToolTipText = "Edit Filters for Defects";
			// 
			// defectFilterToggleToolBarButton
			// 
			this.defectFilterToggleToolBarButton.ImageIndex = 6;
			this.defectFilterToggleToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.defectFilterToggleToolBarButton.Tag = "FilterToggle";
			this.defectFilterToggleToolBarButton.ToolTipText = "Toggle Filter On/Off";
			// 
			// toolBarButton9
			// 
			this.toolBarButton9.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// printPreviewDefectsToolBarButton
			// 
			this.printPreviewDefectsToolBarButton.ImageIndex = 15;
			this.printPreviewDefectsToolBarButton.Tag = "PrintPreview";
			this.printPreviewDefectsToolBarButton.ToolTipText = "Print Preview";
			// 
			// refreshDefectsToolBarButton
			// 
			this.refreshDefectsToolBarButton.ImageIndex = 9;
			this.refreshDefectsToolBarButton.Tag = "Refresh";
			this.refreshDefectsToolBarButton.ToolTipText = "Refresh Defect List";
			// 
			// toolBarButton10
			// 
			this.toolBarButton10.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// emailDefectsToolBarButton
			// 
			this.emailDefectsToolBarButton.DropDownMenu = this.defectsEmailContextMenu;
			this.emailDefectsToolBarButton.ImageIndex = 16;
			this.emailDefectsToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.emailDefectsToolBarButton.Tag = "Email";
			this.emailDefectsToolBarButton.ToolTipText = "Send an E-mail";
			// 
			// defectsEmailContextMenu
			// 
			this.defectsEmailContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.defectsEmailAssignedToMenuItem,
																									this.defectsEmailReportedByMenuItem});
			// 
			// defectsEmailAssignedToMenuItem
			// 
			this.defectsEmailAssignedToMenuItem.Index = 0;
			this.defectsEmailAssignedToMenuItem.Text = "Email &Assigned To";
			this.defectsEmailAssignedToMenuItem.Click += new System.EventHandler(this.defectsEmailAssignedToMenuItem_Click);
			// 
			// defectsEmailReportedByMenuItem
			// 
			this.defectsEmailReportedByMenuItem.Index = 1;
			this.defectsEmailReportedByMenuItem.Text = "Email &Reported By";
			this.defectsEmailReportedByMenuItem.Click += new System.EventHandler(this.defectsEmailReportedByMenuItem_Click);
			// 
			// horizontalSplitter
			// 
			this.horizontalSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.horizontalSplitter.Location = new System.Drawing.Point(0, 181);
			this.horizontalSplitter.Name = "horizontalSplitter";
			this.horizontalSplitter.Size = new System.Drawing.Size(836, 4);
			this.horizontalSplitter.TabIndex = 2;
			this.horizontalSplitter.TabStop = false;
			// 
			// defectDetailsGroupBox
			// 
			this.defectDetailsGroupBox.Controls.Add(this.defectsTabControl);
			this.defectDetailsGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.defectDetailsGroupBox.Location = new System.Drawing.Point(0, 185);
			this.defectDetailsGroupBox.Name = "defectDetailsGroupBox";
			this.defectDetailsGroupBox.Size = new System.Drawing.Size(836, 200);
			this.defectDetailsGroupBox.TabIndex = 5;
			this.defectDetailsGroupBox.TabStop = false;
			this.defectDetailsGroupBox.Text = "Additional Defect Info For Selected Item:";
			// 
			// defectsTabControl
			// 
			this.defectsTabControl.Controls.Add(this.defectDescriptionTabPage);
			this.defectsTabControl.Controls.Add(this.defectReproduceTabPage);
			this.defectsTabControl.Controls.Add(this.defectResolutionTabPage);
			this.defectsTabControl.Controls.Add(this.defectNotesTabPage);
			this.defectsTabControl.Controls.Add(this.defectAttachmentsTabPage);
			this.defectsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defectsTabControl.Location = new System.Drawing.Point(3, 16);
			this.defectsTabControl.Name = "defectsTabControl";
			this.defectsTabControl.SelectedIndex = 0;
			this.defectsTabControl.Size = new System.Drawing.Size(830, 181);
			this.defectsTabControl.TabIndex = 0;
			// 
			// defectDescriptionTabPage
			// 
			this.defectDescriptionTabPage.Controls.Add(this.panel3);
			this.defectDescriptionTabPage.Controls.Add(this.editDefectDescButton);
			this.defectDescriptionTabPage.Controls.Add(this.saveDefectDescButton);
			this.defectDescriptionTabPage.Controls.Add(this.stampDefectDescButton);
			this.defectDescriptionTabPage.Location = new System.Drawing.Point(4, 22);
			this.defectDescriptionTabPage.Name = "defectDescriptionTabPage";
			this.defectDescriptionTabPage.Size = new System.Drawing.Size(822, 155);
			this.defectDescriptionTabPage.TabIndex = 3;
			this.defectDescriptionTabPage.Text = "Description";
			this.defectDescriptionTabPage.Leave += new System.EventHandler(this.defectDescriptionTabPage_Leave);
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.defectDescriptionRichTextBox);
			this.panel3.Location = new System.Drawing.Point(84, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(740, 155);
			this.panel3.TabIndex = 3;
			// 
			// defectDescriptionRichTextBox
			// 
			this.defectDescriptionRichTextBox.DetectUrls = true;
			this.defectDescriptionRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defectDescriptionRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.defectDescriptionRichTextBox.Name = "defectDescriptionRichTextBox";
			this.defectDescriptionRichTextBox.ReadOnly = true;
			this.defectDescriptionRichTextBox.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n{\\*\\generator Riched20 5.40.11.2210;}\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n\0";
			this.defectDescriptionRichTextBox.Size = new System.Drawing.Size(736, 151);
			this.defectDescriptionRichTextBox.TabIndex = 4;
			// 
			// editDefectDescButton
			// 
			this.editDefectDescButton.Location = new System.Drawing.Point(4, 28);
			this.editDefectDescButton.Name = "editDefectDescButton";
			this.editDefectDescButton.Size = new System.Drawing.Size(72, 23);
			this.editDefectDescButton.TabIndex = 0;
			this.editDefectDescButton.Text = "Edit";
			this.editDefectDescButton.Click += new System.EventHandler(this.editDefectDescButton_Click);
			// 
			// saveDefectDescButton
			// 
			this.saveDefectDescButton.Location = new System.Drawing.Point(4, 56);
			this.saveDefectDescButton.Name = "saveDefectDescButton";
			this.saveDefectDescButton.Size = new System.Drawing.Size(72, 23);
			this.saveDefectDescButton.TabIndex = 1;
			this.saveDefectDescButton.Text = "Save";
			this.saveDefectDescButton.Click += new System.EventHandler(this.saveDefectDescButton_Click);
			// 
			// stampDefectDescButton
			// 
			this.stampDefectDescButton.Location = new System.Drawing.Point(4, 84);
			this.stampDefectDescButton.Name = "stampDefectDescButton";
			this.stampDefectDescButton.Size = new System.Drawing.Size(72, 23);
			this.stampDefectDescButton.TabIndex = 2;
			this.stampDefectDescButton.Text = "Stamp >>";
			this.stampDefectDescButton.Click += new System.EventHandler(this.stampDefectDescButton_Click);
			// 
			// defectReproduceTabPage
			// 
			this.defectReproduceTabPage.Controls.Add(this.editDefectReproduceButton);
			this.defectReproduceTabPage.Controls.Add(this.saveDefectReproduceButton);
			this.defectReproduceTabPage.Controls.Add(this.stampDefectReproduceButton);
			this.defectReproduceTabPage.Controls.Add(this.panel4);
			this.defectReproduceTabPage.Location = new System.Drawing.Point(4, 22);
			this.defectReproduceTabPage.Name = "defectReproduceTabPage";
			this.defectReproduceTabPage.Size = new System.Drawing.Size(822, 155);
			this.defectReproduceTabPage.TabIndex = 0;
			this.defectReproduceTabPage.Text = "Reproduce Steps";
			this.defectReproduceTabPage.Visible = false;
			this.defectReproduceTabPage.Leave += new System.EventHandler(this.defectReproduceTabPage_Leave);
			// 
			// editDefectReproduceButton
			// 
			this.editDefectReproduceButton.Location = new System.Drawing.Point(4, 28);
			this.editDefectReproduceButton.Name = "editDefectReproduceButton";
			this.editDefectReproduceButton.Size = new System.Drawing.Size(72, 23);
			this.editDefectReproduceButton.TabIndex = 0;
			this.editDefectReproduceButton.Text = "Edit";
			this.editDefectReproduceButton.Click += new System.EventHandler(this.editDefectReproduceButton_Click);
			// 
			// saveDefectReproduceButton
			// 
			this.saveDefectReproduceButton.Location = new System.Drawing.Point(4, 56);
			this.saveDefectReproduceButton.Name = "saveDefectReproduceButton";
			this.saveDefectReproduceButton.Size = new System.Drawing.Size(72, 23);
			this.saveDefectReproduceButton.TabIndex = 1;
			this.saveDefectReproduceButton.Text = "Save";
			this.saveDefectReproduceButton.Click += new System.EventHandler(this.saveDefectReproduceButton_Click);
			// 
			// stampDefectReproduceButton
			// 
			this.stampDefectReproduceButton.Location = new System.Drawing.Point(4, 84);
			this.stampDefectReproduceButton.Name = "stampDefectReproduceButton";
			this.stampDefectReproduceButton.Size = new System.Drawing.Size(72, 23);
			this.stampDefectReproduceButton.TabIndex = 2;
			this.stampDefectReproduceButton.Text = "Stamp >>";
			this.stampDefectReproduceButton.Click += new System.EventHandler(this.stampDefectReproduceButton_Click);
			// 
			// panel4
			// 
			this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel4.Controls.Add(this.defectReproduceRichTextBox);
			this.panel4.Location = new System.Drawing.Point(84, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(740, 155);
			this.panel4.TabIndex = 3;
			// 
			// defectReproduceRichTextBox
			// 
			this.defectReproduceRichTextBox.DetectUrls = true;
			this.defectReproduceRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defectReproduceRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.defectReproduceRichTextBox.Name = "defectReproduceRichTextBox";
			this.defectReproduceRichTextBox.ReadOnly = true;
			this.defectReproduceRichTextBox.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n{\\*\\generator Riched20 5.40.11.2210;}\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n\0";
			this.defectReproduceRichTextBox.Size = new System.Drawing.Size(736, 151);
			this.defectReproduceRichTextBox.TabIndex = 8;
			// 
			// defectResolutionTabPage
			// 
			this.defectResolutionTabPage.Controls.Add(this.editDefectResolutionButton);
			this.defectResolutionTabPage.Controls.Add(this.saveDefectResolutionButton);
			this.defectResolutionTabPage.Controls.Add(this.stampDefectResolutionButton);
			this.defectResolutionTabPage.Controls.Add(this.panel5);
			this.defectResolutionTabPage.Location = new System.Drawing.Point(4, 22);
			this.defectResolutionTabPage.Name = "defectResolutionTabPage";
			this.defectResolutionTabPage.Size = new System.Drawing.Size(822, 155);
			this.defectResolutionTabPage.TabIndex = 1;
			this.defectResolutionTabPage.Text = "Resolution";
			this.defectResolutionTabPage.Visible = false;
			this.defectResolutionTabPage.Leave += new System.EventHandler(this.defectResolutionTabPage_Leave);
			// 
			// editDefectResolutionButton
			// 
			this.editDefectResolutionButton.Location = new System.Drawing.Point(4, 28);
			this.editDefectResolutionButton.Name = "editDefectResolutionButton";
			this.editDefectResolutionButton.Size = new System.Drawing.Size(72, 23);
			this.editDefectResolutionButton.TabIndex = 0;
			this.editDefectResolutionButton.Text = "Edit";
			this.editDefectResolutionButton.Click += new System.EventHandler(this.editDefectResolutionButton_Click);
			// 
			// saveDefectResolutionButton
			// 
			this.saveDefectResolutionButton.Location = new System.Drawing.Point(4, 56);
			this.saveDefectResolutionButton.Name = "saveDefectResolutionButton";
			this.saveDefectResolutionButton.Size = new System.Drawing.Size(72, 23);
			this.saveDefectResolutionButton.TabIndex = 1;
			this.saveDefectResolutionButton.Text = "Save";
			this.saveDefectResolutionButton.Click += new System.EventHandler(this.saveDefectResolutionButton_Click);
			// 
			// stampDefectResolutionButton
			// 
			this.stampDefectResolutionButton.Location = new System.Drawing.Point(4, 84);
			this.stampDefectResolutionButton.Name = "stampDefectResolutionButton";
			this.stampDefectResolutionButton.Size = new System.Drawing.Size(72, 23);
			this.stampDefectResolutionButton.TabIndex = 2;
			this.stampDefectResolutionButton.Text = "Stamp >>";
			this.stampDefectResolutionButton.Click += new System.EventHandler(this.stampDefectResolutionButton_Click);
			// 
			// panel5
			// 
			this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel5.Controls.Add(this.defectResolutionRichTextBox);
			this.panel5.Location = new System.Drawing.Point(84, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(740, 155);
			this.panel5.TabIndex = 3;
			// 
			// defectResolutionRichTextBox
			// 
			this.defectResolutionRichTextBox.DetectUrls = true;
			this.defectResolutionRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defectResolutionRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.defectResolutionRichTextBox.Name = "defectResolutionRichTextBox";
			this.defectResolutionRichTextBox.ReadOnly = true;
			this.defectResolutionRichTextBox.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n{\\*\\generator Riched20 5.40.11.2210;}\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n\0";
			this.defectResolutionRichTextBox.Size = new System.Drawing.Size(736, 151);
			this.defectResolutionRichTextBox.TabIndex = 12;
			// 
			// defectNotesTabPage
			// 
			this.defectNotesTabPage.Controls.Add(this.editDefectNotesButton);
			this.defectNotesTabPage.Controls.Add(this.saveDefectNotesButton);
			this.defectNotesTabPage.Controls.Add(this.stampDefectNotesButton);
			this.defectNotesTabPage.Controls.Add(this.panel6);
			this.defectNotesTabPage.Location = new System.Drawing.Point(4, 22);
			this.defectNotesTabPage.Name = "defectNotesTabPage";
			this.defectNotesTabPage.Size = new System.Drawing.Size(822, 155);
			this.defectNotesTabPage.TabIndex = 2;
			this.defectNotesTabPage.Text = "Notes";
			this.defectNotesTabPage.Visible = false;
			this.defectNotesTabPage.Leave += new System.EventHandler(this.defectNotesTabPage_Leave);
			// 
			// editDefectNotesButton
			// 
			this.editDefectNotesButton.Location = new System.Drawing.Point(4, 28);
			this.editDefectNotesButton.Name = "editDefectNotesButton";
			this.editDefectNotesButton.Size = new System.Drawing.Size(72, 23);
			this.editDefectNotesButton.TabIndex = 0;
			this.editDefectNotesButton.Text = "Edit";
			this.editDefectNotesButton.Click += new System.EventHandler(this.editDefectNotesButton_Click);
			// 
			// saveDefectNotesButton
			// 
			this.saveDefectNotesButton.Location = new System.Drawing.Point(4, 56);
			this.saveDefectNotesButton.Name = "saveDefectNotesButton";
			this.saveDefectNotesButton.Size = new System.Drawing.Size(72, 23);
			this.saveDefectNotesButton.TabIndex = 1;
			this.saveDefectNotesButton.Text = "Save";
			this.saveDefectNotesButton.Click += new System.EventHandler(this.saveDefectNotesButton_Click);
			// 
			// stampDefectNotesButton
			// 
			this.stampDefectNotesButton.Location = new System.Drawing.Point(4, 84);
			this.stampDefectNotesButton.Name = "stampDefectNotesButton";
			this.stampDefectNotesButton.Size = new System.Drawing.Size(72, 23);
			this.stampDefectNotesButton.TabIndex = 2;
			this.stampDefectNotesButton.Text = "Stamp >>";
			this.stampDefectNotesButton.Click += new System.EventHandler(this.stampDefectNotesButton_Click);
			// 
			// panel6
			// 
			this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel6.Controls.Add(this.defectNotesRichTextBox);
			this.panel6.Location = new System.Drawing.Point(84, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(740, 155);
			this.panel6.TabIndex = 3;
			// 
			// defectNotesRichTextBox
			// 
			this.defectNotesRichTextBox.DetectUrls = true;
			this.defectNotesRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defectNotesRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.defectNotesRichTextBox.Name = "defectNotesRichTextBox";
			this.defectNotesRichTextBox.ReadOnly = true;
			this.defectNotesRichTextBox.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n{\\*\\generator Riched20 5.40.11.2210;}\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n\0";
			this.defectNotesRichTextBox.Size = new System.Drawing.Size(736, 151);
			this.defectNotesRichTextBox.TabIndex = 16;
			// 
			// defectAttachmentsTabPage
			// 
			this.defectAttachmentsTabPage.Controls.Add(this.addDefectAttachmentButton);
			this.defectAttachmentsTabPage.Controls.Add(this.panel1);
			this.defectAttachmentsTabPage.Controls.Add(this.removeDefectAttachmentButton);
			this.defectAttachmentsTabPage.Controls.Add(this.openDefectAttachmentButton);
			this.defectAttachmentsTabPage.Controls.Add(this.editDefectAttachmentButton);
			this.defectAttachmentsTabPage.Controls.Add(this.saveDefectAttachmentButton);
			this.defectAttachmentsTabPage.Location = new System.Drawing.Point(4, 22);
			this.defectAttachmentsTabPage.Name = "defectAttachmentsTabPage";
			this.defectAttachmentsTabPage.Size = new System.Drawing.Size(822, 155);
			this.defectAttachmentsTabPage.TabIndex = 5;
			this.defectAttachmentsTabPage.Text = "Attachments";
			// 
			// addDefectAttachmentButton
			// 
			this.addDefectAttachmentButton.Location = new System.Drawing.Point(4, 4);
			this.addDefectAttachmentButton.Name = "addDefectAttachmentButton";
			this.addDefectAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.addDefectAttachmentButton.TabIndex = 0;
			this.addDefectAttachmentButton.Text = "Add";
			this.addDefectAttachmentButton.Click += new System.EventHandler(this.addDefectAttachmentButton_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.defectAttachmentsListView);
			this.panel1.Location = new System.Drawing.Point(84, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(736, 156);
			this.panel1.TabIndex = 5;
			// 
			// defectAttachmentsListView
			// 
			this.defectAttachmentsListView.AllowColumnReorder = true;
			this.defectAttachmentsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																										this.columnHeader27,
																										this.columnHeader28,
																										this.columnHeader29,
																										this.columnHeader30});
			this.defectAttachmentsListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.defectAttachmentsListView.FullRowSelect = true;
			this.defectAttachmentsListView.GridLines = true;
			this.defectAttachmentsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.defectAttachmentsListView.HideSelection = false;
			this.defectAttachmentsListView.Location = new System.Drawing.Point(0, 0);
			this.defectAttachmentsListView.Name = "defectAttachmentsListView";
			this.defectAttachmentsListView.Size = new System.Drawing.Size(736, 156);
			this.defectAttachmentsListView.TabIndex = 22;
			this.defectAttachmentsListView.View = System.Windows.Forms.View.Details;
			this.defectAttachmentsListView.DoubleClick += new System.EventHandler(this.defectAttachmentsListView_DoubleClick);
			this.defectAttachmentsListView.SelectedIndexChanged += new System.EventHandler(this.defectAttachmentsListView_SelectedIndexChanged);
			// 
			// columnHeader27
			// 
			this.columnHeader27.Text = "Filename";
			this.columnHeader27.Width = 100;
			// 
			// columnHeader28
			// 
			this.columnHeader28.Text = "Attach Date";
			this.columnHeader28.Width = 80;
			// 
			// columnHeader29
			// 
			this.columnHeader29.Text = "Stored in DB";
			this.columnHeader29.Width = 75;
			// 
			// columnHeader30
			// 
			this.columnHeader30.Text = "Description";
			this.columnHeader30.Width = 200;
			// 
			// removeDefectAttachmentButton
			// 
			this.removeDefectAttachmentButton.Location = new System.Drawing.Point(4, 60);
			this.removeDefectAttachmentButton.Name = "removeDefectAttachmentButton";
			this.removeDefectAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.removeDefectAttachmentButton.TabIndex = 2;
			this.removeDefectAttachmentButton.Text = "Remove";
			this.removeDefectAttachmentButton.Click += new System.EventHandler(this.removeDefectAttachmentButton_Click);
			// 
			// openDefectAttachmentButton
			// 
			this.openDefectAttachmentButton.Location = new System.Drawing.Point(4, 88);
			this.openDefectAttachmentButton.Name = "openDefectAttachmentButton";
			this.openDefectAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.openDefectAttachmentButton.TabIndex = 3;
			this.openDefectAttachmentButton.Text = "Open";
			this.openDefectAttachmentButton.Click += new System.EventHandler(this.openDefectAttachmentButton_Click);
			// 
			// editDefectAttachmentButton
			// 
			this.editDefectAttachmentButton.Location = new System.Drawing.Point(4, 32);
			this.editDefectAttachmentButton.Name = "editDefectAttachmentButton";
			this.editDefectAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.editDefectAttachmentButton.TabIndex = 1;
			this.editDefectAttachmentButton.Text = "Edit";
			this.editDefectAttachmentButton.Click += new System.EventHandler(this.editDefectAttachmentButton_Click);
			// 
			// saveDefectAttachmentButton
			// 
			this.saveDefectAttachmentButton.Location = new System.Drawing.Point(4, 116);
			this.saveDefectAttachmentButton.Name = "saveDefectAttachmentButton";
			this.saveDefectAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.saveDefectAttachmentButton.TabIndex = 4;
			this.saveDefectAttachmentButton.Text = "Save As...";
			this.saveDefectAttachmentButton.Click += new System.EventHandler(this.saveDefectAttachmentButton_Click);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.featureSearchClearButton);
			this.tabPage2.Controls.Add(this.featureSearchTextBox);
			this.tabPage2.Controls.Add(this.label3);
			this.tabPage2.Controls.Add(this.featureSearchFieldComboBox);
			this.tabPage2.Controls.Add(this.featureSearchButton);
			this.tabPage2.Controls.Add(this.label4);
			this.tabPage2.Controls.Add(this.featuresListView);
			this.tabPage2.Controls.Add(this.featuresToolBar);
			this.tabPage2.Controls.Add(this.splitter3);
			this.tabPage2.Controls.Add(this.featureDetailsGroupBox);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(836, 385);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Features";
			this.tabPage2.Visible = false;
			// 
			// featureSearchClearButton
			// 
			this.featureSearchClearButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.featureSearchClearButton.Location = new System.Drawing.Point(576, 4);
			this.featureSearchClearButton.Name = "featureSearchClearButton";
			this.featureSearchClearButton.Size = new System.Drawing.Size(40, 22);
			this.featureSearchClearButton.TabIndex = 3;
			this.featureSearchClearButton.Text = "Clear";
			this.featureSearchClearButton.Click += new System.EventHandler(this.featureSearchClearButton_Click);
			// 
			// featureSearchTextBox
			// 
			this.featureSearchTextBox.AcceptsReturn = true;
			this.featureSearchTextBox.Location = new System.Drawing.Point(332, 4);
			this.featureSearchTextBox.Name = "featureSearchTextBox";
			this.featureSearchTextBox.TabIndex = 0;
			this.featureSearchTextBox.Text = "";
			this.featureSearchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.featureSearchTextBox_KeyPress);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(436, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(16, 12);
			this.label3.TabIndex = 16;
			this.label3.Text = "In:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// featureSearchFieldComboBox
			// 
			this.featureSearchFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.featureSearchFieldComboBox.Location = new System.Drawing.Point(456, 4);
			this.featureSearchFieldComboBox.Name = "featureSearchFieldComboBox";
			this.featureSearchFieldComboBox.Size = new System.Drawing.Size(92, 21);
			this.featureSearchFieldComboBox.TabIndex = 1;
			// 
			// featureSearchButton
			// 
			this.featureSearchButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.featureSearchButton.ImageIndex = 10;
			this.featureSearchButton.ImageList = this.toolbarImageList;
			this.featureSearchButton.Location = new System.Drawing.Point(548, 4);
			this.featureSearchButton.Name = "featureSearchButton";
			this.featureSearchButton.Size = new System.Drawing.Size(24, 22);
			this.featureSearchButton.TabIndex = 2;
			this.featureSearchButton.Click += new System.EventHandler(this.featureSearchButton_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(268, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 12);
			this.label4.TabIndex = 13;
			this.label4.Text = "Search For:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// featuresListView
			// 
			this.featuresListView.AllowColumnReorder = true;
			this.featuresListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							   this.columnHeader22,
																							   this.columnHeader20,
																							   this.columnHeader8,
																							   this.columnHeader41,
																							   this.columnHeader9,
																							   this.columnHeader10,
																							   this.columnHeader39,
																							   this.columnHeader11,
																							   this.columnHeader12,
																							   this.columnHeader13,
																							   this.columnHeader14,
																							   this.columnHeader17,
																							   this.columnHeader18,
																							   this.columnHeader40});
			this.featuresListView.ContextMenu = this.featuresContextMenu;
			this.featuresListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.featuresListView.FullRowSelect = true;
			this.featuresListView.GridLines = true;
			this.featuresListView.HideSelection = false;
			this.featuresListView.Location = new System.Drawing.Point(0, 28);
			this.featuresListView.MultiSelect = false;
			this.featuresListView.Name = "featuresListView";
			this.featuresListView.Size = new System.Drawing.Size(836, 154);
			this.featuresListView.TabIndex = 4;
			this.featuresListView.View = System.Windows.Forms.View.Details;
			this.featuresListView.DoubleClick += new System.EventHandler(this.featuresListView_DoubleClick);
			this.featuresListView.SelectedIndexChanged += new System.EventHandler(this.featuresListView_SelectedIndexChanged);
			this.featuresListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.featuresListView_ColumnClick);
			this.featuresListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.featuresListView_ItemDrag);
			// 
			// columnHeader22
			// 
			this.columnHeader22.Text = "Id";
			// 
			// columnHeader20
			// 
			this.columnHeader20.Text = "Project Name";
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Name";
			this.columnHeader8.Width = 140;
			// 
			// columnHeader41
			// 
			this.columnHeader41.Text = "Requested By";
			this.columnHeader41.Width = 75;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Assigned To";
			this.columnHeader9.Width = 75;
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Est. Work";
			// 
			// columnHeader39
			// 
			this.columnHeader39.Text = "Actual Work";
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Status";
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Priority";
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Build Num";
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "% Complete";
			this.columnHeader14.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader14.Width = 70;
			// 
			// columnHeader17
			// 
			this.columnHeader17.Text = "Start Date";
			this.columnHeader17.Width = 70;
			// 
			// columnHeader18
			// 
			this.columnHeader18.Text = "Due Date";
			this.columnHeader18.Width = 70;
			// 
			// columnHeader40
			// 
			this.columnHeader40.Text = "Completed On";
			this.columnHeader40.Width = 70;
			// 
			// featuresToolBar
			// 
			this.featuresToolBar.AutoSize = false;
			this.featuresToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							   this.addFeatureToolBarButton,
																							   this.editFeatureToolBarButton,
																							   this.deleteFeatureToolBarButton,
																							   this.toolBarButton4,
																							   this.closeFeatureToolBarButton,
																							   this.toolBarButton5,
																							   this.editFeatureFiltersToolBarButton,
																							   this.featureFilterToggleToolBarButton,
																							   this.toolBarButton8,
																							   this.printPreviewFeaturesToolBarButton,
																							   this.refreshFeaturesToolBarButton,
																							   this.toolBarButton11,
																							   this.emailFeaturesToolBarButton});
			this.featuresToolBar.DropDownArrows = true;
			this.featuresToolBar.ImageList = this.toolbarImageList;
			this.featuresToolBar.Location = new System.Drawing.Point(0, 0);
			this.featuresToolBar.Name = "featuresToolBar";
			this.featuresToolBar.ShowToolTips = true;
			this.featuresToolBar.Size = new System.Drawing.Size(836, 28);
			this.featuresToolBar.TabIndex = 1;
			this.featuresToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.featuresToolBar_ButtonClick);
			// 
			// addFeatureToolBarButton
			// 
			this.addFeatureToolBarButton.ImageIndex = 0;
			this.addFeatureToolBarButton.Tag = "Add";
			this.addFeatureToolBarButton.ToolTipText = "Add a new feature";
			// 
			// editFeatureToolBarButton
			// 
			this.editFeatureToolBarButton.ImageIndex = 1;
			this.editFeatureToolBarButton.Tag = "Edit";
			this.editFeatureToolBarButton.ToolTipText = "Edit the selected feature";
			// 
			// deleteFeatureToolBarButton
			// 
			this.deleteFeatureToolBarButton.ImageIndex = 2;
			this.deleteFeatureToolBarButton.Tag = "Delete";
			this.deleteFeatureToolBarButton.ToolTipText = "Delete the selected feature";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// closeFeatureToolBarButton
			// 
			this.closeFeatureToolBarButton.ImageIndex = 3;
			this.closeFeatureToolBarButton.Tag = "Close";
			this.closeFeatureToolBarButton.ToolTipText = "Change to Check-Off Status, 100% Complete, Completion Date of Today";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// editFeatureFiltersToolBarButton
			// 
			this.editFeatureFiltersToolBarButton.DropDownMenu = this.featureFiltersContextMenu;
			this.editFeatureFiltersToolBarButton.ImageIndex = 4;
			this.editFeatureFiltersToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.editFeatureFiltersToolBarButton.Tag = "EditFilters";
			this.editFeatureFiltersToolBarButton.ToolTipText = "Edit Filters for Features";
			// 
			// featureFilterToggleToolBarButton
			// 
			this.featureFilterToggleToolBarButton.ImageIndex = 6;
			this.featureFilterToggleToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.featureFilterToggleToolBarButton.Tag = "FilterToggle";
			this.featureFilterToggleToolBarButton.ToolTipText = "Toggle Filter On/Off";
			// 
			// toolBarButton8
			// 
			this.toolBarButton8.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// printPreviewFeaturesToolBarButton
			// 
			this.printPreviewFeaturesToolBarButton.ImageIndex = 15;
			this.printPreviewFeaturesToolBarButton.Tag = "PrintPreview";
			this.printPreviewFeaturesToolBarButton.ToolTipText = "Print Preview";
			// 
			// refreshFeaturesToolBarButton
			// 
			this.refreshFeaturesToolBarButton.ImageIndex = 9;
			this.refreshFeaturesToolBarButton.Tag = "Refresh";
			this.refreshFeaturesToolBarButton.ToolTipText = "Refresh Feature List";
			// 
			// toolBarButton11
			// 
			this.toolBarButton11.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// emailFeaturesToolBarButton
			// 
			this.emailFeaturesToolBarButton.DropDownMenu = this.featuresEmailContextMenu;
			this.emailFeaturesToolBarButton.ImageIndex = 16;
			this.emailFeaturesToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.emailFeaturesToolBarButton.Tag = "Email";
			this.emailFeaturesToolBarButton.ToolTipText = "Email \"Assigned To\"";
			// 
			// featuresEmailContextMenu
			// 
			this.featuresEmailContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.featuresEmailAssignedToMenuItem,
																									 this.featuresEmailRequestedByMenuItem});
			// 
			// featuresEmailAssignedToMenuItem
			// 
			this.featuresEmailAssignedToMenuItem.Index = 0;
			this.featuresEmailAssignedToMenuItem.Text = "Email &Assigned To";
			this.featuresEmailAssignedToMenuItem.Click += new System.EventHandler(this.featuresEmailAssignedToMenuItem_Click);
			// 
			// featuresEmailRequestedByMenuItem
			// 
			this.featuresEmailRequestedByMenuItem.Index = 1;
			this.featuresEmailRequestedByMenuItem.Text = "Email &Requested By";
			this.featuresEmailRequestedByMenuItem.Click += new System.EventHandler(this.featuresEmailRequestedByMenuItem_Click);
			// 
			// splitter3
			// 
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter3.Location = new System.Drawing.Point(0, 182);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(836, 3);
			this.splitter3.TabIndex = 5;
			this.splitter3.TabStop = false;
			// 
			// featureDetailsGroupBox
			// 
			this.featureDetailsGroupBox.Controls.Add(this.featuresTabControl);
			this.featureDetailsGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.featureDetailsGroupBox.Location = new System.Drawing.Point(0, 185);
			this.featureDetailsGroupBox.Name = "featureDetailsGroupBox";
			this.featureDetailsGroupBox.Size = new System.Drawing.Size(836, 200);
			this.featureDetailsGroupBox.TabIndex = 5;
			this.featureDetailsGroupBox.TabStop = false;
			this.featureDetailsGroupBox.Text = "Additional Feature Info For Selected Item:";
			// 
			// featuresTabControl
			// 
			this.featuresTabControl.Controls.Add(this.featureDescriptionTabPage);
			this.featuresTabControl.Controls.Add(this.featureNotesTabPage);
			this.featuresTabControl.Controls.Add(this.featureAttachmentsTabPage);
			this.featuresTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.featuresTabControl.Location = new System.Drawing.Point(3, 16);
			this.featuresTabControl.Name = "featuresTabControl";
			this.featuresTabControl.SelectedIndex = 0;
			this.featuresTabControl.Size = new System.Drawing.Size(830, 181);
			this.featuresTabControl.TabIndex = 0;
			// 
			// featureDescriptionTabPage
			// 
			this.featureDescriptionTabPage.Controls.Add(this.editFeatureDescButton);
			this.featureDescriptionTabPage.Controls.Add(this.saveFeatureDescButton);
			this.featureDescriptionTabPage.Controls.Add(this.stampFeatureDescButton);
			this.featureDescriptionTabPage.Controls.Add(this.panel7);
			this.featureDescriptionTabPage.Location = new System.Drawing.Point(4, 22);
			this.featureDescriptionTabPage.Name = "featureDescriptionTabPage";
			this.featureDescriptionTabPage.Size = new System.Drawing.Size(822, 155);
			this.featureDescriptionTabPage.TabIndex = 0;
			this.featureDescriptionTabPage.Text = "Description";
			this.featureDescriptionTabPage.Leave += new System.EventHandler(this.featureDescriptionTabPage_Leave);
			// 
			// editFeatureDescButton
			// 
			this.editFeatureDescButton.Location = new System.Drawing.Point(4, 28);
			this.editFeatureDescButton.Name = "editFeatureDescButton";
			this.editFeatureDescButton.Size = new System.Drawing.Size(72, 23);
			this.editFeatureDescButton.TabIndex = 0;
			this.editFeatureDescButton.Text = "Edit";
			this.editFeatureDescButton.Click += new System.EventHandler(this.editFeatureDescButton_Click);
			// 
			// saveFeatureDescButton
			// 
			this.saveFeatureDescButton.Location = new System.Drawing.Point(4, 56);
			this.saveFeatureDescButton.Name = "saveFeatureDescButton";
			this.saveFeatureDescButton.Size = new System.Drawing.Size(72, 23);
			this.saveFeatureDescButton.TabIndex = 1;
			this.saveFeatureDescButton.Text = "Save";
			this.saveFeatureDescButton.Click += new System.EventHandler(this.saveFeatureDescButton_Click);
			// 
			// stampFeatureDescButton
			// 
			this.stampFeatureDescButton.Location = new System.Drawing.Point(4, 84);
			this.stampFeatureDescButton.Name = "stampFeatureDescButton";
			this.stampFeatureDescButton.Size = new System.Drawing.Size(72, 23);
			this.stampFeatureDescButton.TabIndex = 2;
			this.stampFeatureDescButton.Text = "Stamp >>";
			this.stampFeatureDescButton.Click += new System.EventHandler(this.stampFeatureDescButton_Click);
			// 
			// panel7
			// 
			this.panel7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel7.Controls.Add(this.featureDescriptionRichTextBox);
			this.panel7.Location = new System.Drawing.Point(84, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(740, 155);
			this.panel7.TabIndex = 3;
			// 
			// featureDescriptionRichTextBox
			// 
			this.featureDescriptionRichTextBox.DetectUrls = true;
			this.featureDescriptionRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.featureDescriptionRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.featureDescriptionRichTextBox.Name = "featureDescriptionRichTextBox";
			this.featureDescriptionRichTextBox.ReadOnly = true;
			this.featureDescriptionRichTextBox.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n{\\*\\generator Riched20 5.40.11.2210;}\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n\0";
			this.featureDescriptionRichTextBox.Size = new System.Drawing.Size(736, 151);
			this.featureDescriptionRichTextBox.TabIndex = 0;
			// 
			// featureNotesTabPage
			// 
			this.featureNotesTabPage.Controls.Add(this.editFeatureNotesButton);
			this.featureNotesTabPage.Controls.Add(this.saveFeatureNotesButton);
			this.featureNotesTabPage.Controls.Add(this.stampFeatureNotesButton);
			this.featureNotesTabPage.Controls.Add(this.panel8);
			this.featureNotesTabPage.Location = new System.Drawing.Point(4, 22);
			this.featureNotesTabPage.Name = "featureNotesTabPage";
			this.featureNotesTabPage.Size = new System.Drawing.Size(822, 155);
			this.featureNotesTabPage.TabIndex = 1;
			this.featureNotesTabPage.Text = "Notes";
			this.featureNotesTabPage.Visible = false;
			this.featureNotesTabPage.Leave += new System.EventHandler(this.featureNotesTabPage_Leave);
			// 
			// editFeatureNotesButton
			// 
			this.editFeatureNotesButton.Location = new System.Drawing.Point(4, 28);
			this.editFeatureNotesButton.Name = "editFeatureNotesButton";
			this.editFeatureNotesButton.Size = new System.Drawing.Size(72, 23);
			this.editFeatureNotesButton.TabIndex = 0;
			this.editFeatureNotesButton.Text = "Edit";
			this.editFeatureNotesButton.Click += new System.EventHandler(this.editFeatureNotesButton_Click);
			// 
			// saveFeatureNotesButton
			// 
			this.saveFeatureNotesButton.Location = new System.Drawing.Point(4, 56);
			this.saveFeatureNotesButton.Name = "saveFeatureNotesButton";
			this.saveFeatureNotesButton.Size = new System.Drawing.Size(72, 23);
			this.saveFeatureNotesButton.TabIndex = 1;
			this.saveFeatureNotesButton.Text = "Save";
			this.saveFeatureNotesButton.Click += new System.EventHandler(this.saveFeatureNotesButton_Click);
			// 
			// stampFeatureNotesButton
			// 
			this.stampFeatureNotesButton.Location = new System.Drawing.Point(4, 84);
			this.stampFeatureNotesButton.Name = "stampFeatureNotesButton";
			this.stampFeatureNotesButton.Size = new System.Drawing.Size(72, 23);
			this.stampFeatureNotesButton.TabIndex = 2;
			this.stampFeatureNotesButton.Text = "Stamp >>";
			this.stampFeatureNotesButton.Click += new System.EventHandler(this.stampFeatureNotesButton_Click);
			// 
			// panel8
			// 
			this.panel8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel8.Controls.Add(this.featureNotesRichTextBox);
			this.panel8.Location = new System.Drawing.Point(84, 0);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(740, 155);
			this.panel8.TabIndex = 3;
			// 
			// featureNotesRichTextBox
			// 
			this.featureNotesRichTextBox.DetectUrls = true;
			this.featureNotesRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.featureNotesRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.featureNotesRichTextBox.Name = "featureNotesRichTextBox";
			this.featureNotesRichTextBox.ReadOnly = true;
			this.featureNotesRichTextBox.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n{\\*\\generator Riched20 5.40.11.2210;}\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n\0";
			this.featureNotesRichTextBox.Size = new System.Drawing.Size(736, 151);
			this.featureNotesRichTextBox.TabIndex = 0;
			// 
			// featureAttachmentsTabPage
			// 
			this.featureAttachmentsTabPage.Controls.Add(this.addFeatureAttachmentButton);
			this.featureAttachmentsTabPage.Controls.Add(this.panel2);
			this.featureAttachmentsTabPage.Controls.Add(this.removeFeatureAttachmentButton);
			this.featureAttachmentsTabPage.Controls.Add(this.openFeatureAttachmentButton);
			this.featureAttachmentsTabPage.Controls.Add(this.editFeatureAttachmentButton);
			this.featureAttachmentsTabPage.Controls.Add(this.saveFeatureAttachmentButton);
			this.featureAttachmentsTabPage.Location = new System.Drawing.Point(4, 22);
			this.featureAttachmentsTabPage.Name = "featureAttachmentsTabPage";
			this.featureAttachmentsTabPage.Size = new System.Drawing.Size(822, 155);
			this.featureAttachmentsTabPage.TabIndex = 6;
			this.featureAttachmentsTabPage.Text = "Attachments";
			// 
			// addFeatureAttachmentButton
			// 
			this.addFeatureAttachmentButton.Location = new System.Drawing.Point(4, 4);
			this.addFeatureAttachmentButton.Name = "addFeatureAttachmentButton";
			this.addFeatureAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.addFeatureAttachmentButton.TabIndex = 0;
			this.addFeatureAttachmentButton.Text = "Add";
			this.addFeatureAttachmentButton.Click += new System.EventHandler(this.addFeatureAttachmentButton_Click);
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.Add(this.featureAttachmentsListView);
			this.panel2.Location = new System.Drawing.Point(84, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(736, 156);
			this.panel2.TabIndex = 0;
			// 
			// featureAttachmentsListView
			// 
			this.featureAttachmentsListView.AllowColumnReorder = true;
			this.featureAttachmentsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																										 this.columnHeader35,
																										 this.columnHeader36,
																										 this.columnHeader37,
																										 this.columnHeader38});
			this.featureAttachmentsListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.featureAttachmentsListView.FullRowSelect = true;
			this.featureAttachmentsListView.GridLines = true;
			this.featureAttachmentsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.featureAttachmentsListView.HideSelection = false;
			this.featureAttachmentsListView.Location = new System.Drawing.Point(0, 0);
			this.featureAttachmentsListView.Name = "featureAttachmentsListView";
			this.featureAttachmentsListView.Size = new System.Drawing.Size(736, 156);
			this.featureAttachmentsListView.TabIndex = 5;
			this.featureAttachmentsListView.View = System.Windows.Forms.View.Details;
			this.featureAttachmentsListView.DoubleClick += new System.EventHandler(this.featureAttachmentsListView_DoubleClick);
			this.featureAttachmentsListView.SelectedIndexChanged += new System.EventHandler(this.featureAttachmentsListView_SelectedIndexChanged);
			// 
			// columnHeader35
			// 
			this.columnHeader35.Text = "Filename";
			this.columnHeader35.Width = 100;
			// 
			// columnHeader36
			// 
			this.columnHeader36.Text = "Attach Date";
			this.columnHeader36.Width = 80;
			// 
			// columnHeader37
			// 
			this.columnHeader37.Text = "Stored in DB";
			this.columnHeader37.Width = 75;
			// 
			// columnHeader38
			// 
			this.columnHeader38.Text = "Description";
			this.columnHeader38.Width = 200;
			// 
			// removeFeatureAttachmentButton
			// 
			this.removeFeatureAttachmentButton.Location = new System.Drawing.Point(4, 60);
			this.removeFeatureAttachmentButton.Name = "removeFeatureAttachmentButton";
			this.removeFeatureAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.removeFeatureAttachmentButton.TabIndex = 2;
			this.removeFeatureAttachmentButton.Text = "Remove";
			this.removeFeatureAttachmentButton.Click += new System.EventHandler(this.removeFeatureAttachmentButton_Click);
			// 
			// openFeatureAttachmentButton
			// 
			this.openFeatureAttachmentButton.Location = new System.Drawing.Point(4, 88);
			this.openFeatureAttachmentButton.Name = "openFeatureAttachmentButton";
			this.openFeatureAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.openFeatureAttachmentButton.TabIndex = 3;
			this.openFeatureAttachmentButton.Text = "Open";
			this.openFeatureAttachmentButton.Click += new System.EventHandler(this.openFeatureAttachmentButton_Click);
			// 
			// editFeatureAttachmentButton
			// 
			this.editFeatureAttachmentButton.Location = new System.Drawing.Point(4, 32);
			this.editFeatureAttachmentButton.Name = "editFeatureAttachmentButton";
			this.editFeatureAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.editFeatureAttachmentButton.TabIndex = 1;
			this.editFeatureAttachmentButton.Text = "Edit";
			this.editFeatureAttachmentButton.Click += new System.EventHandler(this.editFeatureAttachmentButton_Click);
			// 
			// saveFeatureAttachmentButton
			// 
			this.saveFeatureAttachmentButton.Location = new System.Drawing.Point(4, 116);
			this.saveFeatureAttachmentButton.Name = "saveFeatureAttachmentButton";
			this.saveFeatureAttachmentButton.Size = new System.Drawing.Size(72, 23);
			this.saveFeatureAttachmentButton.TabIndex = 4;
			this.saveFeatureAttachmentButton.Text = "Save As...";
			this.saveFeatureAttachmentButton.Click += new System.EventHandler(this.saveFeatureAttachmentButton_Click);
			// 
			// columnHeader23
			// 
			this.columnHeader23.Text = "Filename";
			this.columnHeader23.Width = 100;
			// 
			// columnHeader24
			// 
			this.columnHeader24.Text = "Attach Date";
			this.columnHeader24.Width = 80;
			// 
			// columnHeader25
			// 
			this.columnHeader25.Text = "Stored in DB";
			this.columnHeader25.Width = 75;
			// 
			// columnHeader26
			// 
			this.columnHeader26.Text = "Description";
			this.columnHeader26.Width = 150;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.FileName = "doc1";
			// 
			// columnHeader31
			// 
			this.columnHeader31.Text = "Filename";
			this.columnHeader31.Width = 100;
			// 
			// columnHeader32
			// 
			this.columnHeader32.Text = "Attach Date";
			this.columnHeader32.Width = 80;
			// 
			// columnHeader33
			// 
			this.columnHeader33.Text = "Stored in DB";
			this.columnHeader33.Width = 75;
			// 
			// columnHeader34
			// 
			this.columnHeader34.Text = "Description";
			this.columnHeader34.Width = 200;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1024, 461);
			this.Controls.Add(this.mainTabControl);
			this.Controls.Add(this.mainStatusBar);
			this.Controls.Add(this.verticalSplitter);
			this.Controls.Add(this.projectsTreeView);
			this.Controls.Add(this.mainToolBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "OnTime Defect and Feature Management System";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			((System.ComponentModel.ISupportInitialize)(this.mainStatusBarPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.defectsStatusBarPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.featuresStatusBarPanel)).EndInit();
			this.mainTabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.defectDetailsGroupBox.ResumeLayout(false);
			this.defectsTabControl.ResumeLayout(false);
			this.defectDescriptionTabPage.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.defectReproduceTabPage.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.defectResolutionTabPage.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.defectNotesTabPage.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.defectAttachmentsTabPage.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.featureDetailsGroupBox.ResumeLayout(false);
			this.featuresTabControl.ResumeLayout(false);
			this.featureDescriptionTabPage.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.featureNotesTabPage.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			this.featureAttachmentsTabPage.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
