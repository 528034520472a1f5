/*
 * Holds one user's preferences as a tree of plain objects that XmlSerializer turns into a single
 * XML string and back. Serialize writes the whole UserSettings graph through a StringWriter.
 * DeSerialize reads it back with a StringReader and casts the result. Constructors set the
 * defaults, and XmlSerializer runs a type's parameterless constructor before it fills in elements,
 * so anything missing from the stored XML keeps its constructor default.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using TalmeTix.Common.Utilities;

namespace TalmeTix.OnTime.Settings
{
	public class UserSettings
	{
		[XmlElement()]
		public DefectFilterSettings DefectFilterSettings;
		[XmlElement()]
		public FeatureFilterSettings FeatureFilterSettings;
		[XmlElement()]
		public WindowSettings WindowSettings;
		[XmlElement()]
		public WebSettings WebSettings;
		[XmlElement()]
		public DefaultSettings DefaultSettings;
        [XmlElement()]
        public AppearanceSettings AppearanceSettings;
        [XmlElement()]
        public bool ShowInactiveProjects;

		public UserSettings()
		{
			// Every nested object is created up front, so none is null, whether the instance is
			// new or comes from XML that omits a section.
			this.DefectFilterSettings = new DefectFilterSettings();
			this.FeatureFilterSettings = new FeatureFilterSettings();
			this.WindowSettings = new WindowSettings();
			this.WebSettings = new WebSettings();
			this.DefaultSettings = new DefaultSettings();
            this.AppearanceSettings = new AppearanceSettings();
            this.ShowInactiveProjects = true;
		}

		public string Serialize()
		{
			// Serializer
			XmlSerializer s = new XmlSerializer(typeof(UserSettings));
			StringWriter sw = new StringWriter();
			// Written through a StringWriter, the XML declaration names UTF-16 encoding; Users
			// stores the resulting string in the SettingsXml column.
			s.Serialize(sw, this);

			return sw.ToString();
		}
		
		public static UserSettings DeSerialize(string xmlString)
		{
			// Serializer
			XmlSerializer s = new XmlSerializer(typeof(UserSettings));
			StringReader sr = new StringReader(xmlString);
			// Malformed XML makes Deserialize throw InvalidOperationException rather than return
			// null.
			return (UserSettings) s.Deserialize(sr);
		}
	}

	public class WebSettings
	{
		/// <summary>
		/// Grid layouts are kept here as plain strings, not as the DefectGridSettings or
		/// ColumnSettings objects below.
		/// </summary>
		[XmlElement()]
		public string DefectGridSettings;
		[XmlElement()]
		public string FeatureGridSettings;
		[XmlElement()]
		public string UserGridSettings;
        [XmlElement()]
        public string SelectedTab;
		[XmlElement()]
		public string DefectSearchString;
		[XmlElement()]
		public string DefectSortString;
		[XmlElement()]
		public string FeatureSearchString;
		[XmlElement()]
		public string FeatureSortString;
		[XmlElement()]
		public int SelectedProjectId;
		[XmlElement()]
		public bool ApplyDefectFilter;
		[XmlElement()]
		public bool ApplyFeatureFilter;
		[XmlElement()]
		public int PageSize;
		[XmlElement()]
		public int CurrentDefectPage;
		[XmlElement()]
		public int CurrentFeaturePage;
		[XmlElement()]
		public int CurrentProject;

		public WebSettings()
		{
            DefectGridSettings = "";
            FeatureGridSettings = "";
            UserGridSettings = "";
            SelectedTab = "Defects";
			DefectSearchString = "";
			DefectSortString = "";
			FeatureSearchString = "";
			FeatureSortString = "";
			SelectedProjectId = 0;
			ApplyDefectFilter = false;
			ApplyFeatureFilter = false;
			CurrentDefectPage = 0;
			CurrentFeaturePage = 0;
			CurrentProject = 0;
			PageSize = 10;
		}
	}

	public class DataGridSettings
	{
		[XmlElement()]
		public ColumnSettings[] ColumnSettings;

		public DataGridSettings(int columns)
		{
			// Allocates the array only; every slot stays null until a ColumnSettings is assigned
			// to it.
			ColumnSettings = new ColumnSettings[columns];
		}
	}

	public class DefectGridSettings
	{
		[XmlElement()]
		public ColumnSettings IdColumn;
		[XmlElement()]
		public ColumnSettings NameColumn;
		[XmlElement()]
		public ColumnSettings StatusColumn;

		public DefectGridSettings()
		{
			// The arguments are visibility, order and size: the id column is visible, first and 50
			// wide.
			IdColumn = new ColumnSettings(true, 1, 50);
			NameColumn = new ColumnSettings(true, 2, 300);
			StatusColumn = new ColumnSettings(true, 3, 100);
		}
	}
	
	public class ColumnSettings
	{
		/// <summary>
		/// These three fields become attributes on the column's XML element rather than child
		/// elements.
		/// </summary>
		[XmlAttribute()]
		public bool IsVisible;
		[XmlAttribute()]
		public int Order;
		[XmlAttribute()]
		public int Size;

		public ColumnSettings(bool visible, int order, int size)
		{
			IsVisible = visible;
			Order = order;
			Size = size;
		}
	}

	public class DefectFilterSettings
	{
		[XmlElement()]
		public int SelectedFilterId;
		[XmlElement()]
		public int AssignedToId;
		[XmlElement()]
		public int ReportedById;
		[XmlElement()]
		public string DateFoundFilter;
		[XmlElement()]
		public DateTime DateFoundFrom;
		[XmlElement()]
		public DateTime DateFoundTo;
		[XmlElement()]
		public string DateFixedFilter;
		[XmlElement()]
		public DateTime DateFixedFrom;
		[XmlElement()]
		public DateTime DateFixedTo;
		[XmlElement()]
		public int SeverityTypeId;
		[XmlElement()]
		public string StatusFilter;
		[XmlElement()]
		public int StatusTypeId;
		[XmlElement()]
		public int PriorityTypeId;
		[XmlElement()]
		public string BuildNumber;
		[XmlElement()]
		public string FixBuildNumber;

		public DefectFilterSettings()
		{
			// Filter strings start as "[Any]", while the date ranges start at the moment the
			// object is built. So deserialized XML that lacks a date keeps the time it was loaded.
			DateFoundFilter = "[Any]";
			DateFoundFrom = DateTime.Now;
			DateFoundTo = DateTime.Now;
			DateFixedFilter = "[Any]";
			DateFixedFrom = DateTime.Now;
			DateFixedTo = DateTime.Now;
            StatusFilter = "[Any]";
		}
	}

	public class FeatureFilterSettings
	{
		[XmlElement()]
		public int SelectedFilterId;
		[XmlElement()]
		public int AssignedToId;
		[XmlElement()]
		public int RequestedById;
		[XmlElement()]
		public string CompletionDateFilter;
		[XmlElement()]
		public DateTime CompletionDateFrom;
		[XmlElement()]
		public DateTime CompletionDateTo;
		[XmlElement()]
		public string StartDateFilter;
		[XmlElement()]
		public DateTime StartDateFrom;
		[XmlElement()]
		public DateTime StartDateTo;
		[XmlElement()]
		public string DueDateFilter;
		[XmlElement()]
		public DateTime DueDateFrom;
		[XmlElement()]
		public DateTime DueDateTo;
		[XmlElement()]
		public string DurationFilter;
		[XmlElement()]
		public float DurationFrom;
		[XmlElement()]
		public float DurationTo;
		[XmlElement()]
		public int DurationFromUnitTypeId;
		[XmlElement()]
		public int DurationToUnitTypeId;
		[XmlElement()]
		public string PercentCompleteFilter;
		/// <summary>
		/// Stored as a byte, so values are limited to 0 through 255.
		/// </summary>
		[XmlElement()]
		public byte PercentCompleteFrom;
		[XmlElement()]
		public byte PercentCompleteTo;
		[XmlElement()]
		public string StatusFilter;
		[XmlElement()]
		public int StatusTypeId;
		[XmlElement()]
		public int PriorityTypeId;
		[XmlElement()]
		public string BuildNumber;

		public FeatureFilterSettings()
		{
			// Unset ids such as AssignedToId and StatusTypeId stay 0, and durations stay 0, while
			// each filter string starts as "[Any]".
			StartDateFilter = "[Any]";
			StartDateFrom = DateTime.Now;
			StartDateTo = DateTime.Now;
			DueDateFilter = "[Any]";
			DueDateFrom = DateTime.Now;
			DueDateTo = DateTime.Now;
			CompletionDateFilter = "[Any]";
			CompletionDateFrom = DateTime.Now;
			CompletionDateTo = DateTime.Now;
            DurationFilter = "[Any]";
			PercentCompleteFilter = "[Any]";
            StatusFilter = "[Any]";
		}
	}

	public class DefaultSettings
	{
		[XmlElement()]
		public int StatusTypeId;
		[XmlElement()]
		public int PriorityTypeId;
		[XmlElement()]
		public int SeverityTypeId;
		[XmlElement()]
		public string BuildNumber;
		[XmlElement()]
        public DefectContacts DefaultDefectEmailContact;
		[XmlElement()]
        public FeatureContacts DefaultFeatureEmailContact;

		public DefaultSettings()
		{
            BuildNumber = "";
            // Only the defect contact gets an explicit default; the feature contact keeps its
            // type's default value.
            DefaultDefectEmailContact = DefectContacts.AssignedTo;
		}
	}

    public class AppearanceSettings
    {
        [XmlElement()]
        public string ProjectTreeFont;
        [XmlElement()]
        public string DefectListFont;
        [XmlElement()]
        public string FeatureListFont;

        public AppearanceSettings()
        {
            // Only the string form of the font is stored, so the Font can be disposed as soon as
            // the three strings are made.
            using (Font defaultFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point))
            {
                ProjectTreeFont = Utils.FontToString(defaultFont);
                DefectListFont = Utils.FontToString(defaultFont);
                FeatureListFont = Utils.FontToString(defaultFont);
            }
        }
    }

	public class WindowSettings
	{
		[XmlElement()]
		public MainWindowSettings MainWindow;
		[XmlElement()]
		public GenericWindowSettings DefectAddEdit;
		[XmlElement()]
		public GenericWindowSettings FeatureAddEdit;
		[XmlElement()]
		public GenericWindowSettings UserManagement;

		public WindowSettings()
		{
			// Creating all four window entries lets callers read their sizes without null checks.
			MainWindow = new MainWindowSettings();
			DefectAddEdit = new GenericWindowSettings();
			FeatureAddEdit = new GenericWindowSettings();
			UserManagement = new GenericWindowSettings();
		}
	}

	public class GenericWindowSettings
	{
		[XmlElement()]
		public int SizeWidth;
		[XmlElement()]
		public int SizeHeight;
		
		/// <summary>
		/// Width and height start at 0 until they are set or read from XML.
		/// </summary>
		public GenericWindowSettings()
		{
		}
	}
}
