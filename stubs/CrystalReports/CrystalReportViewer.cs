// Stands in for the report viewer control of the Crystal Reports runtime
// (CrystalDecisions.Windows.Forms): shows the report's title and its rows plainly, one list row
// per data row and one column per field.
namespace CrystalDecisions.Windows.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Windows.Forms;
	using CrystalDecisions.CrystalReports.Engine;

	public class CrystalReportViewer : UserControl
	{
		private Label titleLabel = new Label();
		private ListView rowsListView = new ListView();
		private RichTextBox rtfText = new RichTextBox();

		public CrystalReportViewer()
		{
			titleLabel.Dock = DockStyle.Top;
			titleLabel.Height = 32;
			titleLabel.Font = new System.Drawing.Font(Font.FontFamily, 14);
			rowsListView.Dock = DockStyle.Fill;
			rowsListView.View = View.Details;
			rowsListView.FullRowSelect = true;
			rowsListView.GridLines = true;
			Controls.Add(rowsListView);
			Controls.Add(titleLabel);
		}

		/// <summary>
		/// The ReportDocument to show.
		/// </summary>
		public object ReportSource
		{
			set
			{
				ReportDocument report = (ReportDocument)value;
				titleLabel.Text = report.SummaryInfo.ReportTitle;
				rowsListView.Columns.Clear();
				rowsListView.Items.Clear();
				List<DataColumn> columns = new List<DataColumn>();
				foreach (DataColumn column in report.DataSource.Columns)
				{
					// Binary fields (row versions) are not printable.
					if (column.DataType != typeof(byte[]))
					{
						columns.Add(column);
						rowsListView.Columns.Add(column.ColumnName, 100);
					}
				}
				foreach (DataRow row in report.DataSource.Rows)
				{
					rowsListView.Items.Add(new ListViewItem(columns.ConvertAll(c => FieldText(row[c])).ToArray()));
				}
			}
		}

		// Dates print as dates and SQL Server's least date ("no date") as blank, RTF as its text.
		private string FieldText(object value)
		{
			if (value is DateTime)
				return (DateTime)value == SqlDateTime.MinValue.Value ? "" : ((DateTime)value).ToShortDateString();
			string text = value.ToString();
			if (text.StartsWith(@"{\rtf"))
			{
				rtfText.Rtf = text;
				text = rtfText.Text;
			}
			return text;
		}
	}
}
