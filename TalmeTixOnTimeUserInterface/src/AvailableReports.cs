namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// The reports ReportsForm previews.
	/// </summary>
	public enum AvailableReports
	{
		DefectDetails,
		DefectList,
		FeatureDetails,
		FeatureList,
		ProjectSummary
	}
}
