using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Represents a single filter class.
	/// </summary>
	public class Filter
	{
		public int FilterId;
		public string Name;
		public int UserId;
		public bool Private;
		public FilterTypes FilterType;

		/// <summary>
		/// Conditions are joined in the order the collection returns them, and each condition's own
		/// And/Or flag joins it to the one before; the first condition's flag is ignored.
		/// </summary>
		public string GetSqlFilterString()
		{
			StringBuilder sb = new StringBuilder();
			FilterConditions conditions = new FilterConditions();

			foreach (FilterCondition condition in conditions.GetCollectionByFilterId(this.FilterId))
			{
				// No connective before the first condition, so a filter with no conditions yields
				// an empty string.
				if (sb.Length != 0)
				{
					if (condition.IsAnd)
						sb.Append(" and ");
					else
						sb.Append(" or ");
				}

				// Parentheses are stored per condition as text, so grouping is only balanced if
				// the saved conditions open and close in matching counts.
				sb.Append(condition.OpenParenthesis);
				sb.Append(condition.GetSqlFilterString());
				sb.Append(condition.CloseParenthesis);
			}

			return sb.ToString();
		}

		public string GetDisplayString()
		{
			// Same joining rules as GetSqlFilterString, but with localized connectives for
			// display.
			System.Resources.ResourceManager resMgr = DataTools.GetResourceManager();

			StringBuilder sb = new StringBuilder();
			FilterConditions conditions = new FilterConditions();

			foreach (FilterCondition condition in conditions.GetCollectionByFilterId(this.FilterId))
			{
				if (sb.Length != 0)
				{
					// Spaces are added around the localized word because the resources hold the
					// bare word.
					sb.Append(" ");
					if (condition.IsAnd)
						sb.Append(resMgr.GetString("and"));
					else
						sb.Append(resMgr.GetString("or"));
					sb.Append(" ");
				}

				sb.Append(condition.OpenParenthesis);
				sb.Append(condition.GetDisplayString());
				sb.Append(condition.CloseParenthesis);
			}

			return sb.ToString();
		}

		public bool IsFilterValid()
		{
			// Validity is tested by running the expression through DataTable.Select against the
			// schema of the defect or feature table, so any syntax or unknown column error marks
			// the filter invalid.
			switch (FilterType)
			{
				case FilterTypes.DefectFilter:
					Defects defects = new Defects();
					// Id 0 is only used to fetch the table structure; the check needs columns, not
					// rows.
					DataSet ds = defects.GetById(0);
					try
					{
						// An empty expression passes Select, so a filter with no conditions counts
						// as valid.
						ds.Tables[0].Select(this.GetSqlFilterString());
						return true;
					}
						
					catch
					{
						return false;
					}
				case FilterTypes.FeatureFilter:
					Features features = new Features();
					DataSet fds = features.GetById(0);
					try
					{
						fds.Tables[0].Select(this.GetSqlFilterString());
						return true;
					}

					catch
					{
						return false;
					}
			}
			// Any filter type other than defect or feature is reported invalid.
			return false;
		}
	}

	/// <summary>
	/// Represents a collection of Filter objects.
	/// </summary>
	public class Filters : BaseDataClass
	{
		/// <summary>
		/// The constructor that initializes the stored procedure names and the filter id field name
		/// </summary>
		public Filters()
		{
			// All four queries share spS_Filters; which rows come back depends on the parameters
			// supplied.
			SelectSPName = "spS_Filters";
			DeleteSPName = "spD_Filters";
			InsertSPName = "spI_Filters";
			UpdateSPName = "spU_Filters";
			IdFieldName = "FilterId";
		}

		/// <summary>
		/// This function returns an object with the filter info retrieved from the database.
		/// </summary>
		/// <param name="filterId"></param>
		/// <returns></returns>
		public Filter GetByFilterId(int filterId)
		{
			DataSet ds = base.GetById(filterId);
			// Zero or multiple rows both return null.
			if (ds.Tables[0].Rows.Count != 1)
				return null;

			return FilterFromDataRow(ds.Tables[0].Rows[0]);
		}

		/// <summary>
		/// This function returns a DataSet of filters matching the type supplied
		/// </summary>
		/// <param name="filterType"></param>
		/// <returns></returns>
		public DataSet GetByFilterType(FilterTypes filterType)
		{
			SqlParameter[] parms = new SqlParameter[1];
			parms[0] = new SqlParameter("@FilterType", (int)filterType);

			return SqlHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, this.SelectSPName, parms);
		}

		/// <summary>
		/// This function returns a DataSet of filters owned or used by a user
		/// </summary>
		/// <param name="userId"></param>
		/// <returns>A DataSet containing the filters</returns>
		public DataSet GetByUserId(int userId)
		{
			SqlParameter[] parms = new SqlParameter[1];
			parms[0] = new SqlParameter("@UserId", userId);

			return SqlHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, this.SelectSPName, parms);
		}

		/// <summary>
		/// This function returns a DataSet of filters owned or used by a user and filtered by filter type
		/// </summary>
		/// <param name="userId"></param>
		/// <returns></returns>
		public DataSet GetByUserAndFilterType(int userId, FilterTypes filterType)
		{
			SqlParameter[] parms = new SqlParameter[2];
			parms[0] = new SqlParameter("@FilterType", (int)filterType);
			parms[1] = new SqlParameter("@UserId", userId);

			return SqlHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, this.SelectSPName, parms);
		}

		/// <summary>
		/// This function adds a new filter to the OnTime database.
		/// </summary>
		/// <param name="filter">The filter being saved.</param>
		/// <returns>The id of the new entry.</returns>
		public int AddFilter(Filter filter)
		{
			// Set up and initialize our sql parameters.
			SqlParameter[] parms = new SqlParameter[5];

			// The new id comes back through this output parameter, named from IdFieldName so it
			// matches the procedure's argument.
			parms[0] = new SqlParameter("@" + IdFieldName, SqlDbType.Int);
			parms[0].Direction = ParameterDirection.Output;
			parms[1] = new SqlParameter("@Name", filter.Name);
			parms[2] = new SqlParameter("@UserId", filter.UserId);
			parms[3] = new SqlParameter("@Private", filter.Private);
			// The enum is passed as is; SqlParameter infers the type from its underlying integer
			// value.
			parms[4] = new SqlParameter("@FilterType", filter.FilterType);

			// Execute our stored procedure.
			SqlHelper.ExecuteNonQuery(this.ConnectionString, CommandType.StoredProcedure, this.InsertSPName, parms);
			// The output value is only filled once ExecuteNonQuery has run.
			return Convert.ToInt32(parms[0].Value);
		}

		/// <summary>
		/// This function updates a filter in the OnTime database.
		/// </summary>
		/// <param name="filter">The filter being saved.</param>
		public void UpdateFilter(Filter filter)
		{
			// Set up and initialize our sql parameters.
			SqlParameter[] parms = new SqlParameter[5];

			// UpdateFilter sends the same fields as AddFilter, but the id goes in as an input to
			// pick the row.
			parms[0] = new SqlParameter("@" + IdFieldName, filter.FilterId);
			parms[1] = new SqlParameter("@Name", filter.Name);
			parms[2] = new SqlParameter("@UserId", filter.UserId);
			parms[3] = new SqlParameter("@Private", filter.Private);
			parms[4] = new SqlParameter("@FilterType", filter.FilterType);

			// Execute our stored procedure.
			SqlHelper.ExecuteNonQuery(this.ConnectionString, CommandType.StoredProcedure, this.UpdateSPName, parms);
		}

		private Filter FilterFromDataRow(DataRow filterRow)
		{
			Filter filter;

			filter	                = new Filter();
			filter.FilterId         = (int)filterRow["FilterId"];
			filter.Name             = (string)filterRow["Name"];
			filter.UserId           = (int)filterRow["UserId"];
			filter.Private          = (bool)filterRow["Private"];
			// The stored integer is cast straight to FilterTypes; values with no matching member
			// are not rejected.
			filter.FilterType       = (FilterTypes)filterRow["FilterType"];

			return filter;
		}
	}
}
