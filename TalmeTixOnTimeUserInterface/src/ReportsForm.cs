namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Previews a report of the rows the main window's filter and sort select.
	/// </summary>
	public class ReportsForm : System.Windows.Forms.Form
	{
		private CrystalDecisions.Windows.Forms.CrystalReportViewer reportViewer;

		private static readonly string[] reportTitles = {"Defect Details", "Defect List", "Feature Details", "Feature List", "Project Summary"};
		private AvailableReports reportType;
		private string filterString;
		private string sortString;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ReportsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public AvailableReports ReportType
		{
			set{reportType = value;}
		}
		/// <summary>
		/// DataTable.Select filter of the rows to report; null or empty reports every row.
		/// </summary>
		public string FilterString
		{
			set{filterString = value;}
		}
		public string SortString
		{
			set{sortString = value;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.reportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
			this.SuspendLayout();
			// 
			// reportViewer
			// 
			this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.reportViewer.Name = "reportViewer";
			this.reportViewer.TabIndex = 0;
			// 
			// ReportsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.Controls.Add(this.reportViewer);
			this.Name = "ReportsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Report Preview";
			this.Load += new System.EventHandler(this.ReportsForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ReportsForm_Load(object sender, System.EventArgs e)
		{
			ReportDocument report = new ReportDocument();
			DataSet data;
			// The list reports keep their main columns, the details reports every field.
			string[] columns = null;
			switch (reportType)
			{
				case AvailableReports.DefectList:
					columns = new string[] {"DefectId", "ProjectName", "Name", "ReportedByName", "AssignedToName", "Severity", "Status", "Priority", "DateFound", "DateFixed"};
					goto case AvailableReports.DefectDetails;
				case AvailableReports.DefectDetails:
					data = new Defects().GetAllDefectsWithNames();
					break;
				case AvailableReports.FeatureList:
					columns = new string[] {"FeatureId", "ProjectName", "Name", "RequestedByName", "AssignedToName", "Status", "Priority", "PercentComplete", "DueDate"};
					goto case AvailableReports.FeatureDetails;
				case AvailableReports.FeatureDetails:
					data = new Features().GetAllFeaturesWithNames();
					break;
				default:
					report = new ProjectSummaryReport();
					data = new Projects().GetProjectSummary();
					// By name, as the procedure orders them: Mono's Select without a sort orders by the filter's column.
					sortString = "[ProjectName]";
					break;
			}
			DataTable table = DataTools.CopySubTable(data.Tables[0], filterString, sortString);
			report.SetDataSource(columns == null ? table : table.DefaultView.ToTable(false, columns));
			report.SummaryInfo.ReportTitle = reportTitles[(int)reportType];
			reportViewer.ReportSource = report;
		}
	}
}
