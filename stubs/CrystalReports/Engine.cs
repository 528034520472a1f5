// Stands in for the report document of the Crystal Reports runtime
// (CrystalDecisions.CrystalReports.Engine): a report is its title and the rows it is given.
namespace CrystalDecisions.CrystalReports.Engine
{
	using System.ComponentModel;
	using System.Data;

	/// <summary>
	/// A report; the viewer shows its title and its data source, a column per field.
	/// </summary>
	public class ReportDocument : Component
	{
		internal DataTable DataSource;
		private SummaryInfo summaryInfo = new SummaryInfo();

		public SummaryInfo SummaryInfo
		{
			get { return summaryInfo; }
		}

		public void SetDataSource(DataTable dataTable)
		{
			DataSource = dataTable;
		}
	}

	/// <summary>
	/// The report's summary fields; only the title is used.
	/// </summary>
	public class SummaryInfo
	{
		public string ReportTitle;
	}
}
