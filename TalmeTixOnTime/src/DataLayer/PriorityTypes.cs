/*
 * PriorityType is a plain record with an id, a name and a display order. PriorityTypes reads and
 * writes these records through the stored procedures named in its constructor and through the
 * inherited GetById. AddPriorityType gets the new row's id back from an output parameter.
 * GetNextDisplayOrder asks a separate procedure which order value a new entry should take.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Utilities;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	/// <summary>
	/// Summary description for PriorityType.
	/// </summary>
	public class PriorityType
	{
		public int		PriorityTypeId;
		public string	Name;
		public int		DisplayOrder;
		public PriorityType()
		{}
	}
	
	/// <summary>
	/// Summary description for PriorityTypes.
	/// </summary>
	public class PriorityTypes : BaseDataClass
	{
		public PriorityTypes()
		{
			SelectSPName =	"spS_PriorityTypes";
			DeleteSPName =	"spD_PriorityTypes";
			InsertSPName =	"spI_PriorityTypes";
			UpdateSPName =	"spU_PriorityTypes";
			IdFieldName =		"PriorityTypeId";
		}

		public PriorityType GetByPriorityTypeId(int PriorityTypeId)
		{
			DataSet dSet = GetById(PriorityTypeId);
			// The result is null unless exactly one row matches.
			if (dSet.Tables[0].Rows.Count != 1) 
			{
				return null;
			}

			return PriorityTypeFromDataRow(dSet.Tables[0].Rows[0]);
		}

		public int GetNextDisplayOrder() 
		{
			// The direct cast throws if the procedure returns null or DBNull instead of an int.
			return (int)SqlHelper.ExecuteScalar(ConnectionString, CommandType.StoredProcedure, "spS_PriorityTypes_NextDisplayOrder");
		}

		public int AddPriorityType(PriorityType st)
		{
			SqlParameter[] paramArray = 
			{
				new SqlParameter("@" + IdFieldName,	SqlDbType.Int), 
				new SqlParameter("@Name",						st.Name),
				new SqlParameter("@DisplayOrder",		st.DisplayOrder),
			};
			// The id is not sent to the procedure; the insert procedure fills it in, and it is
			// read back once the call returns.
			paramArray[0].Direction = ParameterDirection.Output;

			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, paramArray);
			// Convert.ToInt32 throws on DBNull, so the insert procedure must set the output id.
			return Convert.ToInt32(paramArray[0].Value);
		}

		public void UpdatePriorityType(PriorityType st)
		{
			SqlParameter[] paramArray = 
			{
				new SqlParameter("@" + IdFieldName,	st.PriorityTypeId),
				new SqlParameter("@Name",						st.Name),
				new SqlParameter("@DisplayOrder",		st.DisplayOrder),
			};
			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, paramArray);
		}

		// Creates a PriorityType object out of the given datarow.
		private PriorityType PriorityTypeFromDataRow(DataRow row)
		{
			PriorityType priorityType = new PriorityType();
			priorityType.PriorityTypeId	= (int)row["PriorityTypeId"];
			priorityType.Name							= row["Name"].ToString();
			priorityType.DisplayOrder			= (int)row["DisplayOrder"];
			return priorityType;
		}
	}
}
