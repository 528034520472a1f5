using System;
using System.Data;
using System.Data.SqlClient;

using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Static helper class for handling the Within Last date operators (like Days, Weeks, and Months)
	/// </summary>
	public sealed class WithinLastDateOperators
	{
		/// <summary>
		/// The string values double as OperatorId and as resource names, and GetStartDate switches
		/// on them, so changing one breaks both stored filters and UI lookups.
		/// </summary>
		public const string Days = "withinLastDays";
		public const string Weeks = "withinLastWeeks";
		public const string Months = "withinLastMonths";

		/// <summary>
		/// Returns an ADO.NET DataTable containing the Within Last date operators supported
		/// </summary>
		/// <returns></returns>
		public static DataTable GetOperators()
		{
			// Built in memory rather than read from the database, so these operators have no
			// FilterOperatorId row.
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("OperatorId", typeof(string)));
			dt.Columns.Add(new DataColumn("ResourceName", typeof(string)));

			// Each row uses the same constant for OperatorId and ResourceName, so the UI resolves
			// the label through the resource file by the operator key.
			dt.Rows.Add(new string[] { Days, Days });
			dt.Rows.Add(new string[] { Weeks, Weeks });
			dt.Rows.Add(new string[] { Months, Months });

			return dt;
		}

		/// <summary>
		/// Returns the start date for within last based on the value of the withinLastValue supplied
		/// </summary>
		/// <param name="withinLastValue">A number based on the Within Last operator</param>
		/// <returns>The result of the calculation where a day also includes yesterday because it was within the last day</returns>
		public static DateTime GetStartDate(string withinLastValue, string withinLastOperator)
		{
			// An unknown operator yields today with no error. A withinLastValue that is not an
			// integer throws FormatException from int.Parse.
			switch (withinLastOperator)
			{
				case Days:
					// Counts back from midnight today, so "within last 1 day" with today being the
					// 10th starts at the 9th 00:00 and includes all of yesterday.
					return DateTime.Today.AddDays(-int.Parse(withinLastValue));
				case Weeks:
					// Weeks are taken as whole days: a value of 2 moves the start back 14 days.
					return DateTime.Today.AddDays(-7 * int.Parse(withinLastValue));
				case Months:
					// AddMonths clamps to the month's last day, e.g. one month back from March 31
					// gives February 28 or 29.
					return DateTime.Today.AddMonths(-int.Parse(withinLastValue));
				default:
					return DateTime.Today;
			}
		}
	}

	/// <summary>
	/// Maintains the filter operators for filters used in the process model 
	/// </summary>
	public class FilterOperator
	{
		public int FilterOperatorId;
		public ColumnTypes ColumnType;
		public string Operator;
		public string ResourceName;
	}

	/// <summary>
	/// Represents a collection of FilterOperator objects.
	/// </summary>
	public class FilterOperators : BaseDataClass
	{
		/// <summary>
		/// The constructor that initializes the stored procedure names and the filter operator id field name
		/// </summary>
		public FilterOperators()
		{
			SelectSPName = "spS_FilterOperators";
			IdFieldName = "FilterOperatorId";
		}

		/// <summary>
		/// This function returns an object with the filter info retrieved from the database.
		/// </summary>
		/// <param name="filterOperatorId">The ID of the Filter Operator that corresponds to the filter</param>
		public FilterOperator GetByFilterOperatorId(int filterOperatorId)
		{
			DataSet ds = GetById(filterOperatorId);
			// Zero or multiple matches both return null, so callers cannot tell a missing id from
			// a duplicate.
			if (ds.Tables[0].Rows.Count != 1)
				return null;

			return FilterOperatorFromDataRow(ds.Tables[0].Rows[0]);
		}

		/// <summary>
		/// This function returns a DataSet of filter operators by the column type supplied
		/// </summary>
		/// <param name="columnType">The column type for the operators to look for</param>
		public DataSet GetByColumnType(ColumnTypes columnType)
		{
			SqlParameter[] parms = new SqlParameter[1];
			// The same select procedure serves id and column type lookups; which filter applies
			// depends on which parameter is passed.
			parms[0] = new SqlParameter("@ColumnType", (int)columnType);

			return SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, SelectSPName, parms);
		}

		/// <summary>
		/// Used to retrieve a resource name that can be looked up in the resource file using GetString and the resulting string used in the UI
		/// This frees the DataLayer from having to worry about how resource strings are represented to the UI as it handles that using
		/// GetString and the ResourceManager instance that it has created
		/// </summary>
		/// <param name="operatorName">This is the operator itself for which we need the resource name</param>
		/// <param name="columnType">This is the type of field/column that this operator references in case any checks need to be made</param>
		/// <returns></returns>
		public FilterOperator GetByOperator(string operatorName, ColumnTypes columnType)
		{
			DataSet ds = GetByColumnType(columnType);

			try
			{
				// Single quotes are doubled so the operator text stays a literal inside the
				// DataTable.Select expression. A null operator gives an empty literal.
				DataRow row = ds.Tables[0].Select("Operator = '" + (operatorName == null ? null : operatorName.Replace("'", "''")) + "'")[0];
				
				// Select returns an empty array when nothing matches, so indexing [0] throws and
				// the catch below turns that into a null result; row is never null here.
				if (row != null)
					return FilterOperatorFromDataRow(row);
			}
			catch { }

			return null;
		}

		private FilterOperator FilterOperatorFromDataRow(DataRow filterOperatorRow)
		{
			FilterOperator filterOperator = new FilterOperator();

			// Direct casts require the columns to be non-null and of these exact types, otherwise
			// InvalidCastException is thrown.
			filterOperator.FilterOperatorId  = (int)filterOperatorRow["FilterOperatorId"];
			filterOperator.ColumnType        = (ColumnTypes)filterOperatorRow["ColumnType"];
			filterOperator.Operator          = (string)filterOperatorRow["Operator"];
			filterOperator.ResourceName      = (string)filterOperatorRow["ResourceName"];

			return filterOperator;
		}
	}
}
