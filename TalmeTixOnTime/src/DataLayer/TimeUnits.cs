/*
 * Stores and loads time-unit types through the stored procedures named in the constructor. Each
 * row carries a name, an abbreviation, a display order and an integer conversion factor. Add
 * returns the id the insert procedure produces through an output parameter. Lookup by id maps a
 * single result row into a TimeUnitType.
 */
using TalmeTix.Common.Data;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TalmeTix.OnTime.DataLayer
{
    public class TimeUnitType
    {
		public int TimeUnitTypeId;
        public string Name;
        public string Abbreviation;
		public int DisplayOrder;
		/// <summary>
		/// Held as an int, so a fractional factor can't be kept; the mapper likewise unboxes the
		/// column as int.
		/// </summary>
		public int ConversionFactor;
        
		public TimeUnitType()
        {}
    }

	public class TimeUnitTypes : BaseDataClass
    {
		public TimeUnitTypes()
		{
			SelectSPName = "spS_TimeUnitTypes";
			DeleteSPName = "spD_TimeUnitTypes";
			InsertSPName = "spI_TimeUnitTypes";
			UpdateSPName = "spU_TimeUnitTypes";
            IdFieldName = "TimeUnitTypeId";
		}

        public TimeUnitType GetByTimeUnitTypeId(int TimeUnitTypeId)
        {
            DataSet ds = base.GetById(TimeUnitTypeId);

            // Returns null unless exactly one row matched.
            if (ds.Tables[0].Rows.Count != 1)
                return null;

            return TimeUnitTypeFromDataRow(ds.Tables[0].Rows[0]);
        }

        public int AddTimeUnitType(TimeUnitType st)
        {
            // Parameters are bound to the procedure by name, so their order in the array doesn't
            // have to match the order the procedure declares.
            SqlParameter[] spParams = new SqlParameter[5];
            spParams[0] = new SqlParameter("@" + IdFieldName, SqlDbType.Int);
            spParams[0].Direction = ParameterDirection.Output;
            spParams[1] = new SqlParameter("@Name", st.Name);
            spParams[2] = new SqlParameter("@DisplayOrder", st.DisplayOrder);
			spParams[3] = new SqlParameter("@Abbreviation", st.Abbreviation);
			spParams[4] = new SqlParameter("@ConversionFactor", st.ConversionFactor);
 
            SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, InsertSPName, spParams);

			// The new id comes from the output parameter at index 0, read once the insert has run.
			return Convert.ToInt32(spParams[0].Value);
        }

        public void UpdateTimeUnitType(TimeUnitType st)
        {
            SqlParameter[] spParams = new SqlParameter[5];
            spParams[0] = new SqlParameter("@" + IdFieldName, st.TimeUnitTypeId);
            spParams[1] = new SqlParameter("@Name", st.Name);
            spParams[2] = new SqlParameter("@DisplayOrder", st.DisplayOrder);
			spParams[3] = new SqlParameter("@Abbreviation", st.Abbreviation);
			spParams[4] = new SqlParameter("@ConversionFactor", st.ConversionFactor);

			SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.StoredProcedure, UpdateSPName, spParams);
        }

        private TimeUnitType TimeUnitTypeFromDataRow(DataRow row)
        {
            TimeUnitType s = new TimeUnitType();
			s.TimeUnitTypeId = (int) row["TimeUnitTypeId"];
            s.Name = row["Name"].ToString();
            s.DisplayOrder = (int) row["DisplayOrder"];
			// Abbreviation goes through ToString, so DBNull becomes an empty string, while the int
			// columns throw on DBNull.
			s.Abbreviation = row["Abbreviation"].ToString();
			s.ConversionFactor = (int) row["ConversionFactor"];
            return s;
        }
    }
}
