/*
 * Turns stored filter conditions into SQL WHERE fragments and readable text, and loads and saves
 * them through stored procedures. A FilterCondition holds only ids and raw values. On every call,
 * GetSqlFilterString and GetDisplayString look up the linked FilterableColumn and FilterOperator
 * in the database, then pick a format from the column type and the operator. Numeric and id-list
 * values are checked before they go into the SQL text, and a failed check stops the build with a
 * FormatException. FilterConditions maps rows to FilterCondition objects and sends all ten fields
 * on insert and update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;
using System.Collections;
using System.Globalization;
using System.Text;

namespace TalmeTix.OnTime.DataLayer
{
	#region FilterCondition object Class
	/// <summary>
	/// Summary description for FilterCondition.
	/// </summary>
	public class FilterCondition
	{
		public int			FilterConditionId;
		public int			FilterId;
		/// <summary>
		/// GetFilterableColumn and GetFilterOperator resolve these two ids. An id with no matching
		/// row makes both string builders throw NullReferenceException.
		/// </summary>
		public int			FilterableColumnId;
		public int			FilterOperatorId;
		/// <summary>
		/// FilterValue2 is read only for between ranges and as the second value of a within-last
		/// date condition.
		/// </summary>
		public string		FilterValue1;
		public string		FilterValue2;
		/// <summary>
		/// OpenParenthesis, CloseParenthesis, ConditionOrder and IsAnd are only carried to and from
		/// the database here, and GetSqlFilterString does not put them in its fragment.
		/// </summary>
		public string		OpenParenthesis;
		public string		CloseParenthesis;
		public int			ConditionOrder;
		public bool			IsAnd;

		/// <summary>
		/// constructor for the class
		/// </summary>
		public FilterCondition()
		{
			// The string fields start empty rather than null, so a new condition can be
			// concatenated and bound as parameters without null checks.
			this.FilterValue1		= "";
			this.FilterValue2		= "";
			this.OpenParenthesis		= "";
			this.CloseParenthesis	= "";
		}

		#region Utility Methods
		/// <summary>
		/// Returns the Filterable Column object associated with the filter condition.
		/// </summary>
		/// <returns>the Filterable Column object associated with the filter condition.</returns>
		public FilterableColumn GetFilterableColumn()
		{
			// Each call creates a new data object and makes a database call, and returns null when
			// the id has no row.
			FilterableColumns filterableColumns = new FilterableColumns();
			return filterableColumns.GetByFilterableColumnId(this.FilterableColumnId);
		}

		/// <summary>
		/// Returns the Filter Operator object associated with the filter condition.
		/// </summary>
		/// <returns>the Filter Operator object associated with the filter condition.</returns>
		public FilterOperator GetFilterOperator()
		{
			FilterOperators filterOperators = new FilterOperators();
			return filterOperators.GetByFilterOperatorId(this.FilterOperatorId);
		}

		/// <summary>
		/// Returns the portion of a sql where clause represented by this filter condition.
		/// </summary>
		/// <returns></returns>
		public string GetSqlFilterString()
		{
			FilterableColumn filterableColumn = GetFilterableColumn();
			FilterOperator filterOperator = GetFilterOperator();
			string sqlFilterString = "";
			// A column type not handled by the cases below leaves the result as the empty string.
			switch(filterableColumn.ColumnType)
			{
				case ColumnTypes.IntColumn:
				case ColumnTypes.DoubleColumn:
				case ColumnTypes.BooleanColumn:
					// Boolean values go through the same numeric check, so they must be numbers
					// such as 0 or 1 rather than words like true.
					if(filterOperator.Operator == Operators.Between)
					{
						// Between becomes two inclusive comparisons. For example, field "Estimate"
						// with values "2" and "5" gives "Estimate >= 2 and Estimate <= 5".
						sqlFilterString = filterableColumn.DatabaseField + " >= " + NumericSqlValue(this.FilterValue1) + " and " + filterableColumn.DatabaseField + " <= " + NumericSqlValue(this.FilterValue2);
					}
					else
					{
						// Any other operator constant is inserted as written, so ">" with "2.5"
						// gives "Estimate > 2.5". NumericSqlValue returns the caller's text, not a
						// reformatted number.
						sqlFilterString = filterableColumn.DatabaseField + " " + filterOperator.Operator + " " + NumericSqlValue(this.FilterValue1);
					}
					break;
				case ColumnTypes.StringColumn:
					// The value goes through DataTools.PrepareSqlString and is wrapped in single
					// quotes. No wildcards are added, so a like condition uses only what the
					// stored value holds.
					sqlFilterString = filterableColumn.DatabaseField + " " + filterOperator.Operator + " '" + DataTools.PrepareSqlString(this.FilterValue1) + "'";
					break;
				case ColumnTypes.ListColumn:
				case ColumnTypes.UserColumn:
					// The list is validated first. Then every occurrence of the placeholder id's
					// text is replaced with the current principal's identity name, so a stored
					// "3,7" gives for example "AssignedToId in (3,7)".
					sqlFilterString = filterableColumn.DatabaseField + " " + filterOperator.Operator + " (" + IntegerListSqlValue(this.FilterValue1).Replace(User.CurrentUserPlaceHolderId.ToString(), System.Threading.Thread.CurrentPrincipal.Identity.Name) + ")";
					break;
				case ColumnTypes.DateColumn:
					switch(filterOperator.Operator)
					{
						case Operators.IsWithin:
							DateTime startDate;
							DateTime endDate;
							// IsWithin yields a range whose start is included and whose end is
							// excluded, taken from the within-date key held in FilterValue1.
							WithinDateOperators.GetDates(this.FilterValue1, out startDate, out endDate);
							sqlFilterString = filterableColumn.DatabaseField + " >= '" + startDate.ToString("MM-dd-yyyy") + "' and " + filterableColumn.DatabaseField + " < '" + endDate.ToString("MM-dd-yyyy") + "'";
							break;
						case Operators.IsWithinLast:
							// WithinLastDateOperators.GetStartDate computes the lower bound from
							// FilterValue1 and FilterValue2. This case has no upper bound.
							sqlFilterString = filterableColumn.DatabaseField + " >= '" + WithinLastDateOperators.GetStartDate(this.FilterValue1, this.FilterValue2).ToString("MM-dd-yyyy") + "'";
							break;
						case Operators.Between:
							// DateTime.Parse reads the stored values with the current culture and
							// throws FormatException on unreadable text. Both ends are rewritten
							// as MM-dd-yyyy and compared inclusively.
							sqlFilterString = filterableColumn.DatabaseField + " >= '" + DateTime.Parse(this.FilterValue1).ToString("MM-dd-yyyy") + "' and " + filterableColumn.DatabaseField + " <= '" + DateTime.Parse(this.FilterValue2).ToString("MM-dd-yyyy") + "'";
							break;
						default:
							sqlFilterString = filterableColumn.DatabaseField + " " + filterOperator.Operator + " '" + DateTime.Parse(this.FilterValue1).ToString("MM-dd-yyyy") + "'";
							break;
					}
					break;
			}
			return sqlFilterString;
		}

		/// <summary>
		/// Returns the given value if it is a number, otherwise throws a FormatException.
		/// </summary>
		private static string NumericSqlValue(string value)
		{
			double number;
			// The check accepts what NumberStyles.Float allows under the invariant culture, such
			// as " -3.5" or "1e3". It rejects null, text, NaN and infinities. "1,000" fails
			// because thousands separators are not allowed.
			if(value == null || !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) || double.IsNaN(number) || double.IsInfinity(number))
			{
				throw new FormatException("Filter value is not a number.");
			}
			// The original text is returned, including any surrounding spaces, rather than the
			// parsed double.
			return value;
		}

		/// <summary>
		/// Returns the given value if it is a comma separated list of integers, otherwise throws a FormatException.
		/// </summary>
		private static string IntegerListSqlValue(string value)
		{
			if(value == null)
			{
				throw new FormatException("Filter value is not a list of integers.");
			}
			// An empty string splits into one empty item and fails, and so does a trailing comma:
			// "3,7," is rejected. "3, 7" passes because NumberStyles.Integer allows white space
			// around each item.
			foreach(string item in value.Split(','))
			{
				int number;
				if(!int.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				{
					throw new FormatException("Filter value is not a list of integers.");
				}
			}
			return value;
		}

		/// <summary>
		/// Returns a user readable display string for the current condition.
		/// </summary>
		/// <returns>a user readable display string for the current condition.</returns>
		public string GetDisplayString()
		{
			// ResourceManager.GetString returns null for a name it cannot find, and null
			// concatenates as nothing. An unknown key leaves a gap in the text instead of
			// throwing.
			System.Resources.ResourceManager resourceManager = DataTools.GetResourceManager();
			FilterableColumn filterableColumn = GetFilterableColumn();
			FilterOperator filterOperator = GetFilterOperator();
			string displayString = "";
			switch(filterableColumn.ColumnType)
			{
				case ColumnTypes.IntColumn:
				case ColumnTypes.DoubleColumn:
				case ColumnTypes.BooleanColumn:
					if(filterOperator.Operator == Operators.Between)
					{
						displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString(filterOperator.ResourceName) + " " + this.FilterValue1 + " " + resourceManager.GetString("and") + " " + this.FilterValue2;
					}
					else
					{
						displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString(filterOperator.ResourceName) + " " + this.FilterValue1;
					}
					break;
				case ColumnTypes.StringColumn:
					displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString(filterOperator.ResourceName) + " '" + this.FilterValue1 + "'";
					break;
				case ColumnTypes.ListColumn:
				case ColumnTypes.UserColumn:
					displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString(filterOperator.ResourceName) + " (" + this.GetListItems(filterableColumn.ListDisplayColumn, filterableColumn.ListSelectSproc, filterableColumn.ListValueColumn, FilterValue1) + ")";
					break;
				case ColumnTypes.DateColumn:
					switch(filterOperator.Operator)
					{
						case Operators.IsWithin:
							// The within-date key stored in FilterValue1 doubles as a resource
							// name, matching the ResourceName column built by
							// WithinDateOperators.GetOperators.
							displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString(filterOperator.ResourceName) + " " + resourceManager.GetString(this.FilterValue1);
							break;
						case Operators.IsWithinLast:
							// The amount in FilterValue1 is shown as stored, while FilterValue2 is
							// looked up as a resource name.
							displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString(filterOperator.ResourceName) + " " + this.FilterValue1 + " " + resourceManager.GetString(this.FilterValue2);
							break;
						case Operators.Between:
							displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString("is") + " " + resourceManager.GetString(filterOperator.ResourceName) + " " + this.FilterValue1 + " " + resourceManager.GetString("and") + " " + this.FilterValue2;
							break;
						default:
							displayString = resourceManager.GetString(filterableColumn.ResourceName) + " " + resourceManager.GetString("is") + " " + resourceManager.GetString(filterOperator.ResourceName) + " " + this.FilterValue1;
							break;
					}
					break;
			}
			return displayString;
		}

		/// <summary>
		/// Returns a comma separated String of grid items.
		/// </summary>
		/// <returns>a comma separated String of grid items.</returns>
		public string GetListItems(string listDisplayColumn, string listSelectSproc, string listValueColumn, string FilterItems)
		{
			StringBuilder items	= new StringBuilder();

			// The whole list comes from the column's select procedure, and the filtering below
			// happens in memory.
			DataSet listItems = SqlHelper.ExecuteDataset(DataTools.GetConnectionString(), CommandType.StoredProcedure, listSelectSproc);
			// if we're dealing with a UserColumn, add the "Current User" row
			if(FilterItems.IndexOf(User.CurrentUserPlaceHolderId.ToString())>=0)
			{
				items.Append(DataTools.GetResourceManager().GetString("currentUser"));
			}

			// DataTable.Select with an in expression returns the matching rows in table order, not
			// in FilterItems order. With display values "A" and "B" after the label, the result
			// reads "label, A, B".
			foreach(DataRow listItem in listItems.Tables[0].Select(listValueColumn + " in (" + FilterItems + ")"))
			{
				if(items.Length > 0)
				{
					items.Append(", ");
				}
				items.Append(listItem[listDisplayColumn]);
			}
			return items.ToString();
		}
		#endregion Utility Methods
	}
	#endregion

	/// <summary>
	/// Summary description for FilterConditions.
	/// </summary>
	public class FilterConditions : BaseDataClass
	{
		/// <summary>
		/// Constructor for the class.
		/// </summary>
		public FilterConditions()
		{
			// SelectSPName, InsertSPName and UpdateSPName are called directly below, and
			// IdFieldName names the "@FilterConditionId" parameter.
			this.SelectSPName		= "spS_FilterConditions";
			this.DeleteSPName		= "spD_FilterConditions";
			this.InsertSPName		= "spI_FilterConditions";
			this.UpdateSPName		= "spU_FilterConditions";
			this.IdFieldName		= "FilterConditionId";
		}

		#region Get Methods
		/// <summary>
		/// Returns a FilterCondition based on its FilterConditionId
		/// </summary>
		/// <param name="filterConditionId">int representing the FilterConditionId of the FilterCondition you want returned</param>
		/// <returns>if record is found, returns a FilterCondition, otherwise null</returns>
		public FilterCondition GetByFilterConditionId(int filterConditionId)
		{
			DataSet filterConditionDataSet = GetById(filterConditionId);
			if(filterConditionDataSet.Tables[0].Rows.Count == 1)
			{
				return FilterConditionFromDataRow(filterConditionDataSet.Tables[0].Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// Returns all FilterConditions associated with a specific FilterId.
		/// </summary>
		/// <returns>all FilterConditions associated with a specific FilterId.</returns>
		public DataSet GetByFilterId(int filterId)
		{
			SqlParameter[] selectParameters = new SqlParameter[1];
			// The same select procedure is called with only @FilterId, and returns every condition
			// of one filter.
			selectParameters[0] = new SqlParameter("@FilterId",					filterId);	

			return SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, SelectSPName, selectParameters);
		}

		/// <summary>
		/// Returns an ArrayList of FilterConditions associated with a specific FilterId.
		/// </summary>
		/// <param name="filterId">FilterId of the FilterConditions to retrieve.</param>
		/// <returns></returns>
		public ArrayList GetCollectionByFilterId(int filterId)
		{
			DataSet filterConditions = GetByFilterId(filterId);
			
			ArrayList filterConditionCollection = new ArrayList();
			// Rows are converted in the order the procedure returns them. No rows gives an empty
			// list, not null.
			foreach(DataRow filterConditionRow in filterConditions.Tables[0].Rows)
			{
				filterConditionCollection.Add(FilterConditionFromDataRow(filterConditionRow));
			}
			return filterConditionCollection;
		}
		#endregion
		#region Save Methods
		/// <summary>
		/// adds a FilterCondition to the database
		/// </summary>
		/// <param name="filterCondition">the FilterCondition to add</param>
		/// <returns>the Parameter's FilterConditionId</returns>
		public int AddFilterCondition(FilterCondition filterCondition)
		{
			SqlParameter[] insertParameters = new SqlParameter[10];
			insertParameters[0] = new SqlParameter("@" + this.IdFieldName,					SqlDbType.Int);
            insertParameters[0].Direction = ParameterDirection.Output;
			insertParameters[1] = new SqlParameter("@FilterId",								filterCondition.FilterId);
			insertParameters[2] = new SqlParameter("@FilterableColumnId",					filterCondition.FilterableColumnId);	
			insertParameters[3] = new SqlParameter("@FilterOperatorId",						filterCondition.FilterOperatorId);
			insertParameters[4] = new SqlParameter("@FilterValue1",							filterCondition.FilterValue1);	
			insertParameters[5] = new SqlParameter("@FilterValue2",							filterCondition.FilterValue2);	
			insertParameters[6] = new SqlParameter("@OpenParenthesis",						filterCondition.OpenParenthesis);	
			insertParameters[7] = new SqlParameter("@CloseParenthesis",						filterCondition.CloseParenthesis);	
			insertParameters[8] = new SqlParameter("@ConditionOrder",						filterCondition.ConditionOrder);	
			insertParameters[9] = new SqlParameter("@IsAnd",								filterCondition.IsAnd);	

			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, this.InsertSPName, insertParameters);

			// Convert.ToInt32 turns the output value into the returned id. The caller's
			// FilterConditionId field is not updated.
			return Convert.ToInt32(insertParameters[0].Value);
		}

		/// <summary>
		/// Updates the FilterConditions to the database
		/// </summary>
		/// <param name="filterCondition">the FilterCondition to save</param>
		public void UpdateFilterCondition(FilterCondition filterCondition)
		{
			SqlParameter[] updateParameters = new SqlParameter[10];
			updateParameters[0] = new SqlParameter("@" + this.IdFieldName,					filterCondition.FilterConditionId);
			updateParameters[1] = new SqlParameter("@FilterId",								filterCondition.FilterId);
			updateParameters[2] = new SqlParameter("@FilterableColumnId",					filterCondition.FilterableColumnId);
			updateParameters[3] = new SqlParameter("@FilterOperatorId",						filterCondition.FilterOperatorId);
			updateParameters[4] = new SqlParameter("@FilterValue1",							filterCondition.FilterValue1);	
			updateParameters[5] = new SqlParameter("@FilterValue2",							filterCondition.FilterValue2);	
			updateParameters[6] = new SqlParameter("@OpenParenthesis",						filterCondition.OpenParenthesis);	
			updateParameters[7] = new SqlParameter("@CloseParenthesis",						filterCondition.CloseParenthesis);	
			updateParameters[8] = new SqlParameter("@ConditionOrder",						filterCondition.ConditionOrder);
			updateParameters[9] = new SqlParameter("@IsAnd",								filterCondition.IsAnd);	


			// The affected-row count is not checked, so an id that matches no row raises no error.
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, this.UpdateSPName, updateParameters);
		}
		#endregion

		#region Utility Methods
		/// <summary>
		/// Returns a FilterCondition object from a given DataRow
		/// </summary>
		/// <param name="filterConditionRow">a DataRow containing the necessary data</param>
		/// <returns>a FilterCondition object</returns>
		private FilterCondition FilterConditionFromDataRow(DataRow filterConditionRow)
		{
			FilterCondition filterCondition			= new FilterCondition();
			// Each cast needs a non-NULL column of the matching type. A NULL in any of them, the
			// string columns included, throws InvalidCastException.
			filterCondition.FilterConditionId		= (int)filterConditionRow["FilterConditionId"];
			filterCondition.FilterId				= (int)filterConditionRow["FilterId"];
			filterCondition.FilterableColumnId		= (int)filterConditionRow["FilterableColumnId"];
			filterCondition.FilterOperatorId		= (int)filterConditionRow["FilterOperatorId"];
			filterCondition.FilterValue1			= (string)filterConditionRow["FilterValue1"];
			filterCondition.FilterValue2			= (string)filterConditionRow["FilterValue2"];
			filterCondition.OpenParenthesis			= (string)filterConditionRow["OpenParenthesis"];
			filterCondition.CloseParenthesis		= (string)filterConditionRow["CloseParenthesis"];
			filterCondition.ConditionOrder			= (int)filterConditionRow["ConditionOrder"];
			filterCondition.IsAnd					= (bool)filterConditionRow["IsAnd"];
			return filterCondition;
		}
		#endregion Utility Methods
	}
}
