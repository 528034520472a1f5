// Stands in for the cached-report contract of the Crystal Reports runtime
// (CrystalDecisions.ReportSource) that CachedProjectSummaryReport implements.
namespace CrystalDecisions.ReportSource
{
	using System;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;

	public interface ICachedReport
	{
		bool IsCacheable { get; set; }
		bool ShareDBLogonInfo { get; set; }
		TimeSpan CacheTimeOut { get; set; }
		ReportDocument CreateReport();
		string GetCustomizedCacheKey(RequestContext request);
	}

	public class CachedReportConstants
	{
		public static TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(6);
	}
}
