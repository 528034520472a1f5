/*
 * Reads and writes severity-type rows through stored procedures. The constructor names the select,
 * delete, insert and update procedures and the id column for BaseDataClass. Lookups go through the
 * inherited GetById. Add and update send a name and display order as named parameters. Result rows
 * become SeverityType objects built by one private mapper.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalmeTix.Common.Data;

namespace TalmeTix.OnTime.DataLayer
{
	public class SeverityTypes : BaseDataClass
	{
		public SeverityTypes()
		{
			SelectSPName = "spS_SeverityTypes";
			DeleteSPName = "spD_SeverityTypes";
			InsertSPName = "spI_SeverityTypes";
			UpdateSPName = "spU_SeverityTypes";
            IdFieldName = "SeverityTypeId";
		}

        public SeverityType GetBySeverityTypeId(int SeverityTypeId)
        {
            DataSet ds = base.GetById(SeverityTypeId);

            // Zero rows and more than one row both give null, so a caller can't tell a missing id
            // from a duplicate.
            if (ds.Tables[0].Rows.Count != 1)
                return null;

            return SeverityTypeFromDataRow(ds.Tables[0].Rows[0]);
        }

        public int GetNextDisplayOrder()
        {
            // The scalar is unboxed straight to int, so a null or non-int result throws instead of
            // giving a default.
            return (int) SqlHelper.ExecuteScalar(ConnectionString, CommandType.StoredProcedure, "spS_SeverityTypes_NextDisplayOrder");
        }

        public int AddSeverityType(SeverityType st)
        {
            SqlParameter[] spParams = new SqlParameter[3];
            spParams[0] = new SqlParameter("@" + IdFieldName, SqlDbType.Int);
            spParams[0].Direction = ParameterDirection.Output;
            spParams[1] = new SqlParameter("@Name", st.Name);
            spParams[2] = new SqlParameter("@DisplayOrder", st.DisplayOrder);

            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, spParams);

            // The new id is read only after ExecuteNonQuery, once the procedure has filled the
            // output parameter at index 0.
            return Convert.ToInt32(spParams[0].Value);
        }

        public void UpdateSeverityType(SeverityType st)
        {
            SqlParameter[] spParams = new SqlParameter[3];
            spParams[0] = new SqlParameter("@" + IdFieldName, st.SeverityTypeId);
            spParams[1] = new SqlParameter("@Name", st.Name);
            spParams[2] = new SqlParameter("@DisplayOrder", st.DisplayOrder);

            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, spParams);
        }

        private SeverityType SeverityTypeFromDataRow(DataRow row)
        {
            SeverityType s = new SeverityType();
            // The int columns are cast directly, so DBNull in either one throws
            // InvalidCastException, while Name becomes an empty string through ToString.
            s.SeverityTypeId = (int) row["SeverityTypeId"];
            s.Name = row["Name"].ToString();
            s.DisplayOrder = (int) row["DisplayOrder"];
            return s;
        }
    }
}
