using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	#region FilterableColumn object Class
	/// <summary>
	/// Summary description for FilterableColumn.
	/// </summary>
	public class FilterableColumn
	{
		/// <summary>
		/// DatabaseField is copied into SQL text by FilterCondition.GetSqlFilterString. The List
		/// fields are used only for list and user columns.
		/// </summary>
		public int						FilterableColumnId;
		public FilterTypes				FilterType;
		public string					ResourceName;
		public string					DatabaseField;
		public ColumnTypes				ColumnType;
		public string					ListValueColumn;
		public string					ListDisplayColumn;
		public string					ListSelectSproc;

		public DataSet GetListItems()
		{
			// This runs ListSelectSproc and returns its first table with the extra row and column
			// added below.
			DataSet listItems = SqlHelper.ExecuteDataset(DataTools.GetConnectionString(), CommandType.StoredProcedure, ListSelectSproc);
			// if we're dealing with a UserColumn, add the "Current User" row
			if(this.ColumnType == ColumnTypes.UserColumn)
			{
				// The current user row uses the placeholder id as its value. It is inserted at
				// position 0 of Rows.
				DataRow currentUserRow = listItems.Tables[0].NewRow();
				currentUserRow[ListValueColumn]		= User.CurrentUserPlaceHolderId;
				currentUserRow[ListDisplayColumn]	= DataTools.GetResourceManager().GetString("currentUser");
				listItems.Tables[0].Rows.InsertAt(currentUserRow, 0);
				// The sort applies only to DefaultView, and it needs the procedure's result to
				// have a column named Name.
				listItems.Tables[0].DefaultView.Sort	= "Name";
			}

			// add the IsSelected column
			DataColumn isSelectedColumn = new DataColumn("IsSelected", System.Type.GetType("System.Boolean"));
			// The column starts as false. Callers set it to mark chosen items.
			isSelectedColumn.DefaultValue		= 0;
			listItems.Tables[0].Columns.Add(isSelectedColumn);

			return listItems;
  		}
	}
	#endregion

	/// <summary>
	/// Summary description for FilterableColumns.
	/// </summary>
	public class FilterableColumns : BaseDataClass
	{
		/// <summary>
		/// constructor for the class
		/// </summary>
		public FilterableColumns()
		{
			// Only a select procedure is set, so this class only reads.
			this.SelectSPName		= "spS_FilterableColumns";
			this.IdFieldName		= "FilterableColumnId";
		}

		#region Get Methods
		/// <summary>
		/// Returns a FilterableColumns based on its FilterableColumnId
		/// </summary>
		/// <param name="filterableColumnId">int representing the FilterableColumnId of the FilterableColumns you want returned</param>
		/// <returns>if record is found, returns a FilterableColumns, otherwise null</returns>
		public FilterableColumn GetByFilterableColumnId(int filterableColumnId)
		{
			DataSet filterableColumnDataSet = GetById(filterableColumnId);
			if(filterableColumnDataSet.Tables[0].Rows.Count == 1)
			{
				return FilterableColumnFromDataRow(filterableColumnDataSet.Tables[0].Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// Returns all Filterable Columns that are the specified filter type.
		/// </summary>
		/// <param name="filterType">enum representing the FilterType</param>
		/// <returns>a DataSet of Filterable Columns</returns>
		public DataSet GetByFilterType(FilterTypes filterType)
		{
			SqlParameter[] selectParameters = new SqlParameter[1];
			// The enum goes to the procedure as its int value.
			selectParameters[0] = new SqlParameter("@FilterType",					(int)filterType);	

			return SqlHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, SelectSPName, selectParameters);
		}
		#endregion Get Methods

		#region Utility Methods
		/// <summary>
		/// Returns a FilterableColumn object from a given DataRow
		/// </summary>
		/// <param name="filterableColumnRow">a DataRow containing the necessary data</param>
		/// <returns>a FilterableColumn object</returns>
		private FilterableColumn FilterableColumnFromDataRow(DataRow filterableColumnRow)
		{
			FilterableColumn filterableColumn	= new FilterableColumn();
			filterableColumn.FilterableColumnId	= (int)filterableColumnRow["FilterableColumnId"];
			// FilterType and ColumnType are stored as ints and cast to the enums. A DBNull in any
			// column throws.
			filterableColumn.FilterType			= (FilterTypes)filterableColumnRow["FilterType"];
			filterableColumn.ResourceName		= (string)filterableColumnRow["ResourceName"];
			filterableColumn.DatabaseField		= (string)filterableColumnRow["DatabaseField"];
			filterableColumn.ColumnType			= (ColumnTypes)filterableColumnRow["ColumnType"];
			filterableColumn.ListValueColumn	= (string)filterableColumnRow["ListValueColumn"];
			filterableColumn.ListDisplayColumn	= (string)filterableColumnRow["ListDisplayColumn"];
			filterableColumn.ListSelectSproc	= (string)filterableColumnRow["ListSelectSproc"];
			return filterableColumn;
		}
		#endregion Utility Methods
	}
}
