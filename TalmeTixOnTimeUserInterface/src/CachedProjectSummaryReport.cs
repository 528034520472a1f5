/*
 * Supplies ProjectSummaryReport to Crystal Reports caching: it reports itself cacheable with a
 * fixed timeout, declines shared logon info, builds a fresh report on each CreateReport call and
 * returns no custom cache key.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.ComponentModel;
	using System.Drawing;

	using CrystalDecisions.ReportSource;
	using CrystalDecisions.Shared;

	[ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedProjectSummaryReport : Component, ICachedReport
	{
		public CachedProjectSummaryReport()
		{
		}

		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			// The setter ignores its value, so the property always reads true.
			set
			{
			}
		}

		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public virtual TimeSpan CacheTimeOut
		{
			get
			{
				return CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{
			}
		}

		public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
		{
			ProjectSummaryReport report = new ProjectSummaryReport();
			// The new report gets this component's Site.
			report.Site = this.Site;
			return report;
		}

		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			string key = null;

			return key;
		}
	}
}
