/*
 * Declares the fields, constructor and disposal of the application's main Windows Forms window,
 * MainForm, as a partial class. Most fields hold controls: a MainMenu, ToolBar and StatusBar, a
 * DataTreeView for projects, ColumnOrderListView lists with their own toolbars, search boxes and
 * tab pages, RichTextBoxWithToolbar editors, context menus and image lists. A second group holds
 * per-form state, and every field in it starts as null, zero, false or an empty string: the
 * current user, defect and feature, filter, sort and search values, data sets, edit-mode flags and
 * work counters. The constructor runs InitializeComponent before touching any state, and Dispose
 * releases the components container before the base Form cleans up.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using TalmeTix.OnTime.DataLayer;
using TalmeTix.OnTime.Settings;

namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The menu, toolbar and status bar fields use the early Windows Forms types MainMenu,
		/// MenuItem, ContextMenu, ToolBar, ToolBarButton and StatusBar rather than MenuStrip,
		/// ToolStrip or StatusStrip. Code that works with them must use the older APIs. For
		/// example, a ToolBar raises one ButtonClick event for all of its buttons, and the handler
		/// tells them apart by comparing the event's Button against fields such as
		/// newProjectToolBarButton.
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton newProjectToolBarButton;
		private System.Windows.Forms.ToolBarButton editProjectToolBarButton;
		private System.Windows.Forms.ToolBarButton deleteProjectToolBarButton;
		private System.Windows.Forms.ToolBar mainToolBar;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem manageUsersMenuItem;
		/// <summary>
		/// Container that Dispose releases when it is called with disposing set to true. Dispose
		/// checks it for null first, so disposal still works if it was never created.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenu projectsContextMenu;
		private System.Windows.Forms.MenuItem addProjectMenuItem;
		private System.Windows.Forms.MenuItem addDefectMenuItem;
		private System.Windows.Forms.MenuItem addFeatureMenuItem;
		private System.Windows.Forms.MenuItem editProjectMenuItem;
		private System.Windows.Forms.MenuItem deleteProjectMenuItem;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.ContextMenu defectsContextMenu;
		private System.Windows.Forms.ContextMenu featuresContextMenu;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem addDefectListViewMenuItem;
		private System.Windows.Forms.MenuItem editDefectListViewMenuItem;
		private System.Windows.Forms.MenuItem deleteDefectListViewMenuItem;
		private System.Windows.Forms.MenuItem closeDefectListViewMenuItem;
		private System.Windows.Forms.MenuItem editFilterListViewMenuItem;
		private System.Windows.Forms.MenuItem toggleFilterListViewMenuItem;
		private System.Windows.Forms.MenuItem newFeatureListViewMenuItem;
		private System.Windows.Forms.MenuItem editFeatureListViewMenuItem;
		private System.Windows.Forms.MenuItem deleteFeatureListViewMenuItem;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem editFeatureFiltersListViewMenuItem;
		private System.Windows.Forms.MenuItem closeFeatureListViewMenuItem;
		private System.Windows.Forms.MenuItem toggleFeatureFilterListViewMenuItem;
		private System.Windows.Forms.MenuItem manageDatabaseMenuItem;
		private System.Windows.Forms.ImageList toolbarImageList;
		private System.Windows.Forms.ImageList treeViewImageList;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton manageUsersToolBarButton;
		private System.Windows.Forms.ToolBarButton manageDatabaseToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.ToolBarButton refreshProjectsToolBarButton;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mainMenuProjectEditMenuItem;
		private System.Windows.Forms.MenuItem mainMenuProjectDeleteMenuItem;
		private System.Windows.Forms.MenuItem mainMenuDefectNewMenuItem;
		private System.Windows.Forms.MenuItem mainMenuDefectEditMenuItem;
		private System.Windows.Forms.MenuItem mainMenuDefectDeleteMenuItem;
		private System.Windows.Forms.MenuItem menuItem140;
		private System.Windows.Forms.MenuItem mainMenuFeatureNewMenuItem;
		private System.Windows.Forms.MenuItem mainMenuFeatureEditMenuItem;
		private System.Windows.Forms.MenuItem mainMenuFeatureDeleteMenuItem;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem mainMenuFeatureCloseMenuItem;
		private System.Windows.Forms.MenuItem mainMenuFeatureEditFiltersMenuItem;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem mainMenuDefectCloseMenuItem;
		private System.Windows.Forms.MenuItem mainMenuDefectEditFiltersMenuItem;
		private System.Windows.Forms.MenuItem mainMenuProjectNewMenuItem;
		private System.Windows.Forms.MenuItem mainMenuFeatureToggleFilterMenuItem;
		private System.Windows.Forms.MenuItem mainMenuDefectToggleFilterMenuItem;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mainMenuAboutMenuItem;
		private System.Windows.Forms.MenuItem mainMenuActivateMenuItem;
		private System.Windows.Forms.MenuItem mainMenuCheckForUpdatesMenuItem;
		private System.Windows.Forms.MenuItem mainMenuFeedbackMenuItem;
		private System.Windows.Forms.MenuItem mainMenuSendCommentMenuItem;
		private System.Windows.Forms.MenuItem mainMenuReportDefectMenuItem;
		private System.Windows.Forms.MenuItem mainMenuSuggestFeatureMenuItem;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mainMenuFeatureReportDetailsMenuItem;
		private System.Windows.Forms.MenuItem mainMenuFeatureReportListMenuItem;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem mainMenuDefectReportDetailsMenuItem;
		private System.Windows.Forms.MenuItem mainMenuDefectReportListMenuItem;
		/// <summary>
		/// Declared with a type from TalmeTix.Common.Utilities rather than the stock TreeView. Code
		/// that reads or fills it depends on that type's members, not only on those of the Windows
		/// Forms base control.
		/// </summary>
		private TalmeTix.Common.Utilities.DataTreeView projectsTreeView;
		private System.Windows.Forms.Splitter verticalSplitter;
		private System.Windows.Forms.TabControl mainTabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Button defectSearchClearButton;
		private System.Windows.Forms.TextBox defectSearchTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox defectSearchFieldComboBox;
		private System.Windows.Forms.Button defectSearchButton;
		private System.Windows.Forms.Label label1;
		private TalmeTix.Common.Utilities.ColumnOrderListView defectsListView;
		private System.Windows.Forms.ToolBar defectToolBar;
		private System.Windows.Forms.Splitter horizontalSplitter;
		private System.Windows.Forms.TabControl defectsTabControl;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Button featureSearchClearButton;
		private System.Windows.Forms.TextBox featureSearchTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox featureSearchFieldComboBox;
		private System.Windows.Forms.Button featureSearchButton;
		private System.Windows.Forms.Label label4;
		private TalmeTix.Common.Utilities.ColumnOrderListView featuresListView;
		private System.Windows.Forms.ToolBar featuresToolBar;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.TabControl featuresTabControl;
		/// <summary>
		/// The column headers are named only by number, and their numbers are not in on-screen
		/// order. To find which list view and column a header belongs to, go by where it is added,
		/// not by its number. Renumbering can silently swap columns in code that refers to them by
		/// field.
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ToolBarButton addDefectToolBarButton;
		private System.Windows.Forms.ToolBarButton editDefectToolBarButton;
		private System.Windows.Forms.ToolBarButton deleteDefectToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton closeDefectToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton editDefectFiltersToolBarButton;
		private System.Windows.Forms.ToolBarButton defectFilterToggleToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton9;
		private System.Windows.Forms.ToolBarButton printPreviewDefectsToolBarButton;
		private System.Windows.Forms.ToolBarButton refreshDefectsToolBarButton;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader17;
		private System.Windows.Forms.ColumnHeader columnHeader18;
		private System.Windows.Forms.ToolBarButton addFeatureToolBarButton;
		private System.Windows.Forms.ToolBarButton editFeatureToolBarButton;
		private System.Windows.Forms.ToolBarButton deleteFeatureToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton closeFeatureToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton editFeatureFiltersToolBarButton;
		private System.Windows.Forms.ToolBarButton featureFilterToggleToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton8;
		private System.Windows.Forms.ToolBarButton printPreviewFeaturesToolBarButton;
		private System.Windows.Forms.ToolBarButton refreshFeaturesToolBarButton;
		private System.Windows.Forms.MenuItem manageSecurityRolesMenuItem;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.ToolBarButton projectAssignmentsToolBarButton;
		private System.Windows.Forms.ToolBarButton manageSecurityRolesToolBarButton;
		private System.Windows.Forms.ColumnHeader columnHeader19;
		private System.Windows.Forms.ColumnHeader columnHeader20;
		private System.Windows.Forms.MenuItem userOptionsMenuItem;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem mainMenuProjectExitMenuItem;
		private System.Windows.Forms.ToolBarButton toolBarButton10;
		private System.Windows.Forms.ToolBarButton emailDefectsToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton11;
		private System.Windows.Forms.ToolBarButton emailFeaturesToolBarButton;
		private System.Windows.Forms.ContextMenu defectsEmailContextMenu;
		private System.Windows.Forms.MenuItem defectsEmailAssignedToMenuItem;
		private System.Windows.Forms.MenuItem defectsEmailReportedByMenuItem;
		private System.Windows.Forms.ColumnHeader columnHeader21;
		private System.Windows.Forms.ColumnHeader columnHeader22;
		private System.Windows.Forms.StatusBar mainStatusBar;
		private System.Windows.Forms.StatusBarPanel defectsStatusBarPanel;
		private System.Windows.Forms.StatusBarPanel featuresStatusBarPanel;
		private System.Windows.Forms.ColumnHeader columnHeader23;
		private System.Windows.Forms.ColumnHeader columnHeader24;
		private System.Windows.Forms.ColumnHeader columnHeader25;
		private System.Windows.Forms.ColumnHeader columnHeader26;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ColumnHeader columnHeader27;
		private System.Windows.Forms.ColumnHeader columnHeader28;
		private System.Windows.Forms.ColumnHeader columnHeader29;
		private System.Windows.Forms.ColumnHeader columnHeader30;
		private System.Windows.Forms.TabPage defectAttachmentsTabPage;
		private System.Windows.Forms.Button addDefectAttachmentButton;
		private System.Windows.Forms.Button removeDefectAttachmentButton;
		private System.Windows.Forms.Button openDefectAttachmentButton;
		private System.Windows.Forms.Button editDefectAttachmentButton;
		private System.Windows.Forms.Button saveDefectAttachmentButton;
		/// <summary>
		/// The defect and feature attachment lists use the same ColumnOrderListView type as the
		/// main defect and feature lists. Any helper that fills or reads one kind can be shared
		/// with the other only as far as their columns match.
		/// </summary>
		private TalmeTix.Common.Utilities.ColumnOrderListView defectAttachmentsListView;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ColumnHeader columnHeader31;
		private System.Windows.Forms.ColumnHeader columnHeader32;
		private System.Windows.Forms.ColumnHeader columnHeader33;
		private System.Windows.Forms.ColumnHeader columnHeader34;
		private System.Windows.Forms.TabPage featureAttachmentsTabPage;
		private System.Windows.Forms.Button addFeatureAttachmentButton;
		private System.Windows.Forms.Panel panel2;
		private TalmeTix.Common.Utilities.ColumnOrderListView featureAttachmentsListView;
		private System.Windows.Forms.Button removeFeatureAttachmentButton;
		private System.Windows.Forms.Button openFeatureAttachmentButton;
		private System.Windows.Forms.Button editFeatureAttachmentButton;
		private System.Windows.Forms.Button saveFeatureAttachmentButton;
		private System.Windows.Forms.ColumnHeader columnHeader35;
		private System.Windows.Forms.ColumnHeader columnHeader36;
		private System.Windows.Forms.ColumnHeader columnHeader37;
		private System.Windows.Forms.ColumnHeader columnHeader38;
		private System.Windows.Forms.GroupBox defectDetailsGroupBox;
		private System.Windows.Forms.GroupBox featureDetailsGroupBox;
		private System.Windows.Forms.Button editDefectDescButton;
		private System.Windows.Forms.Button saveDefectDescButton;
		private System.Windows.Forms.Button stampDefectDescButton;
		private System.Windows.Forms.TabPage defectDescriptionTabPage;
		/// <summary>
		/// A DataSet is declared here among the controls, while its defect counterpart,
		/// defectAttachmentsDataSet, is declared with the private state fields further down. Both
		/// are plain System.Data.DataSet fields whatever the placement, so look in both places when
		/// searching for attachment data.
		/// </summary>
		private System.Data.DataSet featureAttachmentsDataSet;
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// Each detail text area is a RichTextBoxWithToolbar from TalmeTix.WinControls, paired with
		/// edit, save and stamp buttons declared nearby. Editing code reaches the text through that
		/// control type's own members.
		/// </summary>
		private TalmeTix.WinControls.RichTextBoxWithToolbar defectDescriptionRichTextBox;
		private System.Windows.Forms.Panel panel4;
		private TalmeTix.WinControls.RichTextBoxWithToolbar defectReproduceRichTextBox;
		private System.Windows.Forms.Panel panel5;
		private TalmeTix.WinControls.RichTextBoxWithToolbar defectResolutionRichTextBox;
		private System.Windows.Forms.Panel panel6;
		private TalmeTix.WinControls.RichTextBoxWithToolbar defectNotesRichTextBox;
		private System.Windows.Forms.Panel panel7;
		private TalmeTix.WinControls.RichTextBoxWithToolbar featureDescriptionRichTextBox;
		private System.Windows.Forms.Panel panel8;
		private TalmeTix.WinControls.RichTextBoxWithToolbar featureNotesRichTextBox;
		private System.Windows.Forms.Button editDefectReproduceButton;
		private System.Windows.Forms.Button saveDefectReproduceButton;
		private System.Windows.Forms.Button stampDefectReproduceButton;
		private System.Windows.Forms.Button editDefectResolutionButton;
		private System.Windows.Forms.Button saveDefectResolutionButton;
		private System.Windows.Forms.Button stampDefectResolutionButton;
		private System.Windows.Forms.Button editDefectNotesButton;
		private System.Windows.Forms.Button saveDefectNotesButton;
		private System.Windows.Forms.Button stampDefectNotesButton;
		private System.Windows.Forms.TabPage defectReproduceTabPage;
		private System.Windows.Forms.TabPage defectResolutionTabPage;
		private System.Windows.Forms.TabPage defectNotesTabPage;
		private System.Windows.Forms.Button editFeatureDescButton;
		private System.Windows.Forms.Button saveFeatureDescButton;
		private System.Windows.Forms.Button stampFeatureDescButton;
		private System.Windows.Forms.Button editFeatureNotesButton;
		private System.Windows.Forms.Button saveFeatureNotesButton;
		private System.Windows.Forms.Button stampFeatureNotesButton;
		private System.Windows.Forms.MenuItem mainMenuProjectReportSummaryMenuItem;
		private System.Windows.Forms.MenuItem projectSummaryReportMenuItem;
		private System.Windows.Forms.TabPage featureDescriptionTabPage;
		private System.Windows.Forms.TabPage featureNotesTabPage;
		private System.Windows.Forms.ColumnHeader columnHeader39;
		private System.Windows.Forms.ColumnHeader columnHeader40;
		private System.Windows.Forms.ColumnHeader columnHeader41;
		private System.Windows.Forms.ColumnHeader columnHeader42;
		private System.Windows.Forms.ColumnHeader columnHeader43;
		private System.Windows.Forms.ContextMenu featuresEmailContextMenu;
		private System.Windows.Forms.MenuItem featuresEmailAssignedToMenuItem;
		private System.Windows.Forms.MenuItem featuresEmailRequestedByMenuItem;
		private System.Windows.Forms.ColumnHeader columnHeader44;
		private System.Windows.Forms.ToolBarButton projectReportToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton12;

		// =========================================================
		// Private global variables
		// =========================================================

		private User currentUser = null;
		/// <summary>
		/// Null when the form opens. Every handler that uses it, such as editing, saving or
		/// attaching to a defect, must cope with there being no current defect.
		/// </summary>
		private Defect currentDefect = null;
		/// <summary>
		/// Same rule as currentDefect: null at start, so feature handlers must check it before
		/// reading its members.
		/// </summary>
		private Feature currentFeature = null;

		/// <summary>
		/// The filter strings start as empty strings rather than null. Members such as Length or
		/// Equals can be called on them before any filter is chosen without throwing a
		/// NullReferenceException.
		/// </summary>
		private string _defectsFilterString = "";
		private string _featuresFilterString = "";

		/// <summary>
		/// The feature sort state starts as ascending on column index 0. The sort string has no
		/// initializer, so it holds null until something builds it. Code that concatenates it into
		/// a query or sort expression before then gets an empty piece, while calling a method on it
		/// throws.
		/// </summary>
		private bool featuresSortIsDescending = false;
		private int featuresSortColumn = 0;
		private string featuresSortString;

		/// <summary>
		/// The defect sort state mirrors the feature sort state: ascending on column 0, with a sort
		/// string that stays null until assigned.
		/// </summary>
		private bool defectsSortIsDescending = false;
		private int defectsSortColumn = 0;
		private string defectsSortString;

		/// <summary>
		/// Starts at 0. Among these fields it has no defect counterpart, so defect filter selection
		/// is not kept in a field here.
		/// </summary>
		private int _selectedFeatureFilterId = 0;

		/// <summary>
		/// Jagged arrays: each element is its own string array, and the inner arrays may differ in
		/// length. Both fields are null until built, so indexing into them before assignment throws
		/// a NullReferenceException. Check Length on each inner array rather than assuming a fixed
		/// width.
		/// </summary>
		private string[][] defectSearchStrings = null;
		private string[][] featureSearchStrings = null;

		/// <summary>
		/// No initializer, so both criteria strings are null, not empty, until assigned, unlike the
		/// filter strings above.
		/// </summary>
		private string defectSearchCriteria;
		private string featureSearchCriteria;

		/// <summary>
		/// Null until assigned. Anything that reads application settings through this field must
		/// run after it is set.
		/// </summary>
		private AppSettings settings = null;

		/// <summary>
		/// The four DataSet fields have no initializer and start as null. Code that reads their
		/// Tables before they are loaded throws a NullReferenceException.
		/// </summary>
		private DataSet projectsDataSet;
		private DataSet defectsDataSet;
		private DataSet featuresDataSet;
		private DataSet defectAttachmentsDataSet;

		/// <summary>
		/// Both edit-mode flags start false. The constructor sets editDefectMode to false again
		/// after InitializeComponent.
		/// </summary>
		private bool editDefectMode = false;
		private bool editFeatureMode = false;

		/// <summary>
		/// Estimated work and work remaining, kept separately for defects and features. All four
		/// start at 0, and being int they hold whole numbers only.
		/// </summary>
		private int defectEstWork = 0;
		private int defectWorkRemaining = 0;
		private int featureEstWork = 0;
		private int featureWorkRemaining = 0;

		/// <summary>
		/// Starts false, so the form is not in its initial tree-expansion state when constructed.
		/// </summary>
		private bool doingInitialTreeExpansion = false;

		/// <summary>
		/// More control fields, declared after the state section. Like the controls at the top of
		/// the class, they are ordinary form members.
		/// </summary>
		private System.Windows.Forms.MenuItem emailNotificationsMenuItem;
		private System.Windows.Forms.ContextMenu defectFiltersContextMenu;
		private System.Windows.Forms.ContextMenu featureFiltersContextMenu;
		private System.Windows.Forms.MenuItem mainMenuSupportForumsMenuItem;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.StatusBarPanel mainStatusBarPanel;
		private System.Windows.Forms.MenuItem manageListTypesMenuItem;

		// =========================================================
		// Constructors
		// =========================================================

		public MainForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// The field initializer already sets this flag to false. Setting it again after
			// InitializeComponent means the form starts outside defect edit mode even if anything
			// run during control setup changed it. Moving this line above InitializeComponent
			// would lose that guarantee.
			editDefectMode = false;
		}

		// =========================================================
		// Global methods
		// =========================================================

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true when the call comes from Dispose() and false when it comes from a
			// finalizer. Managed objects such as the components container are only released in the
			// true case, because during finalization they may already have been collected.
			if( disposing )
			{
				// The null check lets Dispose succeed when no components container was created.
				if( components != null )
					components.Dispose();
			}
			// Called on every path, whether disposing is true or false, so the base Form still
			// releases its own window handle and child controls.
			base.Dispose( disposing );
		}
	}
}
