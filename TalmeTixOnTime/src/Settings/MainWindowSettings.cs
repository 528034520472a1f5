/*
 * Holds the main window's saved layout: position, pane sizes, sort strings, filter toggles,
 * selected tab indexes, tree view state and column settings for four list views. Public fields
 * carry XmlSerializer attributes, so each one is written as an XML element or array. The
 * constructor sets defaults, which remain for any element the loaded XML leaves out.
 */
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Principal;
using TalmeTix.OnTime.DataLayer;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.Settings
{
	public class MainWindowSettings: GenericWindowSettings
	{
		#region constructor

			/// <summary>
			/// XmlSerializer needs this parameterless constructor and runs it before reading
			/// elements, so any missing element keeps these values.
			/// </summary>
			public MainWindowSettings()
			{
				this.SizeWidth = 770;
				this.SizeHeight = 500;
				this.TreeViewSizeWidth = 175;
				this.DefectListViewHeight = 150;
				this.DefectDetailsGroupBoxHeight = 200;
				this.FeatureListViewHeight = 150;
				this.FeatureDetailsGroupBoxHeight = 200;
				// Creating all four column settings objects means callers need no null check on
				// them, though their arrays start out null.
				this.DefectsListViewColumnSettings = new ListViewColumnSettings();
				this.DefectAttachmentsListViewColumnSettings = new ListViewColumnSettings();
				this.FeaturesListViewColumnSettings = new ListViewColumnSettings();
				this.FeatureAttachmentsListViewColumnSettings = new ListViewColumnSettings();
				this.ProjectTreeViewState = "";
			}

		#endregion

		#region public properties

			/// <summary>
			/// Location gets no default here, so both coordinates start at 0.
			/// </summary>
			[XmlElement]
			public int LocationX;

			[XmlElement]
			public int LocationY;

			[XmlElement]
			public int TreeViewSizeWidth;

			[XmlElement]
			public int DefectListViewHeight;

			[XmlElement]
			public int DefectDetailsGroupBoxHeight;

			/// <summary>
			/// Both sort strings have no default and stay null until they are assigned.
			/// </summary>
			[XmlElement]
			public string DefectsSortString;

			[XmlElement]
			public string FeaturesSortString;

			[XmlElement]
			public int FeatureListViewHeight;

			[XmlElement]
			public int FeatureDetailsGroupBoxHeight;

			[XmlElement]
			public bool DefectsFilterToggle;

			[XmlElement]
			public bool FeaturesFilterToggle;

			[XmlElement]
			public int MainTabSelectedIndex;

			[XmlElement]
			public int DefectsTabSelectedIndex;

			[XmlElement]
			public int FeaturesTabSelectedIndex;

			[XmlElement]
			public string ProjectTreeViewState;

			[XmlElement]
			public ListViewColumnSettings DefectsListViewColumnSettings;

			[XmlElement]
			public ListViewColumnSettings DefectAttachmentsListViewColumnSettings;
					
			[XmlElement]
			public ListViewColumnSettings FeaturesListViewColumnSettings;

			[XmlElement]
			public ListViewColumnSettings FeatureAttachmentsListViewColumnSettings;
		#endregion
	}

	/// <summary>
	/// Stores one list view's column widths and column order as integer arrays, each serialized as
	/// an XML array and null until set.
	/// </summary>
	public class ListViewColumnSettings
	{
		#region constructor

			public ListViewColumnSettings()
			{
			}

		#endregion

		#region public properties

			[XmlArray]
			public int[] ColumnWidthArray;

			[XmlArray]
			public int[] ColumnOrderArray;

		#endregion
	}
}
