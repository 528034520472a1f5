/*
 * Reads and writes status-type rows through the stored procedures named in the constructor. It
 * maps result rows into StatusType objects and sends name and display order as named parameters.
 * It also reads and writes two application-wide values, the status ids used for defect and feature
 * check-off. Each of these has its own select procedure, and both share one update procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
    /// <summary>
    /// A new instance has id and display order 0 and a null name until a row or a caller fills it.
    /// </summary>
    public class StatusType
    {
        public int StatusTypeId;
        public string Name;
        public int DisplayOrder;
        public StatusType()
        {}
    }

	public class StatusTypes : BaseDataClass
	{
		public StatusTypes()
		{
			SelectSPName = "spS_StatusTypes";
			DeleteSPName = "spD_StatusTypes";
			InsertSPName = "spI_StatusTypes";
			UpdateSPName = "spU_StatusTypes";
            IdFieldName = "StatusTypeId";
		}

        public StatusType GetByStatusTypeId(int statusTypeId)
        {
            DataSet ds = base.GetById(statusTypeId);

            // Anything other than exactly one row, whether none or duplicates, returns null.
            if (ds.Tables[0].Rows.Count != 1)
                return null;

            return StatusTypeFromDataRow(ds.Tables[0].Rows[0]);
        }

        public int GetNextDisplayOrder()
        {
            return (int) SqlHelper.ExecuteScalar(ConnectionString, CommandType.StoredProcedure, "spS_StatusTypes_NextDisplayOrder");
        }

        public int AddStatusType(StatusType st)
        {
            SqlParameter[] spParams = new SqlParameter[3];
            spParams[0] = new SqlParameter("@" + IdFieldName, SqlDbType.Int);
            // Marked as output so the insert procedure can return the new id; it carries no input
            // value.
            spParams[0].Direction = ParameterDirection.Output;
            spParams[1] = new SqlParameter("@Name", st.Name);
            spParams[2] = new SqlParameter("@DisplayOrder", st.DisplayOrder);

            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, spParams);

            // This must run after ExecuteNonQuery, since the output value is set only once the
            // procedure has run.
            return Convert.ToInt32(spParams[0].Value);
        }

        public void UpdateStatusType(StatusType st)
        {
            SqlParameter[] spParams = new SqlParameter[3];
            // Here the id is an input naming the row to change, unlike the output id in
            // AddStatusType.
            spParams[0] = new SqlParameter("@" + IdFieldName, st.StatusTypeId);
            spParams[1] = new SqlParameter("@Name", st.Name);
            spParams[2] = new SqlParameter("@DisplayOrder", st.DisplayOrder);

            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, spParams);
        }

        private StatusType StatusTypeFromDataRow(DataRow row)
        {
            StatusType s = new StatusType();
            s.StatusTypeId = (int) row["StatusTypeId"];
            s.Name = row["Name"].ToString();
            s.DisplayOrder = (int) row["DisplayOrder"];
            return s;
        }

        public int GetDefectCheckOffStatusId()
        {
            // The result is unboxed straight to int, so a null result throws rather than giving 0.
            return (int) SqlHelper.ExecuteScalar(ConnectionString, CommandType.StoredProcedure, "spS_ApplicationInfo_GetDefectCheckOffStatusId");
        }

        public void SetDefectCheckOffStatusId(int newStatusId)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@DefectCheckOffStatusId", newStatusId);
            // Both setters call spU_ApplicationInfo, and each sends only its own named parameter.
            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, "spU_ApplicationInfo", sqlParams);
        }

        public int GetFeatureCheckOffStatusId()
        {
            return (int) SqlHelper.ExecuteScalar(ConnectionString, CommandType.StoredProcedure, "spS_ApplicationInfo_GetFeatureCheckOffStatusId");
        }

        public void SetFeatureCheckOffStatusId(int newStatusId)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@FeatureCheckOffStatusId", newStatusId);
            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, "spU_ApplicationInfo", sqlParams);
        }
    }
}
