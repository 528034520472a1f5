namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// The project summary report (the totals of each project, Projects.GetProjectSummary);
	/// CachedProjectSummaryReport creates it.
	/// </summary>
	public class ProjectSummaryReport : CrystalDecisions.CrystalReports.Engine.ReportDocument
	{
	}
}
