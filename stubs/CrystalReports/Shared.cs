// Stands in for the shared types of the Crystal Reports runtime (CrystalDecisions.Shared) that
// CachedProjectSummaryReport names.
namespace CrystalDecisions.Shared
{
	public class ExportOptions
	{
	}

	public class RequestContext
	{
	}
}
